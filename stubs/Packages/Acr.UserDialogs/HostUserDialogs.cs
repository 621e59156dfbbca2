// Stand-in for Acr.UserDialogs: the platform implementation of IUserDialogs. Every dialog is a question to the host
// (Xamarin.Forms.Host.AskAsync) answered with a button's text or the typed text (null = cancelled); the loading
// indicator is the notices "loading" (title) and "hideloading".
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Builds one host question per call through Ask, or inline for prompts, and maps the answer
    /// back: ConfirmAsync is true only for the OK text, and PromptAsync is Ok only for a non-null
    /// answer.
    /// </summary>
    internal sealed class HostUserDialogs : IUserDialogs
    {
        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Alert(new AlertConfig { Message = message, Title = title, OkText = okText ?? AlertConfig.DefaultOkText });
        }

        public IDisposable Alert(AlertConfig config)
        {
            _ = AlertAsync(config);
            // Disposing this handle does nothing in this stub, whereas in Acr.UserDialogs
            // disposing the returned value dismisses the alert.
            return new Disposable(null);
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            return AlertAsync(new AlertConfig { Message = message, Title = title, OkText = okText ?? AlertConfig.DefaultOkText }, cancelToken);
        }

        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            return Ask(HostQuestionKind.Alert, cancelToken, config.Title, config.Message, config.OkText ?? AlertConfig.DefaultOkText);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            return ConfirmAsync(new ConfirmConfig
            {
                Message = message,
                Title = title,
                OkText = okText ?? ConfirmConfig.DefaultOkText,
                CancelText = cancelText ?? ConfirmConfig.DefaultCancelText
            }, cancelToken);
        }

        public async Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            var okText = config.OkText ?? ConfirmConfig.DefaultOkText;
            var answer = await Ask(HostQuestionKind.Confirm, cancelToken, config.Title, config.Message, okText, config.CancelText ?? ConfirmConfig.DefaultCancelText);
            return answer == okText;
        }

        public async Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var offered = new[] { destructive, cancel }.Concat(buttons ?? new string[0]).Where(b => b != null).ToArray();
            var answer = await Ask(HostQuestionKind.ActionSheet, cancelToken, title, null, offered);
            return answer ?? cancel;
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            var question = new HostQuestion
            {
                Kind = HostQuestionKind.Prompt,
                Title = config.Title,
                Message = config.Message,
                Buttons = new[] { config.OkText ?? PromptConfig.DefaultOkText, config.CancelText ?? PromptConfig.DefaultCancelText },
                Cancellation = cancelToken ?? CancellationToken.None
            };
            var answer = await Host.AskAsync(question);
            return new PromptResult(answer != null, answer ?? string.Empty);
        }

        /// <summary>
        /// onCancel and cancelText are ignored here, while Acr.UserDialogs shows a cancel button
        /// that calls onCancel.
        /// </summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new HostProgressDialog { Title = title };
            if (show)
            {
                dialog.Show();
            }
            return dialog;
        }

        public IProgressDialog Loading(string title, bool showMask)
        {
            return Loading(title, null, null, true, showMask ? MaskType.Black : MaskType.None);
        }

        private static Task<string> Ask(HostQuestionKind kind, CancellationToken? cancelToken, string title, string message, params string[] buttons)
        {
            return Host.AskAsync(new HostQuestion
            {
                Kind = kind,
                Title = title,
                Message = message,
                Buttons = buttons,
                Cancellation = cancelToken ?? CancellationToken.None
            });
        }

        private sealed class Disposable : IDisposable
        {
            private Action _dispose;

            public Disposable(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }
}
