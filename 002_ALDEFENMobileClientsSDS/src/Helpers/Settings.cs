using Refractored.Xam.Settings;
using Refractored.Xam.Settings.Abstractions;

namespace ALDEFEN.Mobile.Clients.SDS.Helpers
{
	public static class Settings
	{
		private static ISettings AppSettings
		{
			get
			{
				return CrossSettings.Current;
			}
		}

		#region Setting Constants
		private const string SettingsKey = "settings_key";
		private static readonly string SettingsDefault = string.Empty;
		#endregion

		public static string GeneralSettings
		{
			get
			{
				return AppSettings.GetValueOrDefault<string>(SettingsKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue<string>(SettingsKey, value);
			}
		}
	}
}
