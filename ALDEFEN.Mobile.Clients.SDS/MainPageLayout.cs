/*
 * Assembles the vertical header stacked above the main list. On Windows Phone it starts with a
 * title label. Next comes a navigation sub-header holding paste and cancel images, plus a search
 * bar when that feature is enabled. Then come an optional marketing banner and an optional
 * offline-mode panel, followed by a thin coloured strip. Feature flags are string values in
 * Branding.Texts, parsed with bool.Parse during construction. The paste and cancel images bind to
 * the NodeViewModel for visibility but run commands on the MainPageViewModel.
 */
using ALDEFEN.SecureDataSpace.Client;
using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS {
	public class MainPageLayout : StackLayout {
		readonly bool hasUploadButton;
		readonly NodeViewModel nodeViewModel;
		readonly MainPageViewModel viewModel;
		ListView searchableListView;
		public Entry SearchBarEntry;

		public MainPageLayout (string title, MainPageViewModel viewModel, NodeViewModel nodeViewModel, bool hasUploadButton = false, ListView searchableListView = null)
		{
			if (Device.OS == TargetPlatform.WinPhone) {
				Children.Add (new ALDEFENLabel {
					Text = title,
					HorizontalOptions = LayoutOptions.Center
				});
			}

			// These fields must be assigned before getSubHeader runs, because it reads
			// nodeViewModel and viewModel, and its search bar reads searchableListView.
			this.searchableListView = searchableListView;
			this.hasUploadButton = hasUploadButton;
			this.nodeViewModel = nodeViewModel;
			this.viewModel = viewModel;
			// With zero spacing, the sub-header, banner, offline panel and strip sit flush against
			// each other.
			Spacing = 0;
			Children.Add (getSubHeader (viewModel));
			// bool.Parse accepts only "true" or "false" (case-insensitive), so any other flag
			// value throws FormatException and aborts construction.
			if (bool.Parse(Branding.Texts.FeatureMarketingBanner)) {
				Children.Add (getDemoMarketingBanner ());
			}
			if (bool.Parse(Branding.Texts.FeatureDownloadWholeFolder) && bool.Parse(Branding.Texts.FeatureOfflineMode)) {
				Children.Add (getOfflineButton ());
			}
			Children.Add (getNodeInfoHeader ());

		}

		View getDemoMarketingBanner()
		{
			// The banner view model is created lazily on App, so every layout built afterwards
			// shares the same instance and its current banner.
			if (App.BannerViewModel == null)
				App.BannerViewModel = new BannerViewModel ();
			var bannerViewModel = App.BannerViewModel;

			// A non-blank Comment on the current banner item is treated as a link. Any exception,
			// including a null CurrentItem or an unparsable string, is logged instead of crashing
			// the tap handler.
			var tapGestureRecognizer = new TapGestureRecognizer((o) => {
				try {
					if(!string.IsNullOrWhiteSpace(bannerViewModel.CurrentItem.Comment)) {
						var uri = new Uri(bannerViewModel.CurrentItem.Comment);
						if (uri.IsAbsoluteUri)
						{
							Device.OpenUri(uri);
						}
					}
				} catch(Exception ex) {
					Log.Write(ex, Xamarin.Insights.Severity.Error);
				}
			});



			var activeBannerImage = new Image {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				BindingContext = bannerViewModel
			};
			activeBannerImage.SetBinding<BannerViewModel>(Image.SourceProperty, vm => vm.CurrentBannerImage);
			activeBannerImage.GestureRecognizers.Add (tapGestureRecognizer);
		

			var layout = new RelativeLayout() {
				BindingContext = bannerViewModel
			};
			// When HasBanners is false, the whole banner area is hidden and takes no space.
			layout.SetBinding<BannerViewModel>(RelativeLayout.IsVisibleProperty, vm => vm.HasBanners);

			// The image spans the parent's full width, and its height is width / 2.7. For example,
			// a 540-wide parent gives a 200-high banner.
			layout.Children.Add (activeBannerImage,
				Constraint.Constant (0),
				Constraint.Constant (0),
				Constraint.RelativeToParent ((parent) => {
					return parent.Width;
				}),
				Constraint.RelativeToParent ((parent) => {
					return parent.Width / 2.7;
				})
			);

			return layout;
		}

		/// <summary>
		/// A 10-unit strip in the secondary colour that visually separates the header from the
		/// list.
		/// </summary>
		View getNodeInfoHeader() {
			return new StackLayout {
				HorizontalOptions = LayoutOptions.Fill,
				BackgroundColor = Branding.Colors.SecondaryColor.ColorFromHexColor(),
				HeightRequest=10
			};
		}

		View getSubHeader(MainPageViewModel list)
		{
			// This image is the confirm (paste) control; it runs PasteCommand.
			var pasteNodeTransaction = new Image { Source = Branding.Images.NavigationImageConfirm.ToBrandingImageSource(), HeightRequest = Device.OnPlatform<int>(30, 50, 50), WidthRequest = Device.OnPlatform<int>(30, 50, 50), HorizontalOptions = LayoutOptions.Start, VerticalOptions=LayoutOptions.Center };
			// Visibility comes from nodeViewModel, but the tap handler executes a command on
			// viewModel, so the two view models must agree on whether a transaction is in
			// progress.
			pasteNodeTransaction.BindingContext = nodeViewModel;
			pasteNodeTransaction.SetBinding(Image.IsVisibleProperty, "NodeTransactionInProgress");
			var transactionGesture = new TapGestureRecognizer ();
			transactionGesture.Tapped += (sender, e) => {
				viewModel.PasteCommand.Execute(e);
			};
			pasteNodeTransaction.GestureRecognizers.Add (transactionGesture);

			var cancelCopyCutOperation = new Image { Source = Branding.Images.NavigationImageCancel.ToBrandingImageSource(), HeightRequest = Device.OnPlatform<int>(30, 50, 50), WidthRequest = Device.OnPlatform<int>(30, 50, 50), HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
			cancelCopyCutOperation.BindingContext = nodeViewModel;
			cancelCopyCutOperation.SetBinding(Image.IsVisibleProperty, "NodeTransactionInProgress");
			var cancelGesture = new TapGestureRecognizer ();
			cancelGesture.Tapped += (sender, e) => {
				viewModel.CancelNodeTransactionsCommand.Execute(e);
			};
			cancelCopyCutOperation.GestureRecognizers.Add (cancelGesture);

			// There is one 33-unit row and three columns: 30 units on the left for paste, the
			// remaining star width for the search bar, and 30 units on the right for cancel.
			var header = new Grid {
				Padding = new Thickness (10,2,10,0),
				BackgroundColor = Branding.Colors.NavigationBarColor.ColorFromHexColor(),
				RowDefinitions = {
					new RowDefinition {
						Height = new GridLength (33, GridUnitType.Absolute)
					}    
				},
				ColumnDefinitions = {
					new ColumnDefinition {
						Width = new GridLength (30, GridUnitType.Absolute)
					},
					new ColumnDefinition {
						Width = new GridLength (100, GridUnitType.Star)
					},
					new ColumnDefinition {
						Width = new GridLength (30, GridUnitType.Absolute)
					}
				}
			};

			header.Children.Add (pasteNodeTransaction, 0, 0);
			// With the search bar enabled, the header always stays visible. Without it, the header
			// would hold only the two transaction images, so the whole header is shown only while
			// a transaction is in progress.
			if (bool.Parse (Branding.Texts.FeatureSearchBar)) {
				SearchBarEntry = getSearchBar (list);
				header.Children.Add (SearchBarEntry, 1, 0);
			} else {
				// The binding names nodeViewModel as its source explicitly, so it does not depend
				// on the header's inherited BindingContext.
				header.SetBinding (VisualElement.IsVisibleProperty, new Binding ("NodeTransactionInProgress",BindingMode.Default,null,null,null,nodeViewModel));
			}


			header.Children.Add (cancelCopyCutOperation,2,0);

			return header;
		}

		Entry getSearchBar(MainPageViewModel list) {
			// The search bar is built from the list view passed to the constructor and
			// viewModel.Items.
			return new SearchBarView (searchableListView, viewModel.Items);
		}

		StackLayout getOfflineButton() {

			ALDEFENLabel offlineLabel = new ALDEFENLabel {
				Text = Branding.Texts.OfflineModeText,
				VerticalOptions = LayoutOptions.Center
			};

			Switch offlineSwitch = new Switch {
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			// With a null source, this binding and the other bindings in this panel resolve
			// against the BindingContext inherited from this layout's parent.
			offlineSwitch.SetBinding (Switch.IsToggledProperty, new Binding ("OfflineIsToggled", BindingMode.Default, null, null, null, null));

			ProgressBar downloadProgress = new ProgressBar {
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			downloadProgress.SetBinding (ProgressBar.ProgressProperty, "FolderDownloadProgress");
			// The progress bar appears only while a folder download is running, beneath the toggle
			// row.
			downloadProgress.SetBinding (VisualElement.IsVisibleProperty, "FolderDownloadRunning");

			StackLayout offlinePanel = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Fill,
				Padding = 5,
				Children = {
					offlineLabel,
					offlineSwitch
				}
			};

			StackLayout panel = new StackLayout {
				Children = {
					offlinePanel,
					downloadProgress
				}
			};
			// When HasFiles is false, the whole offline panel is hidden, including its toggle and
			// progress bar.
			panel.SetBinding (VisualElement.IsVisibleProperty, "HasFiles");
			return panel;
		}
	}
}
