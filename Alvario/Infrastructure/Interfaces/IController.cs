/*
 * Minimal controller contract with parameterless Initialize and Run methods.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IController
    {
        void Initialize();

        void Run();
    }
}
