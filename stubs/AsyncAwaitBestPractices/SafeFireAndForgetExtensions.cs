// Stand-in for AsyncAwaitBestPractices' SafeFireAndForget extension.
using System;
using System.Diagnostics;
using System.Threading.Tasks;

/// <summary>
/// In the global namespace, so that files importing only AsyncAwaitBestPractices.MVVM, or no namespace
/// of this library at all, reach it too.
/// </summary>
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
