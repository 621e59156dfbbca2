// Stand-in for Xamarin.Forms: part of the host interface (see IHost.cs).
namespace Xamarin.Forms
{
    public enum HostQuestionKind
    {
        Alert,
        Confirm,
        ActionSheet,
        Prompt,
        Fingerprint,
        Scan,
        Photo
    }
}
