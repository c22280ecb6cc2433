/*
 * Builds a page that shows the children of one node, or the top level when no parent is given,
 * either as a list or as a tile grid, and opens whatever the user picks. Picking a list item that
 * is not exactly a FileItem pushes another page of this type with that item as its parent, so each
 * page shows one level deeper. Picking a file runs a size prompt, an offline check and, in
 * encrypted rooms, a password step before the file opens in a viewer page or through the view
 * model's Android command. Before any of that, each picked item gets the encryption flag and room
 * id of the nearest room above it. Message subscriptions are added each time the page appears and
 * removed when it disappears, and the grid's columns follow the page orientation.
 */
using System;
using System.Collections.Generic;
using ALDEFEN.Mobile.Controls.Views;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.Mobile.Models;
using ALDEFEN.Mobile.Pages;
using Xamarin.Forms;
using ALDEFEN.Mobile.Controls;
using DLToolkit.Forms.Controls;
using Plugin.Connectivity;

namespace ALDEFEN.Mobile.Clients.SDS
{
    /// <summary>
    /// Page for one level of the node tree; its data lives in the view model it binds to, and the
    /// page itself keeps only the parent node and the grid.
    /// </summary>
    public class MainPage : BasePage
    {
        /// <summary>
        /// Created once in the constructor and used as the binding context, so every path-based
        /// binding on this page resolves against it.
        /// </summary>
        private readonly MainPageViewModel viewModel;
        /// <summary>
        /// Kept as a field rather than a local because OnSizeAllocated swaps its columns and row
        /// height after construction.
        /// </summary>
        private FlowListView collectionView;
        /// <summary>
        /// Node whose children this page shows; it stays null on the top-level page. Its exact type
        /// decides whether the add-folder button appears and which room values picked items
        /// inherit.
        /// </summary>
        private readonly Item ParentItem;
        /// <summary>
        /// The order of steps matters: the view model must exist before the bindings are made, and
        /// the layout must exist before the tile toggle handler that uses its search bar.
        /// </summary>
        public MainPage(Item parentItem = null)
        {
            //If tokenSettings, userSettings and passwordSettings empty, login has to be called
            if (string.IsNullOrWhiteSpace(Settings.TokenSettings) && string.IsNullOrWhiteSpace(Settings.UsernameSettings) && string.IsNullOrWhiteSpace(Settings.PasswordSettings))
            {
                // The login page is requested only when all three stored credential settings are
                // empty or whitespace; the constructor still goes on to build the page.
                App.OpenLoginPageCommand.Execute(true);
            }

            StyleId = "NodeListPage";
            BackgroundColor = Color.White;

            // Without a parent the field keeps its default null, and the layout, the toolbar and
            // both selection handlers treat the page as the top level.
            if (parentItem != null)
            {
                this.ParentItem = parentItem;
            }
            this.viewModel = new MainPageViewModel(App.NodeViewModel, this.Navigation, this.ParentItem)
            {
                NodeViewModel = App.NodeViewModel
            };

            // Set before the bindings below so paths such as "Title" and "Items" are looked up on
            // the view model.
            this.BindingContext = this.viewModel;

            this.SetBinding(TitleProperty, "Title");

            // The grid starts with four tile columns; the row height is a quarter of the screen
            // width minus one unit per column, so tiles come out nearly square. For example, a
            // width of 360 gives (360 - 4) / 4 = 89.
            collectionView = new DLToolkit.Forms.Controls.FlowListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                FlowColumnsTemplates = new List<FlowColumnTemplateSelector>
                {
                    new FlowColumnSimpleTemplateSelector()
                    {
                        ViewType = typeof(TileView)
                    },
                    new FlowColumnSimpleTemplateSelector()
                    {
                        ViewType = typeof(TileView)
                    },
                    new FlowColumnSimpleTemplateSelector()
                    {
                        ViewType = typeof(TileView)
                    },
                    new FlowColumnSimpleTemplateSelector()
                    {
                        ViewType = typeof(TileView)
                    }
               },
                RowHeight = (int)((App.ScreenWidth - 4) / 4),
            };
            // The grid reads ImageItems while the list reads Items, so the two views can show
            // different sets of nodes.
            collectionView.SetBinding<MainPageViewModel>(DLToolkit.Forms.Controls.FlowListView.FlowItemsSourceProperty, vm => vm.ImageItems);
            // The list is the default view; the grid is shown only through the tile toggle button.
            collectionView.IsVisible = false;  

