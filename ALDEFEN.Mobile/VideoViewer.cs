/*
 * A Xamarin.Forms view that fills its layout and holds one bindable string, a file path, which
 * bindings set one-way.
 */
using System.Linq.Expressions;
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    public class VideoViewer : View
    {
        /// <summary>
        /// The expression-based Create overload is why System.Linq.Expressions is imported; the
        /// path defaults to null.
        /// </summary>
        public static readonly BindableProperty FilePathProperty =
            BindableProperty.Create<VideoViewer, string>(p => p.FilePath, default(string), BindingMode.OneWay);
        
        public VideoViewer()
        {
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Fill;
        }

        /// <summary>
        /// Reads and writes go through the bindable property store, so bound values reach it.
        /// </summary>
        public string FilePath
        {
            get { return (string) GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }
    }
}
