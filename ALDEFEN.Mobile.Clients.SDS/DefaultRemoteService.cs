/*
 * Connects the app to the secure data space server: it turns server nodes into list items,
 * downloads files into local storage and uploads files, reporting failures to Insights and
 * alerting the user. The constructor reads the host from settings, fills the static
 * extension-to-file-type table that ConvertFileType reads, and obtains the file storage and user
 * repository. Listing calls GetNodesAsync and passes each node through GetParsedItem. Download
 * gets a token, pulls the bytes through NodesFiles and writes them to the storage's download
 * stream. UploadFile runs InitFileUpload, then UpdateFileUpload once per chunk, then
 * CompleteUpload, and shares the uploadedBytes field with the notification helpers.
 */
using System;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin;
using Xamarin.Forms;

using ALDEFEN.SecureDataSpace.Client.Models;
using ALDEFEN.Mobile;
using ALDEFEN.Mobile.Data;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Helpers;
using Node = ALDEFEN.SecureDataSpace.Client.Models.Node;

using Plugin.Connectivity;
using Refractored.Xam.Settings;
using Acr.UserDialogs;
using ALDEFEN.SecureDataSpace.Client;
using ALDEFEN.SecureDataSpace.Client.Services;
using System.Threading;

namespace ALDEFEN.Mobile.Clients.SDS
{
		public partial class DefaultRemoteService : IRemoteService
		{
				private IUserRepository _userRepository;
				private IFileStorage _fileStorage;
				private INodesRepository _nodesRepository;

				/// <summary>
				/// Created once by the HandleExpiration getter and reused on every later read.
				/// </summary>
				private ICommand _handleExpiration;
				private bool _expired;

				private CreateFileUploadResponse _fileUploadResponse;
				private NodesFiles _uploadService;
				private int CurrentFile;
				private long uploadedBytes;

				public CancellationTokenSource downloadThumbnailsCTK;

				int thumbnailSize = 0;

				/// <summary>
				/// Dictionary Key = itemID, Value = AdvancedAlertConfig Object
				/// </summary>
				public Dictionary<int,AdvancedAlertConfig> AlertDictionary = new Dictionary<int, AdvancedAlertConfig> ();

				public DefaultRemoteService ()
				{
						// An empty or whitespace host setting falls back to the default, and that
						// default is written back to the settings.
						if (string.IsNullOrWhiteSpace(Settings.HostUriSettings))
						{
								Settings.HostUriSettings = Settings.HostUriDefault;
						}

						// If the default is empty too, HostUri stays null and IsHostSet reports
						// false; a non-empty string that is not a valid absolute URI makes the Uri
						// constructor throw here.
						if (!string.IsNullOrWhiteSpace (Settings.HostUriSettings)) 
						{
								HostUri = new Uri (Settings.HostUriSettings);
						}

						// Runs on every construction; the table is static, so all instances share
						// the same entries.
						SetupFileTypeIconList ();

						// The storage and user repository come from the Xamarin.Forms
						// DependencyService, so each platform supplies its own; the nodes
						// repository is created directly.
						_fileStorage = DependencyService.Get<IFileStorage>();
						_userRepository = DependencyService.Get<IUserRepository> ();
						_nodesRepository = new NodesRepository ();
				}

				public async Task<FileItem> GetFileData(int id)
				{
						// A null from the remote lookup goes straight back to the caller without
						// touching local storage.
						var item = await GetRemoteFileData(id);
						if (item == null)
								return null;

						// Downloaded only reflects whether the local storage already holds this
						// file.
						item.Downloaded = await _fileStorage.FileExists(item);

						return item;
				}

