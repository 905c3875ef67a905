namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// A screen's view, shown by the shell as its current view.
    /// </summary>
    public interface IMainView
    {
    }

    /// <summary>
    /// How a left-menu item came to be selected.
    /// </summary>
    public enum SelectedType
    {
        UserAction,
        Script
    }

    /// <summary>
    /// A screen's view model as the shell drives it.
    /// </summary>
    public interface IMainViewModel
    {
        IMainView ViewCore { get; set; }

        bool IsShowTrialAction { get; set; }

        void Initialize();

        void SelectedMenuItem(SelectedType selectedType);
    }
}
