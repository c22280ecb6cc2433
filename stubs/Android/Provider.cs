// Stand-in for the Android documents-provider plumbing (Android.Provider, Android.Database,
// Android.Content.Res and ParcelFileDescriptor), which cannot be had here: only the members the
// Android head calls. Cursors hold real rows; file descriptors are real files.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Provider
{
    using Android.Content;
    using Android.Content.Res;
    using Android.Database;
    using Android.Graphics;
    using Android.OS;

    public abstract class DocumentsProvider : ContentProvider
    {
        public abstract ICursor QueryRoots(string[] projection);
        public abstract ICursor QuerySearchDocuments(string rootId, string query, string[] projection);
        public abstract AssetFileDescriptor OpenDocumentThumbnail(string documentId, Point sizeHint, CancellationSignal signal);
        public abstract ICursor QueryDocument(string documentId, string[] projection);
        public abstract ICursor QueryChildDocuments(string parentDocumentId, string[] projection, string sortOrder);
        public abstract ParcelFileDescriptor OpenDocument(string documentId, string mode, CancellationSignal signal);
        public abstract string CreateDocument(string parentDocumentId, string mimeType, string displayName);
        public abstract void DeleteDocument(string documentId);
        public abstract string GetDocumentType(string documentId);
    }

    public static class DocumentsContract
    {
        public const string ExtraLoading = "loading";

        public static Android.Net.Uri BuildRootsUri(string authority) => new Android.Net.Uri($"content://{authority}/root");
        public static Android.Net.Uri BuildChildDocumentsUri(string authority, string parentDocumentId) =>
            new Android.Net.Uri($"content://{authority}/document/{Uri.EscapeDataString(parentDocumentId)}/children");
        public static Android.Net.Uri BuildSearchDocumentsUri(string authority, string rootId, string query) =>
            new Android.Net.Uri($"content://{authority}/root/{Uri.EscapeDataString(rootId)}/search?query={Uri.EscapeDataString(query)}");

        public static class Root
        {
            public const string ColumnRootId = "root_id";
            public const string ColumnMimeTypes = "mime_types";
            public const string ColumnFlags = "flags";
            public const string ColumnIcon = "icon";
            public const string ColumnTitle = "title";
            public const string ColumnSummary = "summary";
            public const string ColumnDocumentId = "document_id";
            public const string ColumnAvailableBytes = "available_bytes";
        }

        public static class Document
        {
            public const string ColumnDocumentId = "document_id";
            public const string ColumnMimeType = "mime_type";
            public const string ColumnDisplayName = "_display_name";
            public const string ColumnLastModified = "last_modified";
            public const string ColumnFlags = "flags";
            public const string ColumnSize = "_size";
            public const string ColumnIcon = "icon";
            public const string MimeTypeDir = "vnd.android.document/directory";
        }
    }

    [Flags]
    public enum DocumentRootFlags { SupportsCreate = 1, SupportsRecents = 4, SupportsSearch = 8 }

    [Flags]
    public enum DocumentContractFlags { SupportsThumbnail = 1, SupportsWrite = 2, SupportsDelete = 4, DirSupportsCreate = 8 }

    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                /// <summary>ContentResolver.Query on this lists the image files in the device folder.</summary>
                public static readonly Android.Net.Uri ExternalContentUri = new Android.Net.Uri("content://media/external/images/media");
            }
        }
    }
}

namespace Android.Database
{
    using Android.Content;
    using Android.OS;

    public interface ICursor
    {
        int Count { get; }
        Bundle Extras { get; set; }
        int GetColumnIndex(string columnName);
        bool MoveToNext();
        string GetString(int columnIndex);
        void Close();
    }

    public class MatrixCursor : ICursor
    {
        readonly string[] columns;
        readonly List<Java.Lang.Object[]> rows = new List<Java.Lang.Object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames) { columns = columnNames; }

        public int Count => rows.Count;
        public Bundle Extras { get; set; } = new Bundle();
        public Android.Net.Uri NotificationUri { get; private set; }

        /// <summary>
        /// Only stores the URI: nothing registers with the content resolver, so a change notified
        /// on this URI reaches no observer, unlike Android, where the cursor is told the content
        /// changed.
        /// </summary>
        public void SetNotificationUri(ContentResolver cr, Android.Net.Uri notifyUri) => NotificationUri = notifyUri;

