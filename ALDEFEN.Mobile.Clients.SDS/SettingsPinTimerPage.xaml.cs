/*
 * Lists the PIN validity durations from App.PinViewModel as selectable cells. Each cell carries
 * its option's index; Settings.PinExpirationTimerSettings marks the checked option and chooses the
 * TimeSpan applied when the page disappears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALDEFEN.Mobile.Helpers;
using System.Collections.Generic;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class SettingsPinTimerPage : ContentPage
    {
        public SettingsPinTimerPage()
        {
            InitializeComponent();

            var tableView = this.Content.FindByName<TableView>("TimerTable");
            var timerViewCells = new TableSection();

            IList<TimeSpan> pinValidityOptions = App.PinViewModel.GetPinValidityOptions();
            for (int i = 0; i < pinValidityOptions.Count; i++)
            {
                var pinValidity = App.PinViewModel.GetFormattedPinValidity(pinValidityOptions[i]);
                // Only the option at the saved index starts checked; a saved index outside the
                // list checks none.
                var isChecked = Settings.PinExpirationTimerSettings == i;

                timerViewCells.Add(
                    new SelectionLabelCell(pinValidity, isChecked, i, Navigation));
                
            }
            tableView.Root.Add(timerViewCells);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The saved index must lie within the option list, or this lookup throws.
            App.PinViewModel.TimerValue = App.PinViewModel.GetPinValidityOptions()[Settings.PinExpirationTimerSettings];

            // Only on Android, a "Load_Data" message is sent with this page as the sender.
            if (Device.OS == TargetPlatform.Android)
            {
                MessagingCenter.Send<Page>(this, "Load_Data");
            }
        }

    }
}
