// Part of the text-mode Phone (the host's part of the app, what a platform head does): prints the screen as text:
// the page title, each visible element on its own line (indented by nesting), lists with numbered items, popups over
// the page, the loading indicator, the last command's notices, and the pending questions last.
using System.Globalization;
using System.Text;
using GoogleVisionBarCodeScanner;
using Xamarin.Forms;

namespace Phone;

internal sealed class ScreenPrinter
{
    private readonly PhoneHost _host;
    private readonly StringBuilder _out = new();

    public ScreenPrinter(PhoneHost host)
    {
        _host = host;
    }

    public string Print()
    {
        _out.Clear();
        var layers = Layer.Current();
        if (layers.Count == 0)
        {
            Add(0, "(no page shown)");
        }
        foreach (var layer in Enumerable.Reverse(layers))
        {
            PrintLayer(layer);
        }
        var loading = _host.Loading;
        if (loading != null)
        {
            Add(0, "[Loading] " + (loading.Length == 0 ? "..." : loading));
        }
        foreach (var notice in _host.Notices())
        {
            Add(0, notice);
        }
        foreach (var pending in _host.Questions())
        {
            Add(0, Question(pending.Question));
        }
        return _out.ToString().TrimEnd();
    }

    private void PrintLayer(Layer layer)
    {
        int depth = 0;
        var title = layer.Title;
        var type = layer.Content.GetType().Name;
        if (layer.Kind == "popup")
        {
            Add(0, "--- popup" + (title == null ? "" : ": " + title) + " (" + type + ") ---");
            depth = 1;
        }
        else
        {
            Add(0, "=== " + (title ?? "") + " (" + type + (layer.Kind == "modal" ? ", modal" : "") + ") ===");
        }
        foreach (var tabbed in layer.Tabs)
        {
            Add(depth, "[Tabs] " + string.Join(" | ", tabbed.Children.Select(p => p == tabbed.CurrentPage ? "*" + p.Title + "*" : p.Title)));
        }
        foreach (var item in layer.ToolbarItems)
        {
            Add(depth, Tree.Tag(item) + " " + Tree.Text(item) + (item.IsEnabled ? "" : " (disabled)"));
        }
        foreach (var child in layer.Content.LogicalChildren.ToList())
        {
            if (!(child is ToolbarItem) && !(child is Page))
            {
                PrintElement(child, depth, false);
            }
        }
    }

    // collapsed: inside a list item or a tappable frame whose texts are already on its line; only controls are printed.
    private void PrintElement(Element element, int depth, bool collapsed)
    {
        if (!Tree.Shown(element) || element is Page)
        {
            return;
        }
        var kind = Lists.Kind(element);
        if (kind != null)
        {
            PrintList(element, kind, depth);
            return;
        }
        if (!Tree.IsLeaf(element) && Tree.HasTap(element))
        {
            var text = Tree.Collapsed(element);
            if (text.Length == 0)
            {
                text = Tree.Text(element) ?? "";
            }
            Add(depth, (Tree.Tag(element, "Tap") + " " + text).TrimEnd());
            PrintChildren(element, depth + 1, true);
            return;
        }
        var line = Line(element, collapsed);
        if (line != null)
        {
            Add(depth, line);
        }
        if (!Tree.IsLeaf(element))
        {
            PrintChildren(element, depth, collapsed);
        }
    }

    private void PrintChildren(Element element, int depth, bool collapsed)
    {
        foreach (var child in element.LogicalChildren.ToList())
        {
            PrintElement(child, depth, collapsed);
        }
    }

    private void PrintList(Element list, string kind, int depth)
    {
        var views = Lists.Views(list);
        Add(depth, Tree.Tag(list, kind) + " " + views.Count + (views.Count == 1 ? " item" : " items"));
        foreach (var child in list.LogicalChildren.ToList())
        {
            if (!views.Contains(child))
            {
                PrintElement(child, depth + 1, false);
            }
        }
        for (int index = 0; index < views.Count; index++)
        {
            var view = views[index];
            if (Tree.Shown(view))
            {
                Add(depth + 1, "#" + index + (Lists.IsSelected(list, index) ? "*" : "") + " " + Tree.Collapsed(view));
                if (!(view is TextCell))
                {
                    PrintChildren(view, depth + 2, true);
                }
            }
        }
    }

