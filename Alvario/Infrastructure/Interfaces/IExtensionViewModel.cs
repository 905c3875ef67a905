namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The Extensions screen's view model (the browsers' installed extensions).
    /// </summary>
    public interface IExtensionViewModel : IMainViewModel
    {
    }
}
