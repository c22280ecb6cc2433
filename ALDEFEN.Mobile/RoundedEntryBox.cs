/*
 * Extends the Xamarin.Forms Entry with a bindable image source and three plain flags that are set
 * at construction.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    public class RoundedEntryBox : Entry
    {
        /// <summary>
        /// Source is a one-way bindable property that defaults to null, so a binding can set it.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
        BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(RoundedEntryBox), default(ImageSource), BindingMode.OneWay, propertyChanged: (bindable, oldvalue, newvalue) =>
        {
            (bindable as RoundedEntryBox).ToString();
        });

        public RoundedEntryBox(bool enableContextMenu = true, bool isReadonly = false, bool isWarning = false)
        {
            EnableContextMenu = enableContextMenu;
            IsReadonly = isReadonly;
            IsWarning = isWarning;
        }

        public ImageSource Source
        {
            get
            {
                return (ImageSource)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        /// <summary>
        /// These are auto-properties, not bindable ones, so changing them after construction raises
        /// no change notification.
        /// </summary>
        public bool EnableContextMenu { get; set; }

        public bool IsWarning { get; set; }

        public bool IsReadonly { get; set; }
    }
}
