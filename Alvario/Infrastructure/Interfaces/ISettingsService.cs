namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// Hands out the program's user settings.
    /// </summary>
    public interface ISettingsService
    {
        IUserSettings GetUserSettings();
    }
}
