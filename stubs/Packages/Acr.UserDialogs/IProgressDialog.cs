// Stand-in for Acr.UserDialogs: IProgressDialog, what Loading() returns (the app only disposes it to hide it).
using System;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        bool IsShowing { get; }
        void Show();
        void Hide();
    }
}
