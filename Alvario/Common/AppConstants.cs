namespace Alvario.Common
{
    /// <summary>
    /// Names shared between the program's parts.
    /// </summary>
    public static class AppConstants
    {
        /// <summary>
        /// The debug controller's property name, used in its change notice.
        /// </summary>
        public const string IS_DEBUG_MODE = "IsDebugMode";

        /// <summary>
        /// The registry value (1 = on) under SMC_DBG_REG_PATH in HKEY_LOCAL_MACHINE that turns
        /// debug mode on.
        /// </summary>
        public const string DEBUG_VALUE_NAME = "DebugMode";

        public const string SMC_DBG_REG_PATH = "Software\\Alvario_Persona_Edition";
    }
}
