using System;
using System.Drawing;

namespace iKnow
{
    /// <summary>
    /// Image helpers of the scan flow.
    /// </summary>
    public class IL
    {
        public enum IL_MERGE_TYPE
        {
            ENUM_IL_MERGE_HORRIZONTAL
        }

        /// <summary>
        /// Puts a and b side by side (a on the left) into a new bitmap in result, as tall as the
        /// taller of the two; the area neither covers is painted with fill. Returns 0.
        /// </summary>
        public static int IL_MergeImage(Bitmap a, Bitmap b, ref Bitmap result, IL_MERGE_TYPE type, Color fill)
        {
            result = new Bitmap(a.Width + b.Width, Math.Max(a.Height, b.Height));
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(fill);
                g.DrawImage(a, 0, 0, a.Width, a.Height);
                g.DrawImage(b, a.Width, 0, b.Width, b.Height);
            }
            return 0;
        }
    }
}
