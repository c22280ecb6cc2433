/*
 * Holds view state for a routable node screen: the lists of items marked for copying and for
 * moving, the route segment, and whether the upload button shows. Setters raise change
 * notifications for binding through ReactiveUI. NodeTransactionInProgress has no field of its own;
 * it reads and writes Settings, and setting it to true hides the upload button.
 */
using System.Collections.Generic;
using ReactiveUI;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile
{
	public class NodeViewModel : BaseViewModel, IRoutableViewModel
	{
		string _urlPathSegment;

		List<Item> copyItems = new List<Item>();

		List<Item> moveItems = new List<Item>();

		bool showUploadButton;

		public NodeViewModel()
		{
		}

		public List<Item> MoveItems
		{

			get
			{
				return this.moveItems;
			}

			set
			{
				this.RaiseAndSetIfChanged(ref this.moveItems, value);
			}
		}

		public List<Item> CopyItems
		{

			get
			{
				return this.copyItems;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref this.copyItems, value);
			}

		}

		public bool NodeTransactionInProgress
		{

			get
			{
				return Settings.NodeTransactionInProgressSettings;
			}
			set
			{	
				// With no backing field, RaiseAndSetIfChanged cannot be used, so the change
				// notification is raised by hand after Settings and the upload button are updated.
				Settings.NodeTransactionInProgressSettings = value;
				this.ShowUploadButton = !value;
				this.RaisePropertyChanged();
			}
		}

		public bool ShowUploadButton
		{
			get
			{
				return this.showUploadButton;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref this.showUploadButton, value);
			}
		}

		public string UrlPathSegment
		{
			get { return this._urlPathSegment ; }
			set { this.RaiseAndSetIfChanged(ref this._urlPathSegment , value); }
		}

		public IScreen HostScreen { get; private set; }
	}
}
