// Stand-in for Xamarin.Essentials: Email. Composing tells the host (notice "email": "to=a,b; subject=...; body=...").
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var to = message?.To == null ? string.Empty : string.Join(",", message.To);
            Host.Notify("email", "to=" + to + "; subject=" + message?.Subject + "; body=" + message?.Body);
            return Task.CompletedTask;
        }
    }
}
