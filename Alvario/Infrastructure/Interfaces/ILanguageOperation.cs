/*
 * A controller that also reports an activation check as a boolean.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface ILanguageOperation : IController
    {
        bool CheckActivation();
    }
}
