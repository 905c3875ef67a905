namespace Alvario.Infrastructure.RemoteConfiguration
{
    /// <summary>
    /// Outcome of one remote-configuration fetch. Only OK and OkWithoutChangesLocally carry a
    /// response that is applied to the settings.
    /// </summary>
    public enum RemoteConfigurationState
    {
        /// <summary>The server sent a configuration of another revision than the one applied.</summary>
        OK,
        /// <summary>The server sent the revision that is already applied.</summary>
        OkWithoutChangesLocally,
        /// <summary>The server could not be reached or answered with an error status.</summary>
        ConnectionError,
        /// <summary>The answer is not a JSON object.</summary>
        InvalidResponse
    }
}
