using System;
using System.Linq;
using System.Threading.Tasks;
using RalbeTra.Common;
using Xamarin.Forms;

namespace RalbeTra.ViewModels.Base
{
    /// <summary>
    /// A screen that returns a value to its caller through Result.
    /// </summary>
    public abstract class ViewModelBase<TParameter, TResult> : ViewModelBase<TParameter>
    {
        readonly TaskCompletionSource<TResult> resultCompletionSource = new TaskCompletionSource<TResult>();

        public Task<TResult> Result => resultCompletionSource.Task;

        public async Task SetResultAndClose(TResult output)
        {
            // TrySetResult makes only the first result count; later calls, including the one from
            // ViewDisappeared, are ignored.
            resultCompletionSource.TrySetResult(output);

            await Close().ConfigureAwait(false);
        }

        public override void ViewDisappeared()
        {
            // Leaving without an explicit result completes the caller's wait with the default
            // value instead of leaving it waiting forever. A page that another page only covers is
            // still in the navigation stack below that page, and its caller goes on waiting.
            var mainPage = Application.Current?.MainPage;
            var stack = (mainPage is FlyoutPage flyout ? flyout.Detail : mainPage)?.Navigation.NavigationStack;
            if (stack?.Any(p => p.BindingContext == this) == true && stack.Last().BindingContext != this)
            {
                return;
            }

            resultCompletionSource.TrySetResult(default(TResult));
        }

        public virtual Task Close()
        {
            return NavigationService.NavigateBackAsync();
        }
    }
}
