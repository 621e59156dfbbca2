// Part of the text-mode Phone (the host's part of the app, what a platform head does): the Xamarin.Forms stand-in's
// host. Questions wait as pending (latest on top) until a command answers them; notices are kept for the screen:
// the loading indicator while shown, and the toasts, opened URIs, e-mails... of the last command.
using Xamarin.Forms;

namespace Phone;

internal sealed class PhoneHost : IHost
{
    private readonly object _lock = new();
    private readonly List<PendingQuestion> _pending = new();
    private readonly List<string> _notices = new();
    private string _loading;

    public bool HasQuestion
    {
        get
        {
            lock (_lock)
            {
                return _pending.Count > 0;
            }
        }
    }

    public string Loading
    {
        get
        {
            lock (_lock)
            {
                return _loading;
            }
        }
    }

    public Task<string> AskAsync(HostQuestion question)
    {
        var pending = new PendingQuestion(question);
        if (question.Cancellation.IsCancellationRequested)
        {
            return Task.FromResult<string>(null);
        }
        lock (_lock)
        {
            _pending.Add(pending);
        }
        if (question.Cancellation.CanBeCanceled)
        {
            question.Cancellation.Register(() => Resolve(pending, null));
        }
        return pending.Answer.Task;
    }

    public void Notify(string kind, string text)
    {
        lock (_lock)
        {
            switch (kind)
            {
                case "loading":
                    _loading = text ?? "";
                    break;
                case "hideloading":
                    _loading = null;
                    break;
                default:
                    _notices.Add("[" + Label(kind) + "] " + text);
                    break;
            }
        }
    }

    public void Note(string line)
    {
        lock (_lock)
        {
            _notices.Add(line);
        }
    }

    public List<string> Notices()
    {
        lock (_lock)
        {
            return _notices.ToList();
        }
    }

    public void ClearNotices()
    {
        lock (_lock)
        {
            _notices.Clear();
        }
    }

    // Pending questions, oldest first.
    public List<PendingQuestion> Questions()
    {
        lock (_lock)
        {
            return _pending.ToList();
        }
    }

    // The latest pending question of one of the kinds (any kind when none given).
    public PendingQuestion Latest(params HostQuestionKind[] kinds)
    {
        lock (_lock)
        {
            return _pending.LastOrDefault(p => kinds.Length == 0 || kinds.Contains(p.Question.Kind));
        }
    }

    public void Resolve(PendingQuestion pending, string answer)
    {
        lock (_lock)
        {
            if (!_pending.Remove(pending))
            {
                return;
            }
        }
        pending.Answer.TrySetResult(answer);
    }

    public void CancelAll()
    {
        foreach (var pending in Questions())
        {
            Resolve(pending, null);
        }
    }

    private static string Label(string kind)
    {
        switch (kind)
        {
            case "openuri":
                return "OpenUri";
            default:
                return string.IsNullOrEmpty(kind) ? "Notice" : char.ToUpperInvariant(kind[0]) + kind.Substring(1);
        }
    }
}
