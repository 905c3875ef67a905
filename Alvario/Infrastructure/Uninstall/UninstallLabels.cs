namespace Alvario.Infrastructure.Uninstall
{
    /// <summary>
    /// Label of a program chosen for uninstall. Programs labelled RemovePrograms add nothing to
    /// the leftovers search.
    /// </summary>
    public enum UninstallLabels
    {
        None,
        RemovePrograms
    }
}
