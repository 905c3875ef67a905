namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// A part of the program that registers its classes in the container it is given.
    /// </summary>
    public interface IModule
    {
        void Register(IUnityContainer container);
    }

    /// <summary>
    /// The logging module's registration.
    /// </summary>
    public interface ILoggingContainer : IModule
    {
    }
}