				//MARK: Exception Handling
				public void HandleUnknownException (string title, string message, Exception ex)
				{
						// Reported as a warning, then shown with the fixed code 9999 and a single
						// OK button.
						Xamarin.Insights.Report (ex, Xamarin.Insights.Severity.Warning);
						Alert(9999, message, title, Branding.Texts.ButtonTextOK);
				}
				public void HandleUnknownException (Exception ex)
				{
						// When the device is offline the exception is dropped: nothing is reported
						// to Insights and no alert appears.
						if (CrossConnectivity.Current.IsConnected)
						{
								HandleUnknownException (Branding.Texts.AlertTextErrorTitle, Branding.Texts.RemoteGeneralErrorTextMessage, ex);
						}
				}

//MARK: File Type Icons
				public static void SetupFileTypeIconList()
				{
						// Clearing first lets repeated calls rebuild the table instead of adding
						// the same keys a second time.
						if (FileTypeCollection.Count > 0)
						{
								FileTypeCollection.Clear ();
						}
						//PDF
						FileTypeCollection.Add ("pdf", FileType.PDF);

						//AUDIO
						FileTypeCollection.Add ("wav", FileType.Audio);
						// Keys are lower-case extensions without the dot; ConvertFileType
						// lower-cases its input before the lookup, so "MP3" also maps to Audio.
						FileTypeCollection.Add ("mp3", FileType.Audio);
						FileTypeCollection.Add ("flac", FileType.Audio);
						FileTypeCollection.Add ("fla", FileType.Audio);
						FileTypeCollection.Add ("ggf", FileType.Audio);
						FileTypeCollection.Add ("ogg", FileType.Audio);
						FileTypeCollection.Add ("aac", FileType.Audio);
						FileTypeCollection.Add ("wma", FileType.Audio);
						FileTypeCollection.Add ("aif", FileType.Audio);
						FileTypeCollection.Add ("aiff", FileType.Audio);

						//IMAGE
						FileTypeCollection.Add ("bmp", FileType.Image);
						FileTypeCollection.Add ("gif", FileType.Image);
						FileTypeCollection.Add ("giff", FileType.Image);
						FileTypeCollection.Add ("img", FileType.Image);
						FileTypeCollection.Add ("jp2", FileType.Image);
						FileTypeCollection.Add ("jpc", FileType.Image);
						FileTypeCollection.Add ("j2c", FileType.Image);
						FileTypeCollection.Add ("j2k", FileType.Image);
						FileTypeCollection.Add ("jpx", FileType.Image);
						FileTypeCollection.Add ("jpg", FileType.Image);
						FileTypeCollection.Add ("jpeg", FileType.Image);
						FileTypeCollection.Add ("jpe", FileType.Image);
						FileTypeCollection.Add ("jfif", FileType.Image);
						FileTypeCollection.Add ("png", FileType.Image);
						FileTypeCollection.Add ("psd", FileType.Image);
						FileTypeCollection.Add ("tga", FileType.Image);
						FileTypeCollection.Add ("bpx", FileType.Image);
						FileTypeCollection.Add ("icb", FileType.Image);
						FileTypeCollection.Add ("pix", FileType.Image);
						FileTypeCollection.Add ("tif", FileType.Image);
						FileTypeCollection.Add ("tiff", FileType.Image);
						FileTypeCollection.Add ("xcf", FileType.Image);

						//VIDEO
						FileTypeCollection.Add ("wmv", FileType.Video);
						FileTypeCollection.Add ("mpg", FileType.Video);
						FileTypeCollection.Add ("mp4", FileType.Video);
						FileTypeCollection.Add ("mpeg", FileType.Video);
						FileTypeCollection.Add ("avi", FileType.Video);
						FileTypeCollection.Add ("mov", FileType.Video);
						FileTypeCollection.Add ("flv", FileType.Video);
						FileTypeCollection.Add ("swf", FileType.Video);
						FileTypeCollection.Add ("rm", FileType.Video);
						FileTypeCollection.Add ("ogv", FileType.Video);
						FileTypeCollection.Add ("divx", FileType.Video);


						//MS WORD
						FileTypeCollection.Add("doc", FileType.MSWord);
						FileTypeCollection.Add("docx", FileType.MSWord);
						FileTypeCollection.Add("doxm", FileType.MSWord);
						FileTypeCollection.Add("dot", FileType.MSWord);
						FileTypeCollection.Add("dotx", FileType.MSWord);
						FileTypeCollection.Add("dotm", FileType.MSWord);

						//MS EXCEL
						FileTypeCollection.Add("xlsx", FileType.MSExcel);
						FileTypeCollection.Add("xlsm", FileType.MSExcel);
						FileTypeCollection.Add("xlsb", FileType.MSExcel);
						FileTypeCollection.Add("xltx", FileType.MSExcel);
						FileTypeCollection.Add("xll", FileType.MSExcel);
						FileTypeCollection.Add("xls", FileType.MSExcel);
						FileTypeCollection.Add("xla", FileType.MSExcel);
						FileTypeCollection.Add("xlt", FileType.MSExcel);

						//MS POWERPOINT
						FileTypeCollection.Add("ppt", FileType.MSPowerPoint);
						FileTypeCollection.Add("pptx", FileType.MSPowerPoint);
						FileTypeCollection.Add("pptm", FileType.MSPowerPoint);
						FileTypeCollection.Add("pps", FileType.MSPowerPoint);
						FileTypeCollection.Add("ppsx", FileType.MSPowerPoint);
						FileTypeCollection.Add("ppz", FileType.MSPowerPoint);
						FileTypeCollection.Add("ppa", FileType.MSPowerPoint);
						FileTypeCollection.Add("ppax", FileType.MSPowerPoint);
						FileTypeCollection.Add("pot", FileType.MSPowerPoint);
						FileTypeCollection.Add("potx", FileType.MSPowerPoint);
						FileTypeCollection.Add("potm", FileType.MSPowerPoint);

						//TEXT
						FileTypeCollection.Add("txt", FileType.Text);
						FileTypeCollection.Add("csv", FileType.Text);
						FileTypeCollection.Add("rtf", FileType.Text);

						//ARCHIVE
						FileTypeCollection.Add("zip", FileType.Archive);
						FileTypeCollection.Add("rar", FileType.Archive);
						FileTypeCollection.Add("tar", FileType.Archive);
						FileTypeCollection.Add("gz", FileType.Archive);
						FileTypeCollection.Add("bz2", FileType.Archive);
						FileTypeCollection.Add("dmg", FileType.Archive);

						//Executable
						FileTypeCollection.Add("exe", FileType.Executable);
						FileTypeCollection.Add("com", FileType.Executable);
						FileTypeCollection.Add("bat", FileType.Executable);
						FileTypeCollection.Add("cmd", FileType.Executable);
				}


//MARK: - Authentication/Security
				public System.Uri HostUri {
						// Set by the constructor from settings or later by Initialize; null means
						// no host is configured.
						get;
						set;
				}


