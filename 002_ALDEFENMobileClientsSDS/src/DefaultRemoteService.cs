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
using ALDEFEN.Mobile.Managers;
using ALDEFEN.Mobile.Contracts.Data;
using ALDEFEN.Mobile.Helpers;
using Nodes = ALDEFEN.SecureDataSpace.Client.Resources.Nodes;
using Files = ALDEFEN.SecureDataSpace.Client.Resources.Files;
using Collaboration = ALDEFEN.SecureDataSpace.Client.Resources.Collaboration;
using Node = ALDEFEN.SecureDataSpace.Client.Models.Node;

using ALDEFEN.Mobile.Clients.SDS.Extensions;
using Plugin.Connectivity;
using Refractored.Xam.Settings;
using Acr.UserDialogs;
using ALDEFEN.SecureDataSpace.Client;
using System.Threading;

using ALDEFEN.Mobile.Messages;

namespace ALDEFEN.Mobile.Clients.SDS
{
		public partial class DefaultRemoteService : IRemoteService
		{
				private IUserRepository _userRepository;
				private IFileStorage _fileStorage;
				private INodesRepository _inodesRepository;

				private ICommand _handleExpiration;
				private bool _expired;

				private CreateFileUploadResponse _fileUploadResponse;

				public CancellationTokenSource downloadThumbnailsCTK;

				int thumbnail_size = 0;

				/// <summary>
				/// Dictionary Key = itemID, Value = AdvancedAlertConfig Object
				/// </summary>
				public Dictionary<int,AdvancedAlertConfig> AlertDictionary = new Dictionary<int, AdvancedAlertConfig> ();

				/// <summary>
				/// A missing or blank host setting is replaced by the default before HostUri is
				/// built. A malformed value makes the Uri constructor throw here.
				/// </summary>
				public DefaultRemoteService ()
				{
						if (string.IsNullOrWhiteSpace(Settings.HostUriSettings))
						{
								Settings.HostUriSettings = Settings.HostUriDefault;
						}

						if (!string.IsNullOrWhiteSpace (Settings.HostUriSettings)) 
						{
								HostUri = new Uri (Settings.HostUriSettings);
						}

						SetupFileTypeIconList ();

						_fileStorage = DependencyService.Get<IFileStorage>();
						_userRepository = DependencyService.Get<IUserRepository> ();
						_inodesRepository = new NodesRepository ();
				}

				public async Task<FileItem> GetFileData(int id)
				{
						var item = await GetRemoteFileData(id);
						if (item == null)
								return null;

						var userID = Settings.CurrentSessionUserIdSettings;
						item.DownloadPath = await _fileStorage.GetDownloadFolderPathAsync(userID);
						if (item.AlreadyDownloaded)
						{
								// This name must match the one Download writes
								// ("{userId}-{FileName}", e.g. "42-a.pdf"). The path is joined by
								// plain concatenation, with no separator inserted.
								string fileName = userID + "-" + item.FileName;
								item.DownloadPath = item.DownloadPath+fileName;//item.AlreadyDownloaded already checks if file exists
						}

						return item;
				}

				/// <summary>
				/// This needs two requests, and each may sign in again through GetTokenAsync. The
				/// shared flag comes from the local repository by the parent's id, not from the
				/// server. It returns null when the file or its parent is not found.
				/// </summary>
				public async Task<FileItem> GetRemoteFileData(int id)
				{
						bool isShared;

						var file =await SDSFileHandler.GetSdsFileAsync(id, HostUri.ToString(), await GetTokenAsync());
						if (file == null)
								return null;
						else
						{
								var itemResult = await SDSFileHandler.GetParentAsync(file.Key, HostUri.ToString(), await GetTokenAsync());
								if(itemResult == null)
										return null;
								isShared = _inodesRepository.IsShared(itemResult.Id);
						}

						return file.ToFileItem (isShared);
				}




				//MARK: Exception Handling
				public void HandleUnknownException (string title, string message, Exception ex)
				{
						// Every generic error uses alert number 9999.
						Xamarin.Insights.Report (ex, Xamarin.Insights.Severity.Warning);
						Alert(9999, message, title, Branding.Texts.ButtonTextOK);
				}
				/// <summary>
				/// Errors raised while offline are neither reported nor shown.
				/// </summary>
				public void HandleUnknownException (Exception ex)
				{
						if (CrossConnectivity.Current.IsConnected)
						{
								HandleUnknownException (Branding.Texts.AlertTextErrorTitle, Branding.Texts.RemoteGeneralErrorTextMessage, ex);
						}
				}

//MARK: File Type Icons
				public static void SetupFileTypeIconList()
				{
						if (FileTypeCollection.Count > 0)
						{
								FileTypeCollection.Clear ();
						}
						//PDF
						FileTypeCollection.Add ("pdf", FileType.PDF);

						//AUDIO
						FileTypeCollection.Add ("wav", FileType.Audio);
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
						get;
						set;
				}


