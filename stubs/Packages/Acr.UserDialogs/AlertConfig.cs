// Stand-in for Acr.UserDialogs: AlertConfig.
namespace Acr.UserDialogs
{
    /// <summary>
    /// Unlike the package's AlertConfig, this one has no OnAction callback.
    /// </summary>
    public class AlertConfig
    {
        public static string DefaultOkText { get; set; } = "Ok";

        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = DefaultOkText;
    }
}