				/// <summary>
				/// Executing the command ignores its parameter and sends "open_login_page" with
				/// true and this service as the IRemoteService sender, so subscribers must register
				/// with exactly those types and that message text.
				/// </summary>
				ICommand HandleExpiration {
						get {
								return _handleExpiration ??
								(_handleExpiration = new Command ((obj) =>
								{
										MessagingCenter.Send<IRemoteService, bool>(this, "open_login_page", true);
				}));
				}
				}


				/// <summary>
				/// This turns one server node into a list item by its type: a room is a data room, or a
				/// sub room when it has a parent; a folder is a folder and a file a file item. It returns
				/// null for a null node and unknown types, and for any exception, which is reported
				/// and swallowed.
				/// </summary>
				private async Task<Item> GetParsedItem(Node node, bool isChildNode = false, bool ignoreBanner = true)
				{
						try
						{
								if (node == null)
								{
										return null;
								}

								Item item;
								// Type is matched as exact lower-case text; "Room" or any other
								// spelling falls to default and yields null.
								switch (node.Type)
								{
										case "room":
												if (node.ParentId == null)
														item = new DataRoomItem { IsEncrypted = node.IsEncrypted == true };
												else
														item = new ALDEFEN.Mobile.Models.SubRoomItem { IsEncrypted = node.IsEncrypted == true };
												break;

										case "folder":
												item = new FolderItem();
												break;

										case "file":
												// A missing file type becomes an empty string, which
												// has no entry in the table and so maps to Unknown.
												item = new FileItem
												{
														FileType = ConvertFileType(node.FileType ?? string.Empty),
														Hash = node.Hash,
														IsEncrypted = node.IsEncrypted == true
												};
												break;

										default:
												return null;
								}

								// A node without an Id throws here; the catch below turns that
								// into null, so the node is skipped.
								item.Id = node.Id.Value;
								// The parent node (where a file written back is uploaded) and its room's encryption.
								item.ParentRoomId = node.ParentId ?? 0;
								// A null encryption flag counts as unencrypted, here and in the
								// item constructors above.
								item.ParentRoomIsEncrypted = node.IsEncrypted == true;
								item.Name = node.Name;
								item.Type = node.Type;
								item.Size = node.Size;
								item.Comment = node.Notes;
								((DefaultItem)item).FilesCount = node.AmountOfChildren ?? 0;
								// The cast to DefaultItem above throws for an item type not
								// derived from it, and the catch then returns null instead; a null
								// child count becomes 0.
								return item;
						}
						catch (Exception ex)
						{
								// Workaround: There are some nodes which parsing throws an unknown exception. Skip them because they are not relevant for the user	
								Xamarin.Insights.Report(ex, Xamarin.Insights.Severity.Error);
								return null;
						}
				}

