using System.Net;

namespace Alvario.Infrastructure.RemoteConfiguration
{
    /// <summary>
    /// Builds the web request of a remote-configuration fetch; without one the manager builds a
    /// plain GET request itself.
    /// </summary>
    public interface IRemoteConfigurationHttpWebRequestFactory
    {
        HttpWebRequest Create(string url);
    }
}
