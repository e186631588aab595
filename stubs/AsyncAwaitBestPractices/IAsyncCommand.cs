// Stand-in for AsyncAwaitBestPractices.MVVM's IAsyncCommand and IAsyncCommand<T>.
using System.Threading.Tasks;
using System.Windows.Input;

namespace AsyncAwaitBestPractices.MVVM
{
    /// <summary>An ICommand whose work is a Task that callers can also await.</summary>
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();

        void RaiseCanExecuteChanged();
    }

    /// <summary>An ICommand taking a parameter of type T whose work is a Task that callers can also await.</summary>
    public interface IAsyncCommand<in T> : ICommand
    {
        Task ExecuteAsync(T parameter);

        void RaiseCanExecuteChanged();
    }
}