				ICommand HandleExpiration {
						get {
								return _handleExpiration ??
								(_handleExpiration = new Command (async (obj) =>
								{
				}));
				}
				}


				/// <summary>
				/// This turns one server node into a list item and records its writeable flag
				/// locally before the type switch, so that flag is stored even for nodes that end
				/// up as null. It returns null for a null node, a sub node without super node,
				/// unknown types, and any exception, which is reported and swallowed.
				/// </summary>
				private async Task<Item> GetParsedItem(Node node, bool isChildNode = false, bool ignoreBanner = true)
				{
						try
						{
								if (node == null)
								{
										return null;
								}

								// Check if node is writeable. E.g. has the writeable flag as permission or is child of shared foldern
								var permissions = NodePermission.Constant.Writeable;
								if (node.Permissions == permissions 
										|| (node.Type == Node.Types.SubNode && node.SuperNode.Permissions == permissions))
								{
										await _inodesRepository.UpsertAsWriteable(node.Id, true);
								}
								else
								{
										await _inodesRepository.UpsertAsWriteable(node.Id, false);
								}

								switch (node.Type)
								{
										case Node.Types.Folder:
												var folder = new FolderItem
												{
														Id = node.Id,
														Name = node.Name,
														ModificationDate = node.UpdatedAt
												};

												// Check type of folder and it is banner mark the folder as banner folder!
												int length = ignoreBanner ? -1 : 1;
												if (length >= 0)
												{
														if (folder.Name.Length >= length)
														{
																var shortName = folder.Name.Substring(0, length);
																if (shortName == Config.BrandingFolderPrefix)
																{
																		folder.IsBrandingFolder = true;
																}
														}
												}

												var isShared = IsShared(node);
												folder.IsShared = isShared;

												if (!isShared)
												{
														if (isChildNode) //nodes which already are children of another shared folder should not be marked with red dot
														{
																_inodesRepository.IsShared(folder.Id, false);
														}
														else
														{
																_inodesRepository.IsShared(folder.Id, IsShared(node));
														}
												}

												var uploadKey = folder.Permissions == NodePermission.Constant.Manageable ? (long?)Settings.CurrentSessionSettings.ItemId : null;
												await _inodesRepository.UpsertManageable(node.Id, uploadKey);
												return folder;

										case Node.Types.File:
												return new FileItem
												{
														Id = node.Id,
														FileName = node.Name,
														FileSize = node.Size.ParseToInt64(),
														FileClassification = node.Classification,
														ModificationDate = node.UpdatedAt,
														UploadDate = node.UpdatedAt
												};

										// The sub node is replaced by its super node, which takes
										// over the sub node's parent so it stays in this listing.
										// It inherits the sub node's permissions when it has none
										// of its own, and the recursion passes isChildNode true.
										case Node.Types.SubNode:
												if (node.SuperNode == null)
														return null;
												node.SuperNode.Parent = node.Parent;
												//Support for old nodes
												if (node.SuperNode.Permissions == null)
														node.SuperNode.Permissions = node.Permissions;
												if (node.SuperNodeParent != null && node.SuperNodeParent.Name == Config.DefaultBanner)
												{
														node.SuperNode.Banner = true;
												}
												return await GetParsedItem(node.SuperNode, true, ignoreBanner);

										default:
												// An inbox node is parsed through its super node;
												// without one, the recursion returns null at once.
												if (node.Name == Config.InboxName)//Support for old nodes inbox is a normal node
														return await GetParsedItem(node.SuperNode, true, ignoreBanner);
												return null;
								}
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
				/// "PDF" becomes "pdf" and maps to FileType.PDF. ".pdf" or an unlisted extension
				/// gives Unknown, and a null argument throws on ToLower.
				/// </summary>
				public static FileType ConvertFileType(string fileType)
				{
						FileType type = FileType.Unknown;
						if (!FileTypeCollection.TryGetValue (fileType.ToLower(), out type))
								type = FileType.Unknown;
						return type;
				}

				bool IsHostSet()
				{
						if (HostUri == null)
						{
								return false;
						}
						return true;
				}

				bool IsTokenSet()
				{
						if (String.IsNullOrWhiteSpace(Settings.TokenSettings))
						{
								Insights.Track("Check token: not authenticated -> open login page", null);
								return false;
						}
						return true;
				}

				public void Initialize (Uri hostUri)
				{
						HostUri = hostUri;
				}
					
			/// <summary>
			/// The stored token is reused while TokenHelper.IsValid accepts it. Otherwise the
			/// stored user name and password sign in again and the new token is saved. A failed
			/// sign-in rethrows, so every caller's catch receives it.
			/// </summary>
			async Task<string> GetTokenAsync()
			{
				var customerId = Settings.CurrentSessionCustomerIdSettings;
				var user = await _userRepository.GetAsync(customerId);
				var token = user.Token;
				var hostUri = Settings.HostUriSettings;
				string tokenResult;
				if (TokenHelper.IsValid (token)) {
					tokenResult = token;
				} else {
					tokenResult = await GetAuthenticationTokenAsync (user.UserName, user.Password, hostUri);
					await _userRepository.SetToken (user.UserName, tokenResult);
				}
				return tokenResult;
			}

			public async Task<string> GetAuthenticationTokenAsync(string userName, string password, string hostUri, string authType = "sql")
			{
				// Both catch blocks rethrow after alerting, so the caller sees the exception and
				// the user sees an alert. The generic alert is shown only while connected.
				var authenticator = new Authenticator(hostUri);
				// The customer id is send by login time to get the token for the right database
				var customerId = Settings.CurrentSessionCustomerIdSettings;
				try {
						var token = await authenticator.AuthenticateAsync(userName, password, customerId, authType);
						return token;
				} catch (ALDEFEN.SecureDataSpace.Client.AuthenticationException ex) {
						Xamarin.Insights.Report (ex);
						DefaultAlert(2, Branding.Texts.AlertTitleInfo);
						throw;

				} catch (Exception ex) {
						if (CrossConnectivity.Current.IsConnected) {
								new Alert(ex.Message
										, Branding.Texts.AlertTextErrorTitle
										, Branding.Texts.ButtonTextOK
										, null).Show(); }
						throw;
				}
			}

				/// <summary>
				/// Gets the branding timestamp of the customer.
				/// </summary>
				/// <returns>The branding timestamp.</returns>
				/// <param name="customerId">Customer identifier.</param>
				public async Task<long> GetBrandingTimestamp(string customerId)
				{
						var brandingClient = new Branding(HostUri.ToString());
						var timestamp = await brandingClient.GetTimestampAsync(customerId);
						Insights.Track("GetBrandingTimestamp", new Dictionary<string, string>{{"customerId",customerId.ToString()},{"customerTimestamp",timestamp.ToString()}});
						return timestamp;
				}


				/// <summary>
				/// Downloads the branding bundle associated with customerId.
				/// </summary>
				/// <returns>The customer bundle.</returns>
				/// <param name="customerId">Customer identifier.</param>
				/// <remarks>A null value means error</remarks>
				public async Task<byte[]> DownloadBrandingBundle(string customerId)
				{
						try
						{
								var brandingClient = new Branding(HostUri.ToString());
								var resourceBundle = await brandingClient.GetResourceBundleAsync(customerId);
								Insights.Track("DownloadCustomerBundle", new Dictionary<string, string>{{"customerId",customerId.ToString()},{"bundle",resourceBundle.Length.ToString()}});
								return resourceBundle; 
						}
						catch (Exception)
						{
								return null;
						}
				}
					
				/// <summary>
				/// Tries to register a new online customer.
				/// </summary>
				/// <param name="uploadKey">Upload key.</param>
				/// <param name="mail">Mail.</param>
				/// <param name="salutation">Salutation.</param>
				/// <param name="name">Name.</param>
				/// <param name="lastName">Last name.</param>
				/// <param name="password">Password.</param>
				/// <param name="title">Title.</param>
				public async Task RegisterOnlineCustomer(string uploadKey, string mail, string salutation, string name, string lastName, string password, string title = null)
				{
						try
						{
								var onlineRegistration = new OnlineRegistration(HostUri.ToString());
								await onlineRegistration.RegisterAsync(uploadKey, mail, salutation, name, lastName, password, title);
						}
						catch (Exception)
						{
						}
				}
					
				/// <summary>
				/// chunkSize and fileSize must be non-null and progress must be set; otherwise
				/// .Value or Report throws, and the catch returns a FileData with status "error".
				/// Progress starts at 0.1 once the server has created the upload.
				/// </summary>
				public async Task<FileData> UploadToInbox(string fileName, string uploadKey, byte[] bytes, IProgress<float> progress, int? chunkSize, int? fileSize, string notes = "", 
						Classification classification = Classification.Medium, CancellationToken cancellationToken = default(CancellationToken))
				{
						string uploadId = null;
						Uploader uploader = null;
						try
						{
								uploader = new Uploader (HostUri.ToString ());
								var folderName = (string) Config.InboxName;
								var resultCreateFile = await uploader.InitOnlineUploadAsync(uploadKey, folderName, fileName, (Classification) classification, fileSize.Value, notes);
								uploadId = resultCreateFile.UploadId;
								progress.Report (0.1f);
								var uploadResult = await uploader.UploadBytesAsync (resultCreateFile.UploadId, bytes, new System.Threading.CancellationToken (), progress, chunkSize.Value);

								if (uploadResult.Success) {
										return await uploader.FinalizeUploadAsync (resultCreateFile.UploadId, new FileKey (resultCreateFile.FileKey));
								} else {
										await uploader.CancelUploadAsync (resultCreateFile.UploadId);
										return new FileData (){ Status = uploadResult.Error };
								}
						} catch (Exception ex) {

								// The server upload is cancelled only when init returned an upload
								// id.
								if (uploader != null && !string.IsNullOrEmpty (uploadId))
								{
										await uploader.CancelUploadAsync (uploadId);
								}

								return new FileData (){ Status = "error" };
						}
				}
					
				/// <summary>
				/// Each request builds its own HttpClient on HostUri. Since ExceptionIsExpiration
				/// returns false, an AggregateException falls through to the final return without
				/// an alert; other errors alert only when online.
				/// </summary>
				public async Task<UserKeyPairContainer> GetUserKeys()
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler()) { BaseAddress = HostUri};
								var usersResource = new Users(client);
								var response = await usersResource.GetKeyAsync(token);
								return response;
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
								HandleUnknownException(ex);
						}
						return null;
				}

