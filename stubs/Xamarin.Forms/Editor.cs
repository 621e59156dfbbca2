// Part of the Xamarin.Forms stand-in: Editor, a multi-line text input.
namespace Xamarin.Forms
{
    public class Editor : InputView
    {
        public void SendCompleted()
        {
        }
    }
}
