// Stand-in for GoogleVisionBarCodeScanner (BarcodeScanner.XF): CameraView, the camera preview that reads barcodes.
// While its page is on screen (Application.PageAppearing/PageDisappearing) and it is scanning (AutoStartScanning, or
// Methods.SetIsScanning(true) after a detection), it asks the host HostQuestionKind.Scan; the answer (the code read)
// raises OnDetected and stops scanning until SetIsScanning(true). A null answer (cancelled) stops scanning. The pending
// question is withdrawn (HostQuestion.Cancellation) when the page disappears.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GoogleVisionBarCodeScanner
{
    /// <summary>
    /// Tracks every CameraView ever constructed through weak references, so that a single hook on
    /// the application's PageAppearing and PageDisappearing events can reach each view. Each view
    /// reacts only when that page is its own nearest Page ancestor. A view keeps at most one scan
    /// question outstanding in _pending, and it drops an answer that arrives after the question was
    /// withdrawn, after the page left or after scanning was switched off.
    /// </summary>
    public class CameraView : View
    {
        public static readonly BindableProperty AutoStartScanningProperty =
            BindableProperty.Create(nameof(AutoStartScanning), typeof(bool), typeof(CameraView), true,
                propertyChanged: (b, o, n) => ((CameraView)b).OnAutoStartScanningChanged((bool)n));

        /// <summary>
        /// DefaultTorchOn, VibrationOnDetected, RequestedFPS and ScanInterval are stored but never
        /// read in this stub, whereas the package's view uses them to light the torch, vibrate on a
        /// detection and pace the camera.
        /// </summary>
        public static readonly BindableProperty DefaultTorchOnProperty =
            BindableProperty.Create(nameof(DefaultTorchOn), typeof(bool), typeof(CameraView), false);

        public static readonly BindableProperty VibrationOnDetectedProperty =
            BindableProperty.Create(nameof(VibrationOnDetected), typeof(bool), typeof(CameraView), true);

        public static readonly BindableProperty RequestedFPSProperty =
            BindableProperty.Create(nameof(RequestedFPS), typeof(float), typeof(CameraView), 30f);

        public static readonly BindableProperty ScanIntervalProperty =
            BindableProperty.Create(nameof(ScanInterval), typeof(int), typeof(CameraView), 500);

        private static readonly List<WeakReference<CameraView>> Views = new List<WeakReference<CameraView>>();
        private static Application _hookedApplication;

        private bool _visible;
        private CancellationTokenSource _pending;

        public CameraView()
        {
            Methods.Current = this;
            lock (Views)
            {
                Views.RemoveAll(r => !r.TryGetTarget(out _));
                Views.Add(new WeakReference<CameraView>(this));
            }
            HookApplication();
        }

        public event EventHandler<OnDetectedEventArg> OnDetected;

        public bool AutoStartScanning
        {
            get => (bool)GetValue(AutoStartScanningProperty);
            set => SetValue(AutoStartScanningProperty, value);
        }

        public bool DefaultTorchOn
        {
            get => (bool)GetValue(DefaultTorchOnProperty);
            set => SetValue(DefaultTorchOnProperty, value);
        }

        public bool VibrationOnDetected
        {
            get => (bool)GetValue(VibrationOnDetectedProperty);
            set => SetValue(VibrationOnDetectedProperty, value);
        }

        public float RequestedFPS
        {
            get => (float)GetValue(RequestedFPSProperty);
            set => SetValue(RequestedFPSProperty, value);
        }

        public int ScanInterval
        {
            get => (int)GetValue(ScanIntervalProperty);
            set => SetValue(ScanIntervalProperty, value);
        }

        // Not in the package: what the host shows of the camera.
        public bool IsScanning { get; private set; }

        internal void SetIsScanning(bool value)
        {
            IsScanning = value;
            if (value)
            {
                AskSoon();
            }
            else
            {
                Withdraw();
            }
        }

        private static void HookApplication()
        {
            var application = Application.Current;
            if (application == null || application == _hookedApplication)
            {
                return;
            }
            _hookedApplication = application;
            application.PageAppearing += (sender, page) => ForEachView(view => view.OnPageAppearing(page));
            application.PageDisappearing += (sender, page) => ForEachView(view => view.OnPageDisappearing(page));
        }

        private static void ForEachView(Action<CameraView> action)
        {
            var views = new List<CameraView>();
            lock (Views)
            {
                foreach (var reference in Views)
                {
                    if (reference.TryGetTarget(out var view))
                    {
                        views.Add(view);
                    }
                }
            }
            views.ForEach(action);
        }

        private Page OwnPage()
        {
            var element = Parent;
            while (element != null && !(element is Page))
            {
                element = element.Parent;
            }
            return element as Page;
        }

        private void OnPageAppearing(Page page)
        {
            if (page == null || page != OwnPage())
            {
                return;
            }
            _visible = true;
            Methods.Current = this;
            if (AutoStartScanning)
            {
                SetIsScanning(true);
            }
        }

        private void OnPageDisappearing(Page page)
        {
            if (page == null || page != OwnPage())
            {
                return;
            }
            _visible = false;
            Withdraw();
        }

        private void OnAutoStartScanningChanged(bool value)
        {
            if (value && _visible)
            {
                SetIsScanning(true);
            }
        }

        private void Withdraw()
        {
            _pending?.Cancel();
            _pending = null;
        }

        private void AskSoon()
        {
            Device.BeginInvokeOnMainThread(async () => await AskAsync());
        }

        private async Task AskAsync()
        {
            if (!_visible || !IsScanning || _pending != null)
            {
                return;
            }
            var pending = new CancellationTokenSource();
            _pending = pending;
            string code;
            try
            {
                code = await Host.AskAsync(new HostQuestion
                {
                    Kind = HostQuestionKind.Scan,
                    Title = "Escanear código",
                    Message = "Apunte la cámara al código QR o de barras",
                    Cancellation = pending.Token
                });
            }
            finally
            {
                if (_pending == pending)
                {
                    _pending = null;
                }
            }
            if (pending.IsCancellationRequested || !_visible || !IsScanning)
            {
                return;
            }
            IsScanning = false;
            if (code == null)
            {
                return;
            }
            var result = new BarcodeResult { DisplayValue = code };
            OnDetected?.Invoke(this, new OnDetectedEventArg { BarcodeResults = new List<BarcodeResult> { result } });
        }
    }
}
