/*
 * Hosts the simulation control inside a ribbon window and keeps the ribbon, status strip and
 * control in step. Ribbon handlers push changes into gameFrameCtl1 (pattern, speed, cell-size
 * level, colours, palettes, survival and born rules, start and pause). The control reports back
 * through OnDrawGrid, and every such event ends in UpdateUI, which reads the state back from the
 * control and its GameConfig. Load fills the pattern and palette dropdowns, then copies the saved
 * speed, rules and ribbon style into the ribbon. The static pattern table is shared:
 * GameConfig.pattern, each pattern item's Tag and the status label all index into it.
 */
using SharpAvi;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace GameOfLife
{
    public partial class GameFrameForm : Form
    {
        /// <summary>
        /// Order matters: the position is the value stored in GameConfig.pattern and in each
        /// pattern item's Tag. Each name must also map to an image key, lowercased with spaces
        /// turned into dashes, e.g. "Two Guns fighting" becomes "two-guns-fighting.png", so
        /// renaming an entry changes its icon lookup.
        /// </summary>
        internal static readonly string[] game_types = new string[] { "Glider", "Glider-Gun", "Two Guns fighting", "Square", "Random", "Cross", "Diagonals", "Grid", "Grid 2", "Line", "Crossed square", "Fish", "SpaceShip", "HalfMax", "LinePuffer", "GreyShip" };
        /// <summary>
        /// Created when recording starts and disposed when it stops. The paint handler reads its
        /// FrameCount only while RECORDING is true.
        /// </summary>
        private Recorder Rec;
        /// <summary>
        /// Flipped only by ribbonButtonRecord_Click, which also creates and disposes Rec.
        /// </summary>
        private bool RECORDING = false;

        public GameFrameForm()
        {
            InitializeComponent();
            statusStrip.Renderer = new CustomToolStripRenderer();
            // GameConfig.pattern must be a valid index into game_types here, in the pattern
            // dropdown and in UpdateUI.
            gameFrameCtl1.GameType = game_types[gameFrameCtl1.GameConfig.pattern];
            GameFrameHelper.SetBackground(panel1, 8, SystemColors.ControlLightLight);
        }

        private void GameFrameForm_Load(object sender, EventArgs e)
        {
            InitializePatternsDropDown();
            ribbonUpDownSpeed.TextBoxText = this.gameFrameCtl1.GameConfig.interval.ToString();
            InitializeColorPalettaDropDown();
            // Reuses the Cycle handler so that ColorCycleMode and the Palette button's enabled
            // state follow the Cycle button's checked state at startup. It also turns palette
            // files off.
            ribbonButtonColorCycle_Click(sender, e);
            SetRules(this.gameFrameCtl1.GameConfig);
            // A stored style equal to 0 toggles between 2010 and 2013 instead of selecting a
            // style, because SwapAndChangeStyle treats 0 as the swap request.
            SwapAndChangeStyle(gameFrameCtl1.GameConfig.OrbStyle);
            UpdateUI();
        }
        #region Office 2010 or 2013
        private void ribbonButtonStyle_Click(object sender, EventArgs e)
        {
            // Passing 0 makes SwapAndChangeStyle flip the current style.
            SwapAndChangeStyle(0);
        }
        private void SwapAndChangeStyle(RibbonOrbStyle style = 0)
        {
            if (style == 0)
                ribbon.OrbStyle = ribbon.OrbStyle == RibbonOrbStyle.Office_2010 ? RibbonOrbStyle.Office_2013 : RibbonOrbStyle.Office_2010;
            else
                ribbon.OrbStyle = style;
            // Reapplied after every style change so the caption bar stays hidden, as set in the
            // designer.
            ribbon.CaptionBarVisible = false;
        }
        #endregion

        #region Pattern ribbon dropdown
        private void InitializePatternsDropDown()
        {
            int i = 0;
            RibbonButton _button;
            // Each item's Value is the pattern name, which MenuCheckPattern matches against. Its
            // Tag is the boxed int index that the click handler unboxes.
            foreach (var item in game_types)
            {
                _button = new RibbonButton();
                _button.Text = item;
                _button.Value = item;
                _button.Tag = i++;
                _button.SmallImage = imageListGameType.Images[item.ToLower().Replace(' ', '-') + ".png"];
                ribbonButtonPattern.DropDownItems.Add(_button);
            }
            ribbonButtonPattern.DropDownItems.Add(new RibbonSeparator());
            RibbonButton btnOpen = new RibbonButton();
            btnOpen.Text = "&Open...";
            btnOpen.Value = (i).ToString();
            // The trailing "Open..." entry gets Tag -1 and, as Value, the number of patterns ("16"
            // for the current table). It is added disabled.
            btnOpen.Tag = -1;
            btnOpen.Enabled = false;
            ribbonButtonPattern.DropDownItems.Add(btnOpen);
        }
        private void MenuCheckPattern(string value)
        {
            // Separators are skipped and every other item is checked or unchecked against the
            // current pattern name.
            for (int i = 0; i < ribbonButtonPattern.DropDownItems.Count; i++)
            {
                if (ribbonButtonPattern.DropDownItems[i] is RibbonSeparator)
                    continue;
                GameFrameHelper.RibbonItemChekedSwap(ribbonButtonPattern.DropDownItems[i], value);
            }
        }
        private void ribbonButtonPattern_DropDownShowing(object sender, EventArgs e)
        {
            MenuCheckPattern(game_types[gameFrameCtl1.GameConfig.pattern]);
        }
        private void ribbonButtonPattern_DropDownItemClicked_1(object sender, RibbonItemEventArgs e)
        {
            // The simulation is paused, the pattern index is saved in the config, the grid is
            // rebuilt from the pattern name and the run restarts. Saving the index first is what
            // lets UpdateUI and the dropdown check mark show the new pattern.
            gameFrameCtl1.Pause();
            gameFrameCtl1.GameConfig.pattern = (int)e.Item.Tag;
            gameFrameCtl1.GRID.InitGrid(game_types[(int)e.Item.Tag]);
            gameFrameCtl1.Start();
        }
        private void ribbonButtonPattern_Click(object sender, EventArgs e)
        {
            // A click on the main part of the split button reseeds the grid with the pattern
            // already selected, without changing the config.
            gameFrameCtl1.Pause();
            gameFrameCtl1.GRID.InitGrid(game_types[gameFrameCtl1.GameConfig.pattern]);
            gameFrameCtl1.Start();
        }
        #endregion

        #region ColorColorPaletts ribbon dropdown
        private void InitializeColorPalettaDropDown()
        {
            int i = 0;
            // The built-in default entry is marked with Tag -1, which the click handler reads as
            // "palette files off".
            this.ribbonButtonColorPaletteDefault.Tag = -1;
            // The separator is added only when at least one palette name exists.
            if(gameFrameCtl1.GRID.GetPaletteNames.Count>0)
                ribbonButtonColorPalette.DropDownItems.Add(new RibbonSeparator());
            foreach (var item in gameFrameCtl1.GRID.GetPaletteNames)
            {
                RibbonButton _button;
                _button = new RibbonButton();
                // Leading '.' and then '\' characters are stripped, and the first letter is
                // uppercased, e.g. ".\fire" is shown as "Fire".
                var itemtrim = item.TrimStart('.').TrimStart('\\');
                _button.Text = itemtrim.Substring(0, 1).ToUpper();
                _button.Text += itemtrim.Substring(1, itemtrim.Length - 1);
                // Value and Tag are the zero-based palette index, and the icon shows i after the
                // increment, so the first palette has Value "0" and icon "1".
                _button.Value = i.ToString();
                _button.Tag = i++;

                _button.SmallImage = GameFrameHelper.DrawText(new Size(16, 16), i.ToString(), new Font("Curier New", 8f, FontStyle.Bold), Color.White, Color.DeepSkyBlue);
                ribbonButtonColorPalette.DropDownItems.Add(_button);
            }
        }
        private void ribbonButtonColorPalette_DropDownItemClicked_1(object sender, RibbonItemEventArgs e)
        {
            // Tag -1 (the default entry) turns palette files off and leaves ActPalette as it was.
            // Any other Tag turns them on and selects that index.
            if ((int)e.Item.Tag == -1)
            {
                this.gameFrameCtl1.UsePeletteFiles = false;
            }
            else
            {
                this.gameFrameCtl1.UsePeletteFiles = true;
                this.gameFrameCtl1.ActPalette=(int)e.Item.Tag;
            }
        }
 

        private void MenuCheckColorPalette(string value)
        {
            // With palette files off, only the item at position 0 (the default entry) is checked.
            // Otherwise each non-separator item is compared with the config's palette index as a
            // string.
            for (int i = 0; i < ribbonButtonColorPalette.DropDownItems.Count; i++)
            {
                if (ribbonButtonColorPalette.DropDownItems[i] is RibbonSeparator)
                    continue;
                else if(!this.gameFrameCtl1.UsePeletteFiles)
                    this.ribbonButtonColorPalette.DropDownItems[i].Checked = (i == 0) ? true : false;
                else
                    GameFrameHelper.RibbonItemChekedSwap(ribbonButtonColorPalette.DropDownItems[i], value);
            }
        }
        private void ribbonButtonColorPalette_DropDownShowing(object sender, EventArgs e)
        {
            MenuCheckColorPalette(gameFrameCtl1.GameConfig.ActPalette.ToString());
        }
        private void ribbonButtonColorCycle_Click(object sender, EventArgs e)
        {
            // The chained assignment sets ColorCycleMode and the Palette button's enabled state
            // from the Cycle button's checked state. Turning cycle mode on or off also drops back
            // to the default palette.
            gameFrameCtl1.ColorCycleMode = ribbonButtonColorPalette.Enabled=ribbonButtonColorCycle.Checked;
            this.gameFrameCtl1.UsePeletteFiles = false;
        }

        #endregion

        #region Start / Pause
        private void ribbonButtonStart_Click(object sender, EventArgs e)
        {
            gameFrameCtl1.Start();
        }

        private void ribbonButtonPause_Click(object sender, EventArgs e)
        {
            gameFrameCtl1.Pause();
        }
        #endregion

        #region Speed
        private void ribbonUpDownSpeed_TextBoxTextChanged(object sender, EventArgs e)
        {
            // Text editing is disabled in the designer, so this text changes only through Load and
            // the up/down handlers, which write whole numbers. The new speed reaches the control
            // only through this handler, since the up/down handlers just rewrite the text.
            int value = int.Parse(ribbonUpDownSpeed.TextBoxText);
            gameFrameCtl1.SetSpeed(value);
        }

        private void ribbonUpDownSpeed_DownButtonClicked(object sender, MouseEventArgs e)
        {
            // Example: 30 minus 20 gives 10, which is raised to 20. Only the lower bound is
            // enforced here.
            int val = int.Parse(ribbonUpDownSpeed.TextBoxText) - 20; // StepValue4Speed
            if (val < 20) // Min
                val = 20;
            ribbonUpDownSpeed.TextBoxText = val.ToString();
        }

        private void ribbonUpDownSpeed_UpButtonClicked(object sender, MouseEventArgs e)
        {
            // Example: 1990 plus 20 gives 2010, which is cut to 2000. Only the upper bound is
            // enforced here.
            int val = int.Parse(ribbonUpDownSpeed.TextBoxText) + 20; // StepValue4Speed
            if (val > 2000) // Max
                val = 2000;
            ribbonUpDownSpeed.TextBoxText = val.ToString();
        }
        #endregion

        #region Cell size / Resolution
        private void ribbonButtonCellSize_DropDownItemClicked(object sender, RibbonItemEventArgs e)
        {
            // Item Values are level strings. Per the designer, level "4" is 1px cells and level
            // "0" is 16px cells.
            gameFrameCtl1.SetResolution(int.Parse(e.Item.Value));
        }

        private void ribbonButtonCellSize_Click(object sender, EventArgs e)
        {
            // Skip a resolution level from higher to lower value, then start from there
            int maxlevel = gameFrameCtl1.GameConfig.ScreenResolutions.Length;
            int nextlevel = gameFrameCtl1.GetResolution();
            // Lowers the level by one, so cells get larger. From level 0 it wraps to the last
            // level, e.g. with 5 entries, 0 goes to 4.
            nextlevel = (nextlevel > 0) ? nextlevel - 1 : maxlevel - 1;
            gameFrameCtl1.SetResolution(nextlevel);
        }

        private void ribbonButtonCellSize_DropDownShowing(object sender, EventArgs e)
        {
            // Every item is unchecked, and then the one whose string Tag equals the current level
            // is checked, so exactly one mark remains when a level matches.
            for (int j = 0; j < ribbonButtonCellSize.DropDownItems.Count; j++)
            {
                // Uncheck
                if (ribbonButtonCellSize.DropDownItems[j].Checked)
                    ribbonButtonCellSize.DropDownItems[j].Checked = false;
                // Check
                if ((string)ribbonButtonCellSize.DropDownItems[j].Tag == gameFrameCtl1.GetResolution().ToString())
                    ribbonButtonCellSize.DropDownItems[j].Checked = true;
            }
        }
        #endregion

        private void ribbonButtonColor_Click(object sender, EventArgs e)
        {
            // The dialog starts at the current front colour. Cancelling leaves the colour
            // unchanged.
            ColorDialog colordlg=new ColorDialog();
            colordlg.Color = this.gameFrameCtl1.FrontColor;
            if (colordlg.ShowDialog() != DialogResult.OK)
                return;
            this.gameFrameCtl1.SetColor(colordlg.Color);
        }
        private void ribbonButtonInverseColor_Click(object sender, EventArgs e)
        {
            // The Inverse button has CheckOnClick, so Checked already holds the new state when
            // Click arrives.
            gameFrameCtl1.SetInverze(((RibbonButton)sender).Checked);
        }
        private void GameFrameForm_Resize(object sender, EventArgs e)
        {
            Point ctlpos = new Point();
            // Centres the control horizontally in the client area. With client width 824 and
            // control width 800, X = 12, which matches the designer location. A client narrower
            // than the control gives a negative X.
            ctlpos.X = (this.ClientSize.Width - gameFrameCtl1.Size.Width) / 2;
            gameFrameCtl1.Location = new Point(ctlpos.X, gameFrameCtl1.Location.Y);
        }

        private void GameFrameForm_ResizeBegin(object sender, EventArgs e)
        {
            // The control is suspended while the user drags the window edge and resumed at
            // ResizeEnd.
            gameFrameCtl1.Suspend();
        }

        private void GameFrameForm_ResizeEnd(object sender, EventArgs e)
        {
            gameFrameCtl1.Resume();
        }

        #region GameFrameCtl delegate
        private void gameFrameCtl1_OnDrawGrid(object sender, GameFrameCtl.DrawGridEventArgs e)
        {
            switch (e.Type)
            {
                case GameFrameCtl.DrawGridEventType.Paint:
                    // Formatted with group separators, e.g. tick 12345 shows as "12,345" under an
                    // English culture.
                    toolStripStatusLabelTimerTick.Text = $"{e.Tick:N0}";
                    if (!RECORDING)
                    {
                        this.toolStripStatusLabelMessage.Text = e.Type.ToString();
                        // Image.Tag records which icon is shown, so the image is replaced only
                        // when it actually changes.
                        if ((string)toolStripStatusLabelMessage.Image.Tag != "Event")
                        {
                            toolStripStatusLabelMessage.Image = imageListForm.Images["Event"];
                            toolStripStatusLabelMessage.Image.Tag = "Event";
                        }
                    }
                    else
                    {
                        toolStripStatusLabelMessage.Text = $"{"Recording: "} {Rec.FrameCount:N0} frame.";
                        // On every fifth frame count the icon alternates between RecordStop and
                        // RecordOff, giving a blink while recording. From any other icon it
                        // switches to RecordOff first.
                        if (Rec.FrameCount % 5 == 0)
                        {
                            if ((string)toolStripStatusLabelMessage.Image.Tag == "RecordOff")
                            {
                                toolStripStatusLabelMessage.Image = imageListForm.Images["RecordStop"];
                                toolStripStatusLabelMessage.Image.Tag = "RecordStop";
                            }
                            else
                            {
                                toolStripStatusLabelMessage.Image = imageListForm.Images["RecordOff"];
                                toolStripStatusLabelMessage.Image.Tag = "RecordOff";
                            }
                        }
                    }
                    break;
                case GameFrameCtl.DrawGridEventType.Suspend:
                case GameFrameCtl.DrawGridEventType.Resume:
                case GameFrameCtl.DrawGridEventType.Start:
                case GameFrameCtl.DrawGridEventType.Pause:
                    this.toolStripStatusLabelMessage.Text = e.Type.ToString();
                    break;
                case GameFrameCtl.DrawGridEventType.ModifyColorCycleMode:
                    // The Color button is disabled while colour cycling is active.
                    this.ribbonButtonColor.Enabled = !e.ColorCylceMode;
                    break;
            }
            // Runs after every event type, so the Start, Pause, Save and Record buttons follow
            // IsRunning.
            UpdateUI();
        }
        #endregion

        #region UpdateUI

        private void UpdateUI()
        {
            // Start and Pause are kept mutually exclusive, and Save and Record are available only
            // while the simulation runs.
            this.ribbonButtonStart.Enabled = !this.gameFrameCtl1.IsRunning;
            this.ribbonButtonPause.Enabled = this.gameFrameCtl1.IsRunning;
            this.ribbonButtonRecord.Enabled=this.ribbonButtonSave.Enabled= this.gameFrameCtl1.IsRunning;

            toolStripStatusLabelPattern.Text = game_types[gameFrameCtl1.GameConfig.pattern];
            toolStripStatusLabelSpeed.Text = gameFrameCtl1.Speed.ToString() + " ms";
            toolStripStatusLabelCellSize.Text = gameFrameCtl1.CellSize.ToString() + " px";
            toolStripStatusLabelColorPalette.Text = this.gameFrameCtl1.ActPaletteName;
        }
        #endregion

        private void GameFrameForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The config is saved before any recording stops. Calling the Record handler while
            // recording flips RECORDING off and disposes Rec.
            this.gameFrameCtl1.GameConfig.SaveConfig();
            if (RECORDING)
                ribbonButtonRecord_Click(sender, e);
        }
        /// <summary>
        /// Shared by all 16 checkboxes, and the Tag selects the rule set. Bit n is taken from
        /// the checkbox labelled n+1, i.e. neighbour count n+1: checking 2 and 3 gives
        /// 0b0000_0110 = 6. The Born boxes 9..16 are labelled 1,5,2,6,3,7,4,8 in panel order.
        /// </summary>
        private void ribbonCheckBox1_16_CheckChanged(object sender, EventArgs e)
        {
            // Both rule bytes are rebuilt from all eight boxes of the changed set, not just the
            // clicked box, so the byte always matches every box in that set.
            RibbonCheckBox cb = (RibbonCheckBox)sender;
            byte rule = 0;
            switch ((string)cb.Tag)
            {
                case "Survival":
                    rule |= (byte)(ribbonCheckBox1.Checked ? (1 << 0) : 0);
                    rule |= (byte)(ribbonCheckBox2.Checked ? (1 << 1) : 0);
                    rule |= (byte)(ribbonCheckBox3.Checked ? (1 << 2) : 0);
                    rule |= (byte)(ribbonCheckBox4.Checked ? (1 << 3) : 0);
                    rule |= (byte)(ribbonCheckBox5.Checked ? (1 << 4) : 0);
                    rule |= (byte)(ribbonCheckBox6.Checked ? (1 << 5) : 0);
                    rule |= (byte)(ribbonCheckBox7.Checked ? (1 << 6) : 0);
                    rule |= (byte)(ribbonCheckBox8.Checked ? (1 << 7) : 0);
                    gameFrameCtl1.SetSurvivalRuleB(rule);
                    break;
                case "Born":
                    rule |= (byte)(ribbonCheckBox9.Checked ? (1 << 0) : 0);
                    // Box 10 is labelled 5, so it sets bit 4. The Born bit order follows the
                    // labels, not the box numbers.
                    rule |= (byte)(ribbonCheckBox10.Checked ? (1 << 4) : 0);
                    rule |= (byte)(ribbonCheckBox11.Checked ? (1 << 1) : 0);
                    rule |= (byte)(ribbonCheckBox12.Checked ? (1 << 5) : 0);
                    rule |= (byte)(ribbonCheckBox13.Checked ? (1 << 2) : 0);
                    rule |= (byte)(ribbonCheckBox14.Checked ? (1 << 6) : 0);
                    rule |= (byte)(ribbonCheckBox15.Checked ? (1 << 3) : 0);
                    rule |= (byte)(ribbonCheckBox16.Checked ? (1 << 7) : 0);
                    gameFrameCtl1.SetBornRuleB(rule);
                    break;
            }
        }
        public bool GetBit(byte b,int bitNumber )
        {
           // Example: b = 6 (0b110). Bit 1 gives 6 & 2 = 2, so true. Bit 0 gives 6 & 1 = 0, so
           // false.
           return (b & (1 << bitNumber)) != 0;
        }
        /// <summary>
        /// Inverse of ribbonCheckBox1_16_CheckChanged, using the same label-to-bit mapping so that
        /// checkboxes and rule bytes round-trip.
        /// </summary>
        private void SetRules(GameForm.Config conf)
        {
            ribbonCheckBox1.Checked=GetBit(conf.SurvivalRuleB,0);
            ribbonCheckBox2.Checked=GetBit(conf.SurvivalRuleB, 1);
            ribbonCheckBox3.Checked=GetBit(conf.SurvivalRuleB, 2);
            ribbonCheckBox4.Checked=GetBit(conf.SurvivalRuleB, 3);
            ribbonCheckBox5.Checked=GetBit(conf.SurvivalRuleB, 4);
            ribbonCheckBox6.Checked=GetBit(conf.SurvivalRuleB, 5);
            ribbonCheckBox7.Checked=GetBit(conf.SurvivalRuleB, 6);
            ribbonCheckBox8.Checked=GetBit(conf.SurvivalRuleB, 7);
            
            ribbonCheckBox9.Checked=GetBit(conf.BornRuleB, 0);
            ribbonCheckBox10.Checked=GetBit(conf.BornRuleB, 4);
            ribbonCheckBox11.Checked=GetBit(conf.BornRuleB, 1);
            ribbonCheckBox12.Checked=GetBit(conf.BornRuleB, 5);
            ribbonCheckBox13.Checked=GetBit(conf.BornRuleB, 2);
            ribbonCheckBox14.Checked=GetBit(conf.BornRuleB, 6);
            ribbonCheckBox15.Checked=GetBit(conf.BornRuleB, 3);
            ribbonCheckBox16.Checked=GetBit(conf.BornRuleB, 7);
        }

        private void ribbonPanelRules_ButtonMoreClick(object sender, EventArgs e)
        {
            // The dialog receives the current config. Rules change only on OK, and the checkboxes
            // are then reloaded from GameConfig so the panel shows the new bytes.
            RulesForm rulesForm=new RulesForm(this.gameFrameCtl1.GameConfig);
            DialogResult res = rulesForm.ShowDialog();
            if(res==DialogResult.OK)
            {
                this.gameFrameCtl1.SetSurvivalRuleB(rulesForm.RetSurvivalRuleB);
                this.gameFrameCtl1.SetBornRuleB(rulesForm.RetBornRuleB);
                SetRules(this.gameFrameCtl1.GameConfig);
            }
        }

        private void ribbonButtonSave_Click(object sender, EventArgs e)
        {
            // The control is suspended so the captured image is one steady frame. It resumes only
            // after the message box is closed.
            this.gameFrameCtl1.Suspend();
            // Only the size of r is used: a SCREEN_SIZE square. The position comes from the
            // control's screen origin.
            var r = this.Bounds;
            r.Width = this.gameFrameCtl1.GRID.SCREEN_SIZE;
            r.Height = this.gameFrameCtl1.GRID.SCREEN_SIZE;

            Point p = gameFrameCtl1.PointToScreen(Point.Empty);
            Bitmap bmp = new Bitmap(r.Width, r.Height);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The pixels are copied from the screen, so anything drawn over the control at
                // that moment is captured too.
                g.CopyFromScreen(p, Point.Empty, r.Size);
            }
            string fn= this.gameFrameCtl1.GameConfig.Fname4Savings() + ".png";
            bmp.Save(fn, ImageFormat.Png);
            MessageBox.Show(fn, "Saved");
            this.gameFrameCtl1.Resume();
        }
        #region Video save
        private void ribbonButtonRecord_Click(object sender, EventArgs e)
        {
            // The file name is computed on every click but is used only when a recording starts.
            var fn=this.gameFrameCtl1.GameConfig.Fname4Savings() + ".avi";
            RECORDING=!RECORDING;
            if (RECORDING)
                Rec = new Recorder(new RecorderParams(fn, 40, CodecIds.MotionJpeg, 100));
            else
                Rec.Dispose();
            // The button's check state mirrors RECORDING, so the same button starts and stops
            // recording.
            ribbonButtonRecord.Checked = RECORDING;
        }

        #endregion

        private void ribbonButtonDesigner_Click(object sender, EventArgs e)
        {
            DesignForm designForm=new DesignForm();
            DialogResult res = designForm.ShowDialog();
            // Only OK replaces the grid with the designed one, paused around the reload.
            // Cancelling leaves the running game untouched.
            if (res == DialogResult.OK)
            {
                gameFrameCtl1.Pause();
                gameFrameCtl1.GRID.InitGrid(designForm.DesignGrid);
                gameFrameCtl1.Start();
            }
        }
    }
}
