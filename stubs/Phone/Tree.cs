// Part of the text-mode Phone (the host's part of the app, what a platform head does): reading the element tree as
// the user sees it: what is visible, the text each element shows, its name (x:Name, kept in StyleId), what a tap does.
using System.Net;
using System.Text.RegularExpressions;
using FFImageLoading.Forms;
using GoogleVisionBarCodeScanner;
using Xamarin.Forms;

namespace Phone;

internal static class Tree
{
    public static bool Shown(Element element) => !(element is VisualElement visual) || visual.IsVisible;

    // The visible elements under the root (itself included), depth first; pages inside are not entered.
    public static IEnumerable<Element> Walk(Element root)
    {
        if (!Shown(root))
        {
            yield break;
        }
        yield return root;
        foreach (var child in root.LogicalChildren.ToList())
        {
            if (child is Page)
            {
                continue;
            }
            foreach (var element in Walk(child))
            {
                yield return element;
            }
        }
    }

    public static string Name(Element element) => string.IsNullOrEmpty(element.StyleId) ? null : element.StyleId;

    // The Xamarin.Forms type an element is (an app's StandardEntry shows as Entry).
    public static string TypeName(Element element)
    {
        for (var type = element.GetType(); type != null; type = type.BaseType)
        {
            if (type.Namespace == "Xamarin.Forms")
            {
                return type.Name.Split('`')[0];
            }
        }
        return element.GetType().Name;
    }

    public static string Tag(Element element, string type = null)
    {
        var name = Name(element);
        return "[" + (type ?? TypeName(element)) + (name == null ? "" : " " + name) + "]";
    }

    public static string Clean(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        text = Regex.Replace(text, @"[\uE000-\uF8FF]|[\uDB80-\uDBFF][\uDC00-\uDFFF]", "");
        return Regex.Replace(text, @"\s+", " ").Trim();
    }

    public static string LabelText(Label label)
    {
        var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
        if (label.TextType == TextType.Html && text != null)
        {
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
        }
        return Clean(text);
    }

    public static string ImageName(ImageSource source)
    {
        switch (source)
        {
            case FileImageSource file:
                return file.File;
            case UriImageSource uri:
                return uri.Uri?.ToString();
            case FontImageSource font:
                return Icon(font.Glyph);
            default:
                return null;
        }
    }

    // A font icon shows no text: it is known by its glyph's code point, e.g. "(icon f061)".
    public static string Icon(string glyph)
    {
        glyph = glyph?.Trim();
        return string.IsNullOrEmpty(glyph) ? "(icon)" : "(icon " + char.ConvertToUtf32(glyph, 0).ToString("x") + ")";
    }

    // The text an element shows, used to find it by text.
    public static string Text(Element element)
    {
        switch (element)
        {
            case Label label:
                return LabelText(label);
            case Button button:
                var text = Clean(button.Text);
                return string.IsNullOrEmpty(text) ? ImageName(button.ImageSource) ?? Icon(button.Text) : text;
            case ImageButton imageButton:
                return ImageName(imageButton.Source);
            case Image image:
                return ImageName(image.Source);
            case CachedImage cachedImage:
                return ImageName(cachedImage.Source);
            case MenuItem item:
                return Clean(item.Text);
            case RadioButton radio:
                return radio.Content is View view ? Collapsed(view) : Clean(radio.Content?.ToString());
            case TextCell cell:
                return Clean(cell.Text);
            case Page page:
                return Clean(page.Title);
            case InputView input:
                return input.Text;
            case Picker picker:
                return picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null;
            case DatePicker date:
                // This gives the date as yyyy-MM-dd whatever the DatePicker's Format is, unlike a
                // Xamarin.Forms DatePicker, which shows its Date in that Format ("d" by default).
                // So a date picker's text here can differ from what the control itself would show.
                return date.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            default:
                return null;
        }
    }

    public static string Placeholder(Element element)
    {
        switch (element)
        {
            case InputView input:
                return input.Placeholder;
            case Picker picker:
                return picker.Title;
            default:
                return null;
        }
    }

