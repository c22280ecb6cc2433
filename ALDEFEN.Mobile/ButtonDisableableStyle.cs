/*
 * Defines one shared Xamarin.Forms button Style whose colors are Branding hex strings, converted
 * through ColorFromHexColor once, when the static property is first initialized.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Button styles shared by the pages.
    /// </summary>
    public static class ButtonDisableableStyle
    {
        /// <summary>
        /// The branded button, grey while it is disabled.
        /// </summary>
        public static Style ButtonDisableable { get; } = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Branding.Colors.ButtonColor.ColorFromHexColor() },
                new Setter { Property = Button.TextColorProperty, Value = Branding.Colors.TextColorOnDarkBackground.ColorFromHexColor() },
            },
            Triggers =
            {
                new Trigger(typeof(Button))
                {
                    // While IsEnabled is false the background turns gray. Forms undoes a trigger's
                    // setters when its condition ends, so re-enabling restores ButtonColor. The
                    // text color never changes.
                    Property = VisualElement.IsEnabledProperty,
                    Value = false,
                    Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Branding.Colors.TextColorGray.ColorFromHexColor() } },
                },
            },
        };
    }
}