				#region Server Endpoint Functions

				/// <summary>
				/// Maps an extension to its FileType, for example "PDF" to PDF and "xyz" to
				/// Unknown; a null argument throws on ToLower, which is why GetParsedItem passes an
				/// empty string instead.
				/// </summary>
				public static FileType ConvertFileType(string fileType)
				{
						FileType type = FileType.Unknown;
						if (!FileTypeCollection.TryGetValue (fileType.ToLower(), out type))
								type = FileType.Unknown;
						return type;
				}

				/// <summary>
				/// True once HostUri holds a value, from settings or from Initialize.
				/// </summary>
				bool IsHostSet()
				{
						if (HostUri == null)
						{
								return false;
						}
						return true;
				}

				/// <summary>
				/// Only checks that a token string is stored, not that the server still accepts it;
				/// an empty one is tracked as an unauthenticated event.
				/// </summary>
				bool IsTokenSet()
				{
						if (String.IsNullOrWhiteSpace(Settings.TokenSettings))
						{
								Insights.Track("Check token: not authenticated -> open login page", null);
								return false;
						}
						return true;
				}

				/// <summary>
				/// Replaces whatever host the constructor read from settings, without writing the
				/// new host back to Settings.
				/// </summary>
				public void Initialize (Uri hostUri)
				{
						HostUri = hostUri;
				}
					
			/// <summary>
			/// The stored token is reused; without a stored user the saved user name and password
			/// sign in again and the new token is saved (GetAuthenticationTokenAsync()).
			/// </summary>
			async Task<string> GetTokenAsync()
			{
				return await GetAuthenticationTokenAsync();
			}

				#endregion

				/// <summary>
				/// Returns false for every exception, so the callers' expiration branches never
				/// take their early return and fall through to their later handling.
				/// </summary>
				bool ExceptionIsExpiration(System.AggregateException ex)
				{
						return false;
				}

				/// <summary>
				/// A null date means no expiration; any date yields an enabled expiration at that
				/// time.
				/// </summary>
				private static Expiration ToExpiration(DateTime? expireAt)
				{
						return expireAt == null ? null : new Expiration { EnableExpiration = true, ExpireAt = expireAt };
				}

				/// <summary>
				/// Copies only Id, ParentId, Name and Notes; a null node gives null.
				/// </summary>
				private static FileData ToFileData(Node node)
				{
						return node == null ? null : new FileData { Id = node.Id, ParentId = node.ParentId, Name = node.Name, Notes = node.Notes };
				}

				/// <summary>
				/// Shows the general error text under the given title; GetNode passes a
				/// WebExceptionStatus value as the code.
				/// </summary>
				void DefaultAlert(int code, string title)
				{
						Alert(code, Branding.Texts.RemoteGeneralErrorTextMessage, title, Branding.Texts.ButtonTextOK);
				}

				// The upload's progress notification: a phone shows it, here it goes to the log.
				private Task CalcTransferedUploadSize(long bytes)
				{
						// Only stores the total; LogAndResetUploadedBytes reads it, so this must
						// run first.
						uploadedBytes = bytes;
						return Task.CompletedTask;
				}

				private Task UpdateUploadNotificationProgress(double progress)
				{
						Log.Track("Upload progress " + progress);
						return Task.CompletedTask;
				}

				/// <summary>
				/// Logs the stored total, then zeroes it so the next upload starts from nothing.
				/// </summary>
				private Task LogAndResetUploadedBytes()
				{
						Log.Track("Uploaded bytes " + uploadedBytes);
						uploadedBytes = 0;
						return Task.CompletedTask;
				}

