namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The Hibernation screen's view model, as its view resolves it from the container.
    /// </summary>
    public interface IHibernationViewModel : IMainViewModel
    {
    }
}
