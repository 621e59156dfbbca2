// Stand-in for Acr.UserDialogs: PromptResult, the answer to PromptAsync (Ok = not cancelled, Text = typed text).
namespace Acr.UserDialogs
{
    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
    }
}
