/*
 * Exposes a single parameterless Start method for application startup.
 */
namespace RalbeTra.Services.AppStart
{
    public interface IAppStartService
    {
        void Start();
    }
}
