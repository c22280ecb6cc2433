/*
 * Builds a scrollable form for sharing one item and binds each input to a ShareViewModel, which is
 * also the page's binding context. Turning on the expiration, password or mail switch moves focus
 * to that switch's input if the matching view model flag is set. The create button runs the view
 * model's CreateLink command and is disabled while IsBusy is true, with a spinner drawn over its
 * right end. Each time the page appears, it calls the view model's OnViewAppearing.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Forms;
using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.Mobile.Pages;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class CreateSharePage : BasePage
	{
		private readonly ShareViewModel viewModel;

		public CreateSharePage(Item item)
		{
			viewModel = new ShareViewModel(this.Navigation);
			// The item is set before the page binds to the view model, so the view model already
			// holds it when the bindings first read their values.
			viewModel.ShareItem = item;
			this.BindingContext = viewModel;
			Title = Branding.Texts.CreateSharePageTextTitle;
			ToolbarItems.Add(new ToolbarItem
			{ 
				Text = Branding.Texts.ToolbarItemTextClose,
				Icon = (FileImageSource)Branding.Images.ToolbarItemImageClose.ToBrandingImageSource(),
				Order = ToolbarItemOrder.Primary, 
				Command = viewModel.CloseCommand 
			});

			// Expiration Date Input
			var activateExpirationDateSwitch = new Switch{ ClassId = "expirationCheckBox" };
			activateExpirationDateSwitch.SetBinding(Switch.IsToggledProperty, nameof(viewModel.UseExpirationDate));
			var expirationDatePicker = new DatePicker 
			{
				Date = DateTime.Now.AddDays(1),
				MinimumDate = DateTime.Now,
			};
			// OneWayToSource sends the picked date to ExpirationDate but never reads it back, so
			// the picker keeps its default of tomorrow instead of taking the view model's first
			// value. MinimumDate stops the user from choosing a past day.
			expirationDatePicker.SetBinding(DatePicker.DateProperty, nameof(viewModel.ExpirationDate), BindingMode.OneWayToSource);
			activateExpirationDateSwitch.Toggled += (s, e) => {
				// The handler reads the view model rather than the event arguments, so focus moves
				// only when the bound flag is set.
				if (viewModel.UseExpirationDate)
				{
					expirationDatePicker.Focus();
				}
			};
			var expirationDateLayout = new StackLayout{ Orientation = StackOrientation.Horizontal,
				Children = 
				{
					activateExpirationDateSwitch,
					new ALDEFENLabel{ Text = Branding.Texts.CreateSharePageTextExpirationDate, TextColor = Color.Black, VerticalOptions = LayoutOptions.Center}
				}
			};

			//Password Input
			var password = new Entry{ Placeholder = Branding.Texts.CreateSharePageTextPasswordPlaceholder, IsPassword = true };
			password.SetBinding(Entry.TextProperty, nameof(viewModel.Password));
			var activatePasswordSwitch = new Switch{ ClassId = "PasswordCheckBox" };
			activatePasswordSwitch.SetBinding(Switch.IsToggledProperty, nameof(viewModel.UsePassword));
			activatePasswordSwitch.Toggled += (s, e) => {
				if (viewModel.UsePassword)
				{
					password.Focus();
				}
			};
			var passwordLayout = new StackLayout{ Orientation = StackOrientation.Horizontal,
				Children = 
				{
					activatePasswordSwitch,
					new ALDEFENLabel{ Text = Branding.Texts.CreateSharePageTextUsePassword, TextColor = Color.Black, VerticalOptions = LayoutOptions.Center}
				}
			};

			//NotifyOnDownload Switch
			var notifyOnDownloadSwitch = new Switch{ ClassId = "NotifyOnDownloadCheckBox" };
			// The typed form names the property with a lambda instead of a string, so a rename of
			// NotifyOnDownload also renames this binding.
			notifyOnDownloadSwitch.SetBinding<ShareViewModel>(
				Switch.IsToggledProperty, 
				vm => vm.NotifyOnDownload);
			var notifyOnDownloadLayout = new StackLayout{ Orientation = StackOrientation.Horizontal,
				Children = 
				{
					notifyOnDownloadSwitch,
					new ALDEFENLabel{ Text = Branding.Texts.CreateSharePageTextNotifyOnDownload, TextColor = Color.Black, VerticalOptions = LayoutOptions.Center}
				}
			};

			//Mail Recipients
			var mailRecipients = new Entry{ Placeholder = Branding.Texts.CreateSharePageTextMailRecipients};
			mailRecipients.SetBinding(Entry.TextProperty, nameof(viewModel.MailRecipients));
			// The recipients entry is shown only while SendMail is true. The password entry and
			// the date picker have no such binding, so they stay visible whether or not their
			// switches are on.
			mailRecipients.SetBinding<ShareViewModel>(
				VisualElement.IsVisibleProperty, 
				vm => vm.SendMail);
			var sendMail = new Switch{ ClassId = "SendMail" };
			sendMail.SetBinding(Switch.IsToggledProperty, nameof(viewModel.SendMail));
			sendMail.Toggled += (s, e) => {
				if (viewModel.SendMail)
				{
					mailRecipients.Focus();
				}
			};
			var mailLayout = new StackLayout {Orientation = StackOrientation.Horizontal,
				Children = 
				{
					sendMail,
					new ALDEFENLabel{ Text = Branding.Texts.CreateSharePageTextSendMail, TextColor = Color.Black, VerticalOptions = LayoutOptions.Center}
				}
			};

			// Create Button
			var createLink = new RoundedCornersButton(Branding.Texts.CreateSharePageTextCreateButton){ StyleId = "Share", FontFamily = Branding.Texts.DefaultFontFamily, HorizontalOptions = LayoutOptions.FillAndExpand, WidthRequest = 200};
			createLink.SetBinding<ShareViewModel>(Button.CommandProperty, vm => vm.CreateLink);
			// InvertBoolConverter maps IsBusy true to IsEnabled false, so the command cannot start
			// a second time while a run is in progress.
			createLink.SetBinding<ShareViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsBusy, BindingMode.Default, new InvertBoolConverter());
			var activityIndicator = new ActivityIndicator();
			activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(viewModel.IsBusy));
			activityIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(viewModel.IsBusy));
			var createLinkLayout = new RelativeLayout{ WidthRequest = createLink.WidthRequest, HeightRequest = createLink.Height, HorizontalOptions = LayoutOptions.Center};
			createLinkLayout.Children.Add(createLink, Constraint.Constant(0), Constraint.Constant(0));
			// The spinner sits 50 units left of the button's right edge and is centred vertically.
			// For a 200 by 44 button and a 20-high spinner, x = 150 and y = 22 − 10 = 12.
			createLinkLayout.Children.Add(activityIndicator,
				Constraint.RelativeToView(createLink, (rl, view) => view.Width - 50),
				Constraint.RelativeToView(createLink, (rl, view) => view.Height / 2 - activityIndicator.Height / 2)
				);

			var scrollView = new ScrollView();
			this.Content = scrollView;
			// The children stack in pairs: each switch row comes before the input it controls, and
			// the create button comes last.
			var layout = new StackLayout
			{
				Padding = new Thickness(10, 30),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Children =
				{
					expirationDateLayout,
					expirationDatePicker,
					passwordLayout,
					password,
					notifyOnDownloadLayout,
					mailLayout,
					mailRecipients,
					createLinkLayout
				}
			};
			scrollView.Content = layout;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The base call runs first, and then the view model gets its appearing hook on every
			// appearance, not only the first.
			viewModel.OnViewAppearing();
		}
	}
}
