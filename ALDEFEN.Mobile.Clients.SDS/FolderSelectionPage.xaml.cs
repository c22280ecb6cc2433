/*
 * Hosts one level of a folder picker. The constructor builds a FolderSelectionPageViewModel for
 * the given item with sync mode on and hands it the success and cancel callbacks. Appearing starts
 * the view model's load, and a tapped row goes to its OpenItem command, which pushes the next
 * level.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reactive.Linq;
using System.Reactive;
using Splat;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public partial class FolderSelectionPage : ContentPage
    {
        private Item _selectedItem;
        private FolderSelectionPageViewModel _viewModel;

        public FolderSelectionPage(Item selectedItem = null, Action success = null, Action cancel = null)
        {
            InitializeComponent();

            _selectedItem = selectedItem;
            _viewModel = new FolderSelectionPageViewModel(Navigation, _selectedItem, true);
            _viewModel.Success = success;
            _viewModel.Cancel = cancel;

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnViewAppearing();
        }

        public void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null) return;

            _viewModel.OpenItem.Execute(e.Item);
            // Clears the highlight so the tapped row does not stay selected when this level shows
            // again.
            NodesList.SelectedItem = null;
        }
    }
}
