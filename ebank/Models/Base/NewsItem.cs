/*
 * Holds one news entry with its text, full and thumbnail image bytes, link, order and display
 * window; Source and ThumbnailImage wrap the byte arrays as Xamarin.Forms stream image sources.
 */
using System;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class NewsItem
    {
        public Int32 APP_ERPApplicationNews_Id { get; set; }
        public string ERPApplicationNews_Title { get; set; }
        public string ERPApplicationNews_Detail { get; set; }
        public Byte[] ERPClientApplicationNews_Image { get; set; }
        public string ERPClientApplicationNews_Url { get; set; }
        public Int32 ERPClientApplicationNews_Order { get; set; }
        public Int32 ERPClientApplicationNews_ShowInCarrousel { get; set; }
        public DateTime ERPClientApplicationNews_From { get; set; }
        public DateTime ERPClientApplicationNews_To { get; set; }
        /// <summary>
        /// True only when the carousel flag equals exactly 1.
        /// </summary>
        public bool ShowImage => ERPClientApplicationNews_ShowInCarrousel == 1;
        public Byte[] ERPClientApplicationNews_ThumbnailImage { get; set; }
        public string UrlSource { get; set; }

        public StreamImageSource Source
        {
            get
            {
                // Each read creates a new image source whose factory opens a fresh MemoryStream
                // over the current array, so no stream is shared; the array must be non-null when
                // the factory runs, because MemoryStream throws on null.
                return ImageSource.FromStream(() => { return new System.IO.MemoryStream(this.ERPClientApplicationNews_Image); }) as StreamImageSource;
            }
        }

        public StreamImageSource ThumbnailImage
        {
            get
            {
                return ImageSource.FromStream(() => { return new System.IO.MemoryStream(this.ERPClientApplicationNews_ThumbnailImage); }) as StreamImageSource;
            }
        }
    }
}
