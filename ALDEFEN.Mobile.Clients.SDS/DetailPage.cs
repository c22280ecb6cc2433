/*
 * Builds the page for viewing and editing a single item, with every string-path binding resolving
 * against a DetailPageViewModel set as the BindingContext. An entry cell edits "Name" while the
 * page title follows "OldName". A description editor is shown only when "IsFile" is true, and it
 * imitates placeholder text through its focus handlers. The save button runs SaveDescription and
 * is disabled while "IsBusy", with an activity indicator overlaid on it. The toolbar close item
 * and OnAppearing both pass control to the view model.
 */
using System.Linq.Expressions;
using ALDEFEN.Mobile.Pages;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class DetailPage : BasePage
    {
        private readonly DetailPageViewModel viewModel;

        public DetailPage(Item dataItem)
        {
            // The view model receives this page's Navigation, and it becomes the BindingContext
            // before any SetBinding call, so every later binding resolves against it.
            viewModel = new DetailPageViewModel(dataItem, Navigation);
            BindingContext = viewModel;
            this.SetBinding(Page.TitleProperty, "OldName");

			ToolbarItems.Add (new ToolbarItem {
				Text = Branding.Texts.ToolbarItemTextClose,
				Icon = (FileImageSource)(Branding.Images.ToolbarItemImageClose).ToBrandingImageSource(),
				Order = ToolbarItemOrder.Primary,
				Command = viewModel.CloseCommand
			});

            BackgroundColor = Xamarin.Forms.Color.White;

            // Only row 0 receives content below, so the 50-unit absolute second row stays an empty
            // band under the scrolling area.
            Grid grid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = {
                    new ColumnDefinition {
                        Width = new GridLength(100, GridUnitType.Star)
                    }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(200,GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
                }
            };

            var layout = new StackLayout
            {
				HorizontalOptions = LayoutOptions.Fill
            };

            
			var renameEntry = new EntryCell
			{
				Label = "Name",
			};
			renameEntry.SetBinding(EntryCell.TextProperty, "Name");

			// Intent Form together with the Start option and a 100-unit height request keeps the
			// single-row table compact at the top of the stack.
			var tableView = new TableView
            {
				VerticalOptions = LayoutOptions.Start,
				HeightRequest= 100,
			    Intent=TableIntent.Form,
			    Root = new TableRoot(){ new TableSection(" ")
			        {
			            renameEntry
			        }
			    }
			};

            layout.Children.Add(tableView);

            var descriptionTitle = new ALDEFENLabel
            {
                Text = Branding.Texts.DetailPageTextDescriptionTitle,
                FontAttributes = FontAttributes.Bold
            };

            // The placeholder is real editor text rather than a hint, so the Focused and Unfocused
            // handlers below must add it and remove it by hand.
            var descriptionEditor = new Editor
            {
                Text = Branding.Texts.DetailPageTextDescriptionPlaceholder
            };

			// When focus leaves with blank or whitespace-only text, the placeholder string is
			// written back into both the view model and the editor. DescriptionText therefore
			// holds the placeholder, not an empty string.
			descriptionEditor.Unfocused += (sender, e) => {
				if(string.IsNullOrWhiteSpace(viewModel.DescriptionText)) {
					viewModel.DescriptionText = Branding.Texts.DetailPageTextDescriptionPlaceholder;
					descriptionEditor.Text = viewModel.DescriptionText;
				}
			};
			// Text is cleared only when it exactly equals the placeholder. If the user typed
			// "abc", it stays when the editor regains focus.
			descriptionEditor.Focused += (sender, e) => {
				if(descriptionEditor.IsFocused && viewModel.DescriptionText == Branding.Texts.DetailPageTextDescriptionPlaceholder) {
					viewModel.DescriptionText = string.Empty;
					descriptionEditor.Text = string.Empty;
				}
			};

			// The page's BindingContext is inherited here, so once applied, this binding replaces
			// the initial placeholder Text with the view model's DescriptionText.
			descriptionEditor.SetBinding<DetailPageViewModel>(Editor.TextProperty, vm => vm.DescriptionText);

            StackLayout descriptionStackLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Children = {
                            descriptionTitle,
                            descriptionEditor
                        },
            };
            descriptionStackLayout.SetBinding (VisualElement.IsVisibleProperty, "IsFile");
            layout.Children.Add (descriptionStackLayout);

            var saveButton = new RoundedCornersButton(Branding.Texts.DetailPageTextSaveButton)
			{
				StyleId = "Save",
				FontFamily=Branding.Texts.DefaultFontFamily,
                HorizontalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 200,
            };

			saveButton.SetBinding<DetailPageViewModel>(Button.CommandProperty, vm => vm.SaveDescription);
			// InvertBoolConverter turns IsBusy true into IsEnabled false, which blocks repeated
			// saves while one is running.
			saveButton.SetBinding<DetailPageViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsBusy, converter: new InvertBoolConverter());

            var activityIndicator = new ActivityIndicator { };

            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            activityIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsBusy");


            // The width matches the button's 200-unit request, so the centred container is exactly
            // as wide as the button.
            var rl = new RelativeLayout
            {
                WidthRequest = saveButton.WidthRequest,
                HeightRequest = saveButton.Height,
                HorizontalOptions = LayoutOptions.Center,
            };

            rl.Children.Add(saveButton,
                Constraint.Constant(0),
                Constraint.Constant(0));

            // The indicator is placed inside the button's right end and centred vertically. For a
            // 200×44 button and a 20-high indicator, x = 200 − 50 = 150 and y = 22 − 10 = 12.
            rl.Children.Add(activityIndicator,
                Constraint.RelativeToView(saveButton, (parent, view) => { return view.Width - 50; }),
                Constraint.RelativeToView(saveButton, (parent, view) => { return view.Height / 2 - activityIndicator.Height / 2; }));

            layout.Children.Add(rl);

            grid.Children.Add(new ScrollView { Content = layout }, 0, 0);
            Content = grid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model's appearing logic runs after the base page has handled the event.
            viewModel.OnViewAppearing();
        }
    }
}
