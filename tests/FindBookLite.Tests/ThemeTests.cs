/*
 * Checks that DefaultTheme takes its colours from Config.DefaultThemeSettings, and falls back to
 * fixed colours when the ListBackColor entry is malformed or null.
 */
using System.Drawing;
using FindBookLiteLib;
using FindBookLiteLib.Themes;
using Xunit;

namespace FindBookLite.Tests
{
    public class ThemeTests
    {
        [Fact]
        public void Theme_IsReadFromTheSkinFile_AndFallsBackWhenAValueIsBad()
        {
            DefaultTheme skin = new DefaultTheme();
            Assert.Equal(Color.FromArgb(72, 145, 72).ToArgb(), skin.TabHeaderBackColor.ToArgb());
            // "Black,#489148,200" is a blend.
            Assert.Equal(Color.FromArgb(15, 31, 15).ToArgb(), skin.TabHeaderButtonBackColor.ToArgb());

            // The shared setting is restored in finally after each bad value, so a failing
            // assertion cannot leave it broken for other tests.
            string saved = Config.DefaultThemeSettings["ListBackColor"];
            foreach (string bad in new[] { "Black,SlateGray", "notacolour", null })
            {
                Config.DefaultThemeSettings["ListBackColor"] = bad;
                try
                {
                    DefaultTheme fallback = new DefaultTheme();
                    // One bad entry is expected to make the whole theme fall back, so the header
                    // and button colours change too, not just ListBackColor.
                    Assert.Equal(Color.SlateGray, fallback.TabHeaderBackColor);
                    Assert.Equal(Color.Black, fallback.ButtonsBackColor);
                    Assert.Equal(Color.White, fallback.ListBackColor);
                }
                finally
                {
                    Config.DefaultThemeSettings["ListBackColor"] = saved;
                }
            }
        }
    }
}