				public async Task<User> GetUser()
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var collaborations = new Collaboration(client);
								var response = await collaborations.GetUserAsync(token);
								return response;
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
								HandleUnknownException(ex);
						}
						return null;
				}

				public async Task<UserAccount> GetUserAccount()
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var collaborations = new Collaboration(client);
								var response = await collaborations.GetUserAccountAsync(token);
								return response;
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
								HandleUnknownException(ex);
						}
						return null;
				}

				public async Task<bool> SetUserAccount(UserAccount userAccount)
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var collaborations = new Collaboration(client);
								var response = await collaborations.SetUserAccountAsync(token, userAccount);
								// Only the exact response text "success" counts as success.
								return response == "success";
						}
						catch (AggregateException ex)
						{
								if (ExceptionIsExpiration (ex))
								{
										return false;
								}
						}
						catch (Exception ex)
						{
								HandleUnknownException(ex);
						}
						return false;
				}

				public async Task<bool> SetPassword(string oldPassword, string newPassword)
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var collaborations = new Collaboration(client);
								var response = await collaborations.SetPasswordAsync(token, oldPassword, newPassword);
								return response == "success";
						}
						catch (AggregateException ex)
						{
								if (ExceptionIsExpiration (ex))
								{
										return false;
								}
						}
						catch (Exception ex)
						{
								HandleUnknownException(ex);
						}
						return false;
				}

				/// <summary>
				/// No token is sent, because the user is not signed in. Any other response text is
				/// tracked and gives false.
				/// </summary>
				public async Task<bool> RequestPasswordReset(string username)
				{
						try
						{
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var collaborations = new Collaboration(client);
								var response = await collaborations.PasswordResetAsync(username);
								if (response == "success")
								{
										return true;
								}
								else
								{
										Insights.Track(response, null);
								}
						}
						catch (AggregateException ex)
						{
								if (ExceptionIsExpiration (ex))
								{
										return false;
								}
						}
						catch (Exception ex)
						{
								HandleUnknownException(ex);
						}
						return false;
				}

				#endregion

				bool ExceptionIsExpiration(System.AggregateException ex)
				{
						return false;
				}
				public async Task LogoutAsync()
				{
						await Task.Delay(0);
				}


				/// <summary>
				/// The response is kept in _fileUploadResponse, and UpdateFileUpload and
				/// CancelFileUpload read its UploadId. So one service instance tracks one upload at
				/// a time: a second init sends later chunks and cancels to the new upload. On
				/// failure the field keeps its previous value and null is returned.
				/// </summary>
				public async Task<CreateFileUploadResponse> InitFileUpload(int parentId, string fileName, Classification classification, long? size, DateTime? expireAt, string notes = null)
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var files = new Files(client);
								var request = new CreateFileUploadRequest(fileName, classification);
								request.Notes = notes;
								request.Size = size;
								request.ExpireAt = expireAt;

								var response = await files.CreateFileAsync(parentId, request, token);

								_fileUploadResponse = response;

								return response;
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
								HandleUnknownException(ex);
						}
						return null;
				}

				/// <summary>
				/// This requires a successful InitFileUpload first. Without it, reading UploadId
				/// throws and ends in the catch, which alerts when online and returns false.
				/// </summary>
				public async Task<bool> UpdateFileUpload(byte[] bytes, Range range)
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var files = new Files(client);

								await files.UpdateContentAsync(_fileUploadResponse.UploadId, bytes, range, token);
								return true;
						}
						catch (AggregateException ex)
						{
								if (ExceptionIsExpiration (ex))
								{
								return false;
								}
						}
						catch (Exception ex)
						{
								HandleUnknownException(ex);
						}
						return false;
				}

				public async Task<bool> CancelFileUpload()
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var files = new Files(client);
								var response = await files.DeleteAsync(_fileUploadResponse.UploadId, token);
								return response;
						}
						catch (AggregateException ex)
						{
								if (ExceptionIsExpiration (ex))
								{
										return false;
								}
						}
						catch (Exception ex)
						{
								HandleUnknownException(ex);
						}
						return false;
				}

				public async Task<FileData> CompleteUpload(string uploadId, string resolution)
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var files = new Files(client);
								var response = await files.FinalizeCreationAsync(uploadId, resolution, token);
								return response;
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
								HandleUnknownException(ex);
						}
						return null;
				}

				public async Task<FileData> CompleteUpload(string uploadId, FileKey fileKey)
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var files = new Files(client);
								var response = await files.FinalizeCreationAsync(uploadId, fileKey, token);
								return response;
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
								HandleUnknownException(ex);
						}
						return null;
				}

				public async Task<FileData> FinalizeFileUpload(FileKey fileKey)
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var files = new Files(client);
								var response = await files.FinalizeCreationAsync(fileKey, token);
								return response;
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
								HandleUnknownException(ex);
						}
						return null;
				}

				/// <summary>
				/// Any earlier source is cancelled and replaced. Items are processed one after
				/// another, and only those with a preview key and no local thumbnail yet are
				/// fetched. After each fetch, the item id is sent as FILE_LIST_ITEM_CHANGE so the
				/// list can redraw that row.
				/// </summary>
				private void DownloadThumbnails(List<Item> files)
				{
						if(downloadThumbnailsCTK!=null)
								downloadThumbnailsCTK.Cancel ();
						
						downloadThumbnailsCTK = new CancellationTokenSource ();
						Task.Run (async () => {
								for (int i = 0; i < files.Count; i++) {
										var item = files [i];
										if (item.PreviewKey != null) {
												if (item.local_thumbnail == null) {
														await GetThumbnail (item as FileItem);
														MessagingCenter.Send<int> (item.Id, CaosHelper.FILE_LIST_ITEM_CHANGE);
												}
										}
								}
						});
				}

				/// <summary>
				/// The screen width is read once and cached; 0 means not read yet. The cast
				/// truncates, so a width of 375.6 gives 375.
				/// </summary>
				int THUMBNAIL_SIZE
				{
						get{ 
								if (thumbnail_size == 0) {
										thumbnail_size = (int)App.ScreenWidth;
								}
								return thumbnail_size;
						}
				}
				/// <summary>
				/// local_thumbnail first becomes the download URL, or the local DownloadPath when
				/// one is set, or NoPreviewPath when no URL was returned. When offline the method
				/// stops there. A scaled copy is only fetched for files not already downloaded and
				/// not marked NoPreviewPath.
				/// </summary>
				private async Task GetThumbnail(FileItem file)
				{
					var downloadUrl=	await GetDownloadUrl(file.Id);
						if (!string.IsNullOrEmpty (downloadUrl)) {
								try {
										 file.local_thumbnail = downloadUrl;

										if (!string.IsNullOrEmpty (file.DownloadPath)) {
												file.local_thumbnail = file.DownloadPath;
										}
								} catch (Exception) {

								}
						} else {
								file.local_thumbnail = Config.NoPreviewPath;
						}

						if (!CrossConnectivity.Current.IsConnected) {
								Console.WriteLine (file.FileName + " no connection");
								return;
						}

						if (!string.IsNullOrEmpty (file.local_thumbnail) && !file.AlreadyDownloaded) {
								try {
										if (file.local_thumbnail == Config.NoPreviewPath) {
												return;
										}
										var client = new HttpClient (new HttpClientHandler ()) {
												BaseAddress = HostUri
										};
										await file.local_thumbnail.SaveDownloadUriToFileAsync (client, CancellationToken.None
												, 0, THUMBNAIL_SIZE, 0, THUMBNAIL_SIZE);
										// After the save, local_thumbnail points to the local copy
										// instead of the remote URL.
										file.local_thumbnail = file.local_thumbnail.ToLocalStorageUri ().ToString ();

								} catch (Exception ex) {
										Console.WriteLine (ex.Message);
										Console.WriteLine (file.FileName);
								}
						}
				}

				public async Task<string> GetDownloadUrl(int fileId)
				{
						try
						{
								var token = await GetTokenAsync();
								var client = new HttpClient(new HttpClientHandler() ){ BaseAddress = HostUri};
								var files = new Files(client);
								
								var response = await files.DownloadUrlAsync(fileId, token);
								return response;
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
								HandleUnknownException(ex);

						}
						return null;
				}

				/// <summary>
				/// Download file from server to local storage. 
				/// </summary>
				/// <returns>Task</returns>
				/// <param name="file">File to download</param>
				public async Task<bool> Download(FileItem file, IProgress<float> progress = null, int? chunkSize = null, CancellationToken cancellationToken = default(CancellationToken))
				{
						if (file.AlreadyDownloaded)
						{
								return true;
						}

						if (progress != null)
								progress.Report(0.1f);
						byte[] downloadResult = null;
						try
						{
								var downloadUrl=	await GetDownloadUrl(file.Id);
								if (string.IsNullOrEmpty (downloadUrl)) {
										return false;
								}
								var client = new HttpClient(new HttpClientHandler()) { BaseAddress = HostUri};
								cancellationToken.ThrowIfCancellationRequested ();

								var progs = new Progress<double>(percent => 
									{
											if (progress != null)
											{
													progress.Report((float)percent);
											}
									});

								downloadResult = await downloadUrl.DownloadData(client, progs, cancellationToken, chunkSize);
								cancellationToken.ThrowIfCancellationRequested ();
						}
						catch (AggregateException ex)
						{

								var webExceptioninner = ex.InnerException as WebException;
								// The exception message is compared as a whole, ignoring case; any
								// other wording counts as an unknown error.
								var tokenExpiredMessage = "The security token is expired";
								if ((ex.InnerException is TaskCanceledException)
										|| (webExceptioninner!= null && tokenExpiredMessage.Equals(webExceptioninner.Message,StringComparison.OrdinalIgnoreCase))) {
										if (ExceptionIsExpiration (ex))
										{
												Insights.Track("DownloadCancelled", new Dictionary<string, string>{{"downloadKey", "download cancelled due to expiration" + file.FileName}});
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
								var webException = ex as WebException;
								var tokenExpiredMessage = "The security token is expired";
								if ((ex is OperationCanceledException)
										|| (webException != null && tokenExpiredMessage.Equals(webException.Message,StringComparison.OrdinalIgnoreCase)))
								{
										if (ExceptionIsExpiration (ex as AggregateException))
										{
												Insights.Track("DownloadCancelled", new Dictionary<string, string>{{"downloadKey", "download cancelled due to expiration" + file.FileName }});
												return false;
										}
								}
								else
								{
										HandleUnknownException(ex);
								}
						}

						// The file is saved as storage path + per-user subfolder +
						// "{userId}-{FileName}", for example user 42 and "a.pdf" gives "42-a.pdf".
						// GetFileData builds the same name to find the file again, so both must
						// change together.
						if (downloadResult != null) {
								// Save the file to the device
								var fileUri = await ViewUtils.GetStoragePathFromSettings (Settings.CurrentSessionUserIdSettings);
								if (!string.IsNullOrWhiteSpace(fileUri))
								{
										FileStorage fileStorage = new FileStorage();
										var userID = Settings.CurrentSessionUserIdSettings;
										var subFolder = await _fileStorage.GetDownloadFolderAsync(userID);
										string filePath = fileUri + subFolder;
										if (!await fileStorage.CreateDirectory(filePath)) {
												Insights.Track ("Create directory fail", new Dictionary<string, string> {{ "filepath", "empty" }});
												return false;
										} else {
												string fileName = userID + "-" + file.FileName;
												file.DownloadPath =	fileStorage.CreateTextFile (filePath, fileName, downloadResult);
												if (string.IsNullOrWhiteSpace (file.DownloadPath)) {
														Insights.Track ("CreateTextFile", new Dictionary<string, string> {{ "filedownloadpath", "empty" }});
														return false;
												} else {
														if (progress != null)
																progress.Report (1f);
														// Copying the bytes into the local node record is
														// best effort. A failure here does not change the
														// true result, because the file is already written.
														try {
																var query = await _inodesRepository.GetAsync(Convert.ToInt64(file.Id));
																if (query != null) {
																		query.Binary = downloadResult;
																		query.FileType = file.FileName.FileExtension ();
																		query.LocalThumbnailUri = file.DownloadPath;
																		await _inodesRepository.UpdateAsync (query); 
																}
														} catch (Exception ex) {
																ex.ToString ();
														}
												}
										}
								}
								else
								{
										Insights.Track("InboxUriManager", new Dictionary<string, string>{{"inboxuri_asis", "is null or empty"}});
										return false;
								}
						} else {
								return false;
						}

						return true;
				}

				/// <summary>
				/// Unlike Download, this always fetches the file and reports no initial 0.1. It
				/// returns the bytes after saving them through the file item, or null on any
				/// failure.
				/// </summary>
				public async Task<byte[]> DownloadFile(FileItem fileItem, IProgress<float> progress, int? chunkSize = null, CancellationToken cancellationToken = default(CancellationToken))
				{
						try
						{
								var downloadUrl = await GetDownloadUrl(fileItem.Id);
								if (string.IsNullOrEmpty(downloadUrl))
								{
										return null;
								}
								var client = new HttpClient(new HttpClientHandler()) { BaseAddress = HostUri};
								cancellationToken.ThrowIfCancellationRequested();

								var progs = new Progress<double>(percent => 
								{
										if (progress != null)
										{
												progress.Report((float)percent);
										}
								});

								var downloadResult = await downloadUrl.DownloadData(client, progs, cancellationToken, chunkSize);
								cancellationToken.ThrowIfCancellationRequested();

								if (downloadResult != null)
								{
										fileItem.Binary = downloadResult;
										await fileItem.SaveBytesToLocalFileAsync(_fileStorage);

										if (progress != null)
												progress.Report(1f);
										return downloadResult;
								}
								else
								{
										return null;
								}
						}
						catch (AggregateException ex)
						{
								if (ex.InnerException is TaskCanceledException)
								{
										if (ExceptionIsExpiration (ex))
										{
												return null;
										}
								}
								else
								{
										HandleUnknownException(ex);
								}
						}
						catch (Exception ex)
						{
								if (ex is TaskCanceledException)
								{
										if (ExceptionIsExpiration (ex as AggregateException))
										{
												return null;
										}
								}
								else
								{
										HandleUnknownException(ex);
								}
						}
						return null;
				}

				public async Task<FileData> UploadFile(int parentId, string fileName, int classification,
						byte[] bytes, IProgress<float> progress, int? chunkSize,long? fileSize, DateTime? expireAt, string notes, CancellationToken cancellationToken = default(CancellationToken), FileKey fileKey = null)
				{

						try
						{
								// A file can have two different name (FileKey=real name on HDD; FileName= file name the user see after upload e.g. both must not be equal)
								// Create File
								var resultCreateFile = await InitFileUpload(parentId, fileName, (Classification) classification, fileSize, expireAt, notes);

								if (cancellationToken.IsCancellationRequested) {
										Insights.Track ("UploadCancelled", new Dictionary<string, string>{{"uploadKey", "upload cancelled" + resultCreateFile.UploadId}});
										cancellationToken.ThrowIfCancellationRequested ();
								}

								int passedBytes = 0;
								int chunkCount = 0;
								uploaded_Bytes = 0;
								if (chunkSize != null)
								{
										// calc length of chunks
										int length = bytes.Length;
										// With a chunk size, the byte array is split into
										// ceil(length / chunkSize) parts. For example, 10,000,000
										// bytes in chunks of 4,194,304 gives 2 full chunks plus a
										// remainder, so 3 chunks. A chunk size of 0 throws
										// DivideByZeroException, which ends in the outer catch
										// with an alert and a null result. With an empty array the
										// count is 0, no chunk is sent, and finalization still
										// runs.
										chunkCount = length / chunkSize.Value;
										// add +1 to process rest
										if (length % chunkSize != 0)
										{
												chunkCount += 1;
										}

										String bytesStr = "";
										for (int i = 0; i < chunkCount; i++)
										{

												// The last chunk holds only what is left. In the
												// example above, chunk 2 starts at 8,388,608 and
												// holds 10,000,000 - 8,388,608 = 1,611,392 bytes.
												passedBytes = Math.Min(chunkSize.Value, length - i * chunkSize.Value);
												if (i * chunkSize.Value < length)
												{
														byte[] myByteArray = bytes.SubArray(i * chunkSize.Value, passedBytes);
														HttpContent updateContent = new ByteArrayContent(myByteArray);
														// The range is inclusive at both ends and ends with
														// the total length. For the last chunk of the
														// example it reads "bytes 8388608-9999999/10000000".
														bytesStr = "bytes " + (i * chunkSize.Value) + "-" + (i * chunkSize.Value + passedBytes - 1) + "/" + length;

														try
														{
																cancellationToken.ThrowIfCancellationRequested ();
																// Task.Run(...  caused many problems - e.g. to many uploaders per time, problems with LocalSettings (id of uploader changed when application comes back from background)
																await UpdateFileUpload(myByteArray, bytesStr);
														}
														catch(Exception ex)
														{
																throw;
  														}

														float step = 0.001f;
														step = (float)chunkSize.Value / (float)length;
														if (progress != null && step < 0.9)
														{
																progress.Report(step);
														}

												}
										}
								}
								else
								{
										uploaded_Bytes = bytes.Length;
								}

								if (cancellationToken.IsCancellationRequested) {
										Insights.Track ("UploadCancelled", new Dictionary<string, string>{{"uploadKey", "upload cancelled" + resultCreateFile.UploadId}});
										cancellationToken.ThrowIfCancellationRequested ();
								}

								var uploadResult = new UploadResult();
								uploadResult.Done = true;
								await CalcTransferedUploadSize(uploaded_Bytes);
								bool _isParentFolder = false;
								try
								{
										if (uploadResult.Done)
										{
												DateTime utcTime = DateTime.UtcNow;
												Insights.Track("UploadedFile", new Dictionary<string, string>{{fileName, passedBytes+"/"+bytes.Length+" time: "+utcTime}});
												await UpdateUploadNotificationProgress(0.9);
												await Null_Uploaded_Bytes_LogEntry();
												Insights.Track("ResolveConflict", new Dictionary<string, string>{{fileName, "currentTime: " + DateTime.UtcNow}});

												if (fileKey != null) {
													var finalizeResult = await CompleteUpload(resultCreateFile.UploadId, fileKey);
														if (finalizeResult != null) {
																var client = new HttpClient (new HttpClientHandler ()) {BaseAddress = HostUri};
																var files = new Files (client);
																// ParentId is set from the server's parent lookup.
																// If that lookup returns null, the returned value is
																// kept as is.
																var parentNode = await files.GetParentAsync (finalizeResult.Key, await GetTokenAsync());

																if (parentNode != null) {
																		finalizeResult.ParentId = parentNode.Id;
																}
														}
														else
														{
																return null;
														}
													await UpdateUploadNotificationProgress(1);
													await RemoveUploadNotification();
													return finalizeResult;
												
												} else {
													var finalizeResult = await CompleteUpload(resultCreateFile.UploadId, "rename");
														if (finalizeResult != null) {
																var client = new HttpClient (new HttpClientHandler ()) {BaseAddress = HostUri};
																var files = new Files (client);
																var parentNode = await files.GetParentAsync (finalizeResult.Key, await GetTokenAsync());

																if (parentNode != null) {
																		finalizeResult.ParentId = parentNode.Id;
																}
														}
														else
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
										Insights.Track("UploadError", new Dictionary<string, string>{{fileName, "message: " + ex.Message + "_____" + "stacktrace: " + ex.StackTrace}});
										_isParentFolder = true;
								}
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
								Insights.Track("UploadError", new Dictionary<string, string>{{fileName, "message: " + ex.Message + "_____" + "stacktrace: " + ex.StackTrace}});

								HandleUnknownException(ex);
						}
						return null;
				}

				/// <summary>
				/// Sub nodes are swapped for their super nodes. Folders and sub nodes flagged
				/// Shared are recorded as shared locally. onlyWriteables is only applied when files
				/// are included. Nodes are parsed concurrently, and GetParsedItem can yield null,
				/// so the excludeFiles result may contain null entries.
				/// </summary>
				public async Task<IEnumerable<Item>> GetAllNodes(int parentId, bool excludeFiles = false,bool onlyWriteables = false)
				{
						List<ALDEFEN.SecureDataSpace.Client.Models.Node> nodes = new List<ALDEFEN.SecureDataSpace.Client.Models.Node> ();

						try
						{
								var token = await GetTokenAsync();

								var client = new HttpClient(new HttpClientHandler()) { BaseAddress = HostUri};
								var nodesService = new Nodes(client);

								const Node.Types filterBy = Node.Types.File;
								const Node.Types filterBy2 = Node.Types.SubNode;
								var folderNodes = await nodesService.GetAllNodes (parentId, token);

								nodes.AddRange (folderNodes);

								if (!excludeFiles)
								{
										var fileNodes = folderNodes.Where(n => n.Type == filterBy);
										nodes.AddRange(fileNodes);
										var fileSubnodes = folderNodes.Where(n => n.Type == filterBy2);

										foreach (var mshare in folderNodes)
										{
												if ((mshare.Type == Node.Types.Folder || mshare.Type == Node.Types.SubNode) && mshare.Shared)
														_inodesRepository.IsShared(Convert.ToInt64(mshare.Id),true);
										}

										foreach (var fileSubnode in fileSubnodes)
										{
												// A sub node is always removed; its super node is
												// added only if present, with the sub node's parent
												// carried over.
												nodes.Remove(fileSubnode);
												if (fileSubnode.SuperNode != null)
												{
														fileSubnode.SuperNode.Parent = fileSubnode.Parent;
														//check here PERMISSIONS and filter
														if(onlyWriteables)
														{
															// The mask tests the writeable bit of the sub node's
															// own permissions, so other permission bits do not
															// matter.
															if ((fileSubnode.Permissions & NodePermission.Constant.Writeable) == NodePermission.Constant.Writeable) {
																nodes.Add(fileSubnode.SuperNode);
															}
														} else {
															nodes.Add(fileSubnode.SuperNode);														
														}

												}
										}
								}

								if (!excludeFiles)
								{
										var asd = await _fileStorage.GetLocalDownloadedOrSharedFilesAsync(new List<Item>(await Task.WhenAll(nodes.Select(async n => await GetParsedItem(n, false, false)))));
									var lol = asd.ToList();
										// Thumbnail loading starts in the background and is not
										// awaited, so the list returns before the thumbnails
										// exist.
										DownloadThumbnails(lol);
										return lol;
								}
								else
								{
										return await Task.WhenAll(nodes.Select(async n => await GetParsedItem(n, false, false)));
								}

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
						return null;
				}

				public async Task<IEnumerable<Item>> GetNode(int id, bool ignoreBanner, int depth)
				{
						try
						{
								var node = await SDSFileHandler.GetSdsNodeAsync(id,HostUri.ToString(), await GetTokenAsync());

								return await Task.WhenAll(node.Attachments.Select(async n => await GetParsedItem(n, false, ignoreBanner)));
						}
						catch (AggregateException ex)
						{
								// Flatten unwraps nested aggregates. The numeric
								// WebExceptionStatus is passed as the alert number.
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
