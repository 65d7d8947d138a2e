using System.Drawing;

namespace iKnow
{
    /// <summary>
    /// Image joins used when two scans of one document are kept as one picture.
    /// </summary>
    public static class IL
    {
        public enum IL_MERGE_TYPE
        {
            ENUM_IL_MERGE_HORRIZONTAL,
        }

        /// <summary>
        /// Puts the first image and the second side by side, the first on the left, into a new
        /// image as wide as both and as tall as the taller; the rest is filled with fill.
        /// </summary>
        public static void IL_MergeImage(Bitmap ImageFirst, Bitmap ImageSecond, ref Bitmap TarImage, IL_MERGE_TYPE MergeType, Color fill)
        {
            Bitmap result = new Bitmap(ImageFirst.Width + ImageSecond.Width, System.Math.Max(ImageFirst.Height, ImageSecond.Height));
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(fill);
                g.DrawImage(ImageFirst, 0, 0, ImageFirst.Width, ImageFirst.Height);
                g.DrawImage(ImageSecond, ImageFirst.Width, 0, ImageSecond.Width, ImageSecond.Height);
            }
            TarImage = result;
        }
    }
}
