/*
 * Keeps the queued uploads and their progress for the upload page. Callers add entries by name and
 * report progress by name or upload token through ReloadData; UploadFailed removes an entry. A
 * finished entry drops out about three seconds after reaching 1. HasNoItems tracks an empty queue
 * and, while not busy, switches PlaceholderLabel between the no-files text and an empty label.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Linq;
using ReactiveUI;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class UploadPageViewModel : BaseViewModel
    {
        private string placeholderLabel;
        private bool hasNoItems;

        private string noItemsPlaceholder = Branding.Texts.UploadPageNoFilesInQueue;
        private string comparingItems = "Searching for new files on disk. Please wait.";

        public UploadPageViewModel()
        {
            // Items is still null when the constructor runs, so a new instance starts with an
            // empty queue and HasNoItems true.
            if (Items == null)
            {
                Items = new ObservableCollection<UploadQueItem>();
                HasNoItems = true;
            }
            else if (Items.Count > 0)
            {
                HasNoItems = false;
            }
        }



        public ObservableCollection<UploadQueItem> Items { get; private set; }

        public string PlaceholderLabel
        {
            get
            {
                return placeholderLabel;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref placeholderLabel, value);
            }
        }

        public bool HasNoItems
        {
            get
            {
                return hasNoItems;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref hasNoItems, value);

                // The placeholder is refreshed on every set, even when the value is unchanged, and
                // keeps its old text while IsBusy is true.
                if (!IsBusy)
                {
                    if (HasNoItems)
                    {
                        PlaceholderLabel = noItemsPlaceholder;
                    }
                    else
                    {
                        PlaceholderLabel = string.Empty;
                    }
                }

            }
        }

        private UploadQueItem getItemByUploadId(string id)
        {
            var itemsById = from x in Items
                            where x.Token == id
                            select x;

            // Returns the first match in list order, so among entries sharing a token only the
            // earliest is found.
            if (itemsById != null && itemsById.Any())
            {
                return itemsById.First();
            }
            else
            {
                return null;
            }
        }

        private UploadQueItem getItemByName(string name)
        {
            var itemsByName = from x in Items
                            where x.Name == name
                            select x;

            if (itemsByName != null && itemsByName.Any())
            {
                return itemsByName.First();
            }
            else
            {
                return null;
            }
        }

        public void UploadFailed(string name)
        {
            // An unknown name gives null, and removing null leaves the list unchanged.
            var item = getItemByName(name);
            Items.Remove(item);
        }

        public void ReloadData(string name, float progress)
        {
            var item = getItemByName(name);

            // The name is tried first and then the upload token, so either key can be passed as
            // name.
            if (item == null)
            {
                item = getItemByUploadId(name);
            }
            
            if (item != null)
            {
                if (item.Progress == null)
                {
                    item.Progress = new Progress<float>();
                }

                item.Progress.Report(progress);

                Device.BeginInvokeOnMainThread(() => 
                {
                    HasNoItems = false;
                    item.Percentage = progress;
                });

                // A report of 1f for "a.pdf" shows full progress, and the row is removed about
                // three seconds later. Each such report schedules its own removal; later ones find
                // nothing to remove.
                if (progress >= 1f)
                {
                    Action removeFromList = async () =>
                    {
                        await Task.Delay(3000);

                        // The bound list changes on the UI thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Items.Remove(item);
                            if (!Items.Any())
                            {
                                // Only the removal that empties the list turns the no-files
                                // placeholder back on.
                                HasNoItems = true;
                            }
                        });
                    };
                    Task.Run(removeFromList);
                }
            }
        }

        public void AddItemIfNotInList(UploadQueItem item)
        {
            // Names are the key, so an item whose name is already queued is ignored even if its
            // token differs.
            if (getItemByName(item.Name) == null)
            {
                HasNoItems = false;
                Items.Add(item);
            }
        }

        public string Title
        {
            get { return Branding.Texts.UploadPageTitle; }
        }

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
            
        }

        public override void OnViewDisappearing()
        {
            base.OnViewDisappearing();
        }
    }
}
