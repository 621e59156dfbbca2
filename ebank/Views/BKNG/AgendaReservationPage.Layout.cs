/*
 * Builds the booking page in code. Five labels show fields of the view model's eEventItem. The
 * book and waiting-list buttons are bound to their commands and shown or hidden by view-model
 * flags, and a back button runs BackProcessCommand.
 */
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    public partial class AgendaReservationPage : GradientContentPage
    {
        private AgendaReservationPage AgendaPageInstance;
        private Frame xTittleFrame;
        private Frame xDateFrame;
        private Frame xSiteFrame;
        private Frame xServiceFrame;
        private Frame xProfessionalFrame;
        private Button xProcessButton;
        private Button xBackButton;

        private void InitializeComponent()
        {
            AgendaPageInstance = this;
            this.SetBinding(TitleProperty, nameof(AgendaReservationViewModel.Title));

            xTittleFrame = CreateDetailFrame("eEventItem.title");
            xDateFrame = CreateDetailFrame("eEventItem.schedule");
            xSiteFrame = CreateDetailFrame("eEventItem.Site");
            xServiceFrame = CreateDetailFrame("eEventItem.ServiceType");
            xProfessionalFrame = CreateDetailFrame("eEventItem.Professional");

            xProcessButton = new Button { Text = "Book" };
            xProcessButton.SetBinding(Button.CommandProperty, nameof(AgendaReservationViewModel.InsertAgendaProcessCommand));
            xProcessButton.SetBinding(VisualElement.IsVisibleProperty, nameof(AgendaReservationViewModel.isVisibleIA));

            var waitingListButton = new Button { Text = "Join waiting list" };
            waitingListButton.SetBinding(Button.CommandProperty, nameof(AgendaReservationViewModel.WaitingListProcessCommand));
            waitingListButton.SetBinding(VisualElement.IsVisibleProperty, nameof(AgendaReservationViewModel.isVisibleWL));

            xBackButton = new Button { Text = "Back" };
            xBackButton.SetBinding(Button.CommandProperty, nameof(AgendaReservationViewModel.BackProcessCommand));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        xTittleFrame,
                        xDateFrame,
                        xSiteFrame,
                        xServiceFrame,
                        xProfessionalFrame,
                        xProcessButton,
                        waitingListButton,
                        xBackButton
                    }
                }
            };
        }

        private static Frame CreateDetailFrame(string path)
        {
            var label = new Label();
            // The path is resolved against the page's BindingContext, so a missing eEventItem
            // leaves the label empty.
            label.SetBinding(Label.TextProperty, path);
            return new Frame { Content = label };
        }
    }
}
