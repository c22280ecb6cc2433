/*
 * Lets the user supply an upload key and start an upload with it. If the UploadCommand parameter
 * parses as true, the command goes straight to the QR scanner. Otherwise it shows an action sheet
 * to type a key, scan one, import from a template page when that feature text is enabled, or
 * close. Every path that ends with a non-blank key creates a CameraViewModel for that key and
 * executes its Choice command. Scanning goes through a privately held QuicklinksPageViewModel,
 * whose ScanUlKey also stores the scanned key on that instance.
 */
using Acr.UserDialogs;
using static ALDEFEN.Mobile.Branding;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class FooterWithUploadKeyButtonViewModel
    {
        private ICommand _uploadCommand;

        /// <summary>
        /// Built together with this view model, so its constructor reads App.Navigation and
        /// resolves the barcode scanner at that point; if no scanner resolves, every scan throws.
        /// </summary>
        private ViewModels.QuicklinksPageViewModel quicklinksViewModel = new ViewModels.QuicklinksPageViewModel();

        public FooterWithUploadKeyButtonViewModel()
        {
        }

        /// <summary>
        /// Null, empty or whitespace keys start nothing, which covers an empty scan result or an
        /// empty prompt.
        /// </summary>
        private void uploadFileWithUlKey(string ulKey)
        {
			if (string.IsNullOrWhiteSpace (ulKey)) 
			{
				return;
			}

            var cameraViewModel = new CameraViewModel(ulKey);
            cameraViewModel.Choice.Execute(null);
        }

        public ICommand UploadCommand
        {
            get
            {
                // The command is created on the first read and cached, so every binding shares one
                // instance.
                return _uploadCommand ?? (_uploadCommand = new Command(async (obj) =>
                {
                    bool isScanner = false;
                    if (obj != null)
                    {
                        // Only a parameter whose string is "true" in any casing selects the
                        // scanner; a null parameter or one that does not parse leaves isScanner
                        // false.
                        Boolean.TryParse(obj.ToString(), out isScanner);
                    }
                    var actionConfig =
                        new ActionSheetConfig().SetTitle(Texts.FooterWithUploadKeyButtonActionSheetTitle);
					
                    if (!isScanner)
                    {
                        actionConfig.Add(Texts.FooterWithUploadKeyButtonEnterUploadKeyText, openInput);
                        actionConfig.Add(Texts.FooterWithUploadKeyButtonScanUlKeyQR, openScanerFromActionSheet);
						// bool.Parse throws FormatException unless the text reads "true" or
						// "false", ignoring case and surrounding whitespace.
						if (bool.Parse (Texts.FeatureUlKeysOverview)) 
						{
							actionConfig.Add (Texts.FooterWithUploadKeyButtonImportFromTemplate, async () =>
								await App.Navigation.PushModalAsync (new ALDEFEN.Mobile.Views.Pages.StyledNavigationPage (new Pages.UlKeysOverviewPage ())));
						}

                        // An entry with no action, which just dismisses the sheet.
                        actionConfig.Add(Texts.ButtonTextClose);

                        // The sheet is not awaited, so the command returns at once and the chosen
                        // action runs later as a callback.
                        UserDialogs.Instance.ActionSheet(actionConfig);
                    }
                    else
                    {
                        await openScaner();
                    }


                }));
            }
        }
		
        async Task openScaner()
        {
            string result = await quicklinksViewModel.ScanUlKey();
            uploadFileWithUlKey(result);
        }

        /// <summary>
        /// async void so it fits the action sheet's callback; nothing awaits it.
        /// </summary>
        async void openInput()
        {
            var promptResult =
                await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(
                    Texts.QuicklinksPageEnterUlKeyText,
                    Texts.QuicklinksPageEnterUlKeyTitle,
                    Texts.ButtonTextOK,
                    Texts.ButtonTextCancel,
                    Texts.QuicklinksPageEnterUlKeyPlaceholder);
            string resultKey = string.Empty;
            // On Cancel the key stays empty and nothing is uploaded.
            if (promptResult.Ok)
            {
                resultKey = promptResult.Text;
                uploadFileWithUlKey(resultKey);
            }
        }

        async void openScanerFromActionSheet()
        {
            await openScaner();
        }
    }
}
