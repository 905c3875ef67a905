namespace Alvario.Common.Activation
{
    /// <summary>
    /// Kinds of licence-server refusal the activation window words apart.
    /// </summary>
    public enum ServerErrorTypes
    {
        None,

        /// <summary>
        /// The key is already used on as many computers as it allows.
        /// </summary>
        MulCompActCodeDB
    }
}
