/*
 * Hosts a carousel of pages for one selected file and its sibling items. Each time the page
 * appears while App.RestartVideo is set, it creates a DocumentViewerViewModel and makes it the
 * binding context. OnBindingContextChanged then copies the model's ContentPages into Children and
 * selects the first one. For an unencrypted image with multimedia integration enabled, it also
 * binds ItemsSource to the model's Pages, templated as ImagePreviewContentPage. It then tracks
 * swipes: each swipe unloads one page that has gone out of view and loads the new current one. On
 * disappearing it cancels the model's loading, detaches the handler and clears every child.
 */
using System;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using System.Reactive;
using System.Linq;
using System.Reactive.Linq;

using Xamarin.Forms;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class DocumentViewerPage : CarouselPage
    {
        #region Privates

        private DocumentViewerViewModel _viewModel;

        private FileItem _item;

        private ObservableCollection<Item> _fileItems;

        /// <summary>
        /// lastIndex is the index of the image page most recently loaded by LoadPages, and
        /// currentIndex is the index reached by the latest swipe. Comparing the two gives the
        /// direction of the swipe.
        /// </summary>
        int lastIndex = 0;
        int currentIndex = 0;

        #endregion

        public DocumentViewerPage(
            FileItem item,
            ObservableCollection<Item> fileItems)
        {
            _item = item;
			_fileItems = fileItems;

			Title = "    ";

			BackgroundColor = Color.Black;

            // This empty page is added only here in the constructor, so once OnDisappearing clears
            // Children it is not added again.
            if (Device.OS == TargetPlatform.Android)
            {
				Children.Add(new ContentPage());
            }

            InitializeComponent();
        }

        /// <summary>
        /// Non-image pages only have their FileViewModel initialised. Image pages, and a null
        /// CurrentPage, go through the unload-then-load path instead.
        /// </summary>
        private void DocumentViewerPage_CurrentPageChanged(object sender, EventArgs e)
        {
            DocumentViewerPage carousel = sender as DocumentViewerPage;
            if (carousel != null)
            {
                ImagePreviewContentPage imagePage = carousel.CurrentPage as ImagePreviewContentPage;
                if (imagePage == null && carousel.CurrentPage != null)
                {
                    FileViewModel vm = carousel.CurrentPage.BindingContext as FileViewModel;
                    if (vm != null)
                    {
                        vm.Init();
                    }
                }
                else
                {
                    // This must be read before RemoveNotDisplayedPages, which compares it with the
                    // lastIndex saved by the previous load.
                    currentIndex = carousel.Children.IndexOf(carousel.CurrentPage);

                    RemoveNotDisplayedPages();
                    LoadPages(carousel);

                }

            }
        }

        private void LoadPages(DocumentViewerPage page)
        {
            ImagePreviewContentPage imagePage = page.CurrentPage as ImagePreviewContentPage;

            if (imagePage != null)
            {
                LoadPage(imagePage);

                lastIndex = page.Children.IndexOf(page.CurrentPage);
            }
        }

        private void RemoveNotDisplayedPages()
        {
            // A forward swipe from 3 to 4 unloads index 2, and a backward swipe from 3 to 2
            // unloads index 4. This keeps the pages next to the current one loaded. Equal indexes
            // unload nothing.
            if (currentIndex > lastIndex)
            {
                 removeNotDisplayedPage(lastIndex - 1);
            }
            else if(currentIndex < lastIndex) {
                removeNotDisplayedPage(lastIndex + 1);
            }
        }

        private void removeNotDisplayedPage(int index)
        {
            // Out-of-range indexes do nothing. For example, a forward swipe from index 0 asks for
            // index -1 and is ignored.
            if (Children.Count > index && index >= 0)
            {
                ImagePreviewContentPage imagePage = Children[index] as ImagePreviewContentPage;

                FileViewModel vm = (imagePage)?.BindingContext as FileViewModel;
                if (vm != null && !string.IsNullOrWhiteSpace(vm.FilePath))
                {
                    // The page takes its path and name from the view model before unloading.
                    // Because the page now holds a Path, a later LoadPage reloads from that path
                    // without calling Init again.
                    vm.Cancel();

                    imagePage.Path = vm.FilePath;
                    imagePage.Name = vm.FileItem.Name;

                    imagePage.UnloadContent();
                }


                // Pages already carrying a Path from an earlier unload are unloaded here too, even
                // when their view model has no path.
                if (imagePage != null && !string.IsNullOrWhiteSpace(imagePage.Path))
                {
                    imagePage.UnloadContent();
                }
            }
        }

        private void LoadPage(ImagePreviewContentPage imagePage)
        {
            if (imagePage != null)
            {
                // Init runs only for a page that has no stored path and whose view model reports
                // Paused.
                if (string.IsNullOrWhiteSpace(imagePage.Path))
                {
                    FileViewModel vm = imagePage.BindingContext as FileViewModel;
                    if(vm!=null && vm.Paused)
                    {
                        vm.Init();
                    }
                }


                imagePage.LoadContent();
            }
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Pages already in Children are skipped, so a repeated binding-context change does not
            // add duplicates. Children[0] then becomes the visible page.
            if (_viewModel.ContentPages != null && _viewModel.ContentPages.Count > 0)
            {
                foreach (ContentPage page in _viewModel.ContentPages)
                {
                    if (!Children.Contains(page))
                    {
                        Children.Add(page);
                    }
                }

                this.CurrentPage = Children[0];
            }
        }

        protected override void OnAppearing()
        {

            // Bindings, the swipe handler and a new view model are set up only while
            // App.RestartVideo is true. Otherwise the existing state is left untouched.
            if (App.RestartVideo)
            {

                if (_item.FileType == FileType.Image && bool.Parse(Branding.Texts.FeatureMultimediaIntegration) && !_item.IsEncrypted) {
                    ItemTemplate = new DataTemplate(typeof(ImagePreviewContentPage));
                    this.SetBinding(MultiPage<ContentPage>.ItemsSourceProperty, new Binding("Pages"));
                    this.SetBinding(MultiPage<ContentPage>.SelectedItemProperty, new Binding("CurrentPage"));
                    // This handler is detached in OnDisappearing, which keeps attachments from
                    // piling up across repeated appearances.
                    this.CurrentPageChanged += DocumentViewerPage_CurrentPageChanged;
                }

                _viewModel = new DocumentViewerViewModel(_item, _fileItems, Navigation);
                BindingContext = _viewModel;


            }

            base.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            if (App.RestartVideo)
            {
                // Cancelling here stops any page loading that is still running and empties the
                // model's collections before Children is cleared.
                _viewModel.OnViewDisappearing();
                this.CurrentPageChanged -= DocumentViewerPage_CurrentPageChanged;

                if (Children != null && Children.Count > 0)
                {
                    Children.Clear();
                }

            }

            base.OnDisappearing();

        }
    }
}