            // Each row is a NodeItemCell; those cells send the open and delete messages handled in
            // subscribe.
            var template = new DataTemplate(typeof(NodeItemCell));
            template.SetValue(BackgroundColorProperty, Xamarin.Forms.Color.Transparent);

            var listView = new ListView()
            {
                ItemTemplate = template,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                HasUnevenRows = true, //OS-671
                SeparatorColor = Branding.Colors.OutlineColor.ColorFromHexColor(),

            };

            // The layout is told whether this page has a parent and is given the list; the header,
            // list, grid and footer are appended to its children further down.
            var layout = new MainPageLayout(Title, viewModel, App.NodeViewModel, this.ParentItem != null, listView);


            // The command is bound further down, and the button is added only for pages whose
            // parent allows new folders.
            var addFolderButton = new ToolbarItem
            {
                Text = Branding.Texts.ButtonTextNew,
                Icon = (FileImageSource)Branding.Images.ButtonImageNew.ToBrandingImageSource(),
                Order = ToolbarItemOrder.Default,
            };

            // Not added to the toolbar here; the view model's TileViewEnableChanged callback adds
            // or removes it.
            var tileButton = new ToolbarItem
            {
                Icon = (FileImageSource)Branding.Images.TilesView.ToBrandingImageSource(),
                Order = ToolbarItemOrder.Default,
            };
            // Switches between the list and the grid; since the list starts visible and the grid
            // hidden, exactly one of them shows at a time, and the search bar is shown only with
            // the list.
            tileButton.Clicked += (sender, e) =>
            {
                if (collectionView.IsVisible)
                {
                    collectionView.IsVisible = false;
                    listView.IsVisible = true;
                    layout.SearchBarEntry.IsVisible = true;
                }
                else
                {
                    collectionView.IsVisible = true;
                    listView.IsVisible = false;
                    layout.SearchBarEntry.IsVisible = false;


                }

            };

            // Inserting at index 0 puts the toggle before the add-folder button; removing a button
            // that is not present leaves the toolbar unchanged.
            viewModel.TileViewEnableChanged = (value) =>
            {
                if (value)
                {
                    ToolbarItems.Insert(0, tileButton);
                }
                else
                {
                    ToolbarItems.Remove(tileButton);
                }

            };

            addFolderButton.SetBinding(Xamarin.Forms.MenuItem.CommandProperty, nameof(viewModel.AddFolderCommand));


            // The type comparisons are exact, so only a parent whose runtime type is exactly
            // InboxItem or MarketingRoomItem hides the add-folder button; the top level always
            // shows it.
            if (viewModel.ParentItem == null || (viewModel.ParentItem.GetType() != typeof(InboxItem) && viewModel.ParentItem.GetType() != typeof(MarketingRoomItem)))
            {
                //Hide options if InboxItem is opened
                this.ToolbarItems.Add(addFolderButton);
            }


           listView.SetBinding(ListView.RefreshCommandProperty, nameof(viewModel.RefreshCommand));
            // One-way, so the view model drives the refresh spinner and a pull gesture reaches it
            // only through RefreshCommand.
            listView.SetBinding(ListView.IsRefreshingProperty, nameof(viewModel.IsRefreshing), BindingMode.OneWay);
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(viewModel.Items));
            
