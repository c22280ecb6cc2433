/*
 * Shows the upload queue through the shared App.UploadPageViewModel, so every UploadPage instance
 * binds to the same queue. Appearing and disappearing are forwarded to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class UploadPage : ContentPage
    {
        UploadPageViewModel _viewModel;

        public UploadPage()
        {
            InitializeComponent();

            _viewModel = App.UploadPageViewModel;
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnViewAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _viewModel.OnViewDisappearing();
        }
    }
}
