using System;
using System.IO;
using System.Net;
using System.Text;
using Alvario.Infrastructure.RemoteConfiguration;
using CleanMyPC.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CleanMyPC.RemoteConfiguration
{
    /// <summary>
    /// Fetches the remote configuration, a JSON object whose "__RCR__" key is its revision, from
    /// the server the settings name. The revision last applied goes along as the "revision" query
    /// value.
    /// </summary>
    public class RemoteConfigurationManager : IRemoteConfigurationManager
    {
        private readonly int revision;
        private readonly bool useDebugServer;

        public RemoteConfigurationManager(int revision, bool useDebugServer)
        {
            this.revision = revision;
            this.useDebugServer = useDebugServer;
        }

        public string ResponseString { get; private set; }

        /// <summary>
        /// OK when the server sent another revision than the one applied, OkWithoutChangesLocally
        /// when it sent the same one (or none).
        /// </summary>
        public RemoteConfigurationState CanExecuteUpdate(IRemoteConfigurationHttpWebRequestFactory httpWebRequestFactory = null)
        {
            string url = (useDebugServer ? RemoteConfigurationSettings.DebugServerUrl : RemoteConfigurationSettings.ServerUrl) + "?revision=" + revision;
            try
            {
                HttpWebRequest request = httpWebRequestFactory != null ? httpWebRequestFactory.Create(url) : WebRequest.CreateHttp(url);
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    ResponseString = reader.ReadToEnd();
                }
            }
            catch (WebException)
            {
                return RemoteConfigurationState.ConnectionError;
            }

            try
            {
                JToken newRevision = JObject.Parse(ResponseString)["__RCR__"];
                return newRevision != null && newRevision.Value<int>() != revision
                    ? RemoteConfigurationState.OK
                    : RemoteConfigurationState.OkWithoutChangesLocally;
            }
            catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is InvalidCastException)
            {
                return RemoteConfigurationState.InvalidResponse;
            }
        }
    }
}
