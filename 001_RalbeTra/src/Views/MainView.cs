using AsyncAwaitBestPractices;
using RalbeTra.Controls;
using RalbeTra.Ioc;
using RalbeTra.ViewModels;
using Xamarin.Forms;

namespace RalbeTra.Views
{
    /// <summary>
    /// The signed-in shell: the menu as the flyout and the home page as the first detail, inside a
    /// navigation page so menu choices can replace it and pages can be pushed on it.
    /// </summary>
    public class MainView : FlyoutPage
    {
        public MainView()
        {
            var menuViewModel = IoCProvider.Resolve<MenuViewModel>();
            menuViewModel.Prepare();
            Flyout = new MenuView { BindingContext = menuViewModel };

            var homeViewModel = IoCProvider.Resolve<HomeViewModel>();
            homeViewModel.Prepare();
            Detail = new CustomNavigationPage(new HomeView { BindingContext = homeViewModel });

            menuViewModel.InitialiseAsync().SafeFireAndForget();
            homeViewModel.InitialiseAsync().SafeFireAndForget();
        }
    }
}
