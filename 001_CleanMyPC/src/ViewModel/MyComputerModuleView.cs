namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// The part of the My Computer screen its view shows. Minimal form: the one the special
    /// offer's banners are hidden for.
    /// </summary>
    public enum MyComputerModuleView
    {
        ShowDetailsView
    }
}
