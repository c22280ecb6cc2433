// Stand-in for the Android platform's Android.Graphics and Android.Media (bitmaps, EXIF), which
// cannot be had here: only the members the Android head calls, decoding and encoding real image
// files through SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Point { }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix M = SKMatrix.CreateIdentity();

        /// <summary>Pre-concatenates a rotation by degrees about (0,0).</summary>
        public bool PreRotate(float degrees)
        {
            M = M.PreConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal readonly SKBitmap Sk;
        internal Bitmap(SKBitmap sk) { Sk = sk; }

        public enum Config { Argb8888 }
        public enum CompressFormat { Jpeg, Png }

        public int Width => Sk.Width;
        public int Height => Sk.Height;

        /// <summary>The (x, y, width, height) part of source, transformed by m; the result's top-left is the transformed part's top-left.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var matrix = m?.M ?? SKMatrix.CreateIdentity();
            var bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height));
            using (var canvas = new SKCanvas(result))
            using (var paint = new SKPaint { FilterQuality = filter ? SKFilterQuality.Medium : SKFilterQuality.None })
            {
                canvas.Clear(SKColors.Transparent);
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(ref matrix);
                canvas.DrawBitmap(source.Sk, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), paint);
            }
            return new Bitmap(result);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.Sk.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? SKFilterQuality.Medium : SKFilterQuality.None));

        /// <summary>A bitmap of the given ARGB colours, row by row.</summary>
        public static Bitmap CreateBitmap(int[] colors, int width, int height, Config config) =>
            new Bitmap(new SKBitmap(width, height) { Pixels = Array.ConvertAll(colors, c => new SKColor((uint)c)) });

        /// <summary>The ARGB colours of the (x, y, width, height) part, row by row at pixels[offset + row * stride].</summary>
        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            var all = Sk.Pixels;
            for (int row = 0; row < height; row++)
                for (int column = 0; column < width; column++)
                    pixels[offset + row * stride + column] = (int)(uint)all[(y + row) * Width + x + column];
        }

        public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Sk.Copy(SKColorType.Rgba8888));

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var data = Sk.Encode(format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality))
            {
                data?.SaveTo(stream);
                return data != null;
            }
        }

        public override void Dispose() => Sk.Dispose();
    }

    public static class BitmapFactory
    {
        public class Options
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; internal set; }
            public int OutHeight { get; internal set; }
        }

        /// <summary>The image in data[offset, offset + length); null when it cannot be decoded.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var sk = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return sk == null ? null : new Bitmap(sk);
        }

        /// <summary>
        /// Decodes the file, shrunk by InSampleSize (rounded down to a power of two); with
        /// InJustDecodeBounds only the size is read. Null when the file cannot be decoded.
        /// </summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            using (var codec = File.Exists(pathName) ? SKCodec.Create(pathName) : null)
            {
                if (codec == null) return null;
                int sample = 1;
                while (sample * 2 <= Math.Max(opts.InSampleSize, 1)) sample *= 2;
                opts.OutWidth = Math.Max(1, codec.Info.Width / sample);
                opts.OutHeight = Math.Max(1, codec.Info.Height / sample);
                if (opts.InJustDecodeBounds) return null;
                var full = SKBitmap.Decode(codec);
                if (full == null || sample == 1) return full == null ? null : new Bitmap(full);
                using (full)
                    return new Bitmap(full.Resize(new SKImageInfo(opts.OutWidth, opts.OutHeight), SKFilterQuality.Medium));
            }
        }
    }
}

namespace Android.Media
{
    public enum Orientation { Normal = 1, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }

    /// <summary>Reads the EXIF orientation of a real image file.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        readonly int orientation;

        public ExifInterface(string filename)
        {
            if (!File.Exists(filename)) throw new Java.IO.FileNotFoundException(filename);
            using (var codec = SKCodec.Create(filename))
                orientation = codec == null ? 0 : (int)codec.EncodedOrigin;
        }

        public int GetAttributeInt(string tag, int defaultValue) =>
            tag == TagOrientation && orientation != 0 ? orientation : defaultValue;
    }
}
