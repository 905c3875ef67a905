using System;
using Alvario.Common.Activation;

namespace CleanMyPC
{
    /// <summary>
    /// The answer to a key sent for activation (ActivationApp.ActivationCompleted).
    /// </summary>
    public class ActivationEventArgs : EventArgs
    {
        public ActivationEventArgs(bool activated, string message)
        {
            Activated = activated;
            Message = message;
        }

        public bool Activated { get; private set; }

        /// <summary>
        /// The message to show: the server's own text, or the program's.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// The server's error code. 0 (ActivationResults.NomalError) means Message is the text to
        /// show; from 1 on it picks Locale.ActivationErrors[code - 1], filled with Values.
        /// </summary>
        public int ActivationError { get; set; }

        public ServerErrorTypes ServerErrorType { get; set; }

        public object[] Values { get; set; }
    }

    /// <summary>
    /// Activation error codes (ActivationEventArgs.ActivationError) the activation window tells
    /// apart: for these it shows the message as it came.
    /// </summary>
    public enum ActivationResults
    {
        NomalError = 0,
        WarningLowInternetTimeout
    }
}
