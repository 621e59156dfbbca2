// Part of the text-mode Phone (the host's part of the app, what a platform head does): counts the HTTP requests in
// flight in this process (HttpClient's diagnostic events), so the Phone also waits for calls the app does not await.
using System.Diagnostics;

namespace Phone;

internal sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
{
    private readonly List<IDisposable> _subscriptions = new();
    private int _inFlight;

    public HttpWatch()
    {
        _subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));
    }

    public int InFlight => Math.Max(0, Volatile.Read(ref _inFlight));

    public void OnNext(DiagnosticListener listener)
    {
        if (listener.Name == "HttpHandlerDiagnosticListener")
        {
            lock (_subscriptions)
            {
                _subscriptions.Add(listener.Subscribe(this, name => name.StartsWith("System.Net.Http.", StringComparison.Ordinal)));
            }
        }
    }

    public void OnNext(KeyValuePair<string, object> value)
    {
        if (value.Key == "System.Net.Http.Request")
        {
            Interlocked.Increment(ref _inFlight);
        }
        else if (value.Key == "System.Net.Http.Response")
        {
            Interlocked.Decrement(ref _inFlight);
        }
    }

    public void OnCompleted()
    {
    }

    public void OnError(Exception error)
    {
    }

    public void Dispose()
    {
        lock (_subscriptions)
        {
            _subscriptions.ForEach(s => s.Dispose());
            _subscriptions.Clear();
        }
    }
}
