namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// Activation key type
    /// </summary>
    public enum ActivationKeyType
    {
        /// <summary>
        /// Normal key
        /// </summary>
        Normal = 0,

        /// <summary>
        /// UKS key
        /// </summary>
        Uks,

        StandartKey,

        UpgradeKey,
    }
}
