// Stand-in for the Windows Runtime API (Windows.winmd, not served here): the asynchronous operation
// and the typed event handler of Windows.Foundation, as the Bluetooth adapters use them. An
// operation here is a .NET task; AsTask and await (WindowsRuntimeSystemExtensions) hand it back.
using System.Threading.Tasks;

namespace Windows.Foundation;

public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

public interface IAsyncOperation<TResult>
{
}

internal sealed class AsyncOperation<TResult> : IAsyncOperation<TResult>
{
    internal AsyncOperation(Task<TResult> task)
    {
        Task = task;
    }

    internal Task<TResult> Task { get; }
}

internal static class AsyncOperation
{
    internal static IAsyncOperation<TResult> FromResult<TResult>(TResult result)
    {
        return new AsyncOperation<TResult>(System.Threading.Tasks.Task.FromResult(result));
    }
}