            // Fills in the picked item's room data, then opens a sub-level page for non-files or
            // runs the file-opening steps; the selection is cleared at the end so the same row can
            // be picked again.
            listView.ItemSelected += async(sender, e) =>
            {
                // Clearing SelectedItem at the end raises ItemSelected again with null; this
                // return ignores that second call.
                if (e.SelectedItem == null) return;

                // Busy is set for the whole handler, and each path that ends it clears it again.
                this.viewModel.IsBusy = true;
                var selectedListView = (ListView)sender;
                var item = (Item)e.SelectedItem;

                // Rooms pass down their own flag and id; any other parent passes along what it
                // inherited. Example: a file in a folder inside an encrypted sub room gets the sub
                // room's values from the folder, which got them when its page was opened.
                if (this.ParentItem != null)
                {
                    if (this.ParentItem.GetType()==typeof(DataRoomItem)) 
                    {
                        item.ParentRoomIsEncrypted = (this.ParentItem as DataRoomItem).IsEncrypted;
                        item.ParentRoomId = (this.ParentItem as DataRoomItem).Id;
                    }
                    else if (this.ParentItem.GetType() == typeof(SubRoomItem))
                    {
                        item.ParentRoomIsEncrypted = (this.ParentItem as SubRoomItem).IsEncrypted;
                        item.ParentRoomId = (this.ParentItem as SubRoomItem).Id;
                    }
                    else 
                    {
                        item.ParentRoomIsEncrypted = ParentItem.ParentRoomIsEncrypted;
                        item.ParentRoomId = ParentItem.ParentRoomId;
                    }
                    
                }
                else
                {
                    // At the top level only a data room is given its own encryption flag, and no
                    // room id is set, so the page it opens starts the chain from that room.
                    if (item.GetType() == typeof(DataRoomItem))
                    {
                        item.ParentRoomIsEncrypted = (item as DataRoomItem).IsEncrypted;
                    }
                }

                // Any type other than exactly FileItem, rooms and folders alike, opens a new page
                // one level down.
                if (item.GetType() != typeof(FileItem))
                {
                    await Navigation.PushAsync(new MainPage(item));
                }
                else
                {
                    // Stays true unless the size prompt is declined or the password step is
                    // cancelled or left empty; it gates only the final open step.
                    bool isDownload = true;
                    var file = (FileItem)item;

                    //VZ-1721
                    if (this.fileToBig(e.SelectedItem) && !file.Downloaded)
                    {
                        //OS_612
                        isDownload = await DisplayAlert(Branding.Texts.AlertTitleContinueDownload, Branding.Texts.AlertTextContinueDownload, Branding.Texts.ButtonTextYes, Branding.Texts.ButtonTextNo);
                        // Declining does not end the handler: the offline check and password step
                        // still run, and only the open step is skipped.
                        if (!isDownload)
                        {
                            this.viewModel.IsBusy = false;
                        }

                    }

                    //Not opening files if offline
                    if (!CrossConnectivity.Current.IsConnected && !file.Downloaded)
                    {
                        // The selection and busy state are reset here because this early return
                        // skips the resets after it.
                        listView.SelectedItem = null;
                        this.viewModel.IsBusy = false;
                        Acr.UserDialogs.UserDialogs.Instance.InfoToast("offline");
                        return;
                    }

                    // The file's own encryption flag comes from the room value inherited above.
                    file.IsEncrypted = item.ParentRoomIsEncrypted;
                    if (item.ParentRoomIsEncrypted)
                    {
                        // The prompt appears only with no stored password and a connection;
                        // otherwise the stored value is used, even when it is empty.
                        if (string.IsNullOrWhiteSpace(Settings.StoredEncryptionPassword) && CrossConnectivity.Current.IsConnected)
                        {
                            var result = await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(
                            new Acr.UserDialogs.PromptConfig()
                            {
                                OkText = Branding.Texts.ButtonTextOK,
                                CancelText = Branding.Texts.ButtonTextCancel,
                                Message = Branding.Texts.CryptoRequestPasswordMessage,
                                Title = Branding.Texts.CryptoRequestPasswordTitle,
                                InputType = Acr.UserDialogs.InputType.Password
                            });

                            if (result.Ok)
                            {
                                // Confirming with an empty entry still stores the empty password
                                // on the file but stops the open.
                                if (string.IsNullOrWhiteSpace(result.Text))
                                    isDownload = false;

                                file.EncryptionPassword = result.Text;

                                // Only when saving is enabled; later picks in encrypted rooms then
                                // skip the prompt.
                                if (Settings.StoreEncryptionPassword)
                                    Settings.StoredEncryptionPassword = file.EncryptionPassword;
                            }
                            else
                            {
                                isDownload = false;
                            }
                        }
                        else
                        {
                            file.EncryptionPassword = Settings.StoredEncryptionPassword;
                        }
                    }

                    if (isDownload)
                    {
                        this.viewModel.IsBusy = false;
                        // Unencrypted files open online or offline, while encrypted files open
                        // only when connected; an encrypted file picked offline gets the error
                        // alert below instead.
                        if (file != null && (!file.IsEncrypted || (file.IsEncrypted && CrossConnectivity.Current.IsConnected)))
                        {
                            // Only iOS and Android are handled; on any other platform nothing
                            // opens.
                            if (Xamarin.Forms.Device.OS == TargetPlatform.iOS)
                            {
                                await Navigation.PushAsync(new DocumentViewerPage(file, this.viewModel.Items), false);
                            }
                            else if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
                            {
                                // The feature flag is a branding text run through bool.Parse, so
                                // it must read "True" or "False" in any letter case.
                                if (bool.Parse(Branding.Texts.FeatureMultimediaIntegration) && !file.IsEncrypted)
                                {
                                    if (file.FileType != FileType.Video)
                                    {
                                        this.viewModel.OpenFileAndroid.Execute(file);
                                    }
                                    else
                                    {
                                        //Open file within app if file is video
                                        await Navigation.PushAsync(new DocumentViewerPage(file, this.viewModel.Items), false);
                                    }
                                }
                                else
                                {
                                    this.viewModel.OpenFileAndroid.Execute(file);
                                }
                            }
                        }
                        else
                        {
                            if (file != null && file.IsEncrypted)
                            {
                                Acr.UserDialogs.UserDialogs.Instance.Alert(Branding.Texts.OfflineEncryptedFileErrorMessage, Branding.Texts.OfflineEncryptedFileErrorTitle);
                            }
                        }
                    }
                    // Reached by every file path except the offline return, so busy is cleared
                    // once the open step has been started.
                    this.viewModel.IsBusy = false;
                   
                }
                // OS-894: work around for a Xamarin bug even in Xamarin Forms 1.5
                selectedListView.SelectedItem = null;
            };

