/*
 * Each property returns a literal English text on every get, with no lookup by interface language.
 */
namespace CleanMyPC.Properties
{
    /// <summary>
    /// The Hibernation screen's fixed texts.
    /// </summary>
    internal partial class Resources
    {
        internal static string LeftMenuSubHibernation
        {
            get { return "Hibernation"; }
        }

        internal static string ModuleHibernateDescription
        {
            get { return "Reclaim hard drive space used by the hibernation"; }
        }

        /// <summary>
        /// Hibernation and LeftMenuSubHibernation return the same word but are separate keys, so
        /// changing one leaves the other as it is.
        /// </summary>
        internal static string Hibernation
        {
            get { return "Hibernation"; }
        }

        internal static string ButtonDisableDEF
        {
            get { return "Disable"; }
        }

        internal static string ButtonEnableDEF
        {
            get { return "Enable"; }
        }
    }
}
