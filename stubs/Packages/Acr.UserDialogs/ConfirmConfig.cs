// Stand-in for Acr.UserDialogs: ConfirmConfig.
namespace Acr.UserDialogs
{
    /// <summary>
    /// Unlike the package's ConfirmConfig, it has no OnAction callback.
    /// </summary>
    public class ConfirmConfig
    {
        public static string DefaultOkText { get; set; } = "Ok";
        public static string DefaultCancelText { get; set; } = "Cancel";

        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = DefaultOkText;
        public string CancelText { get; set; } = DefaultCancelText;
    }
}
