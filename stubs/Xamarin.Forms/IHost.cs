// Stand-in for Xamarin.Forms: the one interface through which the host program (the text-mode Phone, a platform
// head's part) takes what the app asks of the user or sends out of the app. Every question (alerts, confirms,
// action sheets, prompts, date picks, fingerprint readings, barcode scans, photo picks) waits on AskAsync; every
// one-way notice (loading shown or hidden, toasts, an URI opened, an e-mail, a share, the clipboard) goes to Notify.
// With no host set, questions answer null (cancel) and notices are dropped.
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public interface IHost
    {
        // Resolves with the chosen button's text, the typed text, "ok"/"fail" for a fingerprint,
        // the scanned code or the image path; null when the user cancels.
        Task<string> AskAsync(HostQuestion question);

        // kind: "loading", "hideloading", "toast", "openuri", "email", "share", "clipboard", "launch"...
        void Notify(string kind, string text);
    }
}
