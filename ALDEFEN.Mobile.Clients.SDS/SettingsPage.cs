/*
 * Settings screen that builds its view model from the page's navigation, binds to it, and removes
 * the upload-sync section when a branding flag parses to false. Each time the page appears it
 * refills the sync period picker and selects the stored period; appear and disappear events are
 * passed on to the view model.
 */
using System;
using Xamarin.Forms;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class SettingsPage : ContentPage
    {
        SettingsViewModel _viewModel;

        public SettingsPage(bool openUploadSettings = false)
        {
            InitializeComponent();

            _viewModel = new SettingsViewModel(Navigation);
            // A false argument leaves SyncIsOn at the view model's own value.
            if (openUploadSettings)
            {
                _viewModel.SyncIsOn = openUploadSettings;
            }
            BindingContext = _viewModel;

            // Boolean.Parse throws unless the text is "True" or "False", ignoring case and
            // surrounding whitespace.
            if(!Boolean.Parse(Branding.Texts.FeatureUploadSync))
            {
                var index = SettingsTable.Root.IndexOf(UploadSyncSection);
                if (index > -1)
                {
                    SettingsTable.Root.RemoveAt(index);
                }                
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing first stops repeated appearances from duplicating items.
            SyncPeriodPicker.Items.Clear();
            foreach (var item in _viewModel.SyncPeriodItems)
                SyncPeriodPicker.Items.Add(item);
            // The stored SyncPeriod is used as a position in SyncPeriodItems, so it must be set
            // after the items are refilled.
            SyncPeriodPicker.SelectedIndex = ALDEFEN.Mobile.Helpers.Settings.SyncPeriod;
            _viewModel.OnViewAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _viewModel.OnViewDisappearing();
        }
    }
}
