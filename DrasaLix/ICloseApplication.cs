/*
 * Contract that App resolves through DependencyService to close the app when it sleeps.
 */
namespace DrasaLix
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
