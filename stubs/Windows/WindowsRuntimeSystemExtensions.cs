// Stand-in for the helpers that come with the Windows Runtime API for .NET
// (System.Runtime.WindowsRuntime): AsTask and await on an IAsyncOperation of this stand-in.
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;

namespace System;

public static class WindowsRuntimeSystemExtensions
{
    public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> source)
    {
        return ((AsyncOperation<TResult>)source).Task;
    }

    /// <summary>
    /// The task ends as cancelled when the token is cancelled before the operation ends.
    /// </summary>
    public static async Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> source, CancellationToken cancellationToken)
    {
        var cancelled = new TaskCompletionSource<TResult>();
        using (cancellationToken.Register(() => cancelled.TrySetCanceled(cancellationToken)))
        {
            return await await Task.WhenAny(source.AsTask(), cancelled.Task);
        }
    }

    public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> source)
    {
        return source.AsTask().GetAwaiter();
    }
}
