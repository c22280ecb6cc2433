/*
 * Builds the screen offered before login: a toolbar item that opens the login page, three buttons
 * whose commands come from a QuicklinksPageViewModel, and a button that opens the registration
 * page. Everything is built once in the constructor into a ProductIconPageLayout, which becomes
 * the page content.
 */
using System;
using System.Linq;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.Mobile.Views.Layouts;
using ALDEFEN.Mobile.Views.Buttons;
using Acr.UserDialogs;
using ALDEFEN.Mobile.Clients.SDS.ViewModels;
using Xamarin.Forms;
using ALDEFEN.Mobile.Clients.SDS.Views.Pages;

namespace ALDEFEN.Mobile.Clients.SDS.Pages
{
    /// <summary>
    ///     Page for logging in with a UL-Key.
    /// </summary>
    public class QuicklinksPage : DefaultImageBackgroundPage
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="QuicklinksPage" /> class.
        /// </summary>
        public QuicklinksPage()
        {
            Title = Branding.Texts.QuicklinksPageTitle;

            // The typed bindings below look up their command properties on this instance, so each
            // button runs a command of this view-model.
            BindingContext = new QuicklinksPageViewModel();

            var loginToolbarItem = new ToolbarItem
            {
                Text = Branding.Texts.ButtonTextLogin,
                Order = ToolbarItemOrder.Primary
            };
            // Pushes the login page onto this page's navigation stack, so going back returns here.
            loginToolbarItem.Command = loginToolbarItem.Command ?? new Command(async delegate () { await Navigation.PushAsync(new SDSLoginPage()); });
            ToolbarItems.Add(loginToolbarItem);

            // ImageButtonImageScaling comes from the base page: 20 on iOS and Windows Phone, 40 on
            // Android.
            var productIconPageLayout = new ProductIconPageLayout(true, ImageButtonImageScaling,
                false, true);

            #region Enter UL-Key Button

            var enterUlKeyButton = new DefaultStyledButton(Branding.Texts.QuicklinksPageEnterUlKey)
            {
                BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor(),
                BorderColor = Branding.Colors.ButtonColor.ColorFromHexColor()
            };
            // The lambda names the view-model property, so a renamed command breaks the build
            // instead of leaving the button silently without a command.
            enterUlKeyButton.SetBinding<QuicklinksPageViewModel>(Button.CommandProperty,
                vm => vm.PromptEnterUlKeyDialog);
            productIconPageLayout.PageContent.Children.Add(enterUlKeyButton);

            #endregion

            #region Scan UL-Key Button

            var readQrCodeButton = new DefaultStyledButton(Branding.Texts.QuicklinksPageScanULKey)
            {
                BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor(),
                BorderColor = Branding.Colors.ButtonColor.ColorFromHexColor()
            };
            // Bound to ReadQRCodeAsync in the same way as the button above.
            readQrCodeButton.SetBinding<QuicklinksPageViewModel>(Button.CommandProperty,
                vm => vm.ReadQRCodeAsync);
            productIconPageLayout.PageContent.Children.Add(readQrCodeButton);
            #endregion

            #region Import from Template Button

            var fromTemplateButton = new DefaultStyledButton(Branding.Texts.QuicklinksPageImportFromTemplate)
            {
                BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor(),
                BorderColor = Branding.Colors.ButtonColor.ColorFromHexColor()
            };
            fromTemplateButton.SetBinding<QuicklinksPageViewModel>(Button.CommandProperty,
                vm => vm.FromTemplate);
            productIconPageLayout.PageContent.Children.Add(fromTemplateButton);
            #endregion

            #region Don't have an account Button
            var noAccountButton = new TranslucentButton(Branding.Texts.QuicklinksPageNoAccount);
            // This button uses a Clicked handler instead of a bound command. The registration page
            // gets no view-model here, so it creates its own RegistrationViewModel and starts at
            // step one.
            noAccountButton.Clicked += async (sender, e) => { await Navigation.PushAsync(new RegistrationCodePage()); };
            productIconPageLayout.PageContent.Children.Add(noAccountButton);
            #endregion

            Content = productIconPageLayout;
        }
    }
}
