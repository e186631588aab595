// Stand-in for AsyncAwaitBestPractices.MVVM's AsyncCommand and AsyncCommand<T>.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices.MVVM
{
    /// <summary>
    /// Runs an asynchronous delegate as a command; Execute starts it without waiting and keeps a
    /// failure from crashing the app.
    /// </summary>
    public class AsyncCommand : IAsyncCommand
    {
        private readonly Func<Task> execute;
        private readonly Func<object, bool> canExecute;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public Task ExecuteAsync() => execute();

        public void Execute(object parameter) => RunAsync(execute).SafeFireAndForget();

        /// <summary>
        /// Raised on the calling thread: callers that may be off the main thread marshal it there.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Awaits the delegate, so that even an exception it throws before returning its task ends up in the task.</summary>
        internal static async Task RunAsync(Func<Task> action)
        {
            await action();
        }
    }

    /// <summary>
    /// Runs an asynchronous delegate taking a T as a command; Execute converts the command parameter
    /// to T and starts the delegate without waiting.
    /// </summary>
    public class AsyncCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T, Task> execute;
        private readonly Func<object, bool> canExecute;

        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public Task ExecuteAsync(T parameter) => execute(parameter);

        public void Execute(object parameter)
        {
            var value = ConvertParameter(parameter);
            AsyncCommand.RunAsync(() => execute(value)).SafeFireAndForget();
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        private static T ConvertParameter(object parameter)
        {
            if (parameter is T typed)
            {
                return typed;
            }

            var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (parameter == null)
            {
                if (!typeof(T).IsValueType || targetType != typeof(T))
                {
                    return default;
                }
            }
            else if (targetType.IsEnum && (parameter is string || parameter.GetType().IsPrimitive))
            {
                return parameter is string name
                    ? (T)Enum.Parse(targetType, name, ignoreCase: true)
                    : (T)Enum.ToObject(targetType, parameter);
            }
            else if (parameter is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType))
            {
                return (T)Convert.ChangeType(parameter, targetType, CultureInfo.InvariantCulture);
            }

            throw new InvalidCastException(
                $"The command parameter {parameter ?? "null"} ({parameter?.GetType().FullName ?? "no type"}) cannot be converted to {typeof(T).FullName}.");
        }
    }
}
