namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// The part of a screen its view shows: the tutorial, the working part or the result.
    /// </summary>
    public enum ModuleView
    {
        TutorialView,
        MainView,
        CompletedView
    }
}
