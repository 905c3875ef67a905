namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The shredder screen's view model, as the container resolves it for its view.
    /// </summary>
    public interface IShredderViewModel : IMainViewModel
    {
    }
}