				private Task RemoveUploadNotification()
				{
						Log.Track("Upload notification removed");
						return Task.CompletedTask;
				}
				/// <summary>
				/// Download file from server to local storage. 
				/// </summary>
				/// <returns>Task</returns>
				/// <param name="file">File to download</param>
				public async Task<bool> Download(FileItem file, IProgress<float> progress = null, int? chunkSize = null, CancellationToken cancellationToken = default(CancellationToken))
				{
						// A file already in local storage counts as success at once, with no
						// progress report and no network call.
						if (await _fileStorage.FileExists(file, cancellationToken))
						{
								return true;
						}

						// An initial 10% shows activity before the token request and the transfer
						// start.
						if (progress != null)
								progress.Report(0.1f);
						byte[] downloadResult = null;
						try
						{
								var token = await GetTokenAsync();
								// A cancellation before the transfer starts throws here and is
								// handled by the catch blocks below.
								cancellationToken.ThrowIfCancellationRequested ();

								// The bytes are stored as the server holds them; an encrypted file is
								// decrypted when it is opened.
								downloadResult = await new NodesFiles(HostUri, cancellationToken).DownloadFileWithProgress(token, file.Id, file.Size.Value, progress ?? new Progress<float>(), chunkSize);
								// Size.Value above throws for a file with no size; the general
								// catch then alerts, downloadResult stays null and false is
								// returned.
								cancellationToken.ThrowIfCancellationRequested ();
						}
						catch (AggregateException ex)
						{

								// Only the first inner exception is checked: a cancellation, or a
								// WebException whose whole message matches the expiry text
								// ignoring case, takes the expiration path; anything else is
								// alerted.
								var innerWebException = ex.InnerException as WebException;
								var tokenExpiredMessage = "The security token is expired";
								if ((ex.InnerException is TaskCanceledException)
										|| (innerWebException!= null && tokenExpiredMessage.Equals(innerWebException.Message,StringComparison.OrdinalIgnoreCase))) {
										// ExceptionIsExpiration returns false, so this branch does
										// not return; downloadResult stays null and the check
										// below returns false without an alert.
										if (ExceptionIsExpiration (ex))
										{
												Insights.Track("DownloadCancelled", new Dictionary<string, string>{{"downloadKey", "download cancelled due to expiration" + file.Name}});
												return false;
										}
								}
								else
								{
										HandleUnknownException(ex);
								}
						}
						catch (Exception ex)
						{
								// Same test for an unwrapped exception; OperationCanceledException
								// also covers TaskCanceledException, and the as-cast gives null
								// for such non-aggregate exceptions.
								var webException = ex as WebException;
								var tokenExpiredMessage = "The security token is expired";
								if ((ex is OperationCanceledException)
										|| (webException != null && tokenExpiredMessage.Equals(webException.Message,StringComparison.OrdinalIgnoreCase)))
								{
										if (ExceptionIsExpiration (ex as AggregateException))
										{
												Insights.Track("DownloadCancelled", new Dictionary<string, string>{{"downloadKey", "download cancelled due to expiration" + file.Name }});
												return false;
										}
								}
								else
								{
										HandleUnknownException(ex);
								}
						}

						// The file is saved where the file storage keeps downloads, so GetFilePath and
						// FileExists find it again.
						if (downloadResult != null) {
								// Save the file to the device
								using (var stream = await _fileStorage.GetDownloadFileStream(file, cancellationToken))
								{
										// The using block disposes the storage's stream; a failure
										// while opening or writing it is not caught here and
										// reaches the caller.
										await stream.WriteAsync(downloadResult, 0, downloadResult.Length);
								}
								// Full progress is reported only after all bytes are written.
								if (progress != null)
										progress.Report (1f);
						} else {
								// A null result means a caught failure or a cancellation.
								return false;
						}

						return true;
				}

