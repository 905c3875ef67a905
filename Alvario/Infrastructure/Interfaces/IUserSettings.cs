namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The user's settings as the modules see them (the settings service hands them out). The
    /// modules read nothing through it yet, so it names no members.
    /// </summary>
    public interface IUserSettings
    {
    }
}
