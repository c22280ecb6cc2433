/*
 * Second registration step, which collects mail, first name, last name and password into the
 * RegistrationViewModel. The constructor sets the view model as binding context and sets the step
 * number. It then builds the ProductIconPageLayout, adds a RelativeLayout overlay to its
 * PageContent and fills that overlay. AddTransparentContainer therefore has to run before
 * DrawItems. The register button runs the view model's ValidateCredentialsCommand, and the whole
 * layout sits in a ScrollView.
 */
using Xamarin.Forms;

using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients;
using ALDEFEN.Mobile.Services;
using ALDEFEN.Mobile.Views.Layouts;
using ALDEFEN.Mobile.Clients.SDS.Views.Pages;



namespace ALDEFEN.Mobile.Clients.SDS
{
	public class RegistrationCredentialsPage : DefaultImageBackgroundPage
	{


		public RegistrationCredentialsPage (RegistrationViewModel viewModel)
		{

			this.BindingContext = viewModel;
			// CurrentStep is set before the title is formatted, because the title shows it against
			// Steps.
			viewModel.CurrentStep = 2;
			Title = string.Format(Branding.Texts.RegistrationCodePageRegistrationStepTitle, viewModel.CurrentStep, viewModel.Steps);

			productIconPageLayout = new ProductIconPageLayout (false, this.ImageButtonImageScaling);

			AddTransparentContainer ();


			DrawItems ();
			AddImageButtons ();

			this.Content = new ScrollView { Content = productIconPageLayout };
		}

		/// <summary>
		/// Horizontal padding of the entry column; DrawItems quadruples it on non-phone devices, so
		/// 30 becomes 120.
		/// </summary>
		int ButtonPadding = 30;


		ProductIconPageLayout productIconPageLayout;

		RelativeLayout transparentContainer;

		void AddTransparentContainer()
		{
			transparentContainer = new RelativeLayout{ HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start };
			productIconPageLayout.PageContent.Children.Add (this.transparentContainer);

		}


		void DrawItems(){

			Image background = new Image 
			{ 
				Source = Branding.Images.TransparentBlackBackground60.ToBrandingImageSource(), 
				HorizontalOptions = LayoutOptions.FillAndExpand, 
				VerticalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.Fill
			};

			// Translucent backdrop pinned to the top-left corner, as wide as the container and a
			// fixed 300 units tall.
			transparentContainer.Children.Add(background,
				Constraint.Constant(0),
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) =>
					{
						return parent.Width;
					}),
					Constraint.Constant(300)
			);

			if (Device.Idiom != TargetIdiom.Phone) {
				ButtonPadding = ButtonPadding * 4;	
			}

			var content = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(ButtonPadding,5)
			};

			// The centering constraint below reads content.Width, so the container is laid out
			// again whenever the column resizes to recompute the x offset.
			content.SizeChanged += (sender, e) => {
				transparentContainer.ForceLayout ();
			};

			transparentContainer.Children.Add (content,
				Constraint.RelativeToParent((parent)=>
					{
						// Centers the column horizontally; for example, a 400-wide parent with a
						// 300-wide column gives x = 50.
						return (parent.Width - content.Width) / 2;
					}), Constraint.Constant(0));

			RoundedEntry mailEntry = new RoundedEntry (Branding.Texts.RegistrationCredentialsPageMail);
			// OneWayToSource pushes typed text into the view model's Mail without filling the
			// field from it; the entries below work the same way.
			mailEntry.Entry.SetBinding (Entry.TextProperty, "Mail", BindingMode.OneWayToSource);
			content.Children.Add(mailEntry);

			RoundedEntry firstNameEntry = new RoundedEntry (Branding.Texts.RegistrationCredentialsPageName);
			firstNameEntry.Entry.SetBinding (Entry.TextProperty, "FirstName", BindingMode.OneWayToSource);
			content.Children.Add(firstNameEntry);

			RoundedEntry lastNameEntry = new RoundedEntry (Branding.Texts.RegistrationCredentialsPageLastName);
			lastNameEntry.Entry.SetBinding (Entry.TextProperty, "LastName", BindingMode.OneWayToSource);
			content.Children.Add(lastNameEntry);

			RoundedEntry passwordEntry = new RoundedEntry (Branding.Texts.RegistrationCredentialsPagePassword, string.Empty, false , true);
			passwordEntry.Entry.SetBinding (Entry.TextProperty, "Password", BindingMode.OneWayToSource);
			content.Children.Add(passwordEntry);

			var publishButton = new ALDEFEN.Mobile.Views.Buttons.DefaultStyledButton (Branding.Texts.RegistrationCredentialsPageRegisterButtonText);
			publishButton.BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor();
			publishButton.BorderColor = Branding.Colors.ButtonColor.ColorFromHexColor();
			publishButton.SetBinding (Button.CommandProperty, "ValidateCredentialsCommand");
			content.Children.Add(publishButton);

		}


		void AddImageButtons(){
			var userImage = new Image
			{
				HorizontalOptions = LayoutOptions.Center,
				Source = Branding.Images.RoundedImageUser.ToBrandingImageSource()
			};
		}
	}
}