            // A tile tap follows the same steps as a list selection.
            collectionView.FlowItemTapped += async (sender, e) => {
                // Busy is set for the whole handler, and each path that ends it clears it again.
                this.viewModel.IsBusy = true;
                var tappedView = (FlowListView)sender;
                var item = (Item)e.Item;
                // Unlike the list handler, nothing is set at the top level, so a tapped item there
                // keeps the room values it already had.
                if (this.ParentItem != null)
                {
                    if (this.ParentItem.GetType() == typeof(DataRoomItem))
                    {
                        item.ParentRoomIsEncrypted = (this.ParentItem as DataRoomItem).IsEncrypted;
                        item.ParentRoomId = (this.ParentItem as DataRoomItem).Id;
                    }
                    else
                    {
                        // As in the list: a sub room passes its own values, any other level those
                        // it inherited.
                        item.ParentRoomIsEncrypted = (this.ParentItem as SubRoomItem)?.IsEncrypted ?? ParentItem.ParentRoomIsEncrypted;
                        // For a sub room the parent's own Id is used; any other parent passes on
                        // its inherited room id.
                        item.ParentRoomId = this.ParentItem is SubRoomItem ? ParentItem.Id : ParentItem.ParentRoomId;
                    }
                }
                bool isDownload = true;
                // Unlike the list handler, tile taps have no branch that opens a sub-level page;
                // every tapped item goes straight into the file steps.
                var file = (FileItem)item;

                //VZ-1721
                if (this.fileToBig(e.Item) && !file.Downloaded)
                {
                    //OS_612
                    isDownload = await DisplayAlert(Branding.Texts.AlertTitleContinueDownload, Branding.Texts.AlertTextContinueDownload, Branding.Texts.ButtonTextYes, Branding.Texts.ButtonTextNo);
                    // Declining does not end the handler: the offline check and password step
                    // still run, and only the open step is skipped.
                    if (!isDownload)
                    {
                        this.viewModel.IsBusy = false;
                    }

                }

                //Not opening files if offline
                if (!CrossConnectivity.Current.IsConnected && !file.Downloaded)
                {
                    // The tile selection and busy state are reset here because this return ends the
                    // handler early.
                    this.collectionView.SelectedItem = null;
                    this.viewModel.IsBusy = false;
                    Acr.UserDialogs.UserDialogs.Instance.InfoToast("offline");
                    return;
                }

                // The file's own encryption flag comes from the room value inherited above.
                file.IsEncrypted = item.ParentRoomIsEncrypted;
                if (item.ParentRoomIsEncrypted)
                {
                    // The prompt appears only with no stored password and a connection; otherwise
                    // the stored value is used, even when it is empty.
                    if (string.IsNullOrWhiteSpace(Settings.StoredEncryptionPassword) && CrossConnectivity.Current.IsConnected)
                    {
                        var result = await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(
                        new Acr.UserDialogs.PromptConfig()
                        {
                            OkText = Branding.Texts.ButtonTextOK,
                            CancelText = Branding.Texts.ButtonTextCancel,
                            Message = Branding.Texts.CryptoRequestPasswordMessage,
                            Title = Branding.Texts.CryptoRequestPasswordTitle,
                            InputType = Acr.UserDialogs.InputType.Password
                        });

                        if (result.Ok)
                        {
                            // Confirming with an empty entry still stores the empty password on
                            // the file but stops the open.
                            if (string.IsNullOrWhiteSpace(result.Text))
                                isDownload = false;

                            file.EncryptionPassword = result.Text;

                            // Only when saving is enabled; later taps in encrypted rooms then skip
                            // the prompt.
                            if (Settings.StoreEncryptionPassword)
                                Settings.StoredEncryptionPassword = file.EncryptionPassword;
                        }
                        else
                        {
                            isDownload = false;
                        }
                    }
                    else
                    {
                        file.EncryptionPassword = Settings.StoredEncryptionPassword;
                    }
                }

                if (isDownload)
                {
                    this.viewModel.IsBusy = false;
                    // Unencrypted files open online or offline, while encrypted files open only
                    // when connected; an encrypted file tapped offline gets the error alert below
                    // instead.
                    if (file != null && (!file.IsEncrypted || (file.IsEncrypted && CrossConnectivity.Current.IsConnected)))
                    {
                        if (Xamarin.Forms.Device.OS == TargetPlatform.iOS)
                        {
                            await Navigation.PushAsync(new DocumentViewerPage(file, this.viewModel.Items), false);
                        }
                        else if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
                        {
                            // The feature flag is a branding text run through bool.Parse, so it
                            // must read "True" or "False" in any letter case.
                            if (bool.Parse(Branding.Texts.FeatureMultimediaIntegration) && !file.IsEncrypted)
                            {
                                if (file.FileType != FileType.Video)
                                {
                                    this.viewModel.OpenFileAndroid.Execute(file);
                                }
                                else
                                {
                                    //Open file within app if file is video
                                    await Navigation.PushAsync(new DocumentViewerPage(file, this.viewModel.Items), false);
                                }
                            }
                            else
                            {
                                this.viewModel.OpenFileAndroid.Execute(file);
                            }
                        }
                    }
                    else
                    {
                        if (file != null && file.IsEncrypted)
                        {
                            Acr.UserDialogs.UserDialogs.Instance.Alert(Branding.Texts.OfflineEncryptedFileErrorMessage, Branding.Texts.OfflineEncryptedFileErrorTitle);
                        }
                    }
                }
                // Reached by every file path except the offline return, so busy is cleared once
                // the open step has been started.
                this.viewModel.IsBusy = false;

            };
            // Header strip above the list; its text and visibility both come from the view model.
            var folderCount = new Label
            {
                BackgroundColor = Branding.Colors.SecondaryColor.ColorFromHexColor(),

                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Branding.Colors.TextColorGray.ColorFromHexColor()

            };
            folderCount.SetBinding(Label.TextProperty, nameof(viewModel.ListViewHeaderText));
            folderCount.SetBinding(Label.IsVisibleProperty, nameof(viewModel.IsHeaderTextVisible));
            // The header, list and grid are appended in this order; the list and grid take turns
            // at the same position through the toggle.
            layout.Children.Add(folderCount);
            layout.Children.Add(listView);
            layout.Children.Add(collectionView);

