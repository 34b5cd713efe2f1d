/*
 * Tests GameFrameForm by showing a real form and calling its private event handlers by name
 * through the Ui base's Call, Field and Pump. The tests then read the GameFrameCtl it hosts.
 * Handlers that open a dialog are run through WhileModal, which acts on the dialog from inside the
 * dialog's own message loop. The save and record tests read the files written under Home's
 * pictures folder back and check their contents.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GameOfLife;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>The jobs of the /frame window, through its own handlers.</summary>
    public class FrameTests : Ui
    {
        readonly GameFrameForm form;
        readonly GameFrameCtl ctl;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a new form.
        /// </summary>
        public FrameTests()
        {
            form = new GameFrameForm();
            form.Show();
            // Pumping messages lets the form load before its control field is read.
            Pump(200);
            ctl = Field<GameFrameCtl>(form, "gameFrameCtl1");
        }

        /// <summary>
        /// For handlers that use neither sender nor arguments.
        /// </summary>
        void Click(string handler) { Call(form, handler, null, EventArgs.Empty); }

        /// <summary>Runs action once a modal window is up, while the handler waits for it.</summary>
        void WhileModal(Action<Form> action, Action handler)
        {
            // A WinForms Timer ticks on the UI thread. ShowDialog inside the handler runs its own
            // message loop, so ticks still come while the handler is blocked.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form modal = Application.OpenForms.Cast().FirstOrDefault(f => f.Modal);
                if (modal == null) return;
                // Stopping before the action keeps it from running twice if the action pumps
                // messages.
                timer.Stop();
                action(modal);
            };
            timer.Start();
            // If no dialog ever opens, the handler returns and the timer is disposed without
            // running the action. The finally also disposes it when the handler throws.
            try { handler(); } finally { timer.Dispose(); }
        }

        [Fact]
        public void PatternDropDownListsTheSixteenAndPickingOneReseeds()
        {
            var pattern = Field<RibbonButton>(form, "ribbonButtonPattern");
            Assert.Equal(18, pattern.DropDownItems.Count); // 16 patterns, separator, Open...
            Call(form, "ribbonButtonPattern_DropDownShowing", null, EventArgs.Empty);
            // At start the first pattern is current, and showing the list checks it alone.
            Assert.True(pattern.DropDownItems[0].Checked);
            Assert.Equal(1, pattern.DropDownItems.Count(i => i.Checked));

            Call(form, "ribbonButtonPattern_DropDownItemClicked_1", pattern, new RibbonItemEventArgs(pattern.DropDownItems[5]));
            Pump(100);
            // Picking item 5 sets pattern 5, restarts the run, and shows its name in the status
            // bar.
            Assert.Equal(5, ctl.GameConfig.pattern);
            Assert.True(ctl.IsRunning);
            Assert.Equal("Cross", Field<ToolStripStatusLabel>(form, "toolStripStatusLabelPattern").Text);
        }

        [Fact]
        public void SpeedStepsBy20Within20To2000()
        {
            var speed = Field<RibbonUpDown>(form, "ribbonUpDownSpeed");
            // 1990 + 20 = 2010 is capped at 2000.
            speed.TextBoxText = "1990";
            Call(form, "ribbonUpDownSpeed_UpButtonClicked", speed, null);
            Assert.Equal(2000, ctl.Speed);
            // 30 - 20 = 10 is raised to the floor of 20.
            speed.TextBoxText = "30";
            Call(form, "ribbonUpDownSpeed_DownButtonClicked", speed, null);
            Assert.Equal(20, ctl.Speed);
            // This step starts from 20, not from the box's 30, giving 40, which
            // GameConfig.interval also holds.
            Call(form, "ribbonUpDownSpeed_UpButtonClicked", speed, null);
            Assert.Equal(40, ctl.GameConfig.interval);
        }

        [Fact]
        public void CellSizeItemsSetTheLevelAndTheFaceStepsToLargerCells()
        {
            var cellSize = Field<RibbonButton>(form, "ribbonButtonCellSize");
            Click("ribbonButtonStart_Click");
            // Item 4 is the 16 px size, the largest.
            Call(form, "ribbonButtonCellSize_DropDownItemClicked", cellSize, new RibbonItemEventArgs(cellSize.DropDownItems[4])); // 16px
            Assert.Equal(16, ctl.CellSize);
            // The face button steps cell size up and wraps from the largest to the smallest: level
            // 4, 1 px; the next click gives 2 px.
            Click("ribbonButtonCellSize_Click"); // from the largest cells back to the smallest
            Assert.Equal(4, ctl.GetResolution());
            Assert.Equal(1, ctl.CellSize);
            Click("ribbonButtonCellSize_Click");
            Assert.Equal(2, ctl.CellSize);
            Assert.False(ctl.IsSuspended);
            Assert.True(ctl.IsRunning);
        }

        [Fact]
        public void PaletteItemsSwitchBetweenDefaultAndFiles()
        {
            var cycle = Field<RibbonButton>(form, "ribbonButtonColorCycle");
            var palette = Field<RibbonButton>(form, "ribbonButtonColorPalette");
            // The palette list is off until colour cycling is on.
            Assert.False(palette.Enabled);
            // The handler reads Checked, so it is set before the call.
            cycle.Checked = true;
            Click("ribbonButtonColorCycle_Click");
            Assert.True(palette.Enabled && ctl.ColorCycleMode);
            Assert.False(Field<RibbonButton>(form, "ribbonButtonColor").Enabled);
            Assert.Equal("Default palette", ctl.ActPaletteName);

            // Single fails unless exactly one item is named Fire.
            RibbonItem fire = palette.DropDownItems.Cast<RibbonItem>().Single(i => i.Text == "Fire");
            Call(form, "ribbonButtonColorPalette_DropDownItemClicked_1", palette, new RibbonItemEventArgs(fire));
            Assert.True(ctl.UsePeletteFiles);
            Assert.Equal("fire", ctl.ActPaletteName);
            Call(form, "ribbonButtonColorPalette_DropDownItemClicked_1", palette, new RibbonItemEventArgs(palette.DropDownItems[0]));
            Assert.False(ctl.UsePeletteFiles);
            ctl.SetColor(System.Drawing.Color.Red); // the colour dialog's OK; the default palette follows it
            using (var bmp = new System.Drawing.Bitmap(800, 800))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp)) ctl.GRID.DrawGrid(g, ctl.GameConfig);
                // With 8 px cells, cell (2, 1)'s centre is at x = 2 * 8 + 4 = 20, y = 1 * 8 + 4 =
                // 12.
                var live = bmp.GetPixel(2 * 8 + 4, 1 * 8 + 4); // the glider's top cell
                Assert.True(live.R > 0 && live.G == 0 && live.B == 0);
            }

            Field<RibbonButton>(form, "ribbonButtonInverseColor").Checked = true;
            Call(form, "ribbonButtonInverseColor_Click", Field<RibbonButton>(form, "ribbonButtonInverseColor"), EventArgs.Empty);
            Assert.True(ctl.GameConfig.inverse);
        }

        [Fact]
        public void BornBoxesSetTheBitOfTheirLabel()
        {
            var three = Field<RibbonCheckBox>(form, "ribbonCheckBox13");
            Assert.Equal("3", three.Text);
            Assert.True(three.Checked); // SetRules showed Conway's B3 at start
            // A box labelled n stands for bit n - 1, so unchecking 3 clears bit 2 and leaves no
            // born rule.
            three.Checked = false;
            Call(form, "ribbonCheckBox1_16_CheckChanged", three, EventArgs.Empty);
            Assert.Equal(0, ctl.GameConfig.BornRuleB);
            var six = Field<RibbonCheckBox>(form, "ribbonCheckBox12");
            six.Checked = true;
            Call(form, "ribbonCheckBox1_16_CheckChanged", six, EventArgs.Empty);
            Assert.Equal(1 << 5, ctl.GameConfig.BornRuleB);
            three.Checked = true;
            Call(form, "ribbonCheckBox1_16_CheckChanged", three, EventArgs.Empty);
            // Born on 6 and 3: 32 | 4 = 36.
            Assert.Equal((1 << 5) | (1 << 2), ctl.GameConfig.BornRuleB);
        }

        [Fact]
        public void RulesFormOkAppliesBothRules()
        {
            WhileModal(modal =>
            {
                // The dialog's boxes alternate survival and born, so survival n is at 2(n - 1) and
                // born n at 2(n - 1) + 1.
                var boxes = modal.Controls.OfType<CheckBox>().ToList(); // survival i, born i, ...
                boxes[2 * 0].Checked = true;  // survival 1
                boxes[2 * 5 + 1].Checked = true; // born 6
                modal.AcceptButton.PerformClick();
            }, () => Click("ribbonPanelRules_ButtonMoreClick"));
            // Survival 1 joins Conway's 2 and 3: bits 0, 1 and 2 make 0x07. Born 6 and 3 give
            // 0x24.
            Assert.Equal(0x07, ctl.GameConfig.SurvivalRuleB);
            Assert.Equal(0x24, ctl.GameConfig.BornRuleB);
            // The dialog's OK also updates the ribbon's boxes: the one labelled 6 is now checked.
            Assert.True(Field<RibbonCheckBox>(form, "ribbonCheckBox12").Checked);
        }

        [Fact]
        public void SaveWritesAPngOfTheGrid()
        {
            Click("ribbonButtonStart_Click");
            Pump(200);
            string said = null;
            WhileModal(modal => { said = modal.Controls.Cast<Control>().Select(c => c.Text).FirstOrDefault(t => t.EndsWith(".png")) ?? modal.Text; modal.Close(); },
                () => Click("ribbonButtonSave_Click"));
            // Exactly one picture must have been written.
            string png = Directory.GetFiles(Path.Combine(Home, "pictures"), "*.png").Single();
            using (var image = new System.Drawing.Bitmap(png))
            {
                Assert.Equal(new System.Drawing.Size(800, 800), image.Size);
                Assert.Equal(System.Drawing.Color.Black.ToArgb(), image.GetPixel(400, 20).ToArgb()); // the grid, not the ribbon
            }
            Assert.True(ctl.IsRunning);
        }

        [Fact]
        public void RecordWritesAMotionJpegAvi()
        {
            Click("ribbonButtonStart_Click");
            Click("ribbonButtonRecord_Click");
            Pump(1500);
            // The message is read while recording is still on.
            var message = Field<ToolStripStatusLabel>(form, "toolStripStatusLabelMessage").Text;
            Click("ribbonButtonRecord_Click");
            Assert.StartsWith("Recording:", message);
            AssertAviWithFrames();
        }

        [Fact]
        public void ClosingTheWindowEndsTheRecording()
        {
            Click("ribbonButtonStart_Click");
            Click("ribbonButtonRecord_Click");
            Pump(500);
            form.Close();
            AssertAviWithFrames();
        }

        /// <summary>The one .avi written is a RIFF AVI with at least one frame.</summary>
        void AssertAviWithFrames()
        {
            byte[] avi = File.ReadAllBytes(Directory.GetFiles(Path.Combine(Home, "pictures"), "*.avi").Single());
            Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
            Assert.Equal("AVI ", Encoding.ASCII.GetString(avi, 8, 4));
            // In an AVI, the 12-byte RIFF header, the 12-byte hdrl list header and the 8-byte avih
            // chunk header put the main header at 32. Its fifth field, the total frame count,
            // therefore sits at 32 + 4 * 4 = 48.
            Assert.True(BitConverter.ToInt32(avi, 48) > 0); // avih dwTotalFrames
        }

        [Fact]
        public void DesignedCellsReachTheGrid()
        {
            ctl.SetResolution(0); // 50 x 50 cells
            WhileModal(modal =>
            {
                var design = (DesignForm)modal;
                // Design cells are 10 px here, so (25, 25) falls in cell 2, 2.
                Call(design, "paneDesign_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 25, 25, 0)); // cell 2,2
                Call(design, "paneDesign_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 105, 205, 0));
                // The drag along y = 205 (row 20) passes x = 105, 115, 125 and 135, that is,
                // columns 10 to 13.
                for (int x = 105; x <= 135; x += 10)
                    Call(design, "paneDesign_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, x, 205, 0));
                Call(design, "paneDesign_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 135, 205, 0));
                Call(design, "paneDesign_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 135, 205, 0));
                Call(design, "btnReturn_Click", null, EventArgs.Empty);
            }, () => Click("ribbonButtonDesigner_Click"));
            // Pausing keeps new generations from changing the cells while they are read.
            Click("ribbonButtonPause_Click");
            // Cells are indexed [column, row].
            var cells = Cells(ctl.GRID, ctl.GameConfig, 50);
            Assert.True(cells[2, 2]);
            Assert.True(cells[10, 20] && cells[11, 20] && cells[12, 20] && cells[13, 20], "the drag's cells, the last one too");
        }

        [Fact]
        public void StyleSwapsAndResizeCentresAndSuspends()
        {
            var ribbon = Field<Ribbon>(form, "ribbon");
            RibbonOrbStyle before = ribbon.OrbStyle;
            // The style button toggles between two orb styles, so a second click restores the
            // first.
            Click("ribbonButtonStyle_Click");
            Assert.NotEqual(before, ribbon.OrbStyle);
            Click("ribbonButtonStyle_Click");
            Assert.Equal(before, ribbon.OrbStyle);

            Click("ribbonButtonStart_Click");
            Click("GameFrameForm_ResizeBegin");
            // Starting a resize suspends and stops the run.
            Assert.True(ctl.IsSuspended && !ctl.IsRunning);
            form.Width += 200;
            Pump(100);
            // The control is centred: a client width of 1000 and a control width of 800 give Left
            // = 100.
            Assert.Equal((form.ClientSize.Width - ctl.Width) / 2, ctl.Left);
            Click("GameFrameForm_ResizeEnd");
            // Ending the resize starts the run again.
            Assert.True(ctl.IsRunning);
        }
    }
}
