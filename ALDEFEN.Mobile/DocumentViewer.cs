using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
    /// <summary>
    /// Shows the document at FilePath; the platform renderer draws it.
    /// </summary>
    public class DocumentViewer : View
    {
        public static readonly BindableProperty FilePathProperty =
            BindableProperty.Create(nameof(FilePath), typeof(string), typeof(DocumentViewer), default(string));

        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }
    }
}
