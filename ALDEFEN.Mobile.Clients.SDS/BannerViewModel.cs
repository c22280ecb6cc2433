/*
 * Keeps a rotating set of banner images. GetBannerItems pulls image nodes from the remote service,
 * then downloads and stores each changed one both in Items and through the file store. A repeating
 * timer started in the constructor steps SelectedIndex through Items. Setting SelectedIndex sets
 * CurrentItem, which rebuilds CurrentBannerImage from the item's base64 Content, so views bound to
 * the image follow the rotation. HasBanners is re-announced whenever Items changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using ReactiveUI;
using ALDEFEN.Mobile.Services;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class BannerViewModel : BaseViewModel
	{
		IRemoteService remoteService;
        IFileStorage fileService;
        /// <summary>
        /// Downloaded banner files in display order, read by the timer, HasBanners and
        /// SelectedIndex, and changed by GetBannerItems.
        /// </summary>
        ObservableCollection<FileItem> Items;
        ObservableCollection<Item> Folders;

        public BannerViewModel()
		{
			this.remoteService = DependencyService.Get<IRemoteService>();
            this.Folders = new ObservableCollection<Item>();

            this.fileService = DependencyService.Get<IFileStorage>();
			this.Items = new ObservableCollection<FileItem>();

			// HasBanners has no backing field and is computed from Items, so announcing it on
			// every add or remove keeps bindings to it current.
			this.Items.CollectionChanged += (sender, e) => 
			{
				this.RaisePropertyChanged("HasBanners");
			};

			new Command(async (obj) => 
				{
                    if (!this.Items.Any())
                    {
                        List<FileItem> items = new List<FileItem>();
				        
                        if (!items.Any())
                        {
                            return;
                        }

                        foreach (FileItem item in items)
                        {
                            if (item.IsBanner)
                            {
						        this.Items.Add(item);
                            }
                        }

				        if (this.Items.Any())
				        {
					        this.SelectedIndex = 0;
                            this.CurrentItem = this.Items[0];
                        }
                    }
				}).Execute(null);

            // Fires every BannerInterval seconds; both paths return true, which keeps the timer
            // repeating even while Items is empty. With three items the index steps 0, 1, 2, then
            // wraps back to 0.
            Xamarin.Forms.Device.StartTimer(new TimeSpan(0, 0, Mobile.Helpers.Settings.BannerInterval),() =>
            {
                if (this.Items != null && this.Items.Count > 0)
                {
                    if(this.SelectedIndex + 1 < this.Items.Count)
                    {
                        this.SelectedIndex++;
                    }
                    else
                    {
                        this.SelectedIndex = 0;
                    }
                    return true;
                    

                }
                return true;
            });
        }

        public bool HasBanners
        {
            get { return this.Items !=null && this.Items.Count  > 0; }
        }

        /// <summary>
        /// Fetches the root nodes, then each folder's children, and narrows the result to images;
        /// only items that HasChanged reports against the file store are downloaded.
        /// </summary>
        public async Task GetBannerItems()
        {
            IEnumerable<Item> allItems = await remoteService.GetAllNodes(0);

            IEnumerable<Item> folders = allItems.Where(item => item.IsFolder);
                var folderlist = folders.ToList();

                // Each pass cuts allItems down to its images and unions in the current folder's
                // images, so afterwards allItems holds root and folder images, with duplicates
                // dropped as Item equality defines them. With no folders the loop doesn't run and
                // allItems still holds every root node.
                for(int x=0;x< folderlist.Count;x++){
                    IEnumerable<Item> innerItems = await remoteService.GetAllNodes(folderlist[x].Id);
                    innerItems = innerItems.Where(item => item.IsImage);
                    IEnumerable<Item> items = allItems.Where(item => item.IsImage);
					items = items.Union(innerItems);
					allItems = items;
				}

            IEnumerable<Item> filteredItems = allItems.Where(item => item.HasChanged(fileService));

            IEnumerable<FileItem> cachedItems = this.Items;
            List<FileItem> itemList = new List<FileItem>();
            foreach (Item item in filteredItems)
            {
                FileItem cachedItem = null;

                if (cachedItems.Any())
                {
                    cachedItem = cachedItems.FirstOrDefault(i => i.Id == item.Id);
                }

                FileItem newItem = await remoteService.GetRemoteFileData(item.Id);
                if (newItem == null)
                {
                    // A missing file record ends the loop, so later changed items are not fetched
                    // on this run.
                    break;
                }
                // Content keeps the downloaded bytes as base64, and CurrentItem's image decodes
                // them back.
                newItem.Content = Convert.ToBase64String(await remoteService.DownloadFile(newItem, null));
                if (cachedItem != null)
                {
                    if (await this.remoteIsNewer(cachedItem, newItem))
                    {
                        Items.Remove(cachedItem);
                    }
                    else
                    {
                        Items.Remove(cachedItem);
                        Items.Add(cachedItem);
                    }
                }

                itemList.Add(newItem);
                Items.Add(newItem);
                fileService.SaveFile(newItem);
            }

            if(this.Items.Count > 0)
            {
                // This also sets CurrentItem to Items[0], which the next statement may replace.
                SelectedIndex = 0;
            }
            // With no images there is no banner to show.
            this.CurrentItem = allItems.Any() ? this.getItemById(allItems.First().Id) : null;

            if (CurrentBannerImage == null || CurrentBannerImage.IsEmpty)
            {
                CurrentBannerImage = CurrentItem.ContentAsImage();
            }
        }

        /// <summary>
        /// Linear search of Items by Id; returns null when no downloaded item has that Id.
        /// </summary>
        FileItem getItemById(int id)
        {
            foreach (FileItem item in Items)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }

        int selectedIndex;
		/// <summary>
		/// Any value set here must be a valid index into Items, because the setter reads
		/// Items[value]; the timer only ever sets 0 or the next index below Items.Count.
		/// </summary>
		public int SelectedIndex 
		{ 
			get { return this.selectedIndex; }
			set 
			{ 
				this.RaiseAndSetIfChanged(ref this.selectedIndex, value); 
				this.CurrentItem = this.Items[value];
			}
		}

        FileItem currentItem;
        public FileItem CurrentItem 
        {
            get { return this.currentItem; } 
            set
            { 
                this.RaiseAndSetIfChanged(ref this.currentItem, value);
                // The factory reads CurrentItem when the image loads, not when it is assigned, and
                // decodes Content into a fresh MemoryStream each time; a null item yields a null
                // stream.
                this.CurrentBannerImage = ImageSource.FromStream(() => 
				{
					if (this.CurrentItem != null)
					{
						var bytes = Convert.FromBase64String(this.CurrentItem.Content);
						if (bytes == null)
						{
							return null;
						}

						return new MemoryStream(bytes);
					}

					return null;
				});
            }
		}

        ImageSource currentBannerImage;
        public ImageSource CurrentBannerImage
        {
            get { return this.currentBannerImage; }
			set { this.RaiseAndSetIfChanged(ref this.currentBannerImage, value); }
        }

		async Task<bool> remoteIsNewer(FileItem file, FileItem remoteFile)
		{
			return await Task.FromResult (true);
		}
    }
}
