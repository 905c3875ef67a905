namespace CleanMyPC
{
    /// <summary>
    /// The program's message boxes. Minimal form for the settings code, which raises
    /// UpdateRequired when the settings file comes from a newer version: the message goes to the
    /// program's log; the windows and their texts come with the shell.
    /// </summary>
    public partial class MessageManager
    {
        public static bool ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes messageType)
        {
            Program.InternalLog("Message " + messageType);
            return false;
        }
    }
}
