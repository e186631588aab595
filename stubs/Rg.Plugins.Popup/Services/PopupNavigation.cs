// Stands in for Rg.Plugins.Popup's PopupNavigation: the one popup stack of the app.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        private static readonly Lazy<IPopupNavigation> _instance =
            new Lazy<IPopupNavigation>(() => new PopupNavigationImplementation());

        public static IPopupNavigation Instance => _instance.Value;
    }

    /// <summary>
    /// Stack changes run on the Forms main thread when Forms has one (Device.PlatformServices set
    /// and the caller is elsewhere), otherwise on the caller's thread. A pushed page gets the
    /// application as its parent, so its DynamicResource and StaticResource lookups reach the
    /// app's resources, and gets its Appearing; a removed one gets Disappearing and loses its
    /// parent. No time passes for animations.
    /// </summary>
    internal sealed class PopupNavigationImplementation : IPopupNavigation
    {
        private readonly object _lock = new object();
        private readonly List<PopupPage> _stack = new List<PopupPage>();
        private readonly HashSet<PopupPage> _leaving = new HashSet<PopupPage>();

        public event EventHandler<PopupNavigationEventArgs> Popping;

        public event EventHandler<PopupNavigationEventArgs> Popped;

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_lock)
                {
                    return _stack.ToArray();
                }
            }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            return OnMainThread(() =>
            {
                lock (_lock)
                {
                    if (_stack.Contains(page))
                    {
                        throw new InvalidOperationException("This popup is already open.");
                    }

                    _stack.Add(page);
                }

                page.Parent = Application.Current;
                page.SendAppearing();
            });
        }

        public Task PopAsync(bool animate = true)
        {
            return OnMainThread(() =>
            {
                var page = Top();
                if (page == null)
                {
                    throw new InvalidOperationException("No popup is open.");
                }

                return RemoveAsync(page, animate);
            });
        }

        public Task PopAllAsync(bool animate = true)
        {
            return OnMainThread(async () =>
            {
                for (var page = Top(); page != null; page = Top())
                {
                    await RemoveAsync(page, animate);
                }
            });
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            return OnMainThread(() =>
            {
                lock (_lock)
                {
                    if (!_stack.Contains(page) || _leaving.Contains(page))
                    {
                        throw new InvalidOperationException("This popup is not open.");
                    }
                }

                return RemoveAsync(page, animate);
            });
        }

        /// <summary>The top popup that is not already on its way out.</summary>
        private PopupPage Top()
        {
            lock (_lock)
            {
                return _stack.LastOrDefault(p => !_leaving.Contains(p));
            }
        }

        /// <summary>
        /// Popping is raised, then the platform takes the page off the screen on a later turn of
        /// the main loop; only then does the page leave the stack, disappear and raise Popped.
        /// </summary>
        private async Task RemoveAsync(PopupPage page, bool animate)
        {
            var args = new PopupNavigationEventArgs(page);

            lock (_lock)
            {
                _leaving.Add(page);
            }

            Popping?.Invoke(this, args);
            await Task.Yield();

            lock (_lock)
            {
                _stack.Remove(page);
                _leaving.Remove(page);
            }

            try
            {
                page.SendDisappearing();
            }
            finally
            {
                page.Parent = null;
                Popped?.Invoke(this, args);
            }
        }

        private static Task OnMainThread(Action action)
        {
            return OnMainThread(() =>
            {
                action();
                return Task.CompletedTask;
            });
        }

        private static Task OnMainThread(Func<Task> action)
        {
            if (IsInvokeRequired())
            {
                return Device.InvokeOnMainThreadAsync(action);
            }

            try
            {
                return action();
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }

        private static bool IsInvokeRequired()
        {
            try
            {
                return Device.IsInvokeRequired;
            }
            catch (Exception)
            {
                // Forms.Init has not run: there is no main thread to go to.
                return false;
            }
        }
    }
}
