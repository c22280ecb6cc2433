/*
 * Drives one level of a modal folder picker used to choose the upload sync target. Each level
 * wraps a parent item, where null means the root and node id 0. Appearing loads that item's child
 * nodes from IRemoteService into Items and writes the name path of the levels up to this one into
 * Helpers.Settings.TmpSyncFolderpath. Opening a child pushes a new level that shares the same
 * Success and Cancel callbacks. Confirming writes the sync settings for the current level, runs
 * Success and pops the modal; cancelling runs Cancel and pops it.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Splat;
using ReactiveUI;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class FolderSelectionPageViewModel : ItemListViewModel
    {
        Xamarin.Forms.INavigation _navigation;
        Item _parentItem;
        /// <summary>
        /// When true, confirming stores this level as the upload sync target; FolderSelectionPage
        /// always passes true.
        /// </summary>
        bool _forSync;
        bool encrypted = false;
        IRemoteService _remoteService;
        /// <summary>
        /// Keeps the root-level title until LoadNodes runs for a non-null item and replaces it with
        /// that item's name.
        /// </summary>
        private string title = Branding.Texts.MainPageTextRootLevelTitle;
        /// <summary>
        /// Set true at the start of appearing for a non-root level, cleared at the end of
        /// OnViewAppearing, and set true again once LoadNodes finishes.
        /// </summary>
        private bool navigatedToFolderOrRoom;
        private System.Windows.Input.ICommand _cancelTapped;

        public FolderSelectionPageViewModel(Xamarin.Forms.INavigation navigation, Item parentItem, bool forSync)
        {
            _navigation = navigation;
            _parentItem = parentItem;
            // The encryption of the level's room is kept here and saved only when this level is
            // confirmed as the target; a folder carries its room's flag.
            if (parentItem is DataRoomItem)
            {
                encrypted = ((DataRoomItem)parentItem).IsEncrypted;
            }
            else if (parentItem is Mobile.Models.SubRoomItem)
            {
                encrypted = ((Mobile.Models.SubRoomItem)parentItem).IsEncrypted;
            }
            else if (parentItem != null)
            {
                encrypted = parentItem.ParentRoomIsEncrypted;
            }
            _forSync = forSync;

            _remoteService = DependencyService.Get<IRemoteService>();
        }

        public Action Success { get; set; }
        public Action Cancel { get; set; }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref title, value);
            }
        }

        public bool NavigatedToFolderOrRoom
        {
            get
            {
                return navigatedToFolderOrRoom;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref navigatedToFolderOrRoom, value);
            }
        }


        public ImageSource CancelImageSource
        {
            get
            {
                return Branding.Images.NavigationImageCancel.ToBrandingImageSource();
            }
        }

        public ImageSource ConfirmImageSource
        {
            get
            {
                return Branding.Images.NavigationImageConfirm.ToBrandingImageSource();
            }
        }

        public Color HeaderColor
        {
            get
            {
                return Branding.Colors.PrimaryColor.ColorFromHexColor();
            }
        }

        public System.Windows.Input.ICommand CancelTapped
        {
            get
            {
                // Created on first read and cached; Cancel, when set, runs before the modal
                // navigation is popped.
                return _cancelTapped ??
                     (_cancelTapped = new Command(async o =>
                     {
                         if(Cancel != null)
                         {
                             Cancel();
                         }
                         await _navigation.PopModalAsync();
                     }));
            }
        }

        private System.Windows.Input.ICommand _confirmTapped;
        public System.Windows.Input.ICommand ConfirmTapped
        {
            get
            {
                return _confirmTapped ??
                     (_confirmTapped = new Command(async o =>
                     {
						 try
						 {
							 if (_forSync)
							 {
								 // The root level has no item: nothing is saved or switched on.
								 Helpers.Settings.UploadNodeId = _parentItem.Id;
								 Helpers.Settings.EnableUploadSync = true;
								 Helpers.Settings.SyncFolderIsEncrypted = encrypted;

								 // TmpSyncFolderpath holds the path written by the level that
								 // appeared most recently, which is the visible level being
								 // confirmed.
								 Helpers.Settings.SyncFolderpath = Helpers.Settings.TmpSyncFolderpath;
							 }

							 if(Success != null)
							 {
								 Success();
							 }

							 await _navigation.PopModalAsync();
						 }
						 catch
						 {
			                 // Any exception in the try skips its remaining steps and shows a
			                 // generic error alert on the main thread.
			                 Device.BeginInvokeOnMainThread(() =>
				                 Acr.UserDialogs.UserDialogs.Instance.Alert(Branding.Texts.RemoteGeneralErrorTextMessage, Branding.Texts.AlertTextErrorTitle, Branding.Texts.ButtonTextOK));
						 }
                     }));
            }
        }

        public Color ListSeparatorColor
        {
            get
            {
                return Branding.Colors.OutlineColor.ColorFromHexColor();
            }
        }

        public override void OnViewAppearing()
        {
            Log.Track("Start OnViewAppearing FolderSelectionPage");

            // A non-root level reports being inside a folder or room while loading starts; the
            // root keeps false.
            NavigatedToFolderOrRoom = _parentItem != null;

            //load subnodes
            LoadNodes.Execute(_parentItem);

            // The path names the levels from the top down to this one with "->" between names,
            // e.g. "Rooms" then "Rooms->Docs"; coming back to a level cuts the deeper names off.
            var levels = _navigation.NavigationStack.Select(page => page.BindingContext as FolderSelectionPageViewModel).ToList();
            // Pages of other types give null from the cast and are skipped, as is the root level.
            // If this level is not on the stack, IndexOf gives -1 and no names are taken.
            Helpers.Settings.TmpSyncFolderpath = string.Join("->", levels.Take(levels.IndexOf(this) + 1)
                .Where(level => level?._parentItem != null).Select(level => level._parentItem.Name));

            // The async LoadNodes lambda hands control back at its first pending await, so this
            // reset usually comes before that command sets the flag true again.
            NavigatedToFolderOrRoom = false;

            Log.Track("End OnViewAppearing FolderSelectionPage");
        }


        private System.Windows.Input.ICommand _loadNodes;
        public System.Windows.Input.ICommand LoadNodes
        {
            get
            {
                return _loadNodes ??
                     (_loadNodes = new Command(async item =>
                     {
                         int parentId;

                         // Zero is requested for the root level when no item is given, and the
                         // title then keeps its current value.
                         parentId = 0;

                         if (item != null)
                         {
                             parentId = ((Item)item).Id;
                             Title = ((Item)item).Name;
                         }
                         var result = await _remoteService.GetAllNodes(parentId, true, true);

                         // A null result leaves the current list untouched; otherwise the list is
                         // replaced in the order returned.
                         if (result != null)
                         {
                             Items.Clear();
                             foreach (var node in result)
                             {
                                 Items.Add(node);
                             }
                         }

                         NavigatedToFolderOrRoom = true;
                     }));
            }
        }


        private System.Windows.Input.ICommand _openItem;
        public System.Windows.Input.ICommand OpenItem
        {
            get
            {
                return _openItem ??
                     (_openItem = new Command(async item =>
                     {
                         // A null item does nothing. A new level passes on the same Success and
                         // Cancel, so confirming or cancelling at any depth reaches the callbacks
                         // the first level was given.
                         if (item != null)
                         {
                             Item selectedItem = ((Item)item);
                             await _navigation.PushAsync(new FolderSelectionPage(selectedItem, Success, Cancel));
                         }
                     }));
            }
        }


    }
}
