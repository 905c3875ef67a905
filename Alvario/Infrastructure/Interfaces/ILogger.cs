/*
 * Logging contract with five severity levels (debug, info, warning, error and fatal), each taking
 * a message and optionally an exception.
 */
namespace Alvario.Infrastructure.Interfaces
{
    using System;

    public interface ILogger
    {
        /// <summary>
        /// Takes no arguments, unlike the per-level logging methods below.
        /// </summary>
        void WriteToNewFile();

        void LogDebug(string message);

        void LogDebug(string message, Exception exception);

        void LogError(string message);

        void LogError(string message, Exception exception);

        void LogFatal(string message);

        void LogFatal(string message, Exception exception);

        void LogInfo(string message);

        void LogInfo(string message, Exception exception);

        void LogWarning(string message);

        void LogWarning(string message, Exception exception);
    }
}
