namespace CleanMyPC
{
    /// <summary>
    /// The program's message boxes under the name the screens in namespace CleanMyPC find first:
    /// the windowed overloads and MessageTypes come from CleanMyPC.Common.MessageManager. The
    /// one-argument form here serves the settings code, which raises UpdateRequired when the
    /// settings file comes from a newer version, before any window exists: the message goes to
    /// the program's log.
    /// </summary>
    public partial class MessageManager : CleanMyPC.Common.MessageManager
    {
        public static bool ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes messageType)
        {
            Program.InternalLog("Message " + messageType);
            return false;
        }
    }
}
