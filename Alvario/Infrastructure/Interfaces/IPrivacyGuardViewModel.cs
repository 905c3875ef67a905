namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The privacy guard screen's view model, as the container resolves it for its view.
    /// </summary>
    public interface IPrivacyGuardViewModel : IMainViewModel
    {
    }
}
