namespace Alvario.Common.RegistryUtilities
{
    public partial class RegistryHelper
    {
        /// <summary>
        /// The flag that keeps the privacy guard screen on its tutorial until the user starts it.
        /// </summary>
        public static readonly string TutorialPrivacyGuardValueName = "TutorialPrivacyGuard";
    }
}
