// Stand-in for Xamarin.Essentials.MainThread: runs work on the phone's main thread.
using System;
using System.Threading.Tasks;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => Phone.MainThread.IsCurrent;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Phone.MainThread.Post(action);
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            if (IsMainThread)
                return funcTask();

            var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Phone.MainThread.Post(async () =>
            {
                try
                {
                    await funcTask();
                    completion.SetResult(true);
                }
                catch (OperationCanceledException)
                {
                    completion.SetCanceled();
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            });
            return completion.Task;
        }
    }
}
