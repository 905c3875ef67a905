/*
 * Shows a message of a given type over an owner WPF window, with variable string arguments,
 * returning a boolean.
 */
namespace CleanMyPC.Common.Interfaces
{
    using System.Windows;
    using Alvario.Infrastructure;

    public interface IMessageManager
    {
        bool ShowMessage(MessageManager.MessageTypes messageType, Window ownerWindow, params string[] args);
    }
}
