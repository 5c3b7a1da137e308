/*
 * Tests the controls and helpers of Norrizo.Tools.Gui, each on a fresh STA thread started by
 * GuiThread.Run. The tests drive a control the way a user would: they move a form while the left
 * button is set as held through Mono's X11 driver, click menu items, resize forms or open a modal
 * dialog. They pump messages until the expected state appears, then check what can be seen, such
 * as positions, colours, fonts and item visibility. HoldLeftButton changes process-wide driver
 * state, so the test that sets it resets it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norrizo.Tools.Gui;
using Xunit;

namespace GarlaLin.Tests.Gui
{
    /// <summary>
    /// Being in the "Log" collection makes xUnit run these tests one at a time, not in parallel
    /// with other classes of that collection.
    /// </summary>
    [Collection("Log")]
    public class ControlsTests
    {
        /// <summary>
        /// Stands for the user holding the left button down: Mono's X11 driver keeps the button
        /// state, which Control.MouseButtons reads, in XplatUIX11.MouseState.
        /// </summary>
        static void HoldLeftButton(bool down)
        {
            // Assembly.GetType returns null when the driver type is absent, so this works only
            // under Mono's X11 driver. The field is static, so the held state is seen by the whole
            // process until it is reset.
            typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11")
                .GetField("MouseState", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, down ? MouseButtons.Left : MouseButtons.None);
        }

        /// <summary>
        /// Runs twice: a positive step drags the form rightwards from x = 100 and a negative step
        /// drags it leftwards from x = 300.
        /// </summary>
        [Theory]
        [InlineData(40)]
        [InlineData(-40)]
        public void BouncesOnFormManagerKeepsAThrownFormInsideItsParent(int step)
        {
            // appSettings BounceOnForm is NoGravity.
            GuiThread.Run(() =>
            {
                using (Form parent = GuiThread.ShownForm(600, 400))
                using (Form form = new Form())
                {
                    form.StartPosition = FormStartPosition.Manual;
                    // With step 40, x goes 100, 140, 180, 220, 260, so the form's right side ends
                    // at 460, still 140 px short of the parent's 600 px width. With step -40, x
                    // goes from 300 down to 140.
                    int x = step > 0 ? 100 : 300;
                    form.Bounds = new Rectangle(x, 100, 200, 100);
                    form.Show(parent);
                    // The manager is not stored; the test relies on what it does to the form once
                    // constructed.
                    new BouncesOnFormManager(form, parent);
                    List<Point> locations = new List<Point>();
                    form.Move += delegate { locations.Add(form.Location); };
                    try
                    {
                        // Dragged right (or left) by 40 pixels every 200 ms, then released.
                        HoldLeftButton(true);
                        // Four moves of 40 px at 200 ms intervals, each pumped by Wait, give the
                        // form a speed of 0.2 px/ms at the moment of release.
                        for (int i = 0; i < 4; i++)
                        {
                            x += step;
                            form.Location = new Point(x, 100);
                            GuiThread.Wait(200);
                        }
                        // Releasing the button lets the form travel on by itself from this point.
                        HoldLeftButton(false);
                        // For a parent at the origin that is 600 px wide, this is 600 - 200 = 400:
                        // the largest X that keeps the 200 px form inside.
                        int rightmost = parent.Bounds.Right - form.Width;
                        // The edge is 400 when thrown right and 0, the parent's left side, when
                        // thrown left.
                        int edge = step > 0 ? rightmost : parent.Bounds.Left;
                        // First waits until the form touches the edge, then until it is more than
                        // 50 px back from it, which is the bounce.
                        GuiThread.Pump(() => form.Left == edge);
                        GuiThread.Pump(() => Math.Abs(form.Left - edge) > 50);
                        // No recorded X is below 0 or above 400, so the form never left the parent
                        // at any step.
                        Assert.All(locations, l => Assert.InRange(l.X, 0, rightmost));
                    }
                    finally
                    {
                        // MouseState is shared by the process, so it is cleared even when an
                        // assertion fails; otherwise later tests would see a held button.
                        HoldLeftButton(false);
                    }
                }
            });
        }

        /// <summary>
        /// One blink cycle must fade white down to black in several steps and then come back to
        /// white.
        /// </summary>
        [Fact]
        public void BackgroundBlinkerFadesToTheBlinkingColourAndBack()
        {
            GuiThread.Run(() =>
            {
                using (Form form = GuiThread.ShownForm())
                {
                    Panel panel = new Panel();
                    panel.BackColor = Color.White;
                    form.Controls.Add(panel);
                    List<Color> colours = new List<Color>();
                    // Logs every colour the blinker sets, in order.
                    panel.BackColorChanged += delegate { colours.Add(panel.BackColor); };
                    using (BackgroundBlinker blinker = new BackgroundBlinker(panel))
                    {
                        // One iteration with 200 ms steps. StopOnBlinkingColor false means the
                        // blink does not end on black.
                        blinker.BlinkingColor = Color.Black;
                        blinker.IterationDelay = 200;
                        blinker.IterationsCount = 1;
                        blinker.StopOnBlinkingColor = false;
                        blinker.StartBlinking();
                        // StartBlinking returns while the blink is still running, and the blink
                        // then advances only while messages are pumped.
                        Assert.True(blinker.IsBlinking);
                        GuiThread.Pump(() => !blinker.IsBlinking);
                    }
                    // Both the IndexOf here and the check after it need at least two colours
                    // logged before black, which means a gradual fade.
                    int black = colours.IndexOf(Color.Black);
                    Assert.True(black > 1);
                    // The red components before black must never rise: the list equals its own
                    // copy sorted in descending order.
                    Assert.True(colours.Take(black).Select(c => c.R).SequenceEqual(colours.Take(black).Select(c => c.R).OrderByDescending(r => r)));
                    Assert.Contains(colours, c => c.R > 0 && c.R < 255);
                    // After the blink, the panel is back to the colour it had before.
                    Assert.Equal(Color.White, panel.BackColor);
                }
            });
        }

        [Fact]
        public void GuiActionsQueuePostponesAnActionWhileAModalWindowIsOpen()
        {
            GuiThread.Run(() =>
            {
                using (Form parent = GuiThread.ShownForm())
                using (GuiActionsQueue queue = new GuiActionsQueue(parent))
                {
                    Label label = new Label();
                    parent.Controls.Add(label);
                    int runs = 0, runsWhileModal = -1;
                    MethodInvoker action = delegate { runs++; };
                    // With no modal window open and the label's handle made, the action runs at
                    // once.
                    queue.Execute(label, action);
                    Assert.Equal(1, runs);

                    using (Form modal = new Form())
                    {
                        // The timer also ticks inside the modal loop of ShowDialog, so Execute is
                        // called while the modal is visible.
                        GuiThread.When(() => modal.Visible, () =>
                        {
                            queue.Execute(label, action);
                            // Saves the count right after Execute, while the modal is still open.
                            runsWhileModal = runs;
                            modal.Close();
                        });
                        // Blocks in its modal loop until the timer callback closes the modal.
                        modal.ShowDialog(parent);
                    }
                    // The count is still 1, so the action was postponed while the modal was open.
                    Assert.Equal(1, runsWhileModal);
                    // The postponed action runs once the modal has closed and messages are pumped.
                    GuiThread.Pump(() => runs == 2);

                    // On a control with no handle yet, the action runs when the handle is made, once.
                    Label later = new Label();
                    // The new label has no handle yet, so the action is held back.
                    queue.Execute(later, action);
                    // Adding the label to the shown parent makes its handle, and the held action
                    // runs during this call, bringing the count to 3.
                    parent.Controls.Add(later);
                    Assert.Equal(3, runs);
                    // RecreateHandle is protected, hence the reflection. A second handle does not
                    // run the action again.
                    typeof(Control).GetMethod("RecreateHandle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(later, null);
                    Assert.Equal(3, runs);
                }
            });
        }

        [Fact]
        public void ScrollablePanelScrollsItsContentIntoView()
        {
            GuiThread.Run(() =>
            {
                using (Form form = GuiThread.ShownForm())
                {
                    // The panel shows 100 px of 500 px content, so a vertical bar is needed.
                    ScrollablePanel panel = new ScrollablePanel();
                    // Away from the top of its parent: its own position counts nowhere.
                    panel.Bounds = new Rectangle(0, 150, 200, 100);
                    form.Controls.Add(panel);
                    Panel content = new Panel();
                    content.Height = 500;
                    panel.Init(content);
                    panel.PerformScrollBarLayout();
                    panel.RefreshScrollBarProperties();
                    Assert.True(panel.ScrollBarVisible);
                    // The content is at most as wide as the panel minus the vertical scroll bar's
                    // width.
                    Assert.True(content.Width < 200 - SystemInformation.VerticalScrollBarWidth + 1);

                    // Screen Y of row 480 of the content, which is still below the view before
                    // scrolling.
                    int top = content.PointToScreen(new Point(0, 480)).Y;
                    // Asks for the screen range of content rows 480 to 500 to be brought into
                    // view.
                    panel.ScrollTo(top, top + 20);
                    Assert.True(content.Top < 0);
                    Rectangle view = panel.RectangleToScreen(panel.ClientRectangle);
                    int scrolledTop = content.PointToScreen(new Point(0, 480)).Y;
                    // The row is between the view's top and 20 px above its bottom, so the whole
                    // 20 px range shows.
                    Assert.InRange(scrolledTop, view.Top, view.Bottom - 20);

                    // Content cut shorter than a page under the shown bar: its end is already in view.
                    content.Height = 93;
                    // Refreshes the scroll bar for the shorter content.
                    panel.RefreshScrollBarProperties();
                    top = content.PointToScreen(new Point(0, 83)).Y;
                    panel.ScrollTo(top, top + 10);
                    // The content ends up back at the top: rows 83 to 93 fit within the 100 px
                    // view.
                    Assert.Equal(0, content.Top);

                    // Turning scrolling off leaves the content where it is, at the top.
                    panel.Scrollable = false;
                    Assert.Equal(0, content.Top);
                }
            });
        }

        [Fact]
        public void StatusStripLayoutManagerHidesAndRestoresItemsWithTheWidth()
        {
            GuiThread.Run(() =>
            {
                using (Form form = GuiThread.ShownForm(700, 200))
                {
                    StatusStrip strip = new StatusStrip();
                    form.Controls.Add(strip);
                    // The two separators make three groups: the connection label; the pricer label
                    // and the progress bar; and the clients label.
                    ToolStripItem[] items =
                    {
                        new ToolStripStatusLabel("Connected to the pricing server"), new ToolStripSeparator(),
                        new ToolStripStatusLabel("Pricer: TcpPricer"), new ToolStripProgressBar(), new ToolStripSeparator(),
                        new ToolStripStatusLabel("Clients: 2"),
                    };
                    strip.Items.AddRange(items);
                    // Plug returns a disposable, and disposing it at the end of the block unplugs
                    // the manager.
                    using (StatusStripLayoutManager.Plug(strip))
                    {
                        Assert.All(items, i => Assert.True(i.Visible));

                        // At 250 px the form is too narrow for all six items.
                        form.Width = 250;
                        GuiThread.Pump(() => true);
                        // Each group with hidden items gets a "..." label listing them.
                        Assert.False(items[5].Visible);
                        // The three "..." labels' tooltips hold the hidden labels' texts, one
                        // label per group. The progress bar has no text and lists none.
                        Assert.Equal(new[] { "Connected to the pricing server", "Pricer: TcpPricer", "Clients: 2" },
                            strip.Items.Cast<ToolStripItem>().Where(i => i.Text == "...").Select(i => i.ToolTipText));
                        // Each "..." label sits just before the item it lists, in that item's group.
                        List<ToolStripItem> shown = strip.Items.Cast<ToolStripItem>().ToList();
                        // For each "..." label, the next item's text equals its tooltip.
                        Assert.All(shown.Where(i => i.Text == "..."), i => Assert.Equal(i.ToolTipText, shown[shown.IndexOf(i) + 1].Text));

                        // Back at 700 px, every item is shown again.
                        form.Width = 700;
                        GuiThread.Pump(() => true);
                        Assert.All(items, i => Assert.True(i.Visible));
                        // The "..." labels have been removed and the items are in their original
                        // order.
                        Assert.Equal(items, strip.Items.Cast<ToolStripItem>());
                    }
                }
            });
        }

        [Fact]
        public void StatusStripLayoutManagerShowsAnItemMadeVisibleBeforeTheFormIs()
        {
            GuiThread.Run(() =>
            {
                using (Form form = new Form())
                {
                    StatusStrip strip = new StatusStrip();
                    form.Controls.Add(strip);
                    ToolStripItem item = new ToolStripStatusLabel("Clients: 2");
                    // Hidden before the manager is plugged and made visible after it, while the
                    // form is not shown yet.
                    item.Visible = false;
                    strip.Items.Add(item);
                    using (StatusStripLayoutManager.Plug(strip))
                    {
                        item.Visible = true;
                        bool shown = false;
                        form.Shown += delegate { shown = true; };
                        form.Show();
                        // ToolStripItem.Visible reads as false while its strip is not shown, so
                        // the check waits for Shown.
                        GuiThread.Pump(() => shown);
                        Assert.True(item.Visible);
                    }
                }
            });
        }

        [Fact]
        public void TreeViewEmphasizerAppliesItsFiltersAsYellowBoldAndItalic()
        {
            GuiThread.Run(() =>
            {
                using (TreeView tree = new TreeView())
                using (ContextMenuStrip menu = new ContextMenuStrip())
                {
                    foreach (string text in new[] { "apple", "banana", "cherry" })
                        tree.Nodes.Add(text);
                    tree.Nodes[0].Nodes.Add("berry");
                    ToolStripItem hasA = menu.Items.Add("a"), startsWithB = menu.Items.Add("b"), endsWithY = menu.Items.Add("y");
                    var filters = new Dictionary<ToolStripItem, TreeViewEmphasizer.FilterEmphasizedNodesMethod>
                    {
                        { hasA, n => n.Text.Contains("a") },
                        { startsWithB, n => n.Text.StartsWith("b") },
                        { endsWithY, n => n.Text.EndsWith("y") },
                    };
                    // Includes the child "berry", so the filters must reach nested nodes too.
                    List<TreeNode> nodes = new List<TreeNode> { tree.Nodes[0], tree.Nodes[1], tree.Nodes[2], tree.Nodes[0].Nodes[0] };
                    // Joins, in list order, the texts of the nodes that have a given style; ""
                    // means none has it.
                    Func<Func<TreeNode, bool>, string> which = style => string.Join(",", nodes.Where(style).Select(n => n.Text));
                    using (TreeViewEmphasizer emphasizer = new TreeViewEmphasizer(filters, tree))
                    {
                        // In the order clicked, the filters get yellow background, bold and
                        // italic: contains "a" → apple, banana; starts with "b" → banana, berry;
                        // ends with "y" → cherry, berry.
                        hasA.PerformClick();
                        startsWithB.PerformClick();
                        endsWithY.PerformClick();
                        Assert.Equal("apple,banana", which(n => n.BackColor == Color.Yellow));
                        Assert.Equal("banana,berry", which(n => n.NodeFont.Bold));
                        Assert.Equal("cherry,berry", which(n => n.NodeFont.Italic));
                        // Each active filter's menu item shows an image.
                        Assert.True(hasA.Image != null && startsWithB.Image != null && endsWithY.Image != null);

                        // The yellow filter moves on to bold, which its former filter leaves.
                        hasA.PerformClick();
                        // No node is yellow any more; the "a" filter now gives bold to apple and
                        // banana, and "berry" loses its bold.
                        Assert.Equal("", which(n => n.BackColor == Color.Yellow));
                        Assert.Equal("apple,banana", which(n => n.NodeFont.Bold));
                        // The "b" filter, left without a style, loses its image.
                        Assert.Null(startsWithB.Image);

                        emphasizer.StopEmphasize();
                        // After StopEmphasize no node is bold or italic.
                        Assert.Equal("", which(n => n.NodeFont.Bold || n.NodeFont.Italic));
                    }
                }
            });
        }

        [Fact]
        public void MultiResizableControlRowResizesItsControls()
        {
            GuiThread.Run(() =>
            {
                using (Form form = GuiThread.ShownForm(500, 100))
                {
                    // Fills a form 500 px wide and 100 px high.
                    MultiResizableControlRow row = new MultiResizableControlRow();
                    row.Dock = DockStyle.Fill;
                    form.Controls.Add(row);
                    Control[] controls = { new TextBox(), new TextBox(), new TextBox() };
                    controls[0].Width = 100;
                    controls[1].Width = 150;
                    foreach (Control control in controls)
                        row.AddControl(control);
                    // Each column starts as wide as its control was.
                    Assert.Equal(new[] { 100, 150 }, controls.Take(2).Select(c => c.Width));

                    List<string> resized = new List<string>();
                    // The event passes the control to the right of the moved splitter and the new
                    // position, recorded as "index@x".
                    row.EventSplitContainerResize += (right, x) => resized.Add(Array.IndexOf(controls, right) + "@" + x);
                    row.SetWidth(160, controls[0]);
                    Assert.Equal(160, controls[0].Width);
                    // Setting the first control to 160 px raises the event with control 1 at x =
                    // 160.
                    Assert.Equal("1@160", resized.Last());
                    row.SetWidthPercent(50, controls[1]);
                    // Half the row's width with integer division, for example 242 for a 484 px
                    // row.
                    Assert.Equal(row.Width / 2, controls[1].Width);

                    // Returns the removed controls from the rightmost inwards.
                    Assert.Equal(new[] { controls[2], controls[1] }, row.ClearControlsAtRight(controls[0]));
                    Assert.Equal(new[] { controls[0] }, row.GetRowControls());
                }
            });
        }

        [Fact]
        public void TextBoxWithImageShowsItsImageInASquareCorner()
        {
            GuiThread.Run(() =>
            {
                using (Form form = GuiThread.ShownForm())
                {
                    TextBoxWithImage box = new TextBoxWithImage();
                    form.Controls.Add(box);
                    Image image = new Bitmap(16, 16);
                    box.Image = image;
                    // The box holds exactly one PictureBox, which shows the image.
                    PictureBox picture = box.Controls.OfType<PictureBox>().Single();
                    // The same Image instance is used, not a copy.
                    Assert.Same(image, picture.BackgroundImage);
                    Assert.Equal(new Point(0, 0), picture.Location);
                    // A 20 pt font makes the text box taller, so the picture must resize with it.
                    box.Font = new Font(box.Font.FontFamily, 20);
                    Assert.Equal(box.Height - picture.Margin.Vertical, picture.Height);
                    // The picture stays square at the box's height minus its own vertical margin.
                    Assert.Equal(picture.Height, picture.Width);
                }
            });
        }
    }
}
