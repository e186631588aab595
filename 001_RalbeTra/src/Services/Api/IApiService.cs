/*
 * Exposes the main and configuration API clients plus a ChangeClient operation.
 */
namespace RalbeTra.Services.Api
{
    public interface IApiService
    {
        IApi Api { get; }

        IConfigApi ConfigApi { get; }

        void ChangeClient();
    }
}
