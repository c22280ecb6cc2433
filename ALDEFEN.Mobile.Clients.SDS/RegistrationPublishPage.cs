/*
 * Final registration step, which shows the entered mail address and a license notice above a
 * button bound to the view model's SendRegistrationCommand. It builds the same overlay as the
 * credentials page: the ProductIconPageLayout first, then the RelativeLayout in its PageContent,
 * then the controls. Here the backdrop is 200 units tall, and the layout becomes Content directly,
 * without a ScrollView.
 */
using Xamarin.Forms;

using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients;
using ALDEFEN.Mobile.Services;
using ALDEFEN.Mobile.Views.Layouts;
using ALDEFEN.Mobile.Clients.SDS.Views.Pages;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class RegistrationPublishPage : DefaultImageBackgroundPage
	{


		public RegistrationPublishPage (RegistrationViewModel viewModel)
		{

			this.BindingContext = viewModel;

			productIconPageLayout = new ProductIconPageLayout (false, this.ImageButtonImageScaling);

			AddTransparentContainer ();


			DrawItems ();

			AddImageButtons ();

			this.Content = productIconPageLayout;


		}

		/// <summary>
		/// DrawItems quadruples this on non-phone devices, so 30 becomes 120.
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

			transparentContainer.Children.Add(background,
				Constraint.Constant(0),
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) =>
					{
						return parent.Width;
					}),
				Constraint.Constant(200)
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

			// Forces a relayout when the column resizes, so its centering offset, which is
			// computed from content.Width, stays correct.
			content.SizeChanged += (sender, e) => {
				transparentContainer.ForceLayout ();
			};

			transparentContainer.Children.Add (content,
				Constraint.RelativeToParent((parent)=>
					{
						return (parent.Width - content.Width) / 2;
					}), Constraint.Constant(0));

			var mailEntry = new RoundedEntry ();
			mailEntry.Entry.TextColor = Color.Gray;
			// Entry.Text binds two-way by default, so the field shows the mail held by the view
			// model and any edits flow back to it.
			mailEntry.Entry.SetBinding (Entry.TextProperty, "Mail", BindingMode.Default);
			content.Children.Add(mailEntry);

			var acceptLabel = new Label
			{
				TextColor = Color.White, 
				Text = Branding.Texts.RegistrationPublishPageAcceptLicense
			};
			content.Children.Add(acceptLabel);


			// Reuses the credentials page's register caption but binds to SendRegistrationCommand.
			var publishButton = new ALDEFEN.Mobile.Views.Buttons.DefaultStyledButton (Branding.Texts.RegistrationCredentialsPageRegisterButtonText);
			publishButton.BackgroundColor = Branding.Colors.ButtonColor.ColorFromHexColor();
			publishButton.BorderColor = Branding.Colors.ButtonColor.ColorFromHexColor();
			publishButton.SetBinding (Button.CommandProperty, "SendRegistrationCommand");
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
