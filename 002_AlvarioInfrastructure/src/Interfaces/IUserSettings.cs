namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The program's user settings as the other parts see them (UserSettings implements it).
    /// </summary>
    public interface IUserSettings
    {
    }
}
