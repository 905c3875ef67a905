namespace Alvario.Infrastructure.Uninstall
{
    /// <summary>
    /// Platform of a program or of the OS in the leftovers database; stored by name.
    /// </summary>
    public enum PlatformEnum
    {
        Unknown,
        X86,
        X64
    }
}
