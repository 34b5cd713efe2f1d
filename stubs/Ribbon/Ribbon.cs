// Stand-in for the WinForms Ribbon control library's Ribbon control, which NuGet does not serve here.
// A plain ribbon docked at the top: a row of tabs; the selected tab's panels side by side, each with its
// items in columns (large buttons take a whole column, medium items stack three high, check boxes two high,
// a separator starts a new column) and its title below; a "more" button at a panel's lower right corner.
// OrbStyle switches between an Office 2010 (blue) and an Office 2013 (white) look.
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
    public class Ribbon : Control
    {
        private const int TabHeight = 24, RowHeight = 20, TitleHeight = 16, PanelPadding = 4;
        private RibbonOrbStyle orbStyle = RibbonOrbStyle.Office_2010;
        private RibbonTab activeTab;

        public Ribbon()
        {
            Tabs = new RibbonTabCollection(this);
            OrbDropDown = new RibbonOrbDropDown();
            TabsMargin = new Padding(12, 2, 20, 0);
            TabSpacing = 6;
            CaptionBarVisible = true;
            RibbonTabFont = new Font("Trebuchet MS", 9f);
            Dock = DockStyle.Top;
            Height = 102;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public RibbonTabCollection Tabs { get; private set; }
        public RibbonOrbDropDown OrbDropDown { get; private set; }
        public bool CaptionBarVisible { get; set; }
        /// <summary>
        /// In this stub Minimized is only stored and nothing reads it, so the panels are always
        /// drawn; the library instead collapses the ribbon to its row of tabs.
        /// </summary>
        public bool Minimized { get; set; }
        public bool OrbVisible { get; set; }
        public Font RibbonTabFont { get; set; }
        public Padding TabsMargin { get; set; }
        public int TabSpacing { get; set; }

        public RibbonOrbStyle OrbStyle
        {
            get { return orbStyle; }
            set { orbStyle = value; Invalidate(); }
        }

        public RibbonTab ActiveTab
        {
            get { return activeTab ?? (Tabs.Count > 0 ? Tabs[0] : null); }
            set { activeTab = value; Invalidate(); }
        }

        internal RibbonTheme Theme
        {
            get
            {
                // Here Office_2007 falls through to the blue Office 2010 colours below, while the
                // library gives the 2007 style a look of its own.
                if (orbStyle == RibbonOrbStyle.Office_2013)
                    return new RibbonTheme { Back = Color.White, TabStrip = Color.White, ActiveTab = Color.White, PanelBack = Color.White, Border = Color.FromArgb(212, 212, 212), Text = Color.FromArgb(68, 68, 68), Checked = Color.FromArgb(205, 230, 247), Caption = Color.FromArgb(102, 102, 102) };
                return new RibbonTheme { Back = Color.FromArgb(223, 233, 245), TabStrip = Color.FromArgb(191, 219, 255), ActiveTab = Color.FromArgb(223, 233, 245), PanelBack = Color.FromArgb(236, 243, 251), Border = Color.FromArgb(141, 178, 227), Text = Color.FromArgb(21, 66, 139), Checked = Color.FromArgb(255, 226, 148), Caption = Color.FromArgb(62, 106, 170) };
            }
        }

        /// <summary>Places the tabs, the active tab's panels and their items.</summary>
        private void LayoutItems(Graphics g)
        {
            // In this stub panels keep their full width however narrow the ribbon is, so items
            // past the right edge are cut off; the library instead shrinks panels and collapses
            // them into single drop-down buttons when space runs out.
            int x = TabsMargin.Left;
            foreach (RibbonTab tab in Tabs)
            {
                int w = TextRenderer.MeasureText(g, tab.Text ?? "", RibbonTabFont).Width + 16;
                tab.Bounds = new Rectangle(x, TabsMargin.Top, w, TabHeight - TabsMargin.Top);
                x += w + TabSpacing;
            }
            RibbonTab active = ActiveTab;
            if (active == null) return;
            int top = TabHeight + PanelPadding, bottom = Height - TitleHeight - PanelPadding;
            x = PanelPadding;
            foreach (RibbonPanel panel in active.Panels)
            {
                int panelX = x;
                x += PanelPadding;
                var column = new List<RibbonItem>();
                int columnWidth = 0, rows = 0;
                Action flush = () => { x += columnWidth + 2; column.Clear(); columnWidth = 0; };
                foreach (RibbonItem item in panel.Items)
                {
                    Size size = item.Measure(g, Font);
                    bool large = item is RibbonButton && ((RibbonButton)item).IsLarge;
                    int maxRows = item is RibbonCheckBox ? 2 : 3;
                    if (column.Count > 0 && (large || item is RibbonSeparator || column.Count >= rows
                        || (column[0] is RibbonCheckBox) != (item is RibbonCheckBox)))
                        flush();
                    if (large || item is RibbonSeparator)
                    {
                        item.Bounds = new Rectangle(x, top, size.Width, bottom - top);
                        x += size.Width + 2;
                        continue;
                    }
                    rows = maxRows;
                    int rowHeight = (bottom - top) / rows;
                    item.Bounds = new Rectangle(x, top + column.Count * rowHeight + (rowHeight - RowHeight) / 2, size.Width, RowHeight);
                    column.Add(item);
                    columnWidth = Math.Max(columnWidth, size.Width);
                    foreach (RibbonItem other in column)
                        other.Bounds = new Rectangle(other.Bounds.X, other.Bounds.Y, columnWidth, other.Bounds.Height);
                }
                if (column.Count > 0) flush();
                int titleWidth = TextRenderer.MeasureText(g, panel.Text ?? "", Font).Width + 24;
                x = Math.Max(x + PanelPadding, panelX + titleWidth);
                panel.Bounds = new Rectangle(panelX, TabHeight, x - panelX, Height - TabHeight - 2);
                panel.ButtonMoreBounds = new Rectangle(panel.Bounds.Right - 14, panel.Bounds.Bottom - 14, 12, 12);
                x += 2;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            RibbonTheme theme = Theme;
            LayoutItems(g);
            using (var back = new SolidBrush(theme.TabStrip)) g.FillRectangle(back, 0, 0, Width, TabHeight);
            using (var back = new SolidBrush(theme.Back)) g.FillRectangle(back, 0, TabHeight, Width, Height - TabHeight);
            using (var border = new Pen(theme.Border))
            {
                g.DrawLine(border, 0, TabHeight, Width, TabHeight);
                g.DrawLine(border, 0, Height - 1, Width, Height - 1);
                foreach (RibbonTab tab in Tabs)
                {
                    if (tab == ActiveTab)
                    {
                        using (var back = new SolidBrush(theme.ActiveTab)) g.FillRectangle(back, tab.Bounds.X, tab.Bounds.Y, tab.Bounds.Width, tab.Bounds.Height + 1);
                        g.DrawLines(border, new[] { new Point(tab.Bounds.X, tab.Bounds.Bottom), new Point(tab.Bounds.X, tab.Bounds.Y), new Point(tab.Bounds.Right, tab.Bounds.Y), new Point(tab.Bounds.Right, tab.Bounds.Bottom) });
                    }
                    TextRenderer.DrawText(g, tab.Text, RibbonTabFont, tab.Bounds, theme.Text, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                if (ActiveTab == null) return;
                foreach (RibbonPanel panel in ActiveTab.Panels)
                {
                    Rectangle r = panel.Bounds;
                    using (var back = new SolidBrush(theme.PanelBack)) g.FillRectangle(back, r.X, r.Y + 2, r.Width, r.Height - 2);
                    g.DrawRectangle(border, r.X, r.Y + 2, r.Width, r.Height - 2);
                    TextRenderer.DrawText(g, panel.Text, Font, new Rectangle(r.X, r.Bottom - TitleHeight, r.Width, TitleHeight), theme.Caption, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                    if (panel.HasButtonMore)
                    {
                        Rectangle m = panel.ButtonMoreBounds;
                        g.DrawRectangle(border, m);
                        g.DrawLines(border, new[] { new Point(m.X + 3, m.Y + 3), new Point(m.Right - 3, m.Bottom - 3), new Point(m.Right - 3, m.Y + 6) });
                        g.DrawLine(border, m.Right - 3, m.Bottom - 3, m.X + 6, m.Bottom - 3);
                    }
                    foreach (RibbonItem item in panel.Items) item.Paint(g, Font, theme);
                }
            }
        }

        private RibbonItem ItemAt(Point p)
        {
            if (ActiveTab == null) return null;
            foreach (RibbonPanel panel in ActiveTab.Panels)
                foreach (RibbonItem item in panel.Items)
                    if (!(item is RibbonSeparator) && item.Bounds.Contains(p)) return item;
            return null;
        }

        // The second of two quick clicks comes as a double click: it counts as a click too, so quick clicks
        // on up/down count one by one.
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            OnMouseClick(e);
        }

        /// <summary>
        /// This stub reacts to clicks only; unlike the library, no item is highlighted while the
        /// mouse is over it or pressed.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left) return;
            foreach (RibbonTab tab in Tabs)
                if (tab.Bounds.Contains(e.Location)) { ActiveTab = tab; return; }
            if (ActiveTab == null) return;
            foreach (RibbonPanel panel in ActiveTab.Panels)
                if (panel.HasButtonMore && panel.ButtonMoreBounds.Contains(e.Location)) { panel.OnButtonMoreClick(); return; }
            RibbonItem item = ItemAt(e.Location);
            if (item != null && item.Enabled) item.OnMouseClick(this, e);
        }
    }
}
