// Stand-in for AsyncAwaitBestPractices' SafeFireAndForget extension.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        /// <summary>
        /// Lets the task run without awaiting it; a failure goes to onException (when given) instead
        /// of being lost or crashing the process.
        /// </summary>
        public static async void SafeFireAndForget(this Task task, Action<Exception> onException = null)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                if (onException != null)
                {
                    onException(ex);
                }
                else
                {
                    Debug.WriteLine($"SafeFireAndForget: {ex}");
                }
            }
        }
    }
}

/// <summary>
/// Makes SafeFireAndForget reachable from files that import only AsyncAwaitBestPractices.MVVM, or
/// no namespace of this library at all. Extension methods of the global namespace are looked up
/// before those brought in by using directives, so a file importing AsyncAwaitBestPractices as well
/// binds here without ambiguity; both do the same.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static class AsyncAwaitBestPracticesGlobalExtensions
{
    public static void SafeFireAndForget(this Task task, Action<Exception> onException = null)
        => AsyncAwaitBestPractices.SafeFireAndForgetExtensions.SafeFireAndForget(task, onException);
}