				/// <summary>
				/// Creates an upload on the server, sends the bytes in chunkSize pieces or in one
				/// piece, then completes it under fileKey or with autorename; it returns the
				/// completed file's data, or null after a failure or cancellation.
				/// </summary>
				public async Task<FileData> UploadFile(int parentId, string fileName, int classification,
						byte[] bytes, IProgress<float> progress, int? chunkSize,long? fileSize, DateTime? expireAt, string notes, CancellationToken cancellationToken = default(CancellationToken), FileKey fileKey = null)
				{

						try
						{
								// A file can have two different name (FileKey=real name on HDD; FileName= file name the user see after upload e.g. both must not be equal)
								// Create File
								var resultCreateFile = await InitFileUpload(parentId, fileName, (Classification) classification, fileSize, expireAt, notes);
								// InitFileUpload has already told the user why it failed.
								if (resultCreateFile == null)
										return null;

								// A cancellation here or later throws OperationCanceledException,
								// which the outer general catch tracks and passes to
								// HandleUnknownException, so a connected user sees the general
								// error and null is returned.
								if (cancellationToken.IsCancellationRequested) {
										Insights.Track ("UploadCancelled", new Dictionary<string, string>{{"uploadKey", "upload cancelled" + resultCreateFile.UploadId}});
										cancellationToken.ThrowIfCancellationRequested ();
								}

								int passedBytes = 0;
								int chunkCount = 0;
								// Reset so the total logged later covers only this upload.
								uploadedBytes = 0;
								if (chunkSize != null)
								{
										// calc length of chunks
										int length = bytes.Length;
										// A chunk size of zero makes this division throw
										// DivideByZeroException, which the general catch below
										// handles; an empty array gives zero chunks and sends
										// nothing.
										chunkCount = length / chunkSize.Value;
										// add +1 to process rest
										if (length % chunkSize != 0)
										{
												chunkCount += 1;
										}

										Range bytesRange = null;
										// For 1000 bytes in chunks of 300 there are four chunks,
										// the last covering offsets 900 to 999 with 100 bytes;
										// Limit is inclusive, hence the minus one.
										for (int i = 0; i < chunkCount; i++)
										{

												passedBytes = Math.Min(chunkSize.Value, length - i * chunkSize.Value);
												if (i * chunkSize.Value < length)
												{
														byte[] chunk = bytes.Skip(i * chunkSize.Value).Take(passedBytes).ToArray();
														bytesRange = new Range { Offset = i * chunkSize.Value, Limit = i * chunkSize.Value + passedBytes - 1, Total = length };

														try
														{
																// Checked before each chunk, so a cancelled upload
																// stops between chunks, not within one.
																cancellationToken.ThrowIfCancellationRequested ();
																// Task.Run(...  caused many problems - e.g. to many uploaders per time, problems with LocalSettings (id of uploader changed when application comes back from background)
																if (!await UpdateFileUpload(chunk, bytesRange))
																		return null;
														}
														catch(Exception ex)
														{
																throw;
  														}

														// The value reported is the same fraction for every
														// chunk, chunk size over total: 300 of 1000 reports
														// 0.3 each time, and nothing is reported when one
														// chunk covers 90% or more.
														float step = (float)chunkSize.Value / length;
														if (progress != null && step < 0.9)
														{
																progress.Report(step);
														}

												}
										}
								}
								else
								{
										// Without a chunk size the whole file goes in one piece.
										if (bytes.Length > 0 && !await UpdateFileUpload(bytes, null))
												return null;
										// Recorded as the full length even for an empty array,
										// where nothing was sent.
										uploadedBytes = bytes.Length;
								}

								if (cancellationToken.IsCancellationRequested) {
										Insights.Track ("UploadCancelled", new Dictionary<string, string>{{"uploadKey", "upload cancelled" + resultCreateFile.UploadId}});
										cancellationToken.ThrowIfCancellationRequested ();
								}

								var uploadResult = new { Done = true };
								await CalcTransferedUploadSize(uploadedBytes);
								bool completionFailed = false;
								try
								{
										if (uploadResult.Done)
										{
												DateTime utcTime = DateTime.UtcNow;
												// passedBytes holds the size of the last chunk sent,
												// or zero in the one-piece path, so with the example
												// above the event reads 100/1000.
												Insights.Track("UploadedFile", new Dictionary<string, string>{{fileName, passedBytes+"/"+bytes.Length+" time: "+utcTime}});
												await UpdateUploadNotificationProgress(0.9);
												await LogAndResetUploadedBytes();
												Insights.Track("ResolveConflict", new Dictionary<string, string>{{fileName, "currentTime: " + DateTime.UtcNow}});

												// With a file key the upload is completed under that
												// key; otherwise CompleteUpload gets the text
												// "autorename".
												if (fileKey != null) {
													var finalizeResult = await CompleteUpload(resultCreateFile.UploadId, fileKey);
														// The completed node carries its ParentId.
														if (finalizeResult == null)
														{
																return null;
														}
													// Final progress and removal of the notification
													// happen only after a successful completion; a null
													// result returns without them.
													await UpdateUploadNotificationProgress(1);
													await RemoveUploadNotification();
													return finalizeResult;
												
												} else {
													var finalizeResult = await CompleteUpload(resultCreateFile.UploadId, "autorename");
														if (finalizeResult == null)
														{
																return null;
														}

													await UpdateUploadNotificationProgress(1);
													await RemoveUploadNotification();
													return finalizeResult;
												}
										}
										else
										{
											await RemoveUploadNotification();

											return new FileData (){ Status = "error" };
										}
								}
								catch (Exception ex)
								{
										// A failure while completing is only tracked: no alert is
										// shown and the method falls through to return null.
										Insights.Track("UploadError", new Dictionary<string, string>{{fileName, "message: " + ex.Message + "_____" + "stacktrace: " + ex.StackTrace}});
										completionFailed = true;
								}
						}
						catch (AggregateException ex)
						{
								// Any other aggregate failure also ends in null without an alert
								// or a report.
								if (ExceptionIsExpiration (ex))
								{
										return null;
								}
						}
						catch (Exception ex)
						{
								Insights.Track("UploadError", new Dictionary<string, string>{{fileName, "message: " + ex.Message + "_____" + "stacktrace: " + ex.StackTrace}});

								HandleUnknownException(ex);
						}
						return null;
				}

