/*
 * Checks SmartBuddyConfig's icon handling. It renames blank and duplicate icon names when Icons is
 * assigned, refuses to add an icon under a taken name, and compares pictures pixel by pixel.
 * Pictures are built as solid-colour squares, and the configured ones pass through PNG bytes the
 * way loaded icons do.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace SmartBuddyLibrary.Tests
{
    public class IconsTests
    {
        /// <summary>
        /// A size-by-size bitmap filled with one colour.
        /// </summary>
        private static Bitmap Solid(Color color, int size)
        {
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }

        private static byte[] Png(Color color)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Encodes a 4×4 solid square as PNG bytes.
                Solid(color, 4).Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// An icon as SmartBuddyConfig.xml gives it: its picture comes through ImageBytes.
        /// </summary>
        private static PlayerIcon Configured(string name, Color color)
        {
            PlayerIcon icon = new PlayerIcon();
            icon.Name = name;
            icon.ImageBytes = Png(color);
            return icon;
        }

        [Fact]
        public void DuplicateAndMissingIconNamesAreRenamed()
        {
            SmartBuddyConfig config = new SmartBuddyConfig();

            // Trace of the renaming: the unnamed icons become "Default Avatar" and "Default
            // Avatar2", and the repeated "Ace" icons become Ace2 and Ace3. The explicit Ace4 keeps
            // its name, so the last duplicate skips to Ace5.
            config.Icons = new PlayerIcon[] { new PlayerIcon(), Configured("Ace", Color.Red), new PlayerIcon(),
                Configured("Ace", Color.Blue), Configured("Ace", Color.Green), Configured("Ace4", Color.Gray),
                Configured("Ace", Color.White) };

            string[] names = System.Array.ConvertAll(config.Icons, icon => icon.Name);
            Assert.Equal(new string[] { "Default Avatar", "Ace", "Default Avatar2", "Ace2", "Ace3", "Ace4", "Ace5" }, names);
        }

        [Fact]
        public void AddIconRefusesATakenName()
        {
            SmartBuddyConfig config = new SmartBuddyConfig();
            config.Icons = new PlayerIcon[] { Configured("Yellow", Color.Yellow) };

            Assert.False(config.AddIcon(Configured("Yellow", Color.Red)));
            Assert.True(config.AddIcon(Configured("Red", Color.Red)));
            // Two icons in total confirms that the refused icon was not added.
            Assert.Equal(2, config.Icons.Length);
        }

        [Fact]
        public void CompareImageMatchesEqualColoursIgnoringAlpha()
        {
            Assert.True(SmartBuddyConfig.CompareImage(Solid(Color.Red, 4), Solid(Color.Red, 4)));
            // Same colour with alpha 128 and alpha 64 still counts as equal, because alpha is
            // ignored.
            Assert.True(SmartBuddyConfig.CompareImage(Solid(Color.FromArgb(128, Color.Red), 4), Solid(Color.FromArgb(64, Color.Red), 4)));
        }

        [Fact]
        public void CompareImageRefusesOtherColoursAndSizes()
        {
            Assert.False(SmartBuddyConfig.CompareImage(Solid(Color.Red, 4), Solid(Color.Blue, 4)));
            // Same colour at 4×4 and 5×5 does not match.
            Assert.False(SmartBuddyConfig.CompareImage(Solid(Color.Red, 4), Solid(Color.Red, 5)));
        }

        [Fact]
        public void FindIconFindsAnIconByItsPicture()
        {
            SmartBuddyConfig config = new SmartBuddyConfig();
            PlayerIcon star = Configured("Star", Color.Gold);
            config.Icons = new PlayerIcon[] { Configured("Yellow", Color.Yellow), star };

            // Gold and yellow are different pixels, so only the Star icon matches. A colour that
            // no icon has gives null.
            Assert.Same(star, config.FindIcon(Solid(Color.Gold, 4)));
            Assert.Null(config.FindIcon(Solid(Color.Black, 4)));
        }
    }
}
