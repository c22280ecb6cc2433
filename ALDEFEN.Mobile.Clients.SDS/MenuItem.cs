/*
 * Base menu entry with shown text, an icon, a selection flag and a Key derived from Name.
 */
using System;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{

	public class MenuItem : Item
	{
		public MenuItem ()
		{
		}

		public virtual string DisplayText { get; set; }

		public virtual ImageSource ImageSource {
			get { 
				return Branding.Images.LoginCompanyIcon.ToBrandingImageSource ();
			}
		}

		public virtual bool Selected { get; set; }

		public string Key {
			get
			{
				// Spaces are removed and letters are lowered, so a Name of "Data Room" gives the
				// Key "dataroom".
				return Name.Replace(" ", string.Empty).Trim().ToLower();
			}
		}
	}
}
