namespace CleanMyPC_Win
{
    /// <summary>
    /// Where the program's installer leaves its product code: the value _SystemGUIDx86 of the
    /// program's uninstall key under HKLM. A program update is started with that code when it is
    /// there.
    /// </summary>
    public static class Installer
    {
        public const string _UninstallRegistryKey = CleanMyPC.Program.RegistryCMPC2;

        public const string _SystemGUIDx86 = "SystemGUIDx86";
    }
}
