// Part of the text-mode Phone (the host's part of the app, what a platform head does): one run of the app on the
// Phone. Start brings up the core service stand-in (unless EBANK_API_URL is set), a fresh app-data folder, the UI
// thread and the host, registers the platform services, creates ebank.App and starts it. Run carries out one command
// line, waits until the app is idle and returns the screen.
using System.Diagnostics;
using System.Reflection;
using CoreService;
using ebank.DataBase;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Phone;

public sealed class PhoneSession : IDisposable
{
    private const string ApiUrlVariable = "EBANK_API_URL";
    private static readonly TimeSpan StallTime = TimeSpan.FromSeconds(3);

    private readonly PhoneHost _host = new();
    private readonly HttpWatch _http = new();
    private readonly TimeSpan _timeout;
    private readonly string _dataFolder;
    private readonly string _previousApiUrl;
    private readonly bool _setApiUrl;
    private UiLoop _loop;
    private CommandRunner _runner;
    private ScreenPrinter _printer;
    private Application _app;

    private PhoneSession(CoreServiceHost service, string apiUrl, TimeSpan timeout)
    {
        Service = service;
        _timeout = timeout;
        _previousApiUrl = Environment.GetEnvironmentVariable(ApiUrlVariable);
        if (apiUrl != null)
        {
            _setApiUrl = true;
            Environment.SetEnvironmentVariable(ApiUrlVariable, apiUrl);
        }
        _dataFolder = Path.Combine(Path.GetTempPath(), "ebank-phone-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(_dataFolder);
    }

    // The core service stand-in this session started (null when it used an EBANK_API_URL given from outside).
    public CoreServiceHost Service { get; }

    // freshService: always start a new core service stand-in (tests); apiUrl: use that service instead;
    // otherwise an EBANK_API_URL already set is used, or a service is started.
    public static PhoneSession Start(bool freshService = false, string apiUrl = null, TimeSpan? timeout = null)
    {
        CoreServiceHost service = null;
        if (apiUrl == null && (freshService || string.IsNullOrEmpty(Environment.GetEnvironmentVariable(ApiUrlVariable))))
        {
            service = CoreServiceHost.Start("http://127.0.0.1:0");
            apiUrl = service.BaseUrl;
        }
        var session = new PhoneSession(service, apiUrl, timeout ?? TimeSpan.FromSeconds(30));
        try
        {
            session.Boot();
            return session;
        }
        catch
        {
            session.Dispose();
            throw;
        }
    }

    public string Run(string command)
    {
        _host.ClearNotices();
        string message;
        try
        {
            message = _loop.Invoke(() => _runner.Execute(command), _timeout);
        }
        catch (Exception e)
        {
            message = "! " + Describe(e);
        }
        var idle = WaitIdle();
        var screen = Screen();
        if (!idle)
        {
            screen += Environment.NewLine + "(still busy after " + _timeout.TotalSeconds + " s)";
        }
        return message == null ? screen : message + Environment.NewLine + screen;
    }

    public string Screen()
    {
        try
        {
            return _loop.Invoke(_printer.Print, _timeout);
        }
        catch (Exception e)
        {
            return "! " + Describe(e);
        }
    }

    public void Dispose()
    {
        if (_loop != null)
        {
            try
            {
                _loop.Invoke(() =>
                {
                    PopupNavigation.Instance.PopAllAsync(false);
                    Application.Current?.MainPage?.Navigation.ModalStack.LastOrDefault()?.SendDisappearing();
                    Application.Current?.MainPage?.SendDisappearing();
                    return true;
                }, TimeSpan.FromSeconds(5));
            }
            catch (Exception)
            {
            }
            _loop.Dispose();
        }
        if (Host.Current == _host)
        {
            Host.Current = null;
        }
        if (_app != null && Application.Current == _app)
        {
            Application.Current = null;
        }
        _http.Dispose();
        Service?.Dispose();
        if (_setApiUrl)
        {
            Environment.SetEnvironmentVariable(ApiUrlVariable, _previousApiUrl);
        }
        try
        {
            Directory.Delete(_dataFolder, true);
        }
        catch (Exception)
        {
        }
    }

    internal static string Describe(Exception e)
    {
        while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null)
        {
            e = e.InnerException;
        }
        var frame = new StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(m => m?.DeclaringType?.Namespace?.StartsWith("ebank") == true);
        return e.GetType().Name + ": " + Tree.Clean(e.Message) + (frame == null ? "" : " (in " + frame.DeclaringType.Name + "." + frame.Name + ")");
    }

    private void Boot()
    {
        FileSystem.AppDataDirectory = _dataFolder;
        FileSystem.CacheDirectory = Path.Combine(_dataFolder, "cache");
        _loop = new UiLoop(OnError);
        Device.SetUIContext(_loop);
        Host.Current = _host;
        _runner = new CommandRunner(_host);
        _printer = new ScreenPrinter(_host);
        DependencyService.Register<IPathService, PhonePathService>();
        _loop.Invoke(() =>
        {
            PopupNavigation.Instance.PopAllAsync(false);
            _app = new ebank.App();
            _app.SendStart();
            return true;
        }, TimeSpan.FromSeconds(120));
        WaitIdle();
    }

    private void OnError(Exception e)
    {
        _host.Note("[Error] " + Describe(e));
        Console.Error.WriteLine("Phone: unhandled exception on the UI thread: " + e);
    }

    // Idle: no work queued or running, no HTTP request in flight, and no async-void operation outstanding, unless a
    // question waits on the user or the operations have waited on nothing else for StallTime (e.g. on a popup's
    // result); this must hold for 8 polls in a row (~100 ms), as replies post their continuations a moment later.
    private bool WaitIdle()
    {
        var clock = Stopwatch.StartNew();
        var stalledSince = TimeSpan.Zero;
        int calm = 0;
        while (clock.Elapsed < _timeout)
        {
            bool quiet = _loop.Work == 0 && _http.InFlight == 0;
            bool waiting = quiet && _loop.Operations > 0 && !_host.HasQuestion;
            if (!waiting)
            {
                stalledSince = clock.Elapsed;
            }
            bool idle = quiet && (!waiting || clock.Elapsed - stalledSince >= StallTime);
            calm = idle ? calm + 1 : 0;
            if (calm >= 8)
            {
                return true;
            }
            Thread.Sleep(12);
        }
        return false;
    }
}
