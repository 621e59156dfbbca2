/*
 * Holds one selectable event category for display: a name, an image string, a selected flag, and
 * background and text colours as strings.
 */
using ebank.Models.Base;

namespace ebank.Models
{
    public class EventType
    {
        public string name { get; set; }

        public string image { get; set; }

        public bool selected { get; set; }

        public string backgroundColor { get; set; }

        public string textColor { get; set; }
    }
}
