// Part of the Xamarin.Forms stand-in: ToolbarItem, an item of a page's toolbar.
using System;

namespace Xamarin.Forms
{
    public class ToolbarItem : MenuItem
    {
        public ToolbarItem()
        {
        }

        public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
        {
            Text = name;
            IconImageSource = icon;
            // A null action is skipped in this stub, whereas Xamarin.Forms throws
            // ArgumentNullException.
            if (activated != null)
            {
                Clicked += (s, e) => activated();
            }
            Order = order;
            Priority = priority;
        }

        public ToolbarItemOrder Order { get; set; }

        public int Priority { get; set; }
    }
}
