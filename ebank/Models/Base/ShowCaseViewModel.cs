/*
 * Describes one step of an on-screen help walkthrough: an action keyword, a target view, its text
 * and where that text sits.
 */
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class ShowCaseViewModel
    {
        public string Action { get; set; }
        public double time { get; set; }
        public View ViewName { get; set; }
        public string ViewTex { get; set; }
        public HorizontalPosition TextHorizontalPosition { get; set; }
        public VerticalPosition TextVerticalPosition { get; set; }
    }
}
