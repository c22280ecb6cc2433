/*
 * Builds a list row that shows a text label and, when selected, a confirmation check image.
 * Tapping the row stores the row's index as the PIN expiration timer setting and then pops the
 * current page from the given navigation stack.
 */
using System;
using Xamarin.Forms;
using ALDEFEN.Mobile.Helpers;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Selection label cell.
    /// </summary>
    public class SelectionLabelCell : ViewCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ALDEFEN.Mobile.SelectionLabelCell"/> class.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="selected">If set to <c>true</c> selected.</param>
        /// <param name="index">Index.</param>
        public SelectionLabelCell(string text, bool selected, int index, INavigation navigation)
        {
            // The index is saved before PopAsync is awaited, so the value is already stored by the
            // time the page is removed.
            var tapGesture = new TapGestureRecognizer(async (v, o) =>
                {
                Settings.PinExpirationTimerSettings = index;
                // ReSharper disable once RedundantAwaitBeforePropagation
                await navigation.PopAsync();
            });

            // The check image is always added to the row but stays hidden unless selected is true;
            // its source goes through the customer branding lookup.
            var checkImage = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = selected,
                Source = Branding.Images.SettingsImageConfirm.ToBrandingImageSource()
            };

            // StyleId gives each row a distinct identifier; for example, index 2 yields "item2".
            var stackLayout = new StackLayout
            {
                StyleId = "item" + index, 
                HorizontalOptions = LayoutOptions.Fill, 
                Orientation = StackOrientation.Horizontal, 
                Padding = new Thickness(10, 0), 
                Children = {
                    new Label{ Text = text, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center}, 
                    checkImage
                }
            };
            tapGesture.CommandParameter = index;
            // The gesture is attached to the whole stack layout, so a tap anywhere on the row, not
            // only on the label, triggers the selection.
            stackLayout.GestureRecognizers.Add(tapGesture);
            View = stackLayout;
        }
    }
}