            // The footer with the upload key button is added only when this branding flag parses
            // as true.
            if (bool.Parse(Branding.Texts.FeatureFooterWithUploadKeyButton))
            {
                layout.Children.Add(new ALDEFEN.Mobile.Clients.SDS.Views.FooterWithUploadKeyButton(false));
            }
            
            this.Content = layout;
        }

        /// <summary>
        /// Landscape (width greater than height) gets six tile columns and portrait gets four, each
        /// with its row height recomputed; nothing happens while the grid field is still unset.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (this.collectionView != null)
            {
                if (width > height)
                {
                    this.collectionView.FlowColumnsTemplates = new List<FlowColumnTemplateSelector>
                    {
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        },
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        },
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        },
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        },
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        },
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        }
                    };

                    // Six columns in landscape: for example, a screen height of 640 gives (640 -
                    // 6) / 6 = 105.67, truncated to 105 by the int cast.
                    this.collectionView.RowHeight = (int)((App.ScreenHeight - 6) / 6);


                }
                else
                {
                    this.collectionView.FlowColumnsTemplates = new List<FlowColumnTemplateSelector>
                    {
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        },
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        },
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        },
                        new FlowColumnSimpleTemplateSelector()
                        {
                            ViewType = typeof(TileView)
                        }
                    };

                    this.collectionView.RowHeight = (int)((App.ScreenWidth - 4) / 4);

                }

                // Rebuilds the grid rows so the new column count and row height take effect on the
                // items already shown.
                this.collectionView.ForceReload();
            }
        }

        /// <summary>
        /// Check if the selected item is above maximum threshold
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        private bool fileToBig(object selectedItem)
        {
            // The size limit is a branding text parsed as a long on each call; a file with no size
            // never counts as too big. Example: with a limit of 10485760, a size of 20000000
            // returns true.
            FileItem file = selectedItem as FileItem;
            return file.Size != null && file.Size > long.Parse(Branding.Texts.MaxDownloadFileSize);
        }

        /// <summary>
        /// When pages are stacked above the root, returning false lets the default back navigation
        /// pop this page; on the root page the base page decides, which keeps back from leading to
        /// the login page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //do not navigate back to login - see OS-965
            if (this.Navigation.NavigationStack.Count != 1)
            {
                return false;
            }
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            // The view model is notified before the message handlers are registered.
            this.viewModel.OnViewAppearing();
            subscribe();
            base.OnAppearing();
        }

        /// <summary>
        /// Registers four message handlers for this page; unsubscribe removes them in
        /// OnDisappearing, so the subscriptions are only live while the page is visible.
        /// </summary>
        private void subscribe()
        {

            // this is actually a better approach since this way the cell itself can subscribe the event; 
            // so the event handler only have to be in the particular cell, instead of the whole page
            MessagingCenter.Subscribe<NodeItemCell, Item>(this, "open_node_actions", (cell, item) =>
            {
                // Node actions need a connection; offline the user only gets a short toast.
                if (CrossConnectivity.Current.IsConnected)
                {
                    this.viewModel.OpenNodeActions.Execute(item);
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.InfoToast("offline");
                }
            },null);

            MessagingCenter.Subscribe<NodeItemCell, Item>(this, "delete_node_action", (cell, item) =>
            {
                // Deleting needs a connection; offline the user only gets a short toast.
                if (CrossConnectivity.Current.IsConnected)
                {
                    this.viewModel.Delete(item);
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.InfoToast("offline");
                }
            }, null);

            // message triggered by the camera page after upload
            // in Android the app went to the prior-app instead non-main activity, so the camera page will be loaded upon page refreshes
            MessagingCenter.Subscribe<CameraViewModel>(this, "refresh_node_list", (obj) =>
            {
                // Runs the refresh on the main thread, so the bound collections are changed on the
                // UI thread whatever thread sent the message.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.viewModel.RefreshCommand.Execute(obj);
                });
            }, null);

            // message trigger by the service-proxy  after up/download
            MessagingCenter.Subscribe<IRemoteService>(this, "refresh_node_list", (obj) =>
            {
                // Same main-thread refresh as for the camera message, with the service as sender.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.viewModel.RefreshCommand.Execute(obj);
                });
            }, null);

            // Triggered by pressing back button in Android, since RootPage's BackButton-GoUp is suppressed after RefactorPageBase-update
            // usually the nodes will first refresh, and upon refreshing the nodes will sort and refresh, which will cause the RefreshCommand to be occupied
            // the code here is to check if "Items" have been occupied before clearing the existing nodes
            MessagingCenter.Subscribe<RootPage>(this, "clear_node_list", (page) =>
            {
                // Items can still be null here, so the list is cleared only when it has been set.
                if ((this.viewModel.Items != null))
                {
                    this.viewModel.Items.Clear();
                }

            }, null);
        }

        /// <summary>
        /// Returns a deferred step; nothing changes until the action is invoked, which then adds
        /// the item to the shared move list and marks a node transaction as running.
        /// </summary>
        private Action addItemToMoveList(Item item)
        {
            return new Action(() =>
            {
                App.NodeViewModel.MoveItems.Add(item);
                App.NodeViewModel.NodeTransactionInProgress = true;
            });
        }

        /// <summary>
        /// Same as the move helper, but the item goes to the shared copy list.
        /// </summary>
        private Action addItemToCopyList(Item item)
        {
            return new Action(() =>
            {
                App.NodeViewModel.CopyItems.Add(item);
                App.NodeViewModel.NodeTransactionInProgress = true;
            });
        }

        /// <summary>
        /// The view model is told first, then the handlers are removed so a page hidden under
        /// another stops reacting to messages.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.viewModel.OnViewDisappearing();
            unsubscribe();
        }

        /// <summary>
        /// Each unsubscribe must use the same sender type and message name as its subscribe call,
        /// or the matching handler stays registered.
        /// </summary>
        private void unsubscribe()
        {
            MessagingCenter.Unsubscribe<NodeItemCell, Item>(this, "open_node_actions");
            MessagingCenter.Unsubscribe<NodeItemCell, Item>(this, "delete_node_action");
            MessagingCenter.Unsubscribe<CameraViewModel>(this, "refresh_node_list");
            MessagingCenter.Unsubscribe<IRemoteService>(this, "refresh_node_list");
            MessagingCenter.Unsubscribe<RootPage>(this, "refresh_node_list");
            MessagingCenter.Unsubscribe<RootPage>(this, "clear_node_list");
        }

    }
}
