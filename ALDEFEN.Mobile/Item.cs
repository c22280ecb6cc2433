using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// A room, folder or file as the lists show it. Two items are equal when their Id is, so a
    /// reloaded list finds the rows it already holds.
    /// </summary>
    public class Item : INotifyPropertyChanged
    {
        private string name;
        private long? size;
        private ImageSource source;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// "room", "folder" or "file", as the server names the node type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The node's notes (its description).
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Bytes; null when the server gave none.
        /// </summary>
        public long? Size
        {
            get { return size; }
            set
            {
                size = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Details));
            }
        }

        /// <summary>
        /// The server's last change time as text, readable by DateTime.Parse.
        /// </summary>
        public string LastChangeDate { get; set; }

        /// <summary>
        /// The child nodes, where a tree of nodes has been loaded.
        /// </summary>
        public ObservableCollection<Item> Children { get; set; }

        /// <summary>
        /// The detail line under the name in the list.
        /// </summary>
        public virtual string Details => string.Empty;

        /// <summary>
        /// What the "more" menu offers for this item; every item can be opened in detail and
        /// shared.
        /// </summary>
        public ObservableCollection<NodeAction> Actions { get; } = new ObservableCollection<NodeAction> { NodeAction.Detail, NodeAction.Share };

        public bool CanHaveContextActions { get; set; } = true;

        public bool ParentRoomIsEncrypted { get; set; }

        public int ParentRoomId { get; set; }

        public ImageSource Source
        {
            get { return source; }
            set
            {
                source = value;
                OnPropertyChanged();
            }
        }

        public Aspect Aspect { get; set; } = Aspect.AspectFit;

        public Color NameColor => Branding.Colors.TextColorOnLightBackground.ColorFromHexColor();

        public bool IsFolder => this is DefaultFolderItem;

        /// <summary>
        /// The document provider names documents by this text and finds them again with Find.
        /// </summary>
        public string IdString => Id.ToString();

        /// <summary>
        /// Rooms and folders hold other items, the document provider's root room included.
        /// </summary>
        public bool IsContainer => IsFolder || Type == "room" || Type == "folder";

        public string ThumbnailPath { get; set; }

        public bool IsThumbnailAvailable => ThumbnailPath != null;

        /// <summary>
        /// Searches root and the Children loaded below it for the item with this IdString.
        /// </summary>
        public static Item Find(Item root, string id)
        {
            if (root == null || root.IdString == id)
                return root;
            return root.Children?.Select(child => Find(child, id)).FirstOrDefault(found => found != null);
        }

        public bool IsImage => (this as FileItem)?.FileType == FileType.Image;

        /// <summary>
        /// A file not yet in the local cache counts as changed; rooms and folders always do.
        /// </summary>
        public bool HasChanged(IFileStorage fileStorage)
        {
            var file = this as FileItem;
            return file == null || !fileStorage.FileExists(file).Result;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override bool Equals(object obj)
        {
            return obj is Item item && item.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}
