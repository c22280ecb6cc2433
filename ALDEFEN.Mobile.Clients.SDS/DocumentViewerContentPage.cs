/*
 * Builds a single-file viewer page whose controls bind to a FileViewModel made from the given
 * item. It adds a share toolbar button bound to OpenInCommand and a progress bar shown while
 * IsBusy. On iOS it also adds either a DocumentViewer or, for videos, a VideoViewer, each bound to
 * FilePath and shown only when DisplayContent is true. On other platforms the layout holds only
 * the progress bar.
 */
using Acr.UserDialogs;
using Xamarin.Forms;
using Plugin.Connectivity;
using System.Reactive.Linq;
using System.Reactive;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class DocumentViewerContentPage : ContentPage
    {

		public DocumentViewerContentPage(FileItem item)
		{
            // The binding context is set before any control is built, so every string binding
            // below resolves against this FileViewModel.
            BindingContext = new FileViewModel(item, Navigation, false);

            ToolbarItem toolbarItem = new ToolbarItem(){ Name = "Open In", Order = ToolbarItemOrder.Primary, Priority = 0 };
			ToolbarItems.Add(toolbarItem);
			// One image is assigned to both the toolbar item's icon and the page's own Icon.
			toolbarItem.Icon = Icon = (FileImageSource)"navigation_share.png";

			toolbarItem.SetBinding(Xamarin.Forms.MenuItem.CommandProperty, "OpenInCommand");

            var progressBar = new ProgressBar();
            progressBar.SetBinding(ProgressBar.IsVisibleProperty, new Binding("IsBusy"));
            progressBar.SetBinding(ProgressBar.ProgressProperty, new Binding("ProgressValue"));


            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Padding = new Thickness(0, 5, 0, 0)
            };
            stackLayout.Children.Add(progressBar);

            // The two branches differ only in the viewer type: video files get a VideoViewer and
            // every other file type gets a DocumentViewer.
            if (Device.OS == TargetPlatform.iOS && item.FileType != FileType.Video)
            {
                DocumentViewer documentViewer = new DocumentViewer();
                documentViewer.SetBinding(DocumentViewer.FilePathProperty, new Binding("FilePath"));
                documentViewer.SetBinding(DocumentViewer.IsVisibleProperty, new Binding("DisplayContent"));

                stackLayout.Children.Add(documentViewer);
            }
            else if (Device.OS == TargetPlatform.iOS && item.FileType == FileType.Video)
            {

                VideoViewer videoViewer = new VideoViewer();


                videoViewer.SetBinding(VideoViewer.FilePathProperty, new Binding("FilePath"));
                videoViewer.SetBinding(VideoViewer.IsVisibleProperty, new Binding("DisplayContent"));
                stackLayout.Children.Add(videoViewer);
            }

            Content = stackLayout;

		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // The base handler runs only while App.RestartVideo is true; otherwise disappearing is
            // not passed on to the base class.
            if (App.RestartVideo)
            {
                base.OnDisappearing();
            }

        }
    }
}
