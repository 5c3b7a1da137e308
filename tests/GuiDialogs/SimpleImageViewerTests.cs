/*
 * Checks the popup image viewer tied to a thumbnail on an owner form. The viewer starts at opacity
 * 0 and fades to 1. A second ShowImage for the same thumbnail closes the open viewer and returns
 * null. The viewer is also disposed when it loses activation, after which ShowImage opens a new
 * one. Activation is driven through WindowManager.Activate.
 */
using System.Drawing;
using System.Windows.Forms;
using GarlaLin.Tests.Gui;
using Norrizo.Tools.Gui;
using Xunit;

namespace GarlaLin.Tests.GuiDialogs
{
    [Collection("Log")]
    public class SimpleImageViewerTests
    {
        [Fact]
        public void FadesInAtTheClickAndClosesOnASecondClickOrOnDeactivation()
        {
            GuiThread.Run(() =>
            {
                using (Form owner = GuiThread.ShownForm())
                using (Button thumbnail = new Button())
                using (Bitmap image = new Bitmap(40, 30))
                {
                    owner.Controls.Add(thumbnail);
                    WindowManager.Activate(owner);
                    // The viewer is placed relative to the cursor. With the cursor at (200, 150)
                    // and a 40×30 image, it lands at (195, 145), five pixels up and to the left.
                    Cursor.Position = new Point(200, 150);

                    SimpleImageViewer viewer = SimpleImageViewer.ShowImage(image, thumbnail);
                    Assert.Equal(0.0, viewer.Opacity);
                    GuiThread.Pump(() => viewer.Visible && viewer.Opacity == 1.0);
                    Assert.Same(owner, viewer.Owner);
                    Assert.Equal(new Rectangle(195, 145, 40, 30), viewer.Bounds);

                    // A second call while a viewer is open acts as a close: it disposes that
                    // viewer and returns null.
                    Assert.Null(SimpleImageViewer.ShowImage(image, thumbnail));
                    Assert.True(viewer.IsDisposed);

                    viewer = SimpleImageViewer.ShowImage(image, thumbnail);
                    GuiThread.Pump(() => viewer.Visible && viewer.Opacity == 1.0);
                    // Activating the viewer first makes it the active window, so that activating
                    // the owner next is a real deactivation of the viewer.
                    WindowManager.Activate(viewer);
                    WindowManager.Activate(owner);
                    GuiThread.Pump(() => viewer.IsDisposed);

                    // Closed by the deactivation, it opens again on the next click.
                    viewer = SimpleImageViewer.ShowImage(image, thumbnail);
                    Assert.NotNull(viewer);
                    viewer.Dispose();
                }
            });
        }
    }
}