    private static string Line(Element element, bool collapsed)
    {
        var tag = Tree.Tag(element);
        switch (element)
        {
            case Label label:
                var tap = Tree.HasTap(label);
                var text = Tree.LabelText(label);
                if ((collapsed && !tap) || (string.IsNullOrEmpty(text) && !tap))
                {
                    return null;
                }
                return tag + " " + text + (tap ? " (tap)" : "");
            case Button button:
                return tag + " " + Tree.Text(button) + Disabled(button);
            case ImageButton imageButton:
                return tag + " " + Tree.Text(imageButton) + Disabled(imageButton);
            case InputView input:
                var shown = input is Entry entry && entry.IsPassword && !string.IsNullOrEmpty(input.Text) ? new string('*', input.Text.Length) : input.Text ?? "";
                return tag + " " + (string.IsNullOrEmpty(input.Placeholder) ? "" : input.Placeholder + ": ") + "\"" + shown + "\""
                    + (input.IsReadOnly ? " (read-only)" : "") + Disabled(input);
            case Picker picker:
                var options = picker.Items.Select((t, i) => i + " " + t).ToList();
                return tag + " " + (string.IsNullOrEmpty(picker.Title) ? "" : picker.Title + ": ") + (Tree.Text(picker) ?? "(none)")
                    + (options.Count == 0 ? "" : "  {" + string.Join(" | ", options.Take(12)) + (options.Count > 12 ? " | ..." : "") + "}")
                    + Disabled(picker);
            case DatePicker date:
                // The date is always written as yyyy-MM-dd in the invariant culture, whatever the
                // DatePicker's Format is. A Xamarin.Forms DatePicker instead shows its Date in
                // that Format, which is "d" by default.
                return tag + " " + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + Disabled(date);
            case Switch toggle:
                return tag + " " + (toggle.IsToggled ? "on" : "off") + Disabled(toggle);
            case CheckBox checkBox:
                return tag + " " + (checkBox.IsChecked ? "on" : "off") + Disabled(checkBox);
            case RadioButton radio:
                return tag + " " + (radio.IsChecked ? "(x) " : "( ) ") + Tree.Text(radio) + Disabled(radio);
            case Image image:
                return Tree.HasTap(image) ? tag + " " + Tree.Text(image) + " (tap)" : null;
            case ActivityIndicator busy:
                return busy.IsRunning ? Tree.Tag(busy, "Busy") : null;
            case CameraView camera:
                return Tree.Tag(camera, "Camera") + (camera.IsScanning ? " scanning" : "");
            case TextCell cell:
                return collapsed ? null : tag + " " + Tree.Collapsed(cell);
            default:
                return null;
        }
    }

    private void Add(int depth, string line)
    {
        const int MaxLength = 240;
        _out.Append(' ', depth * 2).AppendLine(line.Length > MaxLength ? line.Substring(0, MaxLength) + "..." : line);
    }

    private static string Disabled(VisualElement element) => element.IsEnabled ? "" : " (disabled)";

    private static string Question(HostQuestion question)
    {
        var parts = new List<string>();
        void Part(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                parts.Add(Tree.Clean(text));
            }
        }
        Part(question.Title);
        Part(question.Message);
        var buttons = string.Join(" ", question.Buttons?.Where(b => b != null).Select(b => "[" + b + "]") ?? Enumerable.Empty<string>());
        string kind;
        switch (question.Kind)
        {
            case HostQuestionKind.Alert:
            case HostQuestionKind.Confirm:
                kind = "Alert";
                Part(buttons);
                break;
            case HostQuestionKind.ActionSheet:
                kind = "ActionSheet";
                Part(buttons);
                break;
            case HostQuestionKind.Prompt:
                kind = "Prompt";
                Part(question.Placeholder == null ? null : "(" + question.Placeholder + ")");
                Part(string.IsNullOrEmpty(question.InitialValue) ? null : "\"" + question.InitialValue + "\"");
                Part(buttons);
                break;
            default:
                kind = question.Kind.ToString();
                break;
        }
        return "[" + kind + "] " + string.Join(" / ", parts);
    }
}
