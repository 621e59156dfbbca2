// Part of the text-mode Phone (the host's part of the app, what a platform head does): lists on screen (ListView,
// CollectionView, CarouselView, layouts with BindableLayout.ItemsSource), the views realised for their items, and
// what choosing an item does.
using Xamarin.Forms;

namespace Phone;

internal static class Lists
{
    // "ListView", "CollectionView", "CarouselView", "ItemsView" or "List" (a bindable layout); null for other elements.
    public static string Kind(Element element)
    {
        switch (element)
        {
            case ListView _:
                return "ListView";
            case CarouselView _:
                return "CarouselView";
            case CollectionView _:
                return "CollectionView";
            case ItemsView _:
                return "ItemsView";
            case Layout layout when BindableLayout.GetItemsSource(layout) != null:
                return "List";
            default:
                return null;
        }
    }

    // The realised view (or cell) of each item, in the items' order.
    public static List<Element> Views(Element list)
    {
        switch (list)
        {
            case ListView listView:
                return listView.ItemCells.Cast<Element>().ToList();
            case ItemsView itemsView:
                return itemsView.ItemViews.Cast<Element>().ToList();
        }
        var items = BindableLayout.GetItemsSource(list)?.Cast<object>().ToList() ?? new List<object>();
        var children = list.LogicalChildren.ToList();
        var views = new List<Element>();
        foreach (var item in items)
        {
            var view = children.FirstOrDefault(c => !views.Contains(c) && Equals(c.BindingContext, item));
            if (view != null)
            {
                views.Add(view);
            }
        }
        return views;
    }

    public static int IndexOf(Element list, Element view) => Views(list).IndexOf(view);

    public static bool IsSelected(Element list, int index)
    {
        var item = Views(list)[index].BindingContext;
        switch (list)
        {
            case ListView listView:
                return item != null && Equals(listView.SelectedItem, item);
            case CarouselView carousel:
                return carousel.Position == index;
            case SelectableItemsView selectable:
                return item != null && (Equals(selectable.SelectedItem, item) || (selectable.SelectedItems?.Contains(item) ?? false));
            default:
                return false;
        }
    }

    // Chooses item N as a tap would; returns a message when it cannot.
    public static string Select(Element list, int index)
    {
        var views = Views(list);
        if (index < 0 || index >= views.Count)
        {
            return "! no item #" + index + " in " + Tree.Tag(list, Kind(list)) + " (" + views.Count + " items)";
        }
        switch (list)
        {
            case ListView listView:
                listView.NotifyRowTapped(index);
                return null;
            case CarouselView carousel:
                // The user swipes to the item, then taps it (its tap recognizer or its one button), when it reacts.
                carousel.SelectItemAt(index);
                if (!Tree.Walk(views[index]).Any(e => Tree.HasTap(e) || e is Button || e is ImageButton))
                {
                    return null;
                }
                break;
        }
        var tapped = Tree.Walk(views[index]).FirstOrDefault(Tree.HasTap);
        if (tapped != null)
        {
            Tree.SendTaps(tapped);
            return null;
        }
        if (list is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
        {
            selectable.SelectItemAt(index);
            return null;
        }
        var action = Tree.Walk(views[index]).Where(e => e is Button || e is ImageButton || e is RadioButton).Select(Tree.TapAction).FirstOrDefault();
        return action != null ? action() : "! item #" + index + " does not react to a tap";
    }
}
