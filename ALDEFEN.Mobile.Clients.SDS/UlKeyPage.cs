/*
 * Shows the user's upload key as a QR code. UlKeyPage creates a UlKeyViewModel as its binding
 * context and runs its OnViewAppearing on every appearance, which executes GetUlKey. That command
 * asks the remote inbox settings for a key only when none is stored. It caches the result in
 * Settings.UploadKey, or stores "no_item" when a token exists but no key came back. When the
 * EVRARIX feature flag is on, it renders the key through IBarCodeWriter, or shows a branding image
 * for the "no_item" marker.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ReactiveUI;


using Acr.DeviceInfo;
using ALDEFEN.Mobile.Helpers;
using System.Windows.Input;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class UlKeyViewModel : BaseViewModel
    {
        #region private Variables

        IBarCodeWriter _barCodeWriter;
        ImageSource ulKeyQRCodeImage;

        string noUlKeyText = Branding.Texts.NoUlKey;
        string descriptionText = Branding.Texts.UlKeyDescription;
        bool noUlKey;

        IRemoteService _remoteService;

        string title = Branding.Texts.MenuUploadKeyText;
        #endregion


        public UlKeyViewModel()
        {
            _remoteService = DependencyService.Get<IRemoteService>();

        }

        #region public Variables

        public ImageSource UlKeyQRCodeImage
        {
            get { return ulKeyQRCodeImage; }
            set { this.RaiseAndSetIfChanged(ref ulKeyQRCodeImage, value); }
        }

        public string NoUlKeyText
        {
            get { return noUlKeyText; }
            set { this.RaiseAndSetIfChanged(ref noUlKeyText, value); }
        }

        public string DescriptionText
        {
            get { return descriptionText; }
            set { this.RaiseAndSetIfChanged(ref descriptionText, value); }
        }


        public bool NoUlKey
        {
            get { return noUlKey; }
            set
            {
                this.RaiseAndSetIfChanged(ref noUlKey, value);

                // NoUlKeyText follows this flag: the branding text when true and an empty string
                // when false.
                if (value)
                {
                    NoUlKeyText = Branding.Texts.NoUlKey;
                }
                else
                {
                    NoUlKeyText = string.Empty;
                }
            }
        }

        public string Title
        {
            get { return title; }
            set { this.RaiseAndSetIfChanged(ref title, value); }
        }
        #endregion

        #region Methods

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();

            GetUlKey.Execute(null);
        }

        #endregion

        #region Commands

		ICommand _getUlKey;

		public ICommand GetUlKey
		{
			get{
				// Every read of this property sets IsBusy to true, including reads that do not
				// execute the command. Only the end of the command body sets IsBusy back to false.
				this.IsBusy = true;
				return _getUlKey ?? (_getUlKey = new Command(async o =>
				{
					// Once a key or the "no_item" marker has been saved, later runs skip the
					// remote request.
					if (string.IsNullOrWhiteSpace(Helpers.Settings.UploadKey)
						&& Helpers.Settings.UploadKey != "no_item")
					{
						var settingsData = await _remoteService.GetInboxSettings();

						// Without a token nothing is saved, so the next appearance requests the
						// settings again.
						if (!string.IsNullOrWhiteSpace(Helpers.Settings.TokenSettings)
							&& settingsData != null
							&& settingsData.Identity != null)

							Helpers.Settings.UploadKey = settingsData.Identity.UploadKey;

						// With a token but still no key, "no_item" is stored so that later runs
						// stop asking the server.
						if (!string.IsNullOrWhiteSpace(Helpers.Settings.TokenSettings)
							&& string.IsNullOrWhiteSpace(Helpers.Settings.UploadKey))
							Helpers.Settings.UploadKey = "no_item";

					}


					string ulKey = Helpers.Settings.UploadKey;

					// When the feature flag is off, the image is left as it was and only IsBusy is
					// reset.
					if (bool.Parse(Branding.Texts.FeatureEVRARIX) && !string.IsNullOrWhiteSpace(ulKey))
					{

						if (ulKey != "no_item")
						{
							_barCodeWriter = DependencyService.Get<IBarCodeWriter>();

							// The stream factory runs when the image is loaded, not at this
							// assignment. NoUlKey is therefore set at load time, becoming true
							// when the writer returns an empty stream.
							UlKeyQRCodeImage = ImageSource.FromStream(() => {
								var stream = _barCodeWriter.Write(ulKey);
								NoUlKey = stream.Length <= 0;
								return stream;
							});

						}
						else
						{
							UlKeyQRCodeImage = Branding.Images.MenuUploadKey.ToBrandingImageSource();

						}
					}
					IsBusy = false;


				}));
			}
		}

		#endregion

	}


    public partial class UlKeyPage : ContentPage
    {
        UlKeyViewModel viewModel;

        #region Constructor

        public UlKeyPage()
        {

            viewModel = new UlKeyViewModel();
            // The binding context is assigned before InitializeComponent, so the page's XAML
            // bindings resolve against this view model.
            BindingContext = viewModel;

            InitializeComponent();
        }


        #endregion

        #region Override Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The view model's appearing logic runs on every appearance, so the upload key is
            // checked again each time the page is shown.
            viewModel.OnViewAppearing();
        }
        #endregion


    }
}
