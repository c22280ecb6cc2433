/*
 * Describes one entry of a node list as plain properties over private fields; the setters only
 * store the value and raise no change notification, so any view refresh has to come from
 * elsewhere. The SQLite PrimaryKey attribute on Id lets the same object serve as a table row.
 */
using System;
using SQLite;

namespace ALDEFEN.Mobile.PageModels
{
    public class NodeListItemViewModel : BaseViewModel
    {
        private long _id;
        private string _name;
        private long _size;
        private string _fileType;
        private string _type;
        private bool _isDownloaded;
        private bool _isEncrypted;
        private int _amountOfChildren;
        private long _parentId;
        private string _notes;

        public NodeListItemViewModel()
        {

        }

        /// <summary>
        /// Id is the table key, so two items with the same Id cannot be stored as separate rows.
        /// </summary>
        [PrimaryKey]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int AmountOfChildren
        {
            get { return _amountOfChildren; }
            set { _amountOfChildren = value; }
        }

        public bool IsEncrypted
        {
            get { return _isEncrypted; }
            set { _isEncrypted = value; }
        }

        public bool IsDownloaded
        {
            get { return _isDownloaded; }
            set { _isDownloaded = value; }
        }

        /// <summary>
        /// Stored as a plain long value; no object reference is held.
        /// </summary>
        public long ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }
    }
}
