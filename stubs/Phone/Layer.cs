// Part of the text-mode Phone (the host's part of the app, what a platform head does): one layer of the screen (the
// page shown, the top modal page, a popup), with the chain of pages it shows (containers down to the content page).
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Phone;

internal sealed class Layer
{
    private Layer(string kind, Page root)
    {
        Kind = kind;
        Root = root;
        for (var page = root; page != null; page = Inner(page))
        {
            Chain.Add(page);
        }
    }

    public string Kind { get; }

    public Page Root { get; }

    public List<Page> Chain { get; } = new();

    public Page Content => Chain[Chain.Count - 1];

    public string Title => Enumerable.Reverse(Chain).Select(p => p.Title).FirstOrDefault(t => !string.IsNullOrWhiteSpace(t));

    public IEnumerable<ToolbarItem> ToolbarItems => Chain.SelectMany(p => p.ToolbarItems).Distinct();

    public IEnumerable<TabbedPage> Tabs => Chain.OfType<TabbedPage>();

    // Everything visible in this layer, in screen order: toolbar items, tabs, then the content page's tree.
    public IEnumerable<Element> Elements()
    {
        return ToolbarItems.Cast<Element>()
            .Concat(Tabs.SelectMany(t => t.Children))
            .Concat(Tree.Walk(Content))
            .Distinct();
    }

    // The layers shown, topmost first: popups (latest first), then the top modal page or else the main page.
    public static List<Layer> Current()
    {
        var layers = new List<Layer>();
        var main = Application.Current?.MainPage;
        foreach (var popup in PopupNavigation.Instance.PopupStack.Reverse())
        {
            layers.Add(new Layer("popup", popup));
        }
        var modal = main?.Navigation.ModalStack.LastOrDefault();
        if (modal != null)
        {
            layers.Add(new Layer("modal", modal));
        }
        else if (main != null)
        {
            layers.Add(new Layer("page", main));
        }
        return layers;
    }

    private static Page Inner(Page page)
    {
        switch (page)
        {
            case FlyoutPage flyout:
                return flyout.IsPresented && flyout.Flyout != null ? flyout.Flyout : flyout.Detail;
            case NavigationPage navigation:
                return navigation.CurrentPage;
            case TabbedPage tabbed:
                return tabbed.CurrentPage;
            default:
                return null;
        }
    }
}
