/*
 * Navigation driven by view model types: forward with or without a parameter, from the menu, back,
 * or out to a URL.
 */
using System.Threading.Tasks;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Services.Navigation
{
    public interface INavigationService
    {
        Task NavigateToAsync<TViewModel>() where TViewModel : IViewModel;
        Task NavigateToAsync<TViewModel, TParameter>(TParameter parameter) where TViewModel : IViewModel<TParameter>;
        /// <summary>
        /// This overload returns a Task&lt;TResult&gt;, so the target must derive from
        /// ViewModelBase&lt;TParameter, TResult&gt;. animate defaults to true.
        /// </summary>
        Task<TResult> NavigateToAsync<TViewModel, TParameter, TResult>(TParameter parameter, bool animate = true) where TViewModel : ViewModelBase<TParameter, TResult>;
        Task NavigateFromMenuToAsync<TViewModel, TParameter>(TParameter parameter) where TViewModel : IViewModel<TParameter>;
        Task NavigateFromMenuToAsync<TViewModel>() where TViewModel : IViewModel;
        Task NavigateBackAsync();
        Task NavigateToUrl(string url);
    }
}
