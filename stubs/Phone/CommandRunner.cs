// Part of the text-mode Phone (the host's part of the app, what a platform head does): carries out the user's
// commands on the UI thread (tap, type, pick, item, check, date, menu, back, answer, finger, scan, photo, enter).
// A command returns null, or one line to show above the screen (an error starts with "!").
using System.Globalization;
using System.Reflection;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Phone;

/// <summary>
/// Execute reads the first word, dispatches to one handler per command, and turns any exception a
/// handler throws into an error line through PhoneSession.Describe. The control commands locate
/// their target with Find, which goes through the layers Layer.Current returns and, within a layer,
/// tries ever looser matches before moving to the next layer. Handlers then set control properties
/// directly or call the control's Send methods. The answer, finger, scan, photo and back commands
/// settle pending host questions through PhoneHost's Latest and Resolve.
/// </summary>
internal sealed class CommandRunner
{
    private static readonly HostQuestionKind[] Dialogs =
        { HostQuestionKind.Alert, HostQuestionKind.Confirm, HostQuestionKind.ActionSheet, HostQuestionKind.Prompt };

    private readonly PhoneHost _host;

    public CommandRunner(PhoneHost host)
    {
        _host = host;
    }

    public string Execute(string text)
    {
        var line = new CommandLine(text);
        var command = line.Word().ToLowerInvariant();
        try
        {
            switch (command)
            {
                case "":
                case "screen":
                    return null;
                case "tap":
                    return Tap(line.Rest());
                case "type":
                    return Type(line.Word(), line.Rest());
                case "enter":
                    return Enter(line.Rest());
                case "pick":
                    return Pick(line.Word(), line.Rest());
                case "item":
                    return Item(line.Rest());
                case "check":
                    return Check(line.Rest());
                case "date":
                    return Date(line.Word(), line.Rest());
                case "menu":
                    return Menu();
                case "back":
                    return Back();
                case "answer":
                    return Answer(line.Rest());
                case "finger":
                    return Resolve(HostQuestionKind.Fingerprint, line.Rest().ToLowerInvariant());
                case "scan":
                    return Resolve(HostQuestionKind.Scan, line.Rest());
                case "photo":
                    var path = line.Rest();
                    return Resolve(HostQuestionKind.Photo, path.Length == 0 ? null : Path.GetFullPath(path));
                default:
                    return "! unknown command '" + command + "' (screen, tap, type, enter, pick, item, check, date, menu, back, answer, finger, scan, photo, quit)";
            }
        }
        catch (Exception e)
        {
            return "! " + PhoneSession.Describe(e);
        }
    }

    private string Tap(string target)
    {
        var element = Find(target, e => Tree.TapAction(e) != null, "tappable element", out var error);
        return element == null ? error : Tree.TapAction(element)();
    }

    private string Type(string target, string text)
    {
        var element = Find(target, e => e is InputView, "Entry, Editor or SearchBar", out var error);
        if (element == null)
        {
            return error;
        }
        var input = (InputView)element;
        if (!input.IsEnabled || input.IsReadOnly)
        {
            return "! " + Tree.Describe(input) + " is " + (input.IsEnabled ? "read-only" : "disabled");
        }
        input.Focus();
        // Setting Text once raises a single TextChanged carrying the whole text, whereas typing on
        // a device raises one per keystroke.
        input.Text = text;
        input.Unfocus();
        return null;
    }

    // The keyboard's return key: Completed (Entry, Editor) or the search button (SearchBar).
    private string Enter(string target)
    {
        var element = Find(target, e => e is InputView, "Entry, Editor or SearchBar", out var error);
        switch (element)
        {
            case null:
                return error;
            case Entry entry:
                entry.SendCompleted();
                return null;
            case Editor editor:
                editor.SendCompleted();
                return null;
            case SearchBar search:
                search.SendSearchButtonPressed();
                return null;
            default:
                return "! " + Tree.Describe(element) + " has no return key";
        }
    }