    // The texts shown in a subtree on one line (a list item, a tappable frame).
    public static string Collapsed(Element root)
    {
        var texts = new List<string>();
        foreach (var element in Walk(root))
        {
            string text = null;
            switch (element)
            {
                case Label label:
                    text = LabelText(label);
                    break;
                case Button _:
                case MenuItem _:
                    text = Text(element);
                    break;
                case TextCell cell:
                    text = Clean(string.Join(" | ", new[] { cell.Text, cell.Detail }.Where(t => !string.IsNullOrWhiteSpace(t))));
                    break;
                case InputView input:
                    text = string.IsNullOrEmpty(input.Text) ? null : "\"" + input.Text + "\"";
                    break;
                case Picker _:
                    text = Text(element);
                    break;
            }
            if (!string.IsNullOrWhiteSpace(text) && (texts.Count == 0 || texts[texts.Count - 1] != text))
            {
                texts.Add(text);
            }
        }
        if (texts.Count == 0)
        {
            var image = Walk(root).Where(e => e is Image || e is CachedImage || e is ImageButton).Select(Text).FirstOrDefault(t => !string.IsNullOrEmpty(t));
            return image == null ? "" : "(image " + image + ")";
        }
        return string.Join(" | ", texts);
    }

    public static IEnumerable<TapGestureRecognizer> Taps(Element element)
    {
        return element is View view ? view.GestureRecognizers.OfType<TapGestureRecognizer>() : Enumerable.Empty<TapGestureRecognizer>();
    }

    public static bool HasTap(Element element)
    {
        return Taps(element).Any() || (element is Label label && SpanTaps(label).Any());
    }

    public static IEnumerable<TapGestureRecognizer> SpanTaps(Label label)
    {
        return label.FormattedText?.Spans.SelectMany(s => s.GestureRecognizers.OfType<TapGestureRecognizer>()) ?? Enumerable.Empty<TapGestureRecognizer>();
    }

    // Controls the user acts on (shown even inside a collapsed list item or tappable frame).
    public static bool IsInteractive(Element element)
    {
        return element is Button || element is ImageButton || element is InputView || element is Picker || element is DatePicker
            || element is Switch || element is CheckBox || element is RadioButton || element is CameraView || HasTap(element)
            || Lists.Kind(element) != null;
    }

    // Elements printed on one line, whose children are not walked.
    public static bool IsLeaf(Element element)
    {
        return element is Label || element is Button || element is ImageButton || element is InputView || element is Picker
            || element is DatePicker || element is Switch || element is CheckBox || element is Image || element is ActivityIndicator
            || element is MenuItem || element is TextCell || (element is RadioButton radio && !(radio.Content is View));
    }

    // What tapping the element does: the nearest element, from it up, that reacts to a tap; null when none does.
    public static Func<string> TapAction(Element element)
    {
        for (var e = element; e != null && !(e is Page && e != element); e = e.Parent)
        {
            var target = e;
            if (target is VisualElement visual && !visual.IsEnabled && (target is Button || target is ImageButton || target is InputView))
            {
                return () => "! " + Describe(target) + " is disabled";
            }
            switch (target)
            {
                case Button button:
                    return () =>
                    {
                        button.SendClicked();
                        return null;
                    };
                case ImageButton imageButton:
                    return () =>
                    {
                        imageButton.SendClicked();
                        return null;
                    };
                case MenuItem item:
                    return () =>
                    {
                        item.Activate();
                        return null;
                    };
                case RadioButton radio:
                    return () =>
                    {
                        radio.IsChecked = true;
                        return null;
                    };
                case CheckBox checkBox:
                    return () =>
                    {
                        checkBox.IsChecked = !checkBox.IsChecked;
                        return null;
                    };
                case Switch toggle:
                    return () =>
                    {
                        toggle.IsToggled = !toggle.IsToggled;
                        return null;
                    };
                case Page page when page.Parent is TabbedPage tabbed:
                    return () =>
                    {
                        tabbed.CurrentPage = page;
                        return null;
                    };
            }
            if (HasTap(target))
            {
                return () =>
                {
                    SendTaps(target);
                    return null;
                };
            }
            if (target.Parent != null && Lists.Kind(target.Parent) != null)
            {
                var index = Lists.IndexOf(target.Parent, target);
                if (index >= 0)
                {
                    var list = target.Parent;
                    return () => Lists.Select(list, index);
                }
            }
        }
        return null;
    }

    public static void SendTaps(Element element)
    {
        var view = element as View;
        var taps = Taps(element).ToList();
        if (taps.Count == 0 && element is Label label)
        {
            taps = SpanTaps(label).ToList();
        }
        foreach (var tap in taps)
        {
            tap.SendTapped(view);
        }
    }

    public static string Describe(Element element)
    {
        var text = Text(element);
        return Tag(element) + (string.IsNullOrEmpty(text) ? "" : " " + text);
    }
}
