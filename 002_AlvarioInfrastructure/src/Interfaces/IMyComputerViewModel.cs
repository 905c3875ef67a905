namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The My Computer screen's view model, as other screens reach it.
    /// </summary>
    public interface IMyComputerViewModel
    {
        /// <summary>
        /// Updates the screen's suggestion block after another screen's suggestion changed.
        /// </summary>
        void SuggestChangeView();
    }
}
