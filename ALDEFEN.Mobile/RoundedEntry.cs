/*
 * Wraps a RoundedEntryBox in a stack layout that draws it over an optional background image,
 * beside a leading icon. Every constructor ends in the full one, which sets up the box once and
 * then calls draw. Setting Placeholder or Source calls draw again, which rebuilds the layout
 * around the same box.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    public class RoundedEntry : StackLayout
    {
        public RoundedEntry() : this(string.Empty, null)
        {
        }

        public RoundedEntry(string placeholder) : this(placeholder, null)
        {
        }

        public RoundedEntry(string placeholder, ImageSource source = null) : this(placeholder, source, true, false)
        {
        }

        string _placeholder = string.Empty;
        ImageSource _source;
        RoundedEntryBox _entry;

        public RoundedEntry(string placeholder = "", ImageSource source  = null, bool enableContextMenu = true, bool isPassword = false, bool isReadonly = false, Keyboard keyboard = null)
        {
            this._source = source;
            this._placeholder = placeholder;

            // Device.OnPlatform takes iOS, Android and WinPhone values in that order, so the box
            // is 25 high on iOS and 50 elsewhere.
            this._entry = new RoundedEntryBox(enableContextMenu, isReadonly)
            {
                Placeholder =  placeholder,
                IsPassword = isPassword,
                Keyboard =  keyboard,
                BackgroundColor = Color.Transparent,
                HeightRequest = Device.OnPlatform(25, 50, 50),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            this.draw();
        }

        public string Placeholder
        {
            get
            {
                return this._placeholder;
            }
            set
            {
                _placeholder = value;
                this._entry.Placeholder = value;
                this.draw();
            }
        }

        public ImageSource Source
        {
            get
            {
                return this._source;
            }
            set
            {
                this._source = value;
                this.draw();
            }
        }

        public RoundedEntryBox Entry {
            get;
            private set;
        }

        /// <summary>
        /// Clears the old children and adds a new RelativeLayout that holds the background, the
        /// icon row and the existing entry box.
        /// </summary>
        private void draw()
        {
            this.HeightRequest = Device.OnPlatform(40, 50, 50);

            var backgroundImage = new Image();

            // Only iOS gets the rounded background artwork; elsewhere the image has no source but
            // still anchors the height constraints below.
            if (Device.OS == TargetPlatform.iOS)
            {
                backgroundImage.Source = Branding.Images.RoundedEntryImage.ToBrandingImageSource();
                backgroundImage.Aspect = Aspect.Fill;
            }

            var icon = new Image
            {
                Source = this._source
            };

            this.Entry = this._entry;

            var foreground = new StackLayout
            {
                Padding = new Thickness(10, 5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Children =
                {
                    icon
                }
            };

            var composite = new RelativeLayout();
            composite.Children.Add(backgroundImage, Constraint.Constant(0), Constraint.Constant(0));
            composite.Children.Add(foreground, Constraint.Constant(0), Constraint.Constant(0), null, Constraint.RelativeToView(backgroundImage, (parent, view) => view.Height));
            // The box starts 10 units left of the icon row's right edge and is centred vertically
            // on the background, plus 1. Its width is the parent width minus the row width minus
            // 5. For example, a parent of 300 and a row of 60 give x 50 and width 235.
            composite.Children.Add(this.Entry, Constraint.RelativeToView(foreground, (rel, view) => view.Width - 10), Constraint.RelativeToView(backgroundImage, (rel, view) => (view.Height / 2) - (this.Entry.Height / 2) + 1), Constraint.RelativeToView(foreground, (rel, view) => rel.Width - view.Width - 5));
            // The y position depends on the box's own height, so a resize forces a relayout.
            this.Entry.SizeChanged += (sender, e) => composite.ForceLayout();

            if (this.Children != null)
            {
                this.Children.Clear();
            }

            this.Children.Add(composite);
        }
    }
}
