// Stand-in for Acr.UserDialogs: the platform progress dialog behind Loading(): shown and hidden through the host's
// notices "loading" (with the title) and "hideloading".
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    internal sealed class HostProgressDialog : IProgressDialog
    {
        public string Title { get; set; }

        public bool IsShowing { get; private set; }

        public void Show()
        {
            if (!IsShowing)
            {
                IsShowing = true;
                Host.Notify("loading", Title);
            }
        }

        public void Hide()
        {
            if (IsShowing)
            {
                IsShowing = false;
                Host.Notify("hideloading", null);
            }
        }

        public void Dispose()
        {
            Hide();
        }
    }
}