    private string Pick(string target, string choice)
    {
        // (a Picker with no name, title or choice yet is known by its options)
        var element = Find(target, e => e is Picker, "Picker", out var error)
            ?? Layer.Current().SelectMany(l => l.Elements()).OfType<Picker>().FirstOrDefault(p => p.Items.Any(t => Contains(t, target)));
        if (element == null)
        {
            return error;
        }
        var picker = (Picker)element;
        picker.Focus();
        var items = picker.Items.ToList();
        int index = items.FindIndex(t => string.Equals(t?.Trim(), choice, StringComparison.OrdinalIgnoreCase));
        if (index < 0 && int.TryParse(choice, out var number) && number >= 0 && number < items.Count)
        {
            index = number;
        }
        if (index < 0)
        {
            index = items.FindIndex(t => t != null && t.IndexOf(choice, StringComparison.OrdinalIgnoreCase) >= 0);
        }
        if (index < 0)
        {
            picker.Unfocus();
            return "! " + Tree.Describe(picker) + " has no option '" + choice + "' (" + string.Join(" | ", items) + ")";
        }
        picker.SelectedIndex = index;
        picker.Unfocus();
        return null;
    }

    // item [TARGET] N
    private string Item(string rest)
    {
        var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || !int.TryParse(words[words.Length - 1], out var index))
        {
            return "! usage: item [LIST] N";
        }
        var target = string.Join(" ", words.Take(words.Length - 1)).Trim('"');
        Element list;
        if (target.Length == 0 || target.Equals("list", StringComparison.OrdinalIgnoreCase))
        {
            var lists = Layer.Current().Select(l => l.Elements().Where(e => Lists.Kind(e) != null).ToList()).FirstOrDefault(l => l.Count > 0);
            if (lists == null)
            {
                return "! no list on screen";
            }
            if (lists.Count > 1)
            {
                return "! several lists on screen: " + string.Join(", ", lists.Select(l => Tree.Tag(l, Lists.Kind(l)))) + "; name one";
            }
            list = lists[0];
        }
        else
        {
            list = Find(target, e => Lists.Kind(e) != null, "list", out var error);
            if (list == null)
            {
                return error;
            }
        }
        return Lists.Select(list, index);
    }

    private string Check(string target)
    {
        var element = Find(target, e => e is Switch || e is CheckBox || e is RadioButton, "Switch, CheckBox or RadioButton", out var error)
            ?? RowToggle(target);
        switch (element)
        {
            case null:
                return error;
            case Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                return null;
            case CheckBox checkBox:
                checkBox.IsChecked = !checkBox.IsChecked;
                return null;
            default:
                ((RadioButton)element).IsChecked = true;
                return null;
        }
    }

    // The Switch or CheckBox in the list row that shows TARGET (a row's check box has no name of its own).
    private static Element RowToggle(string target)
    {
        target = (target ?? "").Trim();
        return target.Length == 0 ? null : Layer.Current()
            .SelectMany(layer => layer.Elements().Where(e => Lists.Kind(e) != null))
            .SelectMany(Lists.Views)
            .Where(row => Shows(row, target) && !Tree.Walk(row).Skip(1).Any(e => Lists.Kind(e) != null && Lists.Views(e).Any(inner => Shows(inner, target))))
            .Select(row => Tree.Walk(row).FirstOrDefault(e => e is Switch || e is CheckBox || e is RadioButton))
            .FirstOrDefault(e => e != null);
    }

    // (a row inside a row, e.g. a question's answers: the innermost row showing TARGET is the one meant)
    private static bool Shows(Element row, string target) => Tree.Walk(row).Any(e => Same(Tree.Text(e), target) || Contains(Tree.Text(e), target));

    private string Date(string target, string text)
    {
        if (!DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
        {
            return "! usage: date TARGET yyyy-MM-dd";
        }
        var element = Find(target, e => e is DatePicker, "DatePicker", out var error);
        if (element == null)
        {
            return error;
        }
        var picker = (DatePicker)element;
        picker.Focus();
        picker.Date = date;
        picker.Unfocus();
        return null;
    }

    private string Menu()
    {
        var layer = Layer.Current().LastOrDefault();
        var flyout = layer?.Chain.OfType<FlyoutPage>().LastOrDefault();
        if (flyout == null)
        {
            return "! no flyout menu on this page";
        }
        flyout.IsPresented = true;
        return null;
    }

    // The phone's back button: closes a dialog, then a popup, then goes back from the modal or current page.
    private string Back()
    {
        var question = _host.Latest();
        if (question != null && question.Question.Kind != HostQuestionKind.Scan)
        {
            _host.Resolve(question, null);
            return null;
        }
        var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
        if (popup != null)
        {
            var overridden = popup.GetType().GetMethod("OnBackButtonPressed", BindingFlags.Instance | BindingFlags.NonPublic)?.DeclaringType != typeof(Page);
            if (!(overridden && popup.SendBackButtonPressed()) && PopupNavigation.Instance.PopupStack.Contains(popup))
            {
                PopupNavigation.Instance.RemovePageAsync(popup);
            }
            return null;
        }
        var main = Application.Current?.MainPage;
        if (main == null)
        {
            return "! no page shown";
        }
        var modal = main.Navigation.ModalStack.LastOrDefault();
        if (modal != null)
        {
            if (!modal.SendBackButtonPressed() && main.Navigation.ModalStack.LastOrDefault() == modal)
            {
                main.Navigation.PopModalAsync();
            }
            return null;
        }
        return main.SendBackButtonPressed() ? null : "(nothing to go back to: the phone would close the app)";
    }

    private string Answer(string text)
    {
        var pending = _host.Latest(Dialogs) ?? _host.Latest();
        if (pending == null)
        {
            return "! no question pending";
        }
        var question = pending.Question;
        var buttons = question.Buttons?.Where(b => b != null).ToArray() ?? new string[0];
        switch (question.Kind)
        {
            case HostQuestionKind.Alert:
            case HostQuestionKind.Confirm:
            case HostQuestionKind.ActionSheet:
                var button = text.Length == 0 && buttons.Length == 1
                    ? buttons[0]
                    : buttons.FirstOrDefault(b => string.Equals(b.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase));
                if (button == null)
                {
                    return "! no button '" + text + "' (" + string.Join(" ", buttons.Select(b => "[" + b + "]")) + ")";
                }
                _host.Resolve(pending, button);
                return null;
            case HostQuestionKind.Prompt:
                var cancel = buttons.Length > 1 ? buttons[1] : null;
                if (cancel != null && string.Equals(text, cancel, StringComparison.OrdinalIgnoreCase))
                {
                    _host.Resolve(pending, null);
                    return null;
                }
                _host.Resolve(pending, text.Length == 0 ? question.InitialValue ?? "" : text);
                return null;
            default:
                _host.Resolve(pending, text);
                return null;
        }
    }

    private string Resolve(HostQuestionKind kind, string answer)
    {
        var pending = _host.Latest(kind);
        if (pending == null)
        {
            return "! no " + kind + " question pending";
        }
        _host.Resolve(pending, answer);
        return null;
    }

    // Finds TARGET in the visible tree, topmost layer first; in a layer: x:Name, then exact text, placeholder, contains,
    // then the type as printed and the place among those from 0 (an element with no name, text or placeholder: "Entry", "Picker 4").
    private static Element Find(string target, Func<Element, bool> accept, string what, out string error)
    {
        error = null;
        target = (target ?? "").Trim();
        if (target.Length == 0)
        {
            error = "! which " + what + "?";
            return null;
        }
        foreach (var layer in Layer.Current())
        {
            var candidates = layer.Elements().Where(accept).ToList();
            var found = candidates.FirstOrDefault(e => Tree.Name(e) == target)
                ?? candidates.FirstOrDefault(e => string.Equals(Tree.Name(e), target, StringComparison.OrdinalIgnoreCase))
                ?? candidates.FirstOrDefault(e => Same(Tree.Text(e), target))
                ?? candidates.FirstOrDefault(e => Same(Tree.Placeholder(e), target))
                ?? candidates.FirstOrDefault(e => Contains(Tree.Text(e), target) || Contains(Tree.Placeholder(e), target))
                ?? OfType(candidates, target);
            if (found != null)
            {
                return found;
            }
        }
        error = "! no " + what + " '" + target + "' on screen";
        return null;
    }

    private static Element OfType(List<Element> candidates, string target)
    {
        var words = target.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int index = 0;
        if (words.Length > 2 || (words.Length == 2 && !int.TryParse(words[1], out index)))
        {
            return null;
        }
        return candidates.Where(e => string.Equals(Tree.TypeName(e), words[0], StringComparison.OrdinalIgnoreCase)).ElementAtOrDefault(index);
    }

    private static bool Same(string text, string target) => text != null && string.Equals(Tree.Clean(text), target, StringComparison.OrdinalIgnoreCase);

    private static bool Contains(string text, string target) => text != null && text.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0;
}
