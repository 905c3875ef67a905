namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The Registry screen's view model, as its view resolves it from the container.
    /// </summary>
    public interface IRegistryViewModel : IMainViewModel
    {
    }
}
