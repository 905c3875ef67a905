// Stand-in of the outside activation SDK (DevMateKit), which no package registry serves. Only
// what the program calls. It has no licence server behind it and refuses every licence:
// FindDelegate finds no delegate, so nothing is ever activated, and a key sent to it is refused
// with the server's error.
using System;

namespace DevMateKit.DMActivation
{
    /// <summary>
    /// The licence server's error codes. NorError carries the server's own message text.
    /// </summary>
    public enum ActivationServerError
    {
        NorError = 0,
        InvalidPartner
    }
}

namespace DevMateKit.DMActivation.API
{
    /// <summary>
    /// What the licence server answered to a key.
    /// </summary>
    public class ActivationResult
    {
        public ActivationResult(bool activated, DevMateKit.DMActivation.ActivationServerError error, string message)
        {
            Activated = activated;
            Error = error;
            Message = message;
        }

        public bool Activated { get; private set; }

        public DevMateKit.DMActivation.ActivationServerError Error { get; private set; }

        public string Message { get; private set; }
    }

    public class ActivationFramework
    {
        private static readonly ActivationFramework _current = new ActivationFramework();

        /// <summary>
        /// The stand-in has no licence server to ask; this is its answer to every key.
        /// </summary>
        private const string RefusedMessage = "The licence server refused this key: no licence can be activated here.";

        public static ActivationFramework Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The SDK hands out its checks as delegates by id; this stand-in has none.
        /// </summary>
        public Delegate FindDelegate(int id)
        {
            return null;
        }

        /// <summary>
        /// Sends a key (and for an upgrade key its owner's name and e-mail) to the licence server.
        /// The stand-in refuses every key with the server's error.
        /// </summary>
        public ActivationResult Activate(string key, string firstName, string lastName, string email)
        {
            return new ActivationResult(false, DevMateKit.DMActivation.ActivationServerError.NorError, RefusedMessage);
        }

        /// <summary>
        /// Gives this computer's licence back to the server; true when it took it back. The
        /// stand-in holds no licence, so it refuses.
        /// </summary>
        public bool Deactivate()
        {
            return false;
        }
    }
}
