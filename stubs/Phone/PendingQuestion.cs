// Part of the text-mode Phone (the host's part of the app, what a platform head does): a question to the user that
// waits for a command to answer it.
using Xamarin.Forms;

namespace Phone;

internal sealed class PendingQuestion
{
    public PendingQuestion(HostQuestion question)
    {
        Question = question;
    }

    public HostQuestion Question { get; }

    public TaskCompletionSource<string> Answer { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
}
