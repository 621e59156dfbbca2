/*
 * One date cell for display: month, day and weekday text, a selected flag, and colors held as
 * strings.
 */
namespace ebank.Models.Base
{
    public class DateItem
    {
        public string month { get; set; }
        public string day { get; set; }
        public string dayWeek { get; set; }
        public bool selected { get; set; }
        public string backgroundColor { get; set; }
        public string textColor { get; set; }
    }
}
