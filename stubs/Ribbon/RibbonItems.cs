// Stand-in for the WinForms Ribbon control library (System.Windows.Forms.Ribbon* types), which NuGet does
// not serve here: the tabs, panels and items that the program's designer code builds. The Ribbon control
// (Ribbon.cs) lays them out, draws them and turns mouse clicks into their events.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public enum RibbonOrbStyle { Office_2007 = 0, Office_2010, Office_2013 }
    public enum RibbonElementSizeMode { Medium, Large }
    public enum RibbonButtonStyle { Normal, SplitDropDown }
    public enum RibbonArrowDirection { Right }

    public class RibbonItemEventArgs : EventArgs
    {
        public RibbonItemEventArgs(RibbonItem item) { Item = item; }
        public RibbonItem Item { get; private set; }
    }

    /// <summary>Base of every item placed on a panel or in a drop-down.</summary>
    public abstract class RibbonItem
    {
        private string text;
        private bool enabled = true, isChecked;
        private Image image, smallImage;

        internal RibbonPanel OwnerPanel;
        internal Rectangle Bounds;

        public string Name { get; set; }
        public object Tag { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// ToolTip, ToolTipTitle and AltKey are only stored: this stub shows no tooltip on hover
        /// and no key tips on Alt, unlike the library, which shows both.
        /// </summary>
        public string ToolTip { get; set; }
        public string ToolTipTitle { get; set; }
        public string AltKey { get; set; }
        /// <summary>
        /// MaxSizeMode is taken here as the item's fixed size, with Large honoured only by
        /// RibbonButton; the library treats it as an upper bound and may draw the item smaller when
        /// the ribbon is narrow.
        /// </summary>
        public RibbonElementSizeMode MaxSizeMode { get; set; }
        public string Text { get { return text; } set { text = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public virtual bool Checked { get { return isChecked; } set { isChecked = value; Changed(); } }
        public Image Image { get { return image; } set { image = value; Changed(); } }
        public Image SmallImage { get { return smallImage; } set { smallImage = value; Changed(); } }
        public Image LargeImage { get; set; }

        public event EventHandler Click;

        internal Ribbon Owner { get { return OwnerPanel?.OwnerTab?.OwnerRibbon; } }

        protected void Changed() { Owner?.Invalidate(); }

        /// <summary>Called by the ribbon for a left click inside Bounds.</summary>
        internal virtual void OnMouseClick(Ribbon ribbon, MouseEventArgs e) { OnClick(EventArgs.Empty); }

        protected internal virtual void OnClick(EventArgs e) { Click?.Invoke(this, e); }

        internal abstract Size Measure(Graphics g, Font font);
        internal abstract void Paint(Graphics g, Font font, RibbonTheme theme);
    }

    public class RibbonItemCollection : Collection<RibbonItem>
    {
        private readonly RibbonPanel panel;
        internal RibbonItemCollection(RibbonPanel panel) { this.panel = panel; }

        protected override void InsertItem(int index, RibbonItem item)
        {
            if (panel != null) item.OwnerPanel = panel;
            base.InsertItem(index, item);
            panel?.OwnerTab?.OwnerRibbon?.Invalidate();
        }
    }

    public class RibbonTab
    {
        internal Ribbon OwnerRibbon;
        internal Rectangle Bounds;

        public RibbonTab() { Panels = new RibbonPanelCollection(this); }
        public string Name { get; set; }
        public string Text { get; set; }
        public RibbonPanelCollection Panels { get; private set; }
    }

    public class RibbonTabCollection : Collection<RibbonTab>
    {
        private readonly Ribbon ribbon;
        internal RibbonTabCollection(Ribbon ribbon) { this.ribbon = ribbon; }

        protected override void InsertItem(int index, RibbonTab tab)
        {
            tab.OwnerRibbon = ribbon;
            base.InsertItem(index, tab);
            ribbon.Invalidate();
        }
    }

    public class RibbonPanel
    {
        internal RibbonTab OwnerTab;
        internal Rectangle Bounds, ButtonMoreBounds;

        public RibbonPanel()
        {
            Items = new RibbonItemCollection(this);
            ButtonMoreEnabled = true;
            ButtonMoreVisible = true;
        }
        public string Name { get; set; }
        public string Text { get; set; }
        public RibbonItemCollection Items { get; private set; }
        public bool ButtonMoreEnabled { get; set; }
        public bool ButtonMoreVisible { get; set; }

        /// <summary>Raised by the small "more" button at the panel's lower right corner.</summary>
        public event EventHandler ButtonMoreClick;

        internal bool HasButtonMore { get { return ButtonMoreVisible && ButtonMoreEnabled && ButtonMoreClick != null; } }
        internal void OnButtonMoreClick() { ButtonMoreClick?.Invoke(this, EventArgs.Empty); }
    }

    public class RibbonPanelCollection : Collection<RibbonPanel>
    {
        private readonly RibbonTab tab;
        internal RibbonPanelCollection(RibbonTab tab) { this.tab = tab; }

        protected override void InsertItem(int index, RibbonPanel panel)
        {
            panel.OwnerTab = tab;
            base.InsertItem(index, panel);
            tab.OwnerRibbon?.Invalidate();
        }
    }

    public class RibbonSeparator : RibbonItem
    {
        internal override Size Measure(Graphics g, Font font) { return new Size(7, 0); }
        internal override void Paint(Graphics g, Font font, RibbonTheme theme)
        {
            using (var pen = new Pen(theme.Border))
                g.DrawLine(pen, Bounds.X + 3, Bounds.Y + 2, Bounds.X + 3, Bounds.Bottom - 2);
        }
    }

    /// <summary>A button: plain, check-on-click, or split (face clicks, arrow drops down).</summary>
    public class RibbonButton : RibbonItem
    {
        public delegate void RibbonItemEventHandler(object sender, RibbonItemEventArgs e);

        private const int ArrowWidth = 12;

        public RibbonButton()
        {
            DropDownItems = new RibbonItemCollection(null);
            MaxSizeMode = RibbonElementSizeMode.Medium;
        }
        public RibbonButton(string text) : this() { Text = text; }

        public RibbonItemCollection DropDownItems { get; private set; }
        public RibbonButtonStyle Style { get; set; }
        /// <summary>
        /// DropDownArrowDirection is stored but never read, so ShowDropDown always opens the menu
        /// under the button, whereas the library places the drop-down on the side the arrow points
        /// to.
        /// </summary>
        public RibbonArrowDirection DropDownArrowDirection { get; set; }
        public bool CheckOnClick { get; set; }

        public event EventHandler DropDownShowing;
        public event RibbonItemEventHandler DropDownItemClicked;

        internal bool IsLarge { get { return MaxSizeMode == RibbonElementSizeMode.Large; } }
        internal bool HasArrow { get { return Style == RibbonButtonStyle.SplitDropDown; } }

        internal override Size Measure(Graphics g, Font font)
        {
            Size text = TextRenderer.MeasureText(g, Text ?? "", font);
            if (IsLarge) return new Size(Math.Max(40, text.Width + 8), 0);
            return new Size(16 + 6 + text.Width + (HasArrow ? ArrowWidth : 2), 20);
        }

        internal override void OnMouseClick(Ribbon ribbon, MouseEventArgs e)
        {
            bool onArrow = HasArrow && e.X >= Bounds.Right - ArrowWidth;
            if (onArrow) { ShowDropDown(ribbon); return; }
            if (CheckOnClick) Checked = !Checked;
            OnClick(EventArgs.Empty);
        }

        /// <summary>Opens the drop-down items as a menu under the button.</summary>
        internal void ShowDropDown(Ribbon ribbon)
        {
            DropDownShowing?.Invoke(this, EventArgs.Empty);
            // The drop-down is a plain ContextMenuStrip, so its items show only text, small image,
            // check and enabled state; the library draws them as ribbon items in a drop-down
            // window of its own.
            var menu = new ContextMenuStrip();
            foreach (RibbonItem item in DropDownItems)
            {
                if (item is RibbonSeparator) { menu.Items.Add(new ToolStripSeparator()); continue; }
                var menuItem = new ToolStripMenuItem(item.Text, item.SmallImage ?? item.Image) { Checked = item.Checked, Enabled = item.Enabled };
                RibbonItem clicked = item;
                menuItem.Click += (s, a) =>
                {
                    clicked.OnClick(EventArgs.Empty);
                    DropDownItemClicked?.Invoke(this, new RibbonItemEventArgs(clicked));
                };
                menu.Items.Add(menuItem);
            }
            menu.Closed += (s, a) => ribbon.BeginInvoke((MethodInvoker)menu.Dispose);
            menu.Show(ribbon, new Point(Bounds.X, Bounds.Bottom));
        }

        internal override void Paint(Graphics g, Font font, RibbonTheme theme)
        {
            if (Checked)
                using (var brush = new SolidBrush(theme.Checked)) g.FillRectangle(brush, Bounds);
            if (Checked)
                using (var pen = new Pen(theme.Border)) g.DrawRectangle(pen, Bounds.X, Bounds.Y, Bounds.Width - 1, Bounds.Height - 1);
            Color fore = Enabled ? theme.Text : SystemColors.GrayText;
            if (IsLarge)
            {
                Image large = LargeImage ?? Image;
                if (large != null) g.DrawImage(large, new Rectangle(Bounds.X + (Bounds.Width - 32) / 2, Bounds.Y + 2, 32, 32));
                TextRenderer.DrawText(g, Text, font, new Rectangle(Bounds.X, Bounds.Y + 36, Bounds.Width, Bounds.Height - 36), fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak);
            }
            else
            {
                if (SmallImage != null) g.DrawImage(SmallImage, new Rectangle(Bounds.X + 2, Bounds.Y + 2, 16, 16));
                TextRenderer.DrawText(g, Text, font, new Rectangle(Bounds.X + 20, Bounds.Y, Bounds.Width - 20, Bounds.Height), fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            if (HasArrow)
            {
                int x = Bounds.Right - ArrowWidth / 2 - 1, y = IsLarge ? Bounds.Bottom - 6 : Bounds.Y + Bounds.Height / 2;
                using (var brush = new SolidBrush(fore))
                    g.FillPolygon(brush, new[] { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) });
                if (!IsLarge)
                    using (var pen = new Pen(theme.Border)) g.DrawLine(pen, Bounds.Right - ArrowWidth, Bounds.Y + 3, Bounds.Right - ArrowWidth, Bounds.Bottom - 3);
            }
        }
    }

    /// <summary>A check box with its text; CheckBoxCheckChanged is raised when a click toggles it.</summary>
    public class RibbonCheckBox : RibbonItem
    {
        public event EventHandler CheckBoxCheckChanged;

        internal override Size Measure(Graphics g, Font font)
        {
            return new Size(13 + 4 + TextRenderer.MeasureText(g, Text ?? "", font).Width, 20);
        }

        internal override void OnMouseClick(Ribbon ribbon, MouseEventArgs e)
        {
            Checked = !Checked;
            CheckBoxCheckChanged?.Invoke(this, EventArgs.Empty);
            OnClick(EventArgs.Empty);
        }

        internal override void Paint(Graphics g, Font font, RibbonTheme theme)
        {
            var box = new Rectangle(Bounds.X + 1, Bounds.Y + (Bounds.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(g, box, (Checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat | (Enabled ? 0 : ButtonState.Inactive));
            TextRenderer.DrawText(g, Text, font, new Rectangle(Bounds.X + 17, Bounds.Y, Bounds.Width - 17, Bounds.Height), Enabled ? theme.Text : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }

    /// <summary>A label with a text box; TextBoxTextChanged is raised whenever TextBoxText changes.</summary>
    public class RibbonTextBox : RibbonItem
    {
        private string textBoxText = "";

        public RibbonTextBox() { TextBoxWidth = 100; AllowTextEdit = true; }

        public int TextBoxWidth { get; set; }
        public bool AllowTextEdit { get; set; }
        public string TextBoxText
        {
            get { return textBoxText; }
            set
            {
                if (textBoxText == value) return;
                textBoxText = value;
                Changed();
                TextBoxTextChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler TextBoxTextChanged;

        internal int LabelWidth(Graphics g, Font font) { return TextRenderer.MeasureText(g, Text ?? "", font).Width + 4; }

        internal override Size Measure(Graphics g, Font font) { return new Size(LabelWidth(g, font) + TextBoxWidth, 20); }

        internal Rectangle TextBoxBounds(Graphics g, Font font)
        {
            return new Rectangle(Bounds.X + LabelWidth(g, font), Bounds.Y + 1, TextBoxWidth, Bounds.Height - 2);
        }

        internal override void OnMouseClick(Ribbon ribbon, MouseEventArgs e)
        {
            if (!AllowTextEdit) { OnClick(EventArgs.Empty); return; }
            Rectangle r;
            using (Graphics g = ribbon.CreateGraphics()) r = TextBoxBounds(g, ribbon.Font);
            var edit = new TextBox { Bounds = r, Text = TextBoxText, Font = ribbon.Font };
            edit.LostFocus += (s, a) => { TextBoxText = edit.Text; ribbon.Controls.Remove(edit); edit.Dispose(); };
            edit.KeyDown += (s, a) => { if (a.KeyCode == Keys.Enter) ribbon.Focus(); };
            ribbon.Controls.Add(edit);
            edit.Focus();
        }

        internal override void Paint(Graphics g, Font font, RibbonTheme theme)
        {
            Color fore = Enabled ? theme.Text : SystemColors.GrayText;
            TextRenderer.DrawText(g, Text, font, new Rectangle(Bounds.X, Bounds.Y, LabelWidth(g, font), Bounds.Height), fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            Rectangle box = TextBoxBounds(g, font);
            g.FillRectangle(SystemBrushes.Window, box);
            g.DrawRectangle(SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
            TextRenderer.DrawText(g, TextBoxText, font, new Rectangle(box.X + 2, box.Y, box.Width - 2, box.Height), SystemColors.WindowText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }

    /// <summary>A text box with up and down buttons at its right end.</summary>
    public class RibbonUpDown : RibbonTextBox
    {
        private const int ButtonsWidth = 14;

        public event MouseEventHandler UpButtonClicked;
        public event MouseEventHandler DownButtonClicked;

        internal override Size Measure(Graphics g, Font font) { Size s = base.Measure(g, font); return new Size(s.Width + ButtonsWidth, s.Height); }

        internal override void OnMouseClick(Ribbon ribbon, MouseEventArgs e)
        {
            if (e.X < Bounds.Right - ButtonsWidth) { base.OnMouseClick(ribbon, e); return; }
            if (e.Y < Bounds.Y + Bounds.Height / 2) UpButtonClicked?.Invoke(this, e);
            else DownButtonClicked?.Invoke(this, e);
        }

        internal override void Paint(Graphics g, Font font, RibbonTheme theme)
        {
            base.Paint(g, font, theme);
            int x = Bounds.Right - ButtonsWidth, half = Bounds.Height / 2;
            ControlPaint.DrawScrollButton(g, x, Bounds.Y + 1, ButtonsWidth, half - 1, ScrollButton.Up, Enabled ? ButtonState.Normal : ButtonState.Inactive);
            ControlPaint.DrawScrollButton(g, x, Bounds.Y + half, ButtonsWidth, half - 1, ScrollButton.Down, Enabled ? ButtonState.Normal : ButtonState.Inactive);
        }
    }

    /// <summary>The orb's drop-down; it holds the designer's settings only (the orb is not drawn).</summary>
    public class RibbonOrbDropDown : Control
    {
        public int BorderRoundness { get; set; }
    }

    /// <summary>Colours of one look (Office 2010 or 2013).</summary>
    internal class RibbonTheme
    {
        public Color Back, TabStrip, ActiveTab, PanelBack, Border, Text, Checked, Caption;
    }
}
