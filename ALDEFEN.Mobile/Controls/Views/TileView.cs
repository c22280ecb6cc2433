/*
 * Builds a grid tile: an image fills the space above a small, middle-truncated name label. Both
 * are bound to the BindingContext's Source and Name, so one TileView shows whatever item it is
 * given.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Controls.Views
{
    /// <summary>
    /// One item of the tile grid: its picture above its name.
    /// </summary>
    public class TileView : ContentView
    {
        public TileView()
        {
            var image = new Image { Aspect = Aspect.AspectFill, VerticalOptions = LayoutOptions.FillAndExpand };
            image.SetBinding(Image.SourceProperty, new Binding("Source"));
            var name = new Label { FontSize = 10, LineBreakMode = LineBreakMode.MiddleTruncation, HorizontalTextAlignment = TextAlignment.Center };
            name.SetBinding(Label.TextProperty, new Binding("Name"));
            Content = new StackLayout { Padding = new Thickness(1), Spacing = 0, Children = { image, name } };
        }
    }
}
