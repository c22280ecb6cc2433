/*
 * Prepares the pages that DocumentViewerPage shows for one selected item. When multimedia
 * integration is enabled and the item is an unencrypted image, it fills Pages with a FileViewModel
 * for each displayable image in the sibling list. The selected item's model is marked as
 * CurrentPage. Any other item gets one DocumentViewerContentPage in ContentPages.
 * OnViewDisappearing cancels the shared token and empties both collections.
 */
using System;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Reactive;
using Xamarin.Forms;
using System.Reactive.Linq;
using Plugin.Connectivity;
using System.Threading;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class DocumentViewerViewModel : BaseViewModel
    {
        #region Private Variables


        IRemoteService _remoteService;


        Action _action;

        private CancellationTokenSource cts;

        private ObservableCollection<Item> _fileItems;

        private FileItem _item;

        private ObservableCollection<FileViewModel> _pages;

        private ObservableCollection<ContentPage> _contentPages;

        #endregion

        #region Constructors
        public DocumentViewerViewModel(
            FileItem item,
            ObservableCollection<Item> fileItems,
            INavigation navigation)
        {
            _item = item;
            _fileItems = fileItems;

            ContentPages = new ObservableCollection<ContentPage>();
            // Both collections are created before the branch below, so loadNextPages always finds
            // Pages ready to take entries.
            Pages = new ObservableCollection<FileViewModel>();

            cts = new CancellationTokenSource();

            if (bool.Parse(Branding.Texts.FeatureMultimediaIntegration) && !_item.IsEncrypted) {
                if (_item.FileType == FileType.Image && Pages != null) {
                    if (_remoteService == null)
                    {
                        _remoteService = DependencyService.Get<IRemoteService>();
                    }

                    // Command runs its action synchronously on Execute, so Pages is filled before
                    // the constructor returns.
                    loadNextPages.Execute(_item);

                } else
				{
					ContentPages.Add(new DocumentViewerContentPage(_item));
				}
            } else
            {
                ContentPages.Add(new DocumentViewerContentPage(_item));
            }

		}

        public FileViewModel CurrentPage { get; set; }

        #endregion

        #region Variables
        public ObservableCollection<FileViewModel> Pages
        {
            get { return _pages; }
            set { this.RaiseAndSetIfChanged(ref _pages, value); }
        }

		public ObservableCollection<ContentPage> ContentPages
		{
			get { return _contentPages; }
			set { this.RaiseAndSetIfChanged(ref _contentPages, value); }
		}
		#endregion

		#region Commands

		private ICommand _loadNextPages;

        private ICommand loadNextPages
        {
            get
            {
                return _loadNextPages ?? (_loadNextPages = new Command(obj =>
                {
                    // Any argument that is not a FileItem makes the command do nothing.
                    if (!(obj is FileItem))
                    {
                        return;
                    }

                    FileItem item = obj as FileItem;

                    foreach (Item i in _fileItems)
                    {
                        if (cts.IsCancellationRequested)
                        {
                            break;
                        }

                        // Entries that are not FileItems give a null file. A FileViewModel is
                        // still built for them, but only image files reach Pages.
                        FileItem file = i as FileItem;

                        var fileVm = new FileViewModel(file);

                        if (file != null && file.FileType == FileType.Image)
                        {
                            // The condition reduces to "connected, or offline and downloaded". For
                            // example, an image that is not downloaded is listed while online and
                            // skipped while offline.
                            if ((
                                (!CrossConnectivity.Current.IsConnected && (file.Downloaded))
                                || CrossConnectivity.Current.IsConnected)
                               )
                            {
                                if (Pages != null)
                                {
									// Items are matched by Id. If no listed image matches,
									// CurrentPage stays null.
									if (item.Id == i.Id) { CurrentPage = fileVm; }

									Pages.Add(fileVm);
                                }
                            }
                        }
                        
                    }
                }));
            }
        }

        #endregion

        #region Methods

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
        }

        public override void OnViewDisappearing()
        {
            // cts is never replaced. After this, any further run of loadNextPages on this instance
            // stops before adding a page.
            cts.Cancel();

            if (Pages != null)
            {
                Pages.Clear();
            }


            if (ContentPages != null)
            {
                ContentPages.Clear();
            }

            base.OnViewDisappearing();
        }

        #endregion
    }
}
