/*
 * Tests icon and image conversions, icon loading from files and streams, and form placement. Ico
 * builds .ico bytes in memory so each test controls the image sizes and the heights the directory
 * states. The class is in the Log collection, so xUnit does not run it in parallel with other
 * classes of that collection, while FileToIconsKeepsSquareKnownSizes captures the log messages the
 * loader writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using Xunit;

namespace GarlaLin.Tests.Common
{
    [Collection("Log")]
    public class DrawingToolsTests
    {
        /// <summary>
        /// A .ico of blank 32-bit images, one per size; heights, when given, replace the directory's.
        /// </summary>
        static byte[] Ico(int[] sizes, int[] heights = null)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // Header: reserved 0, type 1 for an icon, then the image count.
            w.Write((short)0); w.Write((short)1); w.Write((short)sizes.Length);
            // Image data starts after the 6-byte header and one 16-byte entry per image: for two
            // sizes 6 + 32 = 38.
            int offset = 6 + 16 * sizes.Length;
            for (int i = 0; i < sizes.Length; i++)
            {
                // Each image is a 40-byte bitmap header, n * n * 4 bytes of 32-bit pixels and n *
                // 4 bytes of mask; for n = 16 that is 40 + 1024 + 64 = 1128.
                int n = sizes[i], length = 40 + n * n * 4 + n * 4;
                // Width and height are single bytes, so sizes stay below 256; a given heights[i]
                // lets the directory state a height unlike the image's.
                w.Write((byte)n); w.Write((byte)(heights == null ? n : heights[i])); w.Write((short)0);
                w.Write((short)1); w.Write((short)32); w.Write(length); w.Write(offset);
                offset += length;
            }
            foreach (int n in sizes)
            {
                // The bitmap header states height 2 * n because an icon image counts its pixel and
                // mask rows together.
                w.Write(40); w.Write(n); w.Write(2 * n); w.Write((short)1); w.Write((short)32);
                w.Write(0); w.Write(n * n * 4 + n * 4); w.Write(0L); w.Write(0L);
                // All-zero data leaves every pixel and mask bit blank.
                w.Write(new byte[n * n * 4 + n * 4]);
            }
            return ms.ToArray();
        }

        [Fact]
        public void IconsAndImagesGoToBytesAndBack()
        {
            byte[] ico = Ico(new[] { 16, 32 });
            Assert.Equal(32, DrawingTools.ByteArrayToIcon(ico, GuiSize.Medium).Width);
            Assert.Equal(16, DrawingTools.ByteArrayToIcon(ico, GuiSize.Tiny).Width);
            // No 48 px entry: the first one is taken.
            Assert.Equal(16, DrawingTools.ByteArrayToIcon(ico, GuiSize.Large).Width);
            // After the round trip, asking for Tiny still yields 32 px, so what IconToBase64
            // writes answers with the medium image.
            Icon medium = DrawingTools.Base64ToIcon(Convert.ToBase64String(ico), GuiSize.Medium);
            Assert.Equal(32, DrawingTools.Base64ToIcon(DrawingTools.IconToBase64(medium), GuiSize.Tiny).Width);

            Bitmap bitmap = new Bitmap(5, 3);
            bitmap.SetPixel(1, 1, Color.Red);
            // The bitmap keeps its size and the red pixel at (1, 1) through the byte round trip.
            Bitmap back = (Bitmap)DrawingTools.ByteArrayToImage(DrawingTools.ImageToByteArray(bitmap));
            Assert.Equal(new Size(5, 3), back.Size);
            Assert.Equal(Color.Red.ToArgb(), back.GetPixel(1, 1).ToArgb());
            // Null maps to null both ways, and two nulls count as unchanged.
            Assert.Null(DrawingTools.ImageToByteArray(null));
            Assert.Null(DrawingTools.ByteArrayToImage(null));
            Assert.True(DrawingTools.ImageHasChanged(new byte[] { 1 }, new byte[] { 2 }));
            Assert.False(DrawingTools.ImageHasChanged(null, null));
        }

        [Fact]
        public void FileToIconsKeepsSquareKnownSizes()
        {
            string path = Path.GetTempFileName();
            // Entries 16, 32, a second 16 and a 24 px image stated as 24 by 48: the last is
            // dropped as not square with one log message, and the duplicate adds no key, so Tiny
            // and Medium remain.
            File.WriteAllBytes(path, Ico(new[] { 16, 32, 16, 24 }, new[] { 16, 32, 16, 48 }));
            try
            {
                // LogCapture collects the log messages written inside its block.
                using (LogCapture capture = new LogCapture(false))
                {
                    Dictionary<GuiSize, Icon> icons = DrawingTools.FileToIcons(path);
                    Assert.Equal("Tiny Medium", string.Join(" ", icons.Keys));
                    Assert.Equal(32, icons[GuiSize.Medium].Height);
                    Assert.Contains("not a square", Assert.Single(capture.Messages).Message);
                }
                // Reading the same file as a stream keeps the same two icons.
                using (FileStream stream = File.OpenRead(path))
                    Assert.Equal(2, DrawingTools.StreamToIcons(stream).Count);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void EmptyIconFallsBackToIconBroken()
        {
            // Six bytes make a header with zero images; asked for Large, the result is the 16 px
            // fallback icon.
            Assert.Equal(16, DrawingTools.ByteArrayToIcon(new byte[] { 0, 0, 1, 0, 0, 0 }, GuiSize.Large).Width);
            Assert.Null(DrawingTools.ByteArrayToIcon(null, GuiSize.Tiny));
            // Malformed Base64 surfaces as FormatException from the decoding, not as a null icon.
            Assert.Throws<FormatException>(() => DrawingTools.Base64ToIcon("not base64!", GuiSize.Tiny));

            // Bytes that are no icon, such as a PNG of some tens of KB, take the path that tells
            // the user so.
            Bitmap noise = new Bitmap(150, 150);
            // The fixed seed gives the same noise, and so the same PNG size, on every run; random
            // pixels compress poorly, so 150 by 150 stays above 40000 bytes.
            Random random = new Random(1);
            for (int x = 0; x < 150; x++)
                for (int y = 0; y < 150; y++)
                    noise.SetPixel(x, y, Color.FromArgb(random.Next()));
            byte[] png = DrawingTools.ImageToByteArray(noise);
            Assert.True(png.Length > 40000);
            // Reading those PNG bytes as an icon runs out of data and throws EndOfStreamException.
            Assert.Throws<EndOfStreamException>(() => new MultiIcon(new MemoryStream(png)));
        }

        [Fact]
        public void FormsAreCenteredAndKeptOnScreen()
        {
            using (Form parent = new Form())
            using (Form child = new Form())
            {
                parent.Location = new Point(100, 100);
                parent.Size = new Size(800, 600);
                child.Size = new Size(200, 100);
                // Centered on the parent: 100 + (800 - 200) / 2 = 400 and 100 + (600 - 100) / 2 =
                // 350, with StartPosition set to Manual so that Location is kept.
                DrawingTools.CenterForm(child, parent);
                Assert.Equal(FormStartPosition.Manual, child.StartPosition);
                Assert.Equal(new Point(400, 350), child.Location);
                // A form has no parent: its bounds are already on the screen.
                Assert.Equal(parent.Bounds, DrawingTools.GetScreenBounds(parent));
                // Without a parent the form is set to center on the screen.
                DrawingTools.CenterForm(child, null);
                Assert.Equal(FormStartPosition.CenterScreen, child.StartPosition);

                Rectangle screen = Screen.FromControl(child).Bounds;
                // The left bound is clamped to between 0 and the screen width minus the 200 px
                // form width: -50 gives 0, 10 stays, and screen width - 100 gives screen width -
                // 200.
                Assert.Equal(0, DrawingTools.NormalizeLeftBound(-50, child));
                Assert.Equal(10, DrawingTools.NormalizeLeftBound(10, child));
                Assert.Equal(screen.Width - 200, DrawingTools.NormalizeLeftBound(screen.Width - 100, child));
                // The top bound is clamped the same way against the 100 px height.
                Assert.Equal(screen.Height - 100, DrawingTools.NormalizeTopBound(screen.Height, child));
                Assert.Equal(0, DrawingTools.NormalizeTopBound(-5, child));
            }
        }
    }
}
