namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The Autorun screen's view model (the programs started with Windows).
    /// </summary>
    public interface IAutorunViewModel : IMainViewModel
    {
    }
}
