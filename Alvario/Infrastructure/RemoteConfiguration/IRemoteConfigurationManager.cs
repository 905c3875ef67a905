namespace Alvario.Infrastructure.RemoteConfiguration
{
    /// <summary>
    /// Fetches the remote configuration once. CanExecuteUpdate does the request and tells whether
    /// the answer may be applied; ResponseString then holds the JSON the server sent.
    /// </summary>
    public interface IRemoteConfigurationManager
    {
        RemoteConfigurationState CanExecuteUpdate(IRemoteConfigurationHttpWebRequestFactory httpWebRequestFactory);

        string ResponseString { get; }
    }
}
