/*
 * Layout helpers. One finds a view's position by adding offsets and top-left margins up the whole
 * parent chain; the other converts to an integer System.Drawing rectangle.
 */
using Xamarin.Forms;

namespace ebank.Helpers
{
    public static class ViewHelpers
    {
        public static Rectangle GetAbsoluteBounds(this View element)
        {
            Element looper = element;

            var absoluteX = element.X + element.Margin.Left;
            var absoluteY = element.Y + element.Margin.Top;

            while (looper.Parent != null)
            {
                looper = looper.Parent;
                // Ancestors that are not Views, such as pages, add no offset.
                if (looper is View v)
                {
                    absoluteX += v.X + v.Margin.Left;
                    absoluteY += v.Y + v.Margin.Top;
                }
            }

            return new Rectangle(absoluteX, absoluteY, element.Width, element.Height);
        }

        /// <summary>
        /// The casts truncate toward zero; for example, 10.7 becomes 10.
        /// </summary>
        public static System.Drawing.Rectangle ToSystemRectangle(this Rectangle rect) =>
            new System.Drawing.Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
    }
}
