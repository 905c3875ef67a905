/*
 * A controller that can also reset a stored value.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IHideDebugModeOperation : IController
    {
        void ResetStoreValue();
    }
}
