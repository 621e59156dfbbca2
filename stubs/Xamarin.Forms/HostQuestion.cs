// Stand-in for Xamarin.Forms: part of the host interface (see IHost.cs).
using System.Threading;

namespace Xamarin.Forms
{
    public sealed class HostQuestion
    {
        public HostQuestionKind Kind { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        // The buttons offered, in order (accept first, then cancel, then the sheet's options).
        public string[] Buttons { get; set; } = new string[0];
        public string Placeholder { get; set; }
        public string InitialValue { get; set; }
        // When cancelled, the host drops the question and AskAsync resolves null.
        public CancellationToken Cancellation { get; set; }
    }
}
