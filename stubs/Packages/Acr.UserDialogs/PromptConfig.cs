// Stand-in for Acr.UserDialogs: PromptConfig.
namespace Acr.UserDialogs
{
    /// <summary>
    /// Unlike the package's PromptConfig, it has no Text, Placeholder or OnAction.
    /// </summary>
    public class PromptConfig
    {
        public static string DefaultOkText { get; set; } = "Ok";
        public static string DefaultCancelText { get; set; } = "Cancel";

        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = DefaultOkText;
        public string CancelText { get; set; } = DefaultCancelText;
        public InputType InputType { get; set; } = InputType.Default;
    }
}
