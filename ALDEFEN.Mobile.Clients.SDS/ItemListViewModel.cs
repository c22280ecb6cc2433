/*
 * Holds a list of items for a view and derives from it the subset that are image files. It keeps a
 * tile-view flag and a selected index in step with that list. Each change to the collection raises
 * a change for ImageItems, and reading ImageItems recomputes the flag, which in turn fires
 * TileViewEnableChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ReactiveUI;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class ItemListViewModel : BaseViewModel
	{
		int selectedIndex;

		ObservableCollection<Item> items;

		public Action<bool> TileViewEnableChanged;
		bool isTileViewEnable;

		public ItemListViewModel ()
		{
			Items = new ObservableCollection<Item> ();
			Items.CollectionChanged += (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => { this.RaisePropertyChanged ("ImageItems"); };
		}

		public ObservableCollection<Item> Items {
			get { return items; }
			set {
				items = value;
				this.RaisePropertyChanged ("Items");
				this.RaisePropertyChanged ("ImageItems");
			}
		}

		public List<Item> ImageItems {
			get {
				// Reading this property also updates IsTileViewEnable: it becomes true when at
				// least one image file is found and false otherwise.
				var list = items.Where (x => x is FileItem && (x as FileItem).FileType == FileType.Image).ToList ();
				if (list.Count > 0)
					IsTileViewEnable = true;
				else
					IsTileViewEnable = false;
				return list;
			}
		}

		public bool IsTileViewEnable {
			get { return isTileViewEnable; }
			set {
				if (isTileViewEnable != value) {
					// The callback runs before the field is updated, so while it runs
					// isTileViewEnable still holds the old value.
					TileViewEnableChanged?.Invoke (value);
					isTileViewEnable = value;
					this.RaisePropertyChanged ("IsTileViewEnable");
				}
			}
		}

		public int SelectedIndex {
			get { return selectedIndex; }
			set {
				// Out-of-range values fall back to 0: with three items, both 5 and -1 become 0,
				// and an empty list always gives 0.
				if (value < 0 || value >= Items.Count)
					value = 0;
				
				this.RaiseAndSetIfChanged (ref selectedIndex, value);
			}
		}
	}
}
