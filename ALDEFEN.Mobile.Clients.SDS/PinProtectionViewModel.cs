/*
 * Backs the PIN settings screen and also tracks the app-wide PIN session, reached elsewhere as
 * App.PinViewModel. The bound entries are Pin (the current PIN) and FirstPin and SecondPin (the
 * new one), plus the protection switch and a stepper index. SavePin checks them, writes the result
 * to Settings, then clears the view and reloads it from storage. The stepper index selects an
 * entry of GetPinValidityOptions, and Settings.PinExpirationTimerSettings stores that same index.
 * StartAppValidityTimer polls every ten seconds and raises AppPinValidityTimeoutCallback once the
 * stored last-activity ticks plus the chosen validity lie in the past, unless SuspendAppPinTimer
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ReactiveUI;
using Xamarin.Forms;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile.Clients.SDS
{
	public class PinProtectionViewModel : BaseViewModel
	{
		/// <summary>
		/// Inclusive bounds checked in SavePin and in ValidPin: a 4-character PIN passes, while a
		/// 3- or 9-character one is rejected.
		/// </summary>
		public const int MINIMUM_PIN_LENGTH = 4;
		public const int MAXIMUM_PIN_LENGTH = 8;

		/// <summary>
		/// Fills the properties from storage straight away, so IsAppPinTimedOut and
		/// ShouldRequestPinFromUser see the stored switch and validity before any view appears.
		/// </summary>
		public PinProtectionViewModel()
		{
			loadStoredData();
		}

		public override void OnViewAppearing()
		{
			base.OnViewAppearing();

			// Suspend the app pin timer because that this view means that the user has control
			App.PinViewModel.SuspendAppPinTimer = true;

			// Make sure to apply the right checkbox
			ApplyCheckboxImage();

			// Empties all three PIN entries first; reloadData then refreshes DisplayChangePin and,
			// when protection is stored as on, the switch and the stepper.
			resetView();
			reloadData();
		}

		public override void OnViewDisappearing()
		{
			base.OnViewDisappearing();

			// Continue the app pin timer because that this view means that the user has control
			App.PinViewModel.SuspendAppPinTimer = false;
		}
    
		/// <summary>
		/// Starts unticked; ApplyCheckboxImage swaps the image to match EnablePinProtection.
		/// </summary>
		private ImageSource pinActivationCheckBoxImageSource = Branding.Images.CustomCheckBoxImageUnticked.ToBrandingImageSource();

		public ImageSource PinActivationCheckBoxImageSource
		{
			get
			{
				return pinActivationCheckBoxImageSource;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref pinActivationCheckBoxImageSource, value);
			}
		}

		bool enablePinProtection;
		public bool EnablePinProtection
		{
			get
			{
				return enablePinProtection;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref enablePinProtection, value);
			}
		}

		string stepperText;
		public string StepperText
		{
			get
			{
				return stepperText;
			}
			set
			{
				this.RaiseAndSetIfChanged (ref stepperText, value);
			}
		}

		bool alwaysRequirePin;
		public bool AlwaysRequirePin
		{
			get
			{
				return alwaysRequirePin;
			}
			set
			{
				this.RaiseAndSetIfChanged (ref alwaysRequirePin, value);
			}
		}

		TimeSpan timerValue;
		public TimeSpan TimerValue
		{
			get
			{
				return timerValue;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref timerValue, value);
			}
		}

		double timerStepperValue;
		public double TimerStepperValue
		{
			get
			{
				return timerStepperValue;
			}
			set
			{
				// Values at or above the five options are dropped without any change. A fractional
				// value is truncated for the lookup while the double itself is stored: 2.7 selects
				// index 2, the 5-minute option.
				if (value < GetPinValidityOptions().Count())
				{
					this.RaiseAndSetIfChanged(ref timerStepperValue, value);
					TimerValue = GetPinValidityOptions()[(int)value];
					StepperText = GetFormattedPinValidity(TimerValue);
				}
			}
		}

		string pin;
		public string Pin
		{
			get
			{
				return pin;

			}
			set
			{
				this.RaiseAndSetIfChanged (ref pin, value);
			}

		}

		string firstPin;
		public string FirstPin
		{
			get
			{
				return firstPin;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref firstPin, value);
			}
		}

		string secondPin;
		public string SecondPin
		{
			get
			{
				return secondPin;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref secondPin, value);
			}
		}

		ICommand _enablePinProtectionChangedCommand;
		public ICommand EnablePinProtectionChangedCommand
		{
			get
			{
				return _enablePinProtectionChangedCommand ?? (_enablePinProtectionChangedCommand = new Command(
					o =>
					{
						// When a PIN is stored and protection is on, the current PIN must be typed
						// before the switch flips; otherwise the switch is held on and the field
						// cleared.
						if(DisplayChangePin && EnablePinProtection)
						{
							if (string.IsNullOrWhiteSpace(Pin))
							{
								UserDialogs.Instance.Alert(
									Branding.Texts.AlertTextEnterOldPinForDisableProtectionText,
									Branding.Texts.AlertTextEnterOldPinForDisableProtectionTitle,
									Branding.Texts.ButtonTextOK
								);
								EnablePinProtection = true;
								Pin = "";
								return;
							}
						}

						// The flip happens only when the typed PIN equals the stored one, and all
						// entries are cleared afterwards.
						if(Pin == Settings.AppPinSettings)
						{
							EnablePinProtection = !EnablePinProtection;
							resetView();
						}
						else
						{
							UserDialogs.Instance.Alert(
								Branding.Texts.AlertTextOldPinNotValidText,
								Branding.Texts.AlertTextOldPinNotValidTitle,
								Branding.Texts.ButtonTextOK
							);
							return;
						}


						// Refreshes the stepper label from the current index (index 3 shows the
						// 10-minute text) and syncs the checkbox image with the switch.
						StepperText = GetFormattedPinValidity(GetPinValidityOptions()[(int)TimerStepperValue]);
						ApplyCheckboxImage();
					}
				));
			}
		}

		ICommand pinProtectionEnableCommand;
		public ICommand PinProtectionEnableCommand
		{
			get
			{
				return pinProtectionEnableCommand ?? (pinProtectionEnableCommand = new Command(
					o =>
					{
						// Only broadcasts the command name with BaseViewModel as sender type; no
						// state changes here.
						MessagingCenter.Send<BaseViewModel>(this, "pinProtectionEnableCommand");
					}
				));
			}
		}

		ICommand pinProtectionDisableCommand;
		public ICommand PinProtectionDisableCommand
		{
			get
			{
				return pinProtectionDisableCommand ?? (pinProtectionDisableCommand = new Command(
					o =>
					{
						MessagingCenter.Send<BaseViewModel>(this, "pinProtectionDisableCommand");
					}
				));
			}
		}

		void ApplyCheckboxImage()
		{
			if (EnablePinProtection)
			{
				// Change the checkbox to square-ticked
				PinActivationCheckBoxImageSource = Branding.Images.CustomCheckBoxImageTicked.ToBrandingImageSource();
			}
			else
			{
				// Change the checkbox to square-unticked
				PinActivationCheckBoxImageSource = Branding.Images.CustomCheckBoxImageUnticked.ToBrandingImageSource();
			}
		}

		ICommand _savePin;
		public ICommand SavePin
		{
			get
			{
				return _savePin ?? (_savePin = new Command(
					o =>
					{
						// Sent before any check, so it goes out even when a check below rejects
						// the input and returns.
						MessagingCenter.Send<BaseViewModel>(this, "Update_Timer");
						bool shouldUpdateView = false;

						// A switched-off protection wins over everything: PIN, flags and timer are
						// wiped without asking for the current PIN.
						if (!EnablePinProtection)
						{
							removePinProtection();
							UserDialogs.Instance.Alert(
								Branding.Texts.AlertTextDisabledMessage,
								Branding.Texts.AlertTextDisabledTitle,
								Branding.Texts.ButtonTextOK
							);
							return;
						}

						// DisplayChangePin means a PIN is already stored. With both new fields
						// blank none of the PIN checks here apply, and only the activation and
						// timer changes further down are saved.
						if (DisplayChangePin)
						{
							if (string.IsNullOrWhiteSpace(Pin))
							{
								if(!(string.IsNullOrWhiteSpace(FirstPin) && string.IsNullOrWhiteSpace(SecondPin)))
								{
									UserDialogs.Instance.Alert(
										Branding.Texts.AlertTextEnterOldPinForDisableProtectionText,
										Branding.Texts.AlertTextEnterOldPinForDisableProtectionTitle,
										Branding.Texts.ButtonTextOK
									);
									return;
								}
							}

							// Any non-blank new entry requires the typed current PIN to match the
							// stored one.
							if (!(string.IsNullOrWhiteSpace(FirstPin) && string.IsNullOrWhiteSpace(SecondPin)))
							{
								if (Pin != Settings.AppPinSettings)
								{
									UserDialogs.Instance.Alert(
										Branding.Texts.AlertTextOldPinNotValidText,
										Branding.Texts.AlertTextOldPinNotValidTitle,
										Branding.Texts.ButtonTextOK
									);
									return;
								}
							}

							// PinChanged is false when FirstPin equals the stored PIN, so typing
							// the same PIN again stores nothing for the PIN itself.
							if (PinChanged)
							{
								if (NewPinsAreEqualAndNotEmpty)
								{
									if (Settings.AppPinSettings == Pin)
									{
										// Only FirstPin is measured, since SecondPin equals it by
										// now: "123" fails because 3 < 4, while "12345678" passes
										// with 8.
										if(FirstPin.Length >= MINIMUM_PIN_LENGTH && FirstPin.Length <= MAXIMUM_PIN_LENGTH)
										{
											Settings.AppPinSettings = FirstPin;
											shouldUpdateView = true;
										} else {
											UserDialogs.Instance.Alert(
												Branding.Texts.PinToShortText,
												Branding.Texts.PinInvalidTitle,
												Branding.Texts.ButtonTextOK
											);
											return;
										}

									}
									else
									{
										UserDialogs.Instance.Alert(
											Branding.Texts.AlertTextOldPinNotValidText,
											Branding.Texts.AlertTextOldPinNotValidTitle,
											Branding.Texts.ButtonTextOK
										);
										return;
									}
								}
								else
								{
									UserDialogs.Instance.Alert(
										Branding.Texts.AlertTextNewPinMissmatchText,
										Branding.Texts.AlertTextNewPinMissmatchTitle,
										Branding.Texts.ButtonTextOK
									);
									return;
								}
							}

						}
						else // No password yet, so let the user create one if both new passwords match
						{
							// No stored PIN, so there is no current PIN to check; the two new
							// entries only have to match and fit the length bounds.
							if (NewPinsAreEqualAndNotEmpty)
							{
								//check pin length
								if(FirstPin.Length >= MINIMUM_PIN_LENGTH && FirstPin.Length <= MAXIMUM_PIN_LENGTH)
								{
									Settings.AppPinSettings = FirstPin;
									shouldUpdateView = true;
								} else {
									UserDialogs.Instance.Alert(
										Branding.Texts.PinToShortText,
										Branding.Texts.PinInvalidTitle,
										Branding.Texts.ButtonTextOK
									);
									return;
								}

							}
							else
							{
								UserDialogs.Instance.Alert(
									Branding.Texts.AlertTextNewPinMissmatchText,
									Branding.Texts.AlertTextNewPinMissmatchTitle,
									Branding.Texts.ButtonTextOK
								);
								return;
							}
						}
						//update pin and timer to new settings

						// Protection is stored as switched on only once a valid PIN passed the checks
						// above; switching it off is stored by removePinProtection.
						if (PinActivationChanged)
						{
							Settings.EnablePinProtectionSettings = EnablePinProtection;
						}

						if (PinTimerChanged)
						{
							// The index is turned back into its TimeSpan and then into its
							// position in a fresh list. TimeSpan compares by value, so IndexOf
							// finds it: index 4 gives 30 minutes and stores 4.
							TimerValue = GetPinValidityOptions()[(int)TimerStepperValue];
							Settings.PinExpirationTimerSettings = GetPinValidityOptions().IndexOf(TimerValue);
							shouldUpdateView = true;
						}

						if (shouldUpdateView)
						{

							// Runs only after a PIN or timer change: listeners restart their
							// timer, the app's timeout handler runs, and the view is cleared and
							// reloaded from the settings just written.
							MessagingCenter.Send<BaseViewModel>(this, "Restart_Timer");

							App.HandleAppPinValidityTimeoutCallback();
							resetView();
							reloadData();
						}
					}
				));
			}
		}

		bool displayChangePin;
		public bool DisplayChangePin
		{
			get
			{
				return displayChangePin;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref displayChangePin, value);
			}
		}


		#region Custom Properties
		private bool PinTimerChanged
		{
			get
			{
				// Compares the stored index with the truncated stepper value; stored 1 against a
				// stepper of 2.0 counts as changed.
				return !(Settings.PinExpirationTimerSettings == (int)TimerStepperValue);
			}
		}

		/// <summary>
		/// Gets a value indicating whether a new pin was entered that differs from the stored one.
		/// </summary>
		/// <value><c>true</c> if a new pin was entered and differs from the stored one; otherwise, <c>false</c>.</value>
		private bool PinChanged
		{
			get
			{
				// A blank FirstPin with a non-blank SecondPin still counts as a change; SavePin
				// then rejects it as a mismatch.
				return (!(string.IsNullOrWhiteSpace(FirstPin) && string.IsNullOrWhiteSpace(SecondPin)) && Settings.AppPinSettings != FirstPin);
			}
		}

		#endregion

		#region Helper Methods
		void removePinProtection()
		{
			// Resets every PIN setting, with timer index 0 (the 1-minute option), then tells
			// listeners to pause and clears the entries.
			Settings.AppPinSettings = string.Empty;
			Settings.EnablePinProtectionSettings = false;
			Settings.AlwaysRequirePinSettings = false;
			Settings.PinExpirationTimerSettings = 0;

			MessagingCenter.Send<BaseViewModel>(this, "Pause_Timer");
			resetView();
		}

		void resetView()
		{
			Pin = string.Empty;
			FirstPin = string.Empty;
			SecondPin = string.Empty;
		}

		void reloadData()
		{
			// A non-blank stored PIN puts the screen into change-PIN mode. When protection is
			// stored as off, the switch and stepper keep their current values.
			DisplayChangePin = !string.IsNullOrWhiteSpace(Settings.AppPinSettings);
			if (Settings.EnablePinProtectionSettings)
			{
				// The stored index must lie within 0–4, or the list lookup throws.
				TimerValue = GetPinValidityOptions()[Settings.PinExpirationTimerSettings];
				EnablePinProtection = true;
				TimerStepperValue = Settings.PinExpirationTimerSettings;
				StepperText = GetFormattedPinValidity(TimerValue);
			}
		}
		#endregion

		#region "Logic Check Properties"

		internal bool PinActivationChanged
		{
			get
			{
				// True when the switch differs from the stored flag, in either direction.
				return !(Settings.EnablePinProtectionSettings == EnablePinProtection);
			}
		}

		internal bool NewPinsAreEqualAndNotEmpty
		{
			get
			{
				return (!string.IsNullOrWhiteSpace(FirstPin) && !string.IsNullOrWhiteSpace(SecondPin) && FirstPin == SecondPin);
			}
		}
		internal bool IfPinWasSetItIsEntered
		{
			get
			{
				return true;
			}
		}
		#endregion


		#region Last App Activity
		bool suspendAppPinTimer;

		/// <summary>
		/// Indicates if the app pin time should be supended. This would suspend the app from ending the 
		/// session due to a timeout.
		/// </summary>
		/// <value><c>true</c> if suspend app pin timer; otherwise, <c>false</c>.</value>
		public bool SuspendAppPinTimer
		{
			get
			{
				return suspendAppPinTimer;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref suspendAppPinTimer, value);
			}
		}

		public bool IsAppPinTimedOut
		{
			get
			{
				// Needs protection stored as on and a positive validity. Example: with stored
				// ticks T and a 2-minute validity (1,200,000,000 ticks), it becomes true once
				// UtcNow passes T + 1,200,000,000. It reads the stored ticks, not
				// LastAppActivityUtc.
				return Settings.EnablePinProtectionSettings && (TimerValue.TotalSeconds > 0 && long.Parse(Settings.LastAppActivityTicks) + TimerValue.Ticks < DateTime.UtcNow.Ticks);
			}
		}

		DateTime lastAppActivityUtc;

		/// <summary>
		/// Gets the last registered app activty (in UTC)
		/// </summary>
		/// <value>The last app activity.</value>
		public DateTime LastAppActivityUtc
		{
			get
			{
				return lastAppActivityUtc;
			}
			private set
			{
				this.RaiseAndSetIfChanged(ref lastAppActivityUtc, value);
			}
		}
		#endregion

		#region PIN Handling
		public bool ValidPin()
		{
			// Accepts 4 to 8 characters that are not blank and contain no '.' or ','; digits are
			// not required.
			return !string.IsNullOrWhiteSpace(Pin)
			&& !Pin.Contains(".")
			&& !Pin.Contains(",")
			&& MAXIMUM_PIN_LENGTH >= Pin.Length
			&& Pin.Length >= MINIMUM_PIN_LENGTH;
		}

		public bool IsPinCorrect(string pin)
		{
			return pin == Settings.AppPinSettings;
		}

		public event Action AppPinValidityTimeoutCallback;

		public IList<TimeSpan> GetPinValidityOptions()
		{
			// Builds a new list on each call; positions in this order are what the stored index
			// means, so reordering changes saved choices.
			return new List<TimeSpan>()
			{
				new TimeSpan(0, 1, 0), // 1 min
				new TimeSpan(0, 2, 0), // 2 min
				new TimeSpan(0, 5, 0), // 5 min
				new TimeSpan(0, 10, 0), // 10 min
				new TimeSpan(0, 30, 0) // 30 min
			};
		}


		/// <summary>
		/// Determines whether the user has to give a PIN for the current view session
		/// and puts the logic to return "true"
		/// </summary>
		/// <returns><c>true</c>, if should request pin from user was shoulded, <c>false</c> otherwise.</returns>
		public bool ShouldRequestPinFromUser(bool checkReturnToApp)
		{
			// Protection off always yields false. Otherwise a null Pin, a timed-out session, or
			// AlwaysRequirePin together with checkReturnToApp each yields true.
			return EnablePinProtection && (Pin == null || IsAppPinTimedOut || (AlwaysRequirePin && checkReturnToApp));
		}

		private void loadStoredData()
		{
			EnablePinProtection = Settings.EnablePinProtectionSettings;
			// The "Lock after" choice is kept whether protection is on or off.
			TimerValue = GetPinValidityOptions()[Settings.PinExpirationTimerSettings];

			if (EnablePinProtection)
			{
				AlwaysRequirePin = Settings.AlwaysRequirePinSettings;
				StepperText = GetFormattedPinValidity(TimerValue);
				// Convert.ToInt64 throws if the stored ticks text is not a number.
				LastAppActivityUtc = new DateTime(Convert.ToInt64(Settings.LastAppActivityTicks));
			}
		}
		#endregion

		bool timerIsRunning;
		public async void StartAppValidityTimer()
		{
			loadStoredData();

			// Nothing in this class clears timerIsRunning, so each instance runs one timer however
			// often this is called, while loadStoredData still re-reads settings on every call.
			if (timerIsRunning)
			{
				// don't start a second timer
				return;
			}

			// start the app pin timer
			timerIsRunning = true;
			TimeSpan interval = new TimeSpan(0, 0, 10);
			// Seconds is the seconds component of the TimeSpan, here 10, so the timer receives
			// 10000 milliseconds.
			new AsyncTimer(OnTimer, 0, interval.Seconds * 1000);
		}

		private async Task OnTimer()
		{
			// if the app pin timer is not suspended, check the app pin is timed out and handle the timeout
			if (!SuspendAppPinTimer && IsAppPinTimedOut)
			{
				ExecuteAppPinTimeoutCallback();
			}
		}

		public void UpdateLastActivity(bool saveToStorage)
		{
			// The in-memory time always updates. Only saveToStorage writes the ticks that
			// IsAppPinTimedOut reads, so only such calls push the timeout back.
			LastAppActivityUtc = DateTime.UtcNow;

			if (saveToStorage)
			{
				Settings.LastAppActivityTicks = DateTime.UtcNow.Ticks.ToString();
			}
		}

		public void ExecuteAppPinTimeoutCallback()
		{
			// Copying the delegate first lets the check and the call use the same subscriber list,
			// even if another thread unsubscribes in between.
			Action handler = AppPinValidityTimeoutCallback;
			if (handler != null)
			{
				handler();
			}
		}

		public string GetFormattedPinValidity(TimeSpan timeSpan)
		{
			string result = string.Empty;
			// Picks a band by size: zero or less gives the none text; up to 60 s the seconds text
			// (1 minute shows 60); up to 60 min the minutes text (10 minutes shows 10); then hours
			// up to 24; else days.
			if(timeSpan.TotalSeconds <= 0){
				result = Branding.Texts.PinProtectionViewModelTimespanNone;
			}else if(timeSpan.TotalSeconds <= 60){
				result = string.Format(Branding.Texts.SettingsPagePinTimerSecondsLabelText, timeSpan.TotalSeconds);
			}else if(timeSpan.TotalMinutes <= 60){
				result = string.Format(Branding.Texts.SettingsPagePinTimerMinutesLabelText, timeSpan.TotalMinutes);
			}else if(timeSpan.TotalHours <= 24){
				result = string.Format(Branding.Texts.SettingsPagePinTimerHoursLabelText, timeSpan.TotalHours);
			}else{
				result = string.Format(Branding.Texts.SettingsPagePinTimerDaysLabelText, timeSpan.TotalDays);
			}

			return result;
		}
	}
}
