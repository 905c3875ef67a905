/*
 * Declares an enum whose members take consecutive integer values counting up from zero.
 */
namespace Alvario.Infrastructure.Language
{
    public enum LocaleCodeEnum
    {
        ProgramSettingsCorrupted = 0,
        AdminUserRequiredString,
        AdminUserRequiredXPString,
        Ok,
        Cancel,
        RunAs,

        /// <summary>
        /// Numbering continues after RunAs, so De is 6 and Ru is 11.
        /// </summary>
        De,

        En,

        Es,

        Fr,

        It,

        Ru,
    }
}