        public RowBuilder NewRow()
        {
            var row = new Java.Lang.Object[columns.Length];
            rows.Add(row);
            return new RowBuilder(this, row);
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        public bool MoveToNext() => ++position < rows.Count;
        public string GetString(int columnIndex) => rows[position][columnIndex]?.ToString();
        public void Close() { }

        public class RowBuilder
        {
            readonly MatrixCursor cursor;
            readonly Java.Lang.Object[] row;
            internal RowBuilder(MatrixCursor cursor, Java.Lang.Object[] row) { this.cursor = cursor; this.row = row; }

            /// <summary>Sets the named column; a column not in the projection is ignored.</summary>
            public RowBuilder Add(string columnName, Java.Lang.Object value)
            {
                int i = cursor.GetColumnIndex(columnName);
                if (i >= 0) row[i] = value;
                return this;
            }
        }
    }
}

namespace Android.Content.Res
{
    using Android.OS;

    public class AssetFileDescriptor : Java.Lang.Object
    {
        public const long UnknownLength = -1;

        /// <summary>
        /// The start offset and length are dropped here, so the descriptor always stands for the
        /// whole file, while Android keeps both and reports them.
        /// </summary>
        public AssetFileDescriptor(ParcelFileDescriptor fd, long startOffset, long length) { ParcelFileDescriptor = fd; }

        public ParcelFileDescriptor ParcelFileDescriptor { get; }
    }
}

namespace Android.OS
{
    [Flags]
    public enum ParcelFileMode
    {
        ReadOnly = 0x10000000, WriteOnly = 0x20000000, ReadWrite = 0x30000000,
        Create = 0x08000000, Truncate = 0x04000000, Append = 0x02000000,
    }

    /// <summary>An open file. Stream reads or writes it; Close (or Dispose) tells the close listener.</summary>
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        Handler handler;
        IOnCloseListener listener;

        public interface IOnCloseListener
        {
            void OnClose(Java.IO.IOException e);
        }

        public Stream Stream { get; }

        ParcelFileDescriptor(Stream stream) { Stream = stream; }

        public static ParcelFileMode ParseMode(string mode)
        {
            switch (mode)
            {
                case "r": return ParcelFileMode.ReadOnly;
                case "w": case "wt": return ParcelFileMode.WriteOnly | ParcelFileMode.Create | ParcelFileMode.Truncate;
                case "wa": return ParcelFileMode.WriteOnly | ParcelFileMode.Create | ParcelFileMode.Append;
                case "rw": return ParcelFileMode.ReadWrite | ParcelFileMode.Create;
                case "rwt": return ParcelFileMode.ReadWrite | ParcelFileMode.Create | ParcelFileMode.Truncate;
                // An unknown mode throws ArgumentException here, unlike Android, which throws
                // IllegalArgumentException.
                default: throw new ArgumentException("Bad mode '" + mode + "'");
            }
        }

        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            var access = (mode & ParcelFileMode.ReadWrite) == ParcelFileMode.ReadWrite ? FileAccess.ReadWrite
                : (mode & ParcelFileMode.WriteOnly) != 0 ? FileAccess.Write : FileAccess.Read;
            var fileMode = (mode & ParcelFileMode.Create) == 0 ? FileMode.Open
                : (mode & ParcelFileMode.Truncate) != 0 ? FileMode.Create
                : (mode & ParcelFileMode.Append) != 0 ? FileMode.Append : FileMode.OpenOrCreate;
            try
            {
                return new ParcelFileDescriptor(new FileStream(file.Path, fileMode, access, FileShare.ReadWrite));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new Java.IO.FileNotFoundException(file.Path + ": " + e.Message);
            }
        }

        /// <summary>The listener is called on the handler's thread once the descriptor is closed.</summary>
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode, Handler handler, IOnCloseListener listener)
        {
            var pfd = Open(file, mode);
            pfd.handler = handler;
            pfd.listener = listener;
            return pfd;
        }

        public void Close()
        {
            Stream.Dispose();
            var l = listener;
            listener = null;
            if (l != null) handler.Post(() => l.OnClose(null));
        }

        public override void Dispose() => Close();
    }
}
