/*
 * Shows one image file full-screen on black, with a progress bar and a loading label above it, all
 * bound to a FileViewModel that is set as the page's BindingContext. LoadContent rebuilds the
 * page's content each time it is called: it calls UnloadContent, restores Path from PathBackup,
 * and reuses the toolbar item, progress bar and label across calls, but creates a new Image each
 * time. After that, a SizeChanged handler switches the stack between vertical and horizontal as
 * the page turns. Appearing and disappearing are passed on to the view model.
 */
namespace ALDEFEN.Mobile
{
    using System.Linq;
    using System.Linq.Expressions;

    using ALDEFEN.Mobile.Clients.SDS;

    using Xamarin.Forms;

    public class ImagePreviewContentPage : ContentPage
    {
        private ToolbarItem _openIn;

        private StackLayout _layout;

        private Label _loadingLabel;

        public ImagePreviewContentPage()
        {
            // Portrait means width below height, so a square page gets a horizontal stack here.
            // LoadContent treats a square as vertical. ForceLayout runs even before LoadContent
            // has built _layout.
            this.SizeChanged += (sender, e) =>
            {
                if (_layout != null)
                {
                    if (IsPortrait(this))
                    {
                        _layout.Orientation = StackOrientation.Vertical;
                    }
                    else
                    {
                        _layout.Orientation = StackOrientation.Horizontal;
                    }
                }

                ForceLayout();
            };
        }

        public string Path { get; set; }

        public string PathBackup { get; set; }

        public string Name { get; set; }

        public Image Viewer { get; set; }

        public ProgressBar DownloadProgress { get; set; }

        private static bool IsPortrait(Page p)
        {
            return p.Width < p.Height;
        }

        /// <summary>
        /// Content and Viewer are dropped, but the toolbar item and progress bar stay in their
        /// fields and are reused by LoadContent.
        /// </summary>
        public void UnloadContent()
        {
            this.Path = string.Empty;
            this.Viewer = null;
            this.Content = null;
        }

        public void LoadContent()
        {
            UnloadContent();
            // PathBackup must be set before this call, or Path ends up empty.
            Path = PathBackup;

            BackgroundColor = Color.Black;

            // The item is built and bound only once. Its command comes from OpenInCommand on the
            // page's BindingContext.
            if (_openIn == null)
            {
                _openIn = new ToolbarItem
                              {
                                  Text = "Open In",
                                  Order = ToolbarItemOrder.Primary,
                                  Priority = 0,
                                  Icon = "navigation_share.png",
                              };

                _openIn.SetBinding(Xamarin.Forms.MenuItem.CommandProperty, (FileViewModel vm) => vm.OpenInCommand);

                // Duplicates are found by text alone, so any existing item titled "Open In" keeps
                // this one from being added.
                if (ToolbarItems != null && !ToolbarItems.Any(IsOpenInItem))
                {
                    this.ToolbarItems.Add(_openIn);
                }
            }

            if (DownloadProgress == null)
            {
                DownloadProgress = new ProgressBar
                {
                    IsVisible = false,
                };

                DownloadProgress.SetBinding(IsVisibleProperty, (FileViewModel vm) => vm.IsBusy);
                DownloadProgress.SetBinding(ProgressBar.ProgressProperty, (FileViewModel vm) => vm.ProgressValue);
            }

            // Clearing Viewer first makes the null check always true, so every load gets a fresh
            // Image.
            Viewer = null;
            if (Viewer == null)
            {
                Viewer = new Image();

                // iOS shows FilePath and Android shows RotatedPhoto. On any other platform the
                // image has no source binding.
                if (Device.OS == TargetPlatform.iOS)
                {
                    Viewer.SetBinding(Image.SourceProperty, (FileViewModel vm) => vm.FilePath);
                }

                if (Device.OS == TargetPlatform.Android)
                {
                    Viewer.SetBinding(Image.SourceProperty, (FileViewModel vm) => vm.RotatedPhoto);
                }
            }

            // Children are stacked as progress, label, then image. In landscape, also when the page
            // is already laid out so, they sit side by side in that order.
            _layout = new StackLayout { Orientation = Width > Height ? StackOrientation.Horizontal : StackOrientation.Vertical, Padding = new Thickness(0, 0) };
            _layout.Children.Add(DownloadProgress);
            _layout.Children.Add(this.LoadingLabel);
            _layout.Children.Add(Viewer);

            // Content is set only on Android and iOS. On Android it is set before the image's
            // sizing options, and on iOS after its 300-unit height request.
            if (Device.OS == TargetPlatform.Android)
            {
                this.Content = _layout;
            }
            
            Viewer.VerticalOptions = LayoutOptions.FillAndExpand;
            Viewer.HorizontalOptions = LayoutOptions.FillAndExpand;
            Viewer.Aspect = Aspect.AspectFit;

            if (Device.OS == TargetPlatform.iOS)
            {
                Viewer.HeightRequest = 300;
            }

            if (Device.OS == TargetPlatform.iOS)
            {
                this.Content = _layout;
            }
        }

        /// <summary>
        /// Created on first access, so every LoadContent after that reuses the same label. Its
        /// visibility binds to IsBusy by name.
        /// </summary>
        public Label LoadingLabel
        {
            get
            {
                if (_loadingLabel == null)
                {
                    _loadingLabel = new Label
                                             {
                                                Text = Branding.Texts.LoadingLabel,
                                                TextColor = Color.White,
                                                HorizontalOptions = LayoutOptions.Center
                                            };

                    _loadingLabel.SetBinding(IsVisibleProperty, "IsBusy");
                }

                return _loadingLabel;
            }
        }

        /// <summary>
        /// BindingContext must be a FileViewModel here; otherwise the null from the cast throws.
        /// </summary>
        protected override void OnAppearing()
        {
            (this.BindingContext as FileViewModel).OnViewAppearing();
            
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            (this.BindingContext as FileViewModel).OnViewDisappearing();

            base.OnDisappearing();
        }

        /// <summary>
        /// Reads _openIn.Text, so this is only valid while _openIn is set, as it is at its single
        /// call site.
        /// </summary>
        private bool IsOpenInItem(ToolbarItem x)
        {
            return x.Text == _openIn.Text;
        }
    }
}
