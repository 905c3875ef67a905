using System.Configuration;

namespace CleanMyPC.Settings
{
    /// <summary>
    /// Where the remote configuration is fetched from: the appSettings keys
    /// "RemoteConfigurationUrl" and "DebugRemoteConfigurationUrl" of the program's .config file,
    /// else this machine (the stand-in server in stubs/ listens there).
    /// </summary>
    public static class RemoteConfigurationSettings
    {
        public static string ServerUrl { get; set; } =
            ConfigurationManager.AppSettings["RemoteConfigurationUrl"] ?? "http://127.0.0.1:47810/remote-configuration/";

        /// <summary>
        /// Used while debug mode asks for the debug remote configuration.
        /// </summary>
        public static string DebugServerUrl { get; set; } =
            ConfigurationManager.AppSettings["DebugRemoteConfigurationUrl"] ?? "http://127.0.0.1:47810/remote-configuration/debug/";
    }
}
