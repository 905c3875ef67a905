namespace Alvario.Infrastructure.Common
{
    /// <summary>
    /// Settings of the installed-program helpers (InstallApplicationInitializer): names and
    /// namespaces of the Store package manifest, registry places of product icons, and the paths
    /// never measured as an install folder. Fixed values; nothing is written back.
    /// </summary>
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        // Store package manifest (AppxManifest.xml).
        public string InstallApplicationAppxPackageFullname { get; } = "AppxManifest.xml";
        public string InstallApplicationAppxXnamespace { get; } = "http://schemas.microsoft.com/appx/manifest/foundation/windows10";
        public string InstallApplicationAppxXnamespace2 { get; } = "http://schemas.microsoft.com/appx/2013/manifest";
        public string InstallApplicationAppxXnamespaceOld { get; } = "http://schemas.microsoft.com/appx/2010/manifest";
        public string InstallApplicationVisualElementsXnamespace { get; } = "http://schemas.microsoft.com/appx/manifest/uap/windows10";
        public string InstallApplicationAppxIdentityDisplayNameElement { get; } = "DisplayName";
        public string InstallApplicationAppxIdentityPublisherDisplayNameElement { get; } = "PublisherDisplayName";
        public string InstallApplicationAppxIdentityElement { get; } = "Identity";
        public string InstallApplicationAppxIdentityAttributeName { get; } = "Name";

        // A display name given as a resource reference, resolved through resources.pri.
        public string InstallApplicationAppxIdentityResourceName { get; } = "^ms-resource:";
        public string InstallApplicationAppxIdentityResourceFormat { get; } = "ms-resource://{0}/resources/{1}";
        public string InstallApplicationAppxIdentityResourceFormat2 { get; } = "ms-resource://{0}/{1}";
        public string InstallApplicationAppxSaveIndirectPath { get; } = "@{{{0}? {1}}}";
        public string InstallApplicationAppxResourcesPrifile { get; } = "resources.pri";

        // Tile logo and background of a Store package.
        public string InstallApplicationAppxResultSearch { get; } = "VisualElements";
        public string InstallApplicationAppxResultSearchAttributeName { get; } = "BackgroundColor";
        public string InstallApplicationAppxSquare1501LogoAttributeName { get; } = "Square150x150Logo";
        public string InstallApplicationAppxSquare1251LogoAttributeName { get; } = "Square44x44Logo";
        public string InstallApplicationAppxSquare1501LogoAttributeName2 { get; } = "Square30x30Logo";
        public string InstallApplicationAppxSquare1501LogoAttributeName3 { get; } = "SmallLogo";
        public string InstallApplicationAppxLogo { get; } = "Logo";
        public string InstallApplicationAppxStandardBackGroundIcon { get; } = "#FF0078D7";
        public string InstallApplicationAppxWhiteBackGroundIcon { get; } = "#FFFFFFFF";

        // Icon of a Win32 program: "path,index".
        public string InstallApplicationIconIndexRegex { get; } = @"^(.+?)\s*,\s*(-?\d+)$";
        public string InstallApplicationIconIndexSeparator { get; } = ",";
        public string InstallApplicationProductIconRegistryKey32 { get; } = @"SOFTWARE\Classes\Installer\Products";
        public string InstallApplicationProductIconRegistryKey64 { get; } = @"Software\Microsoft\Installer\Products";
        public string InstallApplicationProductIconRegistryValueName { get; } = "ProductIcon";

        // Install folder of a Win32 program taken from its uninstall string.
        public string InstallApplicationPathSeparator { get; } = "\"";
        public string InstallApplicationSeparatorEnvironmentVariable { get; } = ";";

        // Folders never measured as an install folder (compared lower-case, no trailing separator).
        public string InstallApplicationWindowsDirectory { get; } = @":\windows";
        public string InstallApplicationSamplePath1 { get; } = @"{0}:\windows\system32";
        public string InstallApplicationSamplePath2 { get; } = @"{0}:\windows\syswow64";
        public string InstallApplicationSamplePath3 { get; } = @"{0}:\program files";
    }
}
