/*
 * Builds the side-menu page in code: a header with the current user's name and username, then the
 * menu rows and the app version, all bound to a MenuViewModel. The page creates its view model,
 * fills the view model's Items with the rows that branding feature switches allow, and hands that
 * same collection to the ListView, so later changes to it show up as rows. Each time the page
 * shows, it asks the view model to load the user, and the header fills in through its bindings.
 */
using Xamarin.Forms;
using ALDEFEN.Mobile.Converter;
using ALDEFEN.Mobile.Clients.SDS.Models.Menu;
using ALDEFEN.Mobile.Pages;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class MenuPage : BasePage
	{
		MenuViewModel viewModel;

		public MenuPage ()
		{	
			BackgroundColor = Branding.Colors.PrimaryColor.ColorFromHexColor ();

			// LoadView has to run here because it creates the view model that LoadItems and
			// OnAppearing use.
			LoadView ();
		}

		public ListView Menu { get; set; }

		private void LoadView ()
		{
			viewModel = new MenuViewModel ();
			BindingContext = viewModel;
			// This runs before the ListView exists, but the list is later given the same
			// collection, so the rows still show. It also replaces the two rows that the view
			// model's constructor added.
			LoadItems ();

			// greeting
			var nameLabel = new ALDEFENLabel { 
				TextColor = Branding.Colors.TextColorHighlight.ColorFromHexColor(),
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				HorizontalOptions = LayoutOptions.Start,
			};
			// These labels bind through CurrentUser, so they stay empty until the view model sets
			// a user.
			nameLabel.SetBinding<MenuViewModel> (Label.TextProperty, vm => vm.CurrentUser.Name, converter: new ToUpperStringConverter ());

			// greeting
			var lastNameLabel = new ALDEFENLabel { 
				TextColor = Branding.Colors.TextColorHighlight.ColorFromHexColor(),
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				HorizontalOptions = LayoutOptions.Start,
			};
			lastNameLabel.SetBinding<MenuViewModel> (Label.TextProperty, vm => vm.CurrentUser.LastName, converter: new ToUpperStringConverter ());

			// name
			var usernameLabel = new ALDEFENLabel { 
				TextColor = Branding.Colors.TextColorOnDarkBackground.ColorFromHexColor(),
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalOptions = LayoutOptions.Start,
			};
			usernameLabel.SetBinding<MenuViewModel> (Label.TextProperty, vm => vm.CurrentUser.Username);

			var content = new StackLayout 
			{ 
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Spacing = 0,

				Children = {
					// branding with greeting and name
					new StackLayout {
						// Thickness takes left, top, right, bottom, so the header gets 50 units of
						// space above it and 10 below.
						Padding = new Thickness(0,50,0,10),
						Spacing = -1,
						BackgroundColor = Branding.Colors.PrimaryColor.ColorFromHexColor(),
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.Center,
						Children = {
							// icon & greeting + name
							new StackLayout {
								Children = {
									// icon
									new Image{ Source = Branding.Images.MenuImageAccount.ToBrandingImageSource() },

									// greeting + name
									new StackLayout {
										Padding = new Thickness (2, 2, 2, 2),
										BackgroundColor = Branding.Colors.PrimaryColor.ColorFromHexColor (),
										Orientation = StackOrientation.Vertical,
										Children = {
											new StackLayout {
												Children = {
													nameLabel,
													lastNameLabel
												},
												Orientation = StackOrientation.Horizontal
											},
											usernameLabel
										}
									}
								},	
								Orientation = StackOrientation.Horizontal,
							}
						}
					}
				}
			};

			Menu = new ListView { 
				ItemsSource = viewModel.Items,
				BackgroundColor = Color.Transparent,
				SeparatorColor = Color.Transparent,
			};

			// Row height is set only on Android; other platforms keep the ListView default.
			if (Device.OS == TargetPlatform.Android)
				Menu.RowHeight = 50;

			Menu.SetBinding<MenuViewModel> (ListView.SelectedItemProperty, vm => vm.SelectedItem);

			//Register class for cell selection
			var dataTemplate = new DataTemplate (typeof(AspectImageCell));
			// Each row binds to its MenuItem's DisplayText and ImageSource, so a subclass that
			// overrides ImageSource shows its own icon.
			dataTemplate.SetBinding (TextCell.TextProperty, "DisplayText");
			dataTemplate.SetBinding (ImageCell.ImageSourceProperty, "ImageSource");
			dataTemplate.SetValue (VisualElement.BackgroundColorProperty, Color.Transparent);

			Menu.ItemTemplate = dataTemplate;

			content.Children.Add (new StackLayout {
				Padding = new Thickness (30, 10, 0, 20),
				BackgroundColor = Branding.Colors.SecondaryColor.ColorFromHexColor (),
				VerticalOptions = LayoutOptions.FillAndExpand,

				Children = {  
					new ALDEFENLabel { Text = Branding.Texts.MenuText, TextColor = Branding.Colors.TextColorGray.ColorFromHexColor () },
					new BoxView { HorizontalOptions = LayoutOptions.Fill, HeightRequest = 1, Color = Branding.Colors.TextColorGray.ColorFromHexColor () },
					Menu,
					new ALDEFENLabel { 
						TextColor = Branding.Colors.TextColorOnLightBackground.ColorFromHexColor(),
						FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
						HorizontalOptions = LayoutOptions.Start,
						Text = string.Format ("v{0}", App.AppVersion)
					}
				}
			});

			var rootLayout = new RelativeLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// Pins content to the top-left corner and sizes it to the parent's full width and
			// height.
			rootLayout.Children.Add (content, Constraint.Constant (0), Constraint.Constant (0), Constraint.RelativeToParent (parent => parent.Width), Constraint.RelativeToParent (
				                   parent => parent.Height));
			Content = rootLayout;
		}

		/// <summary>
		/// Lists the rows that the branding's switches turn on.
		/// </summary>
		public void LoadItems ()
		{
			// Clearing first lets repeated calls rebuild the list without duplicate rows, with
			// Data Room always first and Logout always last.
			viewModel.Items.Clear ();
			viewModel.Items.Add (new DataRoomPageItem ());

			// bool.Parse accepts only "true" or "false", in any letter case, and throws on any
			// other text; the upload row needs both switches on.
			if (bool.Parse (Branding.Texts.FeatureUploadSync) && bool.Parse (Branding.Texts.FeaturePhotoQueue)) {
				viewModel.Items.Add (new UploadPageItem ());
			}

			if (bool.Parse (Branding.Texts.FeatureSettings)) {
				viewModel.Items.Add (new SettingsPageItem (false));
			}

			if (bool.Parse (Branding.Texts.FeatureEVRARIX)) {
				viewModel.Items.Add(new UlKeyPageItem());		
			}
				
			viewModel.Items.Add (new LogoutPageItem ());
			// This raises the change on the page itself, not on the view model.
			OnPropertyChanged ("Items");
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// The view model either loads the current user or subscribes for it each time the page
			// shows.
			viewModel.OnViewAppearing ();
		}
	}
}
