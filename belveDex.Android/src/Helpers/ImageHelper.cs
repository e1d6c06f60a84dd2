/*
 * Loads drawable resources as downscaled bitmaps and caches them by resource id and requested
 * size. Bounds are read first without pixels, a power-of-two sample size is chosen, and the
 * decoded bitmap is stored in a cache limited to a quarter of the runtime's maximum memory,
 * counted in bytes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using belveDex.Android;

namespace belveDex.Android.Helpers
{
    public static class ImageHelper
    {
        public static Bitmap GetBitmap(Context ctx, string resourceName, int reqWidth, int reqHeight)
        {
            var resourceId = ctx.Resources.GetIdentifier(resourceName.ToLower(), "drawable", ctx.PackageName);
            var bitmap = BitmapFromResource(ctx.Resources, resourceId, reqWidth, reqHeight);
            return bitmap;
        }
        public static Bitmap BitmapFromResource(Resources res, int resId, int reqWidth, int reqHeight)
        {
            // A key made of id, width and height keeps one cached entry per requested size.
            var cacheKey = string.Format("{0}_{1}_{2}", resId, reqWidth, reqHeight);
            var bitmap = CacheImage.Get(cacheKey);
            if (bitmap != null)
            {
                return (Bitmap)bitmap;
            }

            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            // This pass only fills OutWidth and OutHeight, so the sample size is chosen before
            // memory is spent on pixels.
            BitmapFactory.DecodeResource(res, resId, options);
            options.InSampleSize = calculateInSampleSize(options, reqWidth, reqHeight);

            options.InJustDecodeBounds = false;
            // Rgb565 uses two bytes per pixel and has no alpha channel.
            options.InPreferredConfig = Bitmap.Config.Rgb565;
            var result = BitmapFactory.DecodeResource(res, resId, options);
            if (result != null)
            {
                CacheImage.Put(cacheKey, result);
            }
            return result;
        }
        public static int calculateInSampleSize(BitmapFactory.Options options,
            int reqWidth,
            int reqHeight)
        {
            var height = options.OutHeight;
            var width = options.OutWidth;
            var sampleSize = 1;

            // For 2000x1000 requested at 200x100, the halves are 1000 and 500; the size doubles
            // while both halves divided by it stay above the request: 2, 4, 8, then 125 is not
            // above 200, so 8 gives 250x125.
            if (height > reqHeight || width > reqWidth)
            {
                var halfHeight = height / 2;
                var halfWidth = width / 2;

                while ((halfHeight / sampleSize) > reqHeight
                    && (halfWidth / sampleSize) > reqWidth)
                {
                    sampleSize *= 2;
                }
            }
            return sampleSize;
        }

        public static global::Android.Util.LruCache CacheImage = new BitmapLruCache((int)(Java.Lang.Runtime.GetRuntime().MaxMemory() / 4));

        private class BitmapLruCache : global::Android.Util.LruCache
        {
            public BitmapLruCache(int maxSize) : base(maxSize)
            {
            }

            protected override int SizeOf(Java.Lang.Object key, Java.Lang.Object value)
            {
                // Entries are weighed by bitmap byte count, so the cache limit is in bytes.
                return value.JavaCast<Bitmap>().ByteCount;
            }
        }
    }

    public static class TypeHelper
    {
        public static T  Cast<T>(this Java.Lang.Object obj) where T : class
        {
            // Returns null when the runtime type has no Instance property or its value is not a T.
            var propertyInfo = obj.GetType().GetProperty("Instance");
            return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T;
        }
    }
}
