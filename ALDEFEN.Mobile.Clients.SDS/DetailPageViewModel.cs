using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ALDEFEN.SecureDataSpace.Client.Models;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Acr.UserDialogs;
using ReactiveUI;
using Plugin.Connectivity;

namespace ALDEFEN.Mobile.Clients.SDS
{
	/// <summary>
	/// Edits the name and description of an item and saves them online; the file extension is kept
	/// aside so the user edits only the base name.
	/// </summary>
	public class DetailPageViewModel : BaseViewModel
	{
		private readonly Item item;
		private readonly INavigation _navigation;
		private bool descriptionFocused;
		private string descriptionText;
		private IRemoteService remoteService;
		private string fileExtension;

		public DetailPageViewModel(Item item, INavigation navigation)
		{
			_navigation = navigation;
			remoteService = DependencyService.Get<IRemoteService>();

			if (item is FileItem)
			{
				fileExtension = ((FileItem)item).FileNameExtension;
			}

			this.item = item;
			// For files Name holds the name without extension, while OldName keeps the full name, so
			// for files Name != OldName even before any edit. Other nodes have no extension: a dot
			// in a folder's name stays.
			Name = item is FileItem ? System.IO.Path.GetFileNameWithoutExtension(item.Name) : item.Name;
			OldName = item.Name;
			Actions = item.Actions;
			DescriptionText = item.Comment;
			OldDescriptionText = item.Comment;
			// The placeholder is put into DescriptionText after OldDescriptionText was set, so an
			// empty comment already counts as a change.
			if (string.IsNullOrWhiteSpace(item.Comment))
			{
				DescriptionText = Branding.Texts.DetailPageTextDescriptionPlaceholder;
			}
		}

		public string Name 
		{
			get {
				return _name;
			}
			set {
				_name = value;
				this.RaisePropertyChanged(nameof(Name));
			}
		}

		public string OldName
		{
			get { return oldName; }
			set { this.RaiseAndSetIfChanged(ref oldName, value); }
		}

		public string OldDescriptionText
		{
			get { return _oldDescriptionText; }
			set { this.RaiseAndSetIfChanged(ref _oldDescriptionText, value); }
		}

		public bool DescriptionFocused
		{
			get { return descriptionFocused; }
			set
			{
				if (value)
				{
					// Clears the placeholder on focus and restores it on blur when nothing but
					// whitespace was typed.
					if (DescriptionText == Branding.Texts.DetailPageTextDescriptionPlaceholder)
					{
						DescriptionText = string.Empty;
					}
				}
				else
				{
					if (string.IsNullOrWhiteSpace(DescriptionText))
					{
						DescriptionText = Branding.Texts.DetailPageTextDescriptionPlaceholder;
					}
				}
				this.RaiseAndSetIfChanged(ref descriptionFocused, value);
			}
		}

		public string DescriptionText
		{
			get
			{
				return descriptionText;
			}
			set
			{
				// The item's own comment changes only when a save succeeds, so an edit that is
				// discarded or not saved, or the placeholder, stays off the item.
				this.RaiseAndSetIfChanged(ref descriptionText, value);
			}
		}

		public ObservableCollection<NodeAction> Actions { get; set; }

		public bool IsFile
		{
			get
			{
				return item.GetType() == typeof(FileItem);
			}
		}


		ICommand _saveDescription;
		private string _name;
		private string oldName;
		private string _oldDescriptionText;
		private ICommand _closeCommand;

		public ICommand SaveDescription
		{
			get
			{
				return _saveDescription ?? (_saveDescription = new Command(async o =>
				{
					if (hasChanges())
					{
						// Offline saves stop here with only a toast; IsBusy is not yet set, so
						// nothing has to be reset.
						if (!CrossConnectivity.Current.IsConnected)
						{
							UserDialogs.Instance.InfoToast("offline", null, 3000);
							return;
						}

						IsBusy = true;

						bool changed = false;

						if (Name != null)
						{
							if (item is FileItem)
							{
								// Re-attaches the stored extension, e.g. "report" and "pdf" give
								// "report.pdf".
								item.Name = string.Format("{0}.{1}", Name, fileExtension);
							}
							else
							{
								item.Name = Name;
							}
						}


						if (item is FileItem)
						{
							// The placeholder must not be sent as the file's description, so it is
							// swapped for an empty string first.
							if (this.DescriptionText == Branding.Texts.DetailPageTextDescriptionPlaceholder)
							{
								this.DescriptionText = string.Empty;
							}

							changed = 
								await remoteService.UpdateFileProperties(
									item.Id, 
									null, 
									item.Name, 
									null, 
									DescriptionText);
						}
						else
						{
							// Folders and other non-file items only get renamed; their description
							// is not sent.
							changed = await remoteService.RenameNode(item);
						}

						if (changed)
						{
							if (item is FileItem)
							{
								item.Comment = DescriptionText;
							}
							await _navigation.PopModalAsync();
						}
						else
						{
							// On failure the item gets its full old name back, and the edited name
							// its old form: for files without the extension, as at the start.
							Name = item is FileItem ? System.IO.Path.GetFileNameWithoutExtension(OldName) : OldName;
							item.Name = OldName;
						}
						IsBusy = false;
					}
				}));
			}
		}

		private bool hasChanges()
		{
			return DescriptionText != OldDescriptionText || OldName != Name;
		}

		public ICommand CloseCommand
		{
			get
			{
				return _closeCommand ?? (_closeCommand = new Command(async () =>
				{
					bool discard = true;

					// Because && binds tighter than ||, a changed description prompts even when
					// OldName is blank. The text is compared with the description it started from;
					// the placeholder stands for none.
					var description = DescriptionText == Branding.Texts.DetailPageTextDescriptionPlaceholder ? string.Empty : DescriptionText;
					if (!string.IsNullOrWhiteSpace(OldName) && Name != OldName || description != (OldDescriptionText ?? string.Empty))
					{
						discard = await UserDialogs.Instance.ConfirmAsync(Branding.Texts.AlertDiscardChangesMessage, Branding.Texts.AlertClosePageTitle, Branding.Texts.ButtonTextYes, Branding.Texts.ButtonTextNo);
					}

					if (discard)
					{
						await _navigation.PopModalAsync();
					}
				}));
			}
		}

		private void RenameAction(PromptResult prompt)
		{
			if (!prompt.Ok)
			{
				return;
			}

			string newName = prompt.Text;

			if (Name == newName)
			{
				return;
			}

			if (IsFile)
			{
				if (changedMime(newName))
				{
					UserDialogs.Instance.Alert(Branding.Texts.DetailPageTextFileMimeTypeChanged, Branding.Texts.DetailPageTextFileMimeTypeChangedTitle, Branding.Texts.ButtonTextOK);
					return;
				}
			}

			Name = newName;
		}

		private bool changedMime(string newName)
		{
			// A dot at index 0 or none at all makes the whole name count as the extension.
			int oldMime = Name.LastIndexOf('.');
			var oldExtension = Name.Substring(oldMime > 0 ? oldMime : 0);
			int newMime = newName.LastIndexOf('.');
			var extension = newName.Substring(newMime > 0 ? newMime : 0);

			return oldExtension != extension;
		}
	}
}
