// The ids of the app's Android resources (what the Android build generates from Resources/).
namespace ALDEFEN.Mobile.Clients.SDS.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int DB = 0x7f020000;
            public const int GENERIC_DOC = 0x7f020001;
            public const int IMG = 0x7f020002;
            public const int PDF = 0x7f020003;
            public const int PPT = 0x7f020004;
            public const int PSD = 0x7f020005;
            public const int TXT = 0x7f020006;
            public const int UNKNOWN = 0x7f020007;
            public const int VCF = 0x7f020008;
            public const int XLS = 0x7f020009;
            public const int datarooms = 0x7f02000a;
            public const int ic_launcher = 0x7f02000b;
            public const int icon = 0x7f02000c;
            public const int subdatarooms = 0x7f02000d;
        }
    }
}
