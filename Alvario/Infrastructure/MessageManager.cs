/*
 * Declares the enum of message kinds nested in MessageManager, so callers write
 * MessageManager.MessageTypes with the member name.
 */
namespace Alvario.Infrastructure
{
    /// <summary>
    /// The message boxes the program shows; MessageTypes names each one.
    /// </summary>
    public partial class MessageManager
    {
        /// <summary>
        /// No member has an explicit value, so each takes its place in the list counting from 0,
        /// and adding one in the middle renumbers those after it.
        /// </summary>
        public enum MessageTypes
        {
            CannotOpenURL,
            HelpUninstallInitialLanguage,
            HibernationDisabled,
            INFO_NoItemsInList,
            QUESTION_RemoveFileConfirmation,
            StopProcess,
            UnableToLinkToStoreWebPage,
            UninstallerCleanTooMany,
            UninstallerFucked,
            UpdateRequired,
            WARNING_AccessError,
            WARNING_CantRemoveFile,
            WARNING_RemoveFileProblem
        }
    }
}
