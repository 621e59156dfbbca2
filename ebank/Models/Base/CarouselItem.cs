/*
 * Carousel slide: ID, order and position, name, title, type and description texts, a source URL,
 * and Xamarin colors for a background plus a start and end color pair.
 */
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class CarouselItem
    {
        public int ID { get; set; }
        public int Order { get; set; }
        public int Position { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string URLSource { get; set; }
        public Color BackgroundColor { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
    }
}
