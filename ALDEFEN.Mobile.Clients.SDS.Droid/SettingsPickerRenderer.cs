/*
 * Registers an Android renderer for SettingsPicker that, on first attach, turns off keyboard
 * suggestions on the native text field behind the picker.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using ALDEFEN.Mobile.Clients.SDS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SettingsPicker), typeof(ALDEFEN.Mobile.Clients.SDS.Droid.SettingsPickerRenderer))]

namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
	public class SettingsPickerRenderer : PickerRenderer
	{
		public SettingsPickerRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);

			if (e.OldElement == null)
			{
                var nativeEditText = this.Control;

                // Assignment replaces any input type the base renderer set rather than adding one
                // flag.
                nativeEditText.InputType = InputTypes.TextFlagNoSuggestions;
			}
		}
	}
}
