// Stand-in for MobileUtility.MobileColor, a library of the phone build that can't be had.
using System.Drawing;

namespace MobileUtility
{
    public static class MobileColor
    {
        /// <summary>
        /// "#489148" or a colour name; anything else throws.
        /// </summary>
        public static Color GetColor(string color)
        {
            return ColorTranslator.FromHtml(color.Trim());
        }

        /// <summary>
        /// Lays <paramref name="over"/> on <paramref name="under"/> with an opacity of alpha (0 to 255).
        /// </summary>
        public static Color AlphaBlendColor(Color over, Color under, int alpha)
        {
            return Color.FromArgb(
                Blend(over.R, under.R, alpha),
                Blend(over.G, under.G, alpha),
                Blend(over.B, under.B, alpha));
        }

        private static int Blend(int over, int under, int alpha)
        {
            return (over * alpha + under * (255 - alpha)) / 255;
        }
    }
}
