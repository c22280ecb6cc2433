using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Webkit;
using Java.IO;
using Java.Lang;
using Java.Text;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Clients.SDS;
using ALDEFEN.Mobile.Clients.SDS.Droid;
using ALDEFEN.Mobile.Helpers;
using ALDEFEN.Mobile.Models;
using ALDEFEN.SecureDataSpace.Client.Models;
using Xamarin;
using Settings = ALDEFEN.Mobile.Helpers.Settings;
using File = Java.IO.File;
using Object = Java.Lang.Object;
using Exception = Java.Lang.Exception;
using String = System.String;
using Root = Android.Provider.DocumentsContract.Root;
using Document = Android.Provider.DocumentsContract.Document;

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    /// <summary>
    /// Exposes the signed-in user's data rooms and files to the system document picker. Every
    /// document id is an Item IdString, resolved against the in-memory tree under rootNode, which
    /// GetNodes fills in from the server.
    /// </summary>
    [ContentProvider(new[] { "aldefen.mobile.clients.drei" }, Exported = true, GrantUriPermissions = true, Permission = "android.permission.MANAGE_DOCUMENTS")]
    [IntentFilter(new[] { "android.content.action.DOCUMENTS_PROVIDER" })]
    public class SDSProvider : DocumentsProvider
    {
        public static readonly string AUTHORITY = "aldefen.mobile.clients.drei";
        private static readonly string TAG = typeof (SDSProvider).Name;

        private static readonly string[] DEFAULT_ROOT_PROJECTION = new[] { Root.ColumnRootId, Root.ColumnMimeTypes, Root.ColumnFlags, Root.ColumnIcon, Root.ColumnTitle, Root.ColumnSummary, Root.ColumnDocumentId, Root.ColumnAvailableBytes };
        private static readonly string[] DEFAULT_DOCUMENT_PROJECTION = new[] { Document.ColumnDocumentId, Document.ColumnMimeType, Document.ColumnDisplayName, Document.ColumnLastModified, Document.ColumnFlags, Document.ColumnSize, Document.ColumnIcon };
        /// <summary>
        /// Caps the rows one search returns and ends the tree walk early.
        /// </summary>
        static readonly int MAX_SEARCH_RESULTS = 20;

        private class MyOnCloseListener : Object, global::Android.OS.ParcelFileDescriptor.IOnCloseListener
        {
            string documentId;
            Item rootNode;
            AndroidRemoteService remoteService;

            public MyOnCloseListener(Item rootNode, string documentId, AndroidRemoteService remoteService)
            {
                this.rootNode = rootNode;
                this.documentId = documentId;
                this.remoteService = remoteService;
            }

            /// <summary>
            /// Called when the writable descriptor from OpenDocument is closed. The item is looked
            /// up again by id, and the edited local copy is uploaded.
            /// </summary>
            public async void OnClose(IOException e)
            {
                try
                {
                    var doc = Item.Find(rootNode, documentId);
                    await remoteService.UploadFile(doc as FileItem);
                }
                catch (System.Exception ex)
                {
                    Insights.Report(ex);
                }
            }
        }

        AndroidRemoteService remoteService;
        global::Android.Net.Uri buildSearchDocumentsUri;
        global::Android.Net.Uri buildChildDocumentsUri;
        /// <summary>
        /// Id 0 is the top of the tree, and every document id is looked up from here.
        /// </summary>
        Item rootNode = new Item {Id = 0, Type = "room"};

        public SDSProvider()
        {
        }

        /// <summary>
        /// Returns true even when setup throws; remoteService then stays null.
        /// </summary>
        public override bool OnCreate()
        {
            try
            {
                Insights.Initialize(App.InsightsKey, Context);
                Insights.DisableCollection = false;
                Insights.DisableDataTransmission = false;
                Insights.DisableExceptionCatching = false;

                remoteService = new AndroidRemoteService();
            }
            catch (System.Exception e)
            {
                Insights.Report(e);
            }
            return true;
        }

        /// <summary>
        /// Injects the root.
        /// </summary>
        /// <returns>The root.</returns>
        /// <param name="projection">Projection.</param>
        public override ICursor QueryRoots(string[] projection)
        {
            try
            {
                MatrixCursor result = new MatrixCursor(ResolveRootProjection(projection));
                // With no stored token the cursor stays empty, so the root is hidden from the
                // picker until roots are queried again.
                if (!IsUserLoggedIn())
                {
                    return result;
                }

                MatrixCursor.RowBuilder row = result.NewRow();
                row.Add(Root.ColumnRootId, rootNode.IdString);
                row.Add(Root.ColumnSummary, Settings.UsernameSettings);
                // Search and recents flags make the picker call QuerySearchDocuments and offer
                // those views; SupportsCreate enables CreateDocument.
                row.Add(Root.ColumnFlags, (int) (DocumentRootFlags.SupportsCreate | DocumentRootFlags.SupportsRecents | DocumentRootFlags.SupportsSearch));
                row.Add(Root.ColumnTitle, "Data Space");
                row.Add(Root.ColumnDocumentId, GetDocIdForFile(rootNode));
                // The root's MIME types are one newline-separated string, the format this column
                // expects.
                row.Add(Root.ColumnMimeTypes, GetChildMimeTypes());
                row.Add(Root.ColumnIcon, Resource.Drawable.ic_launcher);
                return result;
            }
            catch (System.Exception e)
            {
                Insights.Report(e);
            }

            return null;
        }

        /// <summary>
        /// Queries the search documents.
        /// </summary>
        /// <returns>The search documents.</returns>
        /// <param name="rootId">Root identifier.</param>
        /// <param name="query">Query.</param>
        /// <param name="projection">Projection.</param>
        public override ICursor QuerySearchDocuments(string rootId, string query, string[] projection)
        {
            try
            {
                MatrixCursor result = new MatrixCursor(ResolveDocumentProjection(projection));

                Item file = GetFileForDocId(rootId);
                var searchUri = DocumentsContract.BuildSearchDocumentsUri(AUTHORITY, rootId, query);

                // This field is shared by every search. The first call stores the search's URI and
                // returns a loading cursor. The next call for the same root and query takes this
                // branch and clears the field; another search starts its own first pass.
                if (buildSearchDocumentsUri?.ToString() == searchUri.ToString())
                {
                    // This is our second pass; now we have a populated cursor, and we know
                    // exactly which URL the file Manager is listening to, so we can honor the
                    // latest state of the cursor (and never return a FLAG_LOADING state)

                    List<Item> pending = new List<Item> { file };
                    // Breadth-first walk from the root item, stopping once 20 rows are added.
                    // Containers whose Children were never loaded add nothing. Only non-container
                    // items are matched, by case-insensitive substring of the name.
                    while (pending.Any() && result.Count < MAX_SEARCH_RESULTS)
                    {
                        Item node = pending[0];
                        pending.RemoveAt(0);
                        if (node.IsContainer)
                        {
                            if (node.Children != null)
                                pending.AddRange(node.Children.AsEnumerable());
                        }
                        else if (node.Name.ToLower().Contains(query.ToLower()))
                        {
                            IncludeFile(result, null, node);
                        }
                    }
                    buildSearchDocumentsUri = null;
                }
                else
                {
                        // We don't have a real Uri for this query, and the files manager
                        // will show a generic error message (not a loading state) if we
                        // just return a Loading Cursor once
                        // In addition to returning a special loading state, when the network
                        // request completes, we notify the URI to prompt the file manager
                        // to requery us.
                        result.Extras = new Bundle();
                        result.Extras.PutBoolean(DocumentsContract.ExtraLoading, true);
                        // The URI is kept in a local as well, so a search that another thread
                        // starts meanwhile does not swap this cursor's notification or fetch.
                        buildSearchDocumentsUri = searchUri;
                        result.SetNotificationUri(Context.ContentResolver, searchUri);

                        // Depth -1 is passed to GetNode here, instead of the 0 default used for
                        // child listings. The call is not awaited; GetNodes notifies the URI when
                        // done, and the picker then queries again.
                        GetNodes(rootId, -1, searchUri);
                }
                return result;
            }
            catch (System.Exception e)
            {
                Insights.Report(e);
            }
            return null;
        }

        /// <summary>
        /// Opens the document thumbnail.
        /// </summary>
        /// <returns>The document thumbnail.</returns>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="sizeHint">Size hint.</param>
        /// <param name="signal">Signal.</param>
        public override AssetFileDescriptor OpenDocumentThumbnail(string documentId, Point sizeHint, CancellationSignal signal)
        {
            try
            {
                Item file = GetFileForDocId(documentId);
                if (!file.IsThumbnailAvailable)
                {
                    return null;
                }
                File f = new File(file.ThumbnailPath);
                ParcelFileDescriptor pfd = ParcelFileDescriptor.Open(f, ParcelFileMode.ReadOnly);
                // UnknownLength lets the reader read to the end of the thumbnail file.
                return new AssetFileDescriptor(pfd, 0, AssetFileDescriptor.UnknownLength);
            }
            catch (System.Exception e)
            {
                Insights.Report(e);
            }
            return null;
        }


        /// <summary>
        /// Queries the document.
        /// </summary>
        /// <returns>The document.</returns>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="projection">Projection.</param>
        public override ICursor QueryDocument(string documentId, string[] projection)
        {
            try
            {
                MatrixCursor result = new MatrixCursor(ResolveDocumentProjection(projection));
                IncludeFile(result, documentId, null);
                return result;
            }
            catch (System.Exception e)
            {
                Insights.Report(e);
            }
            return null;
        }


        /// <summary>
        /// Queries the child documents.
        /// </summary>
        /// <returns>The child documents.</returns>
        /// <param name="parentDocumentId">Parent document identifier.</param>
        /// <param name="projection">Projection.</param>
        /// <param name="sortOrder">Sort order.</param>
        public override ICursor QueryChildDocuments(string parentDocumentId, string[] projection, string sortOrder)
        {

            try
            {
                MatrixCursor result = new MatrixCursor(ResolveDocumentProjection(projection));

                Item file = GetFileForDocId(parentDocumentId);
                var childrenUri = DocumentsContract.BuildChildDocumentsUri(AUTHORITY, parentDocumentId);

                // Same two-pass scheme as search, with one shared field. The first call starts the
                // fetch and returns a loading cursor; the requery of the same folder that follows
                // the notification lists the children loaded by then. Another folder starts its own
                // first pass.
                if (buildChildDocumentsUri?.ToString() == childrenUri.ToString())
                {
                    // This is our second pass; now we have a populated cursor, and we know
                    // exactly which URL the file Manager is listening to, so we can honor the
                    // latest state of the cursor (and never return a FLAG_LOADING state)

                    if (file.Children != null)
                    {
                        foreach (Item child in file.Children)
                        {
                            IncludeFile(result, null, child);
                        }
                    }
                    buildChildDocumentsUri = null;
                }
                else
                {
                        // We don't have a real Uri for this query, and the files manager
                        // will show a generic error message (not a loading state) if we
                        // just return a Loading Cursor once
                        // In addition to returning a special loading state, when the network
                        // request completes, we notify the URI to prompt the file manager
                        // to requery us.
                        result.Extras = new Bundle();
                        result.Extras.PutBoolean(DocumentsContract.ExtraLoading, true);
                        // The URI is kept in a local as well, so a folder that another thread
                        // lists meanwhile does not swap this cursor's notification or fetch.
                        buildChildDocumentsUri = childrenUri;
                        result.SetNotificationUri(Context.ContentResolver, childrenUri);
                        // Not awaited; GetNodes replaces file.Children and then notifies
                        // this folder's URI.
                        GetNodes(parentDocumentId, notificationUri: childrenUri);
                }
                return result;
            }
            catch (System.Exception e)
            {
                Insights.Report(e);
            }
            return null;
        }


        /// <summary>
        /// Opens the document.
        /// </summary>
        /// <returns>The document.</returns>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="mode">Mode.</param>
        /// <param name="signal">Signal.</param>
        public override ParcelFileDescriptor OpenDocument(string documentId, string mode, CancellationSignal signal)
        {
            var item = GetFileForDocId(documentId);
            // Blocks until the remote file is fetched to a local path. This method has no catch,
            // so fetch or open errors reach the caller.
            string path = remoteService.GetFile(item).Result;

            File file = new File(path);
            // ParseMode accepts the picker's mode strings such as "r", "w" or "rw"; any mode
            // containing 'w' gets the upload-on-close listener.
            ParcelFileMode accessMode = ParcelFileDescriptor.ParseMode(mode);
            var isWrite = (mode.IndexOf('w') != -1);
            if (isWrite)
            {
                // Attach a close listener if the document is opened in write mode.
                try
                {
                    // The close listener runs on the main looper, so the upload starts after the
                    // writing app closes its descriptor.
                    Handler handler = new Handler(Context.MainLooper);
                    return ParcelFileDescriptor.Open(file, accessMode, handler, new MyOnCloseListener(rootNode, documentId, remoteService));
                }
                catch (IOException e)
                {
                    throw new FileNotFoundException("Failed to open document with id " + documentId + " and mode " + mode);
                }
            }
            else
            {
                return ParcelFileDescriptor.Open(file, accessMode);
            }
        }


        /// <summary>
        /// Creates the document.
        /// </summary>
        /// <returns>The document.</returns>
        /// <param name="parentDocumentId">Parent document identifier.</param>
        /// <param name="mimeType">MIME type.</param>
        /// <param name="displayName">Display name.</param>
        /// <exception cref="FileNotFoundException">If the type of the display name is not recognized,
        /// or if creating the document fails.</exception>
        public override string CreateDocument(string parentDocumentId, string mimeType, string displayName)
        {
            // Creating folders is not supported; null tells the caller that nothing was created.
            if (mimeType == DocumentsContract.Document.MimeTypeDir)
            {
                return null;
            }

            // A null default makes GetTypeForName return null for names with no dot or an
            // extension MimeTypeMap does not know, so such names are rejected.
            if (String.IsNullOrEmpty(GetTypeForName(displayName, null)))
            {
                var fileNotFoundException = new FileNotFoundException("Incorrect Type");
                Insights.Report(fileNotFoundException);
                throw fileNotFoundException;
            }

            FileItem item = null;
            try
            {
                var parent = GetFileForDocId(parentDocumentId);

                // int.MaxValue is only a placeholder id until the upload returns the server's id
                // and name.
                item = new FileItem {Id = int.MaxValue, ParentRoomId = parent.Id, Name = displayName};

                var uploadFile = remoteService.UploadFile(item).Result;
                item.Id = uploadFile.Id.Value;
                item.Name = uploadFile.Name;

                // Reloads the parent's children so that Item.Find can resolve the returned id in
                // later calls.
                GetNodes(parentDocumentId).Wait();
            }
            catch (IOException e)
            {
                var fileNotFoundException = new FileNotFoundException("Failed to create document with name " + displayName + " and documentId " + parentDocumentId);
                Insights.Report(fileNotFoundException);
                throw fileNotFoundException;
            }
            catch (System.Exception e)
            {
                // A failed upload or an unknown parent: nothing was created.
                Insights.Report(e);
                throw new FileNotFoundException("Failed to create document with name " + displayName + " and documentId " + parentDocumentId);
            }

            return GetDocIdForFile(item);
        }

        /// <summary>
        /// Deletes the document.
        /// </summary>
        /// <param name="documentId">Document identifier.</param>
        public override void DeleteDocument(string documentId)
        {
            Item file = GetFileForDocId(documentId);
            try
            {
                // The returned task is already running; waiting for it, as CreateDocument does, lets
                // the deletion finish before this method returns.
                remoteService.DeleteNode(file).Wait();
            }
            catch (System.Exception e)
            {
                Insights.Report(e);
                throw new FileNotFoundException("Failed to delete document with id " + documentId);
            }
        }

        /// <summary>
        /// Gets the type of the document.
        /// </summary>
        /// <returns>The document type.</returns>
        /// <param name="documentId">Document identifier.</param>
        public override string GetDocumentType(string documentId)
        {
            Item file = GetFileForDocId(documentId);
            return GetTypeForFile(file);
        }

        /// <summary>
        /// Resolves the root projection.
        /// </summary>
        /// <returns>The root projection.</returns>
        /// <param name="projection">Projection.</param>
        private static string[] ResolveRootProjection(string[] projection)
        {
            return projection != null ? projection : DEFAULT_ROOT_PROJECTION;
        }

        /// <summary>
        /// Resolves the document projection.
        /// </summary>
        /// <returns>The document projection.</returns>
        /// <param name="projection">Projection.</param>
        private static string[] ResolveDocumentProjection(string[] projection)
        {
            return projection != null ? projection : DEFAULT_DOCUMENT_PROJECTION;
        }

        /// <summary>
        /// Gets the type of the node.
        /// </summary>
        /// <returns>The type for node.</returns>
        /// <param name="file">File.</param>
        private static string GetTypeForFile(Item file)
        {
            if (file.IsContainer)
            {
                return DocumentsContract.Document.MimeTypeDir;
            }
            return GetTypeForName(file.Name);
        }

        /// <summary>
        /// Gets the type for file name as defined in {@link MimeTypeMap}. Unrecognized
        /// extensions fall back to defaultValue.
        /// </summary>
        /// <returns>The type for name.</returns>
        /// <param name="name">Name.</param>
        /// <param name="defaultValue">Default value.</param>
        private static string GetTypeForName(String name, String defaultValue = "application/octet-stream")
        {
            // The extension follows the last dot: "report.tar.gz" gives "gz". A name ending in a
            // dot gives an empty extension, and a name with no dot returns defaultValue.
            int lastDot = name.LastIndexOf('.');
            if (lastDot >= 0)
            {
                String extension = name.Substring(lastDot + 1);
                String mime = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
                if (mime != null)
                {
                    return mime;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the child MIME types.
        /// </summary>
        /// <returns>The child MIME types.</returns>
        private String GetChildMimeTypes()
        {
            return string.Format(
                "image/*\n" +
                "text/*\n" +
                "application/msword\n" +
                "application/vnd.openxmlformats-officedocument.wordprocessingml.document\n" +
                "application/vnd.ms-excel\n" +
                "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet\n" +
                "application/vnd.ms-powerpoint\n" +
                "application/vnd.openxmlformats-officedocument.presentationml.presentation\n"
            );
        }

        /// <summary>
        /// Gets the document identifier for file.
        /// </summary>
        /// <returns>The document identifier for file.</returns>
        /// <param name="file">File.</param>
        private string GetDocIdForFile(Item file)
        {
            return file.IdString;
        }

        /// <summary>
        /// Adds a row to the cursor.
        /// </summary>
        /// <param name="result">Result.</param>
        /// <param name="docId">Document identifier.</param>
        /// <param name="node">Node.</param>
        private void IncludeFile(MatrixCursor result, string docId, Item node)
        {
            // Callers pass either a docId, which is resolved to its node, or a node, whose id is
            // derived; one of the two must be non-null.
            if (docId == null)
            {
                docId = GetDocIdForFile(node);
            }
            else
            {
                node = GetFileForDocId(docId);
            }

            DocumentContractFlags flags = 0;

            if (node == null)
            {
                Insights.Report(new System.Exception("node is null"));
                return;
            }

            if (node.IsContainer)
            {
                // Directories need to allow for additions
                if (node.IsContainer)
                {
                    flags |= DocumentContractFlags.DirSupportsCreate;
                }
            }
            else
            {
                // If the file is writable, set flags to allow for both deletions and writes.
                flags |= DocumentContractFlags.SupportsWrite;
                flags |= DocumentContractFlags.SupportsDelete;
            }

            string displayName = node.Name;
            string mimeType = GetTypeForFile(node);

            var fileItem = node as FileItem;
            // Only encrypted files advertise thumbnails; OpenDocumentThumbnail still returns null
            // when none is available.
            if (fileItem != null && fileItem.FileType == FileType.Encrypted)
            {
                flags |= DocumentContractFlags.SupportsThumbnail;
            }

            MatrixCursor.RowBuilder row = result.NewRow();
            row.Add(Document.ColumnDocumentId, docId);
            row.Add(Document.ColumnDisplayName, displayName);
            // Null size tells the picker the size is unknown.
            row.Add(Document.ColumnSize, node.Size.HasValue ? (Object) node.Size.Value : null);
            row.Add(Document.ColumnMimeType, mimeType);

            if (!string.IsNullOrEmpty(node.LastChangeDate))
            {
                // Dots become slashes and any 'T' is dropped so the text fits the yyyy/MM/dd
                // HH:mm:ss pattern. Parse throws on other input, and the caller's catch reports
                // it.
                String dateString = node.LastChangeDate.Replace("T", string.Empty).Replace(".", "/");
                DateFormat format = new SimpleDateFormat("yyyy/MM/dd HH:mm:ss");
                long date = format.Parse(dateString).Time;

                row.Add(Document.ColumnLastModified, date);
            }

            row.Add(Document.ColumnFlags, (int) flags);

            // Add a custom icon
            row.Add(Document.ColumnIcon, GetIconResourceId(node));
        }

        private int GetIconResourceId(Item item)
        {
            var fileItem = item as FileItem;
            if (fileItem != null)
            {
				switch (fileItem.FileType)
				{
					case FileType.Document:
						return Resource.Drawable.PSD;
					case FileType.PDF:
						return Resource.Drawable.PDF;
					case FileType.Powerpoint:
						return Resource.Drawable.PPT;
					case FileType.Excel:
						return Resource.Drawable.XLS;
					case FileType.Image:
						return Resource.Drawable.IMG;
					case FileType.Text:
						return Resource.Drawable.TXT;
					case FileType.Database:
						return Resource.Drawable.DB;
					case FileType.Unknown:
						return Resource.Drawable.UNKNOWN;
					case FileType.Vcf:
						return Resource.Drawable.VCF;
					default:
						return Resource.Drawable.GENERIC_DOC;
				}
            }
            else if (item is DataRoomItem)
            {
                return Resource.Drawable.datarooms;
            }
            else if (item is SubRoomItem)
            {
                return Resource.Drawable.subdatarooms;
            }
            else
            {
                return Resource.Drawable.GENERIC_DOC;
            }
        }


        /// <summary>
        /// Gets the file for document identifier.
        /// </summary>
        /// <returns>The file for document identifier.</returns>
        /// <param name="docId">Document identifier.</param>
        private Item GetFileForDocId(string docId)
        {
            return Item.Find(rootNode, docId);
        }

        private async System.Threading.Tasks.Task GetNodes(string parentId, int depthLevel = 0, Android.Net.Uri notificationUri = null)
        {
            try
            {
                if (!String.IsNullOrEmpty(parentId))
                {
                    // Depth is passed straight to GetNode. parentId must parse as an int, or the
                    // exception is reported here.
                    var nodes = await remoteService.GetNode(int.Parse(parentId), true, depthLevel);
                    var parent = GetFileForDocId(parentId);
                    // Replaces the parent's whole child list, so items removed on the server
                    // disappear from the tree.
                    parent.Children = new System.Collections.ObjectModel.ObservableCollection<Item>(nodes);

                    if (notificationUri != null)
                    {
                        // Notifying this URI makes the picker requery the cursor that was returned
                        // in the loading state.
                        Context.ContentResolver.NotifyChange(notificationUri, null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Insights.Report(ex);
            }
        }

        private bool IsUserLoggedIn()
        {
            // A blank or whitespace token counts as logged out.
            return !String.IsNullOrWhiteSpace(Settings.TokenSettings);
        }
    }

}
