/*
 * Builds the first registration step. An optional RegistrationViewModel, created here when none is
 * passed, becomes the binding context. A RelativeLayout inside a ProductIconPageLayout holds a
 * dark background strip, a centred prompt and two buttons bound by name to the view-model's scan
 * and enter commands.
 */
using ALDEFEN.Mobile.Views.Layouts;
using ALDEFEN.Mobile.Views.Buttons;
using Xamarin.Forms;
using ALDEFEN.Mobile.Clients.SDS.Views.Pages;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile.Clients.SDS.Pages
{
    /// <summary>
    ///     Page for entering the registration QR-Code.
    /// </summary>
    public class RegistrationCodePage : DefaultImageBackgroundPage
    {
        private ProductIconPageLayout productIconPageLayout;
        private RelativeLayout transparentContainer;
        /// <summary>
        /// Each button's left margin and half of the width it gives up: 30 on phones, raised to 120
        /// in DrawItems on every other idiom.
        /// </summary>
        int ButtonPadding = 30;

        public RegistrationCodePage(RegistrationViewModel vm = null)
        {
            //initialize view-model if not existent
            RegistrationViewModel registrationVm;
            // A caller can pass an existing view-model to keep its state. Otherwise a new one is
            // bound to this page's Navigation.
            if (vm == null)
                registrationVm = new RegistrationViewModel(Navigation);
            else
                registrationVm = vm;
            
            //compute step
            registrationVm.CurrentStep = 1;

            //set data-context
            BindingContext = registrationVm;

            //set title
            Title =
                string.Format(Branding.Texts.RegistrationCodePageRegistrationStepTitle,
                    registrationVm.CurrentStep,
                    registrationVm.Steps);

            productIconPageLayout = new ProductIconPageLayout(false, ImageButtonImageScaling, false, false);

            // Order matters: productIconPageLayout must exist before the container is added to it,
            // and the container must exist before DrawItems adds children to it.
            AddTransparentContainer();
            DrawItems();
            AddImageButtons();

            Content = productIconPageLayout;
        }

        void AddTransparentContainer()
        {
            // Start alignment keeps the container at the top of the page content instead of
            // stretching it over the whole height.
            transparentContainer = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            productIconPageLayout.PageContent.Children.Add(transparentContainer);
        }

        void DrawItems()
        {
            #region Background for chooseActivationType Label

            var tabletBackground = new Image
            {
                Source = Branding.Images.TransparentBlackBackground60,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill
            };

            // Spans the full container width at a fixed height of 200. It is added first, so the
            // later children are drawn on top of it.
            transparentContainer.Children.Add(tabletBackground,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Width;
                }),
                Constraint.Constant(200)
                );

            #endregion

            //Increase Padding on tablets for better usability
            if (Device.Idiom != TargetIdiom.Phone)
            {
                // This runs before any button is added. The left-edge Constant copies the value at
                // that moment, while the width lambdas read the field at layout time, so both use
                // 120.
                ButtonPadding = ButtonPadding * 4;
            }

            #region Choose activation type label

            var contentLabel = new Label
            {
                Text = Branding.Texts.RegistrationCodePageChooseActivationType,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center
            };
            //Update the transparent tablet layout when text is drawn 
            //to ensure that text is visible on all devices and sizes
            contentLabel.SizeChanged += delegate
            {
                // The centring constraint depends on the label's own width, which is only known
                // after the label is measured. Forcing a new layout re-runs the constraint with
                // the real width; for example, a 200-wide label in a 360-wide container ends up at
                // x = 80.
                transparentContainer.ForceLayout();
            };
            transparentContainer.Children.Add(contentLabel, 
                Constraint.RelativeToParent(parent =>
                {
                    return (parent.Width - contentLabel.Width) / 2;
                }), //Horizontal Center-Alignment
                Constraint.Constant(10));
            #endregion

            #region Scan QR-Code  Button

            var loginQrCodeButton = new DefaultStyledButton(Branding.Texts.RegistrationCodePageScanQRCode)
            {
                StyleId = "QRCodeButton",
                BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor(),
                BorderColor = Branding.Colors.ButtonColor.ColorFromHexColor()
            };
            // The command is looked up by name on the RegistrationViewModel. A name that matches
            // no property leaves the button without a command.
            loginQrCodeButton.SetBinding(Button.CommandProperty, "ReadQRCodeAsync");
            transparentContainer.Children.Add(loginQrCodeButton, 
                Constraint.Constant(ButtonPadding),
                Constraint.RelativeToView(contentLabel, (rel, view) =>
                {
                    // This is the label's height plus 20, counted from the container top, not from
                    // the label's Y of 10. A 20-high label puts the button at 40.
                    return view.Height + 20;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    // With padding 30 in a 360-wide container, the button is 300 wide. No height
                    // is given, so the button keeps its own height.
                    return parent.Width - (ButtonPadding * 2);
                })
                );
            #endregion

            #region Enter QR-Code Button

            var loginAlertQrCodeButton = new DefaultStyledButton(Branding.Texts.RegistrationCodePageEnterQRCode)
            {
                StyleId = "QRCodeAlertButton",
                BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor(),
                BorderColor = Branding.Colors.ButtonColor.ColorFromHexColor()
            };
            loginAlertQrCodeButton.SetBinding(Button.CommandProperty, "EnterQRCodeAsync");
            transparentContainer.Children.Add(loginAlertQrCodeButton, 
                Constraint.Constant(ButtonPadding),
                Constraint.RelativeToView(loginQrCodeButton, (rel, view) =>
                {
                    // Stacks below the scan button with a gap of 20: a scan button at Y 40 that is
                    // 44 high puts this button at 104.
                    return view.Y + view.Height + 20;
                }),
                Constraint.RelativeToParent(parent =>
                {
                    return parent.Width - (ButtonPadding * 2);
                })
                );

            #endregion
        }

        void AddImageButtons()
        {
            #region UserImage
            // Builds a centred image from the branding's rounded user image.
            var usernameImageButton = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = Branding.Images.RoundedImageUser.ToBrandingImageSource()
            };
            #endregion
        }
    }
}
