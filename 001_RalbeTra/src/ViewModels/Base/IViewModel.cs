/*
 * Lifecycle contract for view models: appear and disappear callbacks, preparation, and async
 * initialisation. A generic variant receives navigation data.
 */
using System.Threading.Tasks;
using TinyIoC;

namespace RalbeTra.ViewModels.Base
{
    public interface IViewModel
    {
        void ViewAppeared();
        void ViewDisappeared();
        void Prepare();
        Task InitialiseAsync();
    }

    public interface IViewModel<TParameter> : IViewModel
    {
        void Prepare(TParameter navigationData);
        Task InitialiseAsync(TParameter navigationData);
    }
}
