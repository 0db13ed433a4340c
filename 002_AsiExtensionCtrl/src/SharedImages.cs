using System.Collections.Generic;
using System.Drawing;

namespace AsiExtensionCtrl
{
    /// <summary>
    /// The images of the state lights (names ending in "_small": the 9 pixel pins, the others the
    /// 15 pixel slave lights), made once and shared by all tiles. They are blank placeholders.
    /// </summary>
    public static class SharedImages
    {
        private static readonly Dictionary<string, Bitmap> s_Bitmaps = new Dictionary<string, Bitmap>();

        public static Bitmap getBitmap(string name)
        {
            lock (s_Bitmaps)
            {
                Bitmap bitmap;
                if (!s_Bitmaps.TryGetValue(name, out bitmap))
                {
                    int size = name.EndsWith("_small") ? 9 : 15;
                    bitmap = new Bitmap(size, size);
                    s_Bitmaps.Add(name, bitmap);
                }
                return bitmap;
            }
        }
    }
}
