// Part of the text-mode Phone (the host's part of the app, what a platform head does): the UI thread, one loop of
// posted callbacks, installed as its SynchronizationContext. It counts the work queued or running and the async-void
// operations started on it (they call OperationStarted/OperationCompleted on the context they captured).
using System.Collections.Concurrent;

namespace Phone;

internal sealed class UiLoop : SynchronizationContext, IDisposable
{
    private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new();
    private readonly Thread _thread;
    private readonly Action<Exception> _onError;
    private int _work;
    private int _operations;

    public UiLoop(Action<Exception> onError)
    {
        _onError = onError;
        _thread = new Thread(Loop) { IsBackground = true, Name = "Phone UI" };
        _thread.Start();
    }

    // Callbacks queued or running.
    public int Work => Volatile.Read(ref _work);

    // Async-void operations not yet completed.
    public int Operations => Volatile.Read(ref _operations);

    public bool IsUiThread => Thread.CurrentThread == _thread;

    public override void Post(SendOrPostCallback d, object state)
    {
        Interlocked.Increment(ref _work);
        try
        {
            _queue.Add((d, state));
        }
        catch (InvalidOperationException)
        {
            Interlocked.Decrement(ref _work);
        }
    }

    public override void Send(SendOrPostCallback d, object state)
    {
        if (IsUiThread)
        {
            d(state);
            return;
        }
        Invoke(() =>
        {
            d(state);
            return true;
        }, Timeout.InfiniteTimeSpan);
    }

    public override SynchronizationContext CreateCopy() => this;

    public override void OperationStarted() => Interlocked.Increment(ref _operations);

    public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

    // Runs the function on the UI thread and returns its result; throws TimeoutException when the UI thread is stuck.
    public T Invoke<T>(Func<T> function, TimeSpan timeout)
    {
        if (IsUiThread)
        {
            return function();
        }
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Post(_ =>
        {
            try
            {
                done.SetResult(function());
            }
            catch (Exception e)
            {
                done.SetException(e);
            }
        }, null);
        if (!done.Task.Wait(timeout))
        {
            throw new TimeoutException("the UI thread is busy");
        }
        return done.Task.GetAwaiter().GetResult();
    }

    public void Dispose()
    {
        _queue.CompleteAdding();
        if (!IsUiThread)
        {
            _thread.Join(TimeSpan.FromSeconds(5));
        }
    }

    private void Loop()
    {
        SetSynchronizationContext(this);
        foreach (var (callback, state) in _queue.GetConsumingEnumerable())
        {
            try
            {
                callback(state);
            }
            catch (Exception e)
            {
                _onError(e);
            }
            finally
            {
                Interlocked.Decrement(ref _work);
            }
        }
    }
}
