// Stand-in for Acr.UserDialogs: IProgressDialog, what Loading() returns (the app only disposes it to hide it).
using System;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
    }
}