				/// <summary>
				/// Lists the children of parentId, the rooms at the top for 0. With excludeFiles the
				/// files are left out. Nodes are parsed concurrently, and GetParsedItem can yield
				/// null for a node it cannot parse. onlyWriteables narrows nothing further: the
				/// server lists only the nodes the user may reach.
				/// </summary>
				public async Task<IEnumerable<Item>> GetAllNodes(int parentId, bool excludeFiles = false,bool onlyWriteables = false)
				{
						List<ALDEFEN.SecureDataSpace.Client.Models.Node> nodes = new List<ALDEFEN.SecureDataSpace.Client.Models.Node> ();

						try
						{
								// If GetNodesAsync returns null, AddRange throws
								// ArgumentNullException and the general catch shows the
								// load-failure alert.
								var folderNodes = await GetNodesAsync(parentId);

								nodes.AddRange (folderNodes);

								if (excludeFiles)
								{
										// Files are dropped before parsing, so only folders and
										// rooms are parsed and returned.
										nodes.RemoveAll(n => n.Type == "file");
								}

								// WhenAll keeps the input order, and the array holds null wherever
								// GetParsedItem could not parse a node.
								return await Task.WhenAll(nodes.Select(async n => await GetParsedItem(n, false, false)));
						}
						catch (AggregateException ex)
						{
								if (ExceptionIsExpiration (ex))
								{
										return null;
								}
						}
						catch (Exception ex)
						{
								HandleUnknownException(Branding.Texts.LoadItemsFailure, Branding.Texts.RemoteGeneralErrorTextMessage, ex);
						}
						// Reached after any caught failure; null, not an empty list, signals it.
						return null;
				}

				public async Task<IEnumerable<Item>> GetNode(int id, bool ignoreBanner, int depth)
				{
						try
						{
								// The whole tree (depth -1, the document provider's search) reaches the server;
								// any other depth lists the direct children, as the app's own list expects.
								var nodes = await GetNodesAsync(id, Math.Min(depth, 0));

								// ignoreBanner is passed through to each parse, while isChildNode
								// stays false.
								return await Task.WhenAll(nodes.Select(async n => await GetParsedItem(n, false, ignoreBanner)));
						}
						catch (AggregateException ex)
						{
								// Flatten unwraps nested aggregates and its InnerException is the
								// first inner failure; a WebException gives an alert coded with
								// its status as a number, anything else the general load-failure
								// alert.
								var webException = ex.Flatten().InnerException as WebException;
								if (webException != null)
								{
										DefaultAlert((int)webException.Status, Branding.Texts.LoadItemsFailure);
								}
								else
								{
										HandleUnknownException(Branding.Texts.LoadItemsFailure, Branding.Texts.RemoteGeneralErrorTextMessage, ex);
								}
						}
						catch (Exception ex)
						{
								HandleUnknownException(Branding.Texts.LoadItemsFailure, Branding.Texts.RemoteGeneralErrorTextMessage, ex);
						}
						return null;
				}
		}
}
