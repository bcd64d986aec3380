/*
 * Subclasses the DockPanelSuite panel so it uses PlainTheme, and reports the active document from
 * the document pane instead of from the focus manager. PlainTheme registers itself as each factory
 * it implements and returns minimal parts: zero-height captions and auto-hide strips, no
 * indicators, outlines that show nothing, and a document strip that draws text tabs. Tab bounds
 * are recomputed from the tab texts on every query, so painting, hit-testing and outlines agree
 * with the current titles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Client.Pub.WinFormsUI.Docking
{
    /// <summary>
    /// 停靠面板：使用DockPanelSuite，并设置本程序的简单主题
    /// </summary>
    public class DockPanel : WeifenLuo.WinFormsUI.Docking.DockPanel
    {
        public DockPanel()
        {
            Theme = new PlainTheme();
        }

        /// <summary>
        /// 显示着的文档标签（Mono下焦点管理器的ActiveDocument不随标签切换）
        /// </summary>
        public new IDockContent ActiveDocument
        {
            // Null when there is no document pane; otherwise it is that pane's selected content,
            // which PlainStrip changes when a tab is clicked.
            get { return ActiveDocumentPane == null ? null : ActiveDocumentPane.ActiveContent; }
        }
    }

    /// <summary>
    /// 简单主题：文档标签条画出每个标签的TabText，其余部件为空白或不显示（不允许用户拖动停靠）
    /// </summary>
    internal class PlainTheme : ThemeBase, DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
        DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockWindowFactory, DockPanelExtender.IDockPaneSplitterControlFactory,
        DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockIndicatorFactory,
        DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory,
        DockPanelExtender.IFloatWindowFactory
    {
        public PlainTheme()
        {
            // Each factory assignment routes the panel's creation of that part to the matching
            // Create method below.
            Skin = new DockPanelSkin();
            Extender.AutoHideStripFactory = this;
            Extender.AutoHideWindowFactory = this;
            Extender.WindowSplitterControlFactory = this;
            Extender.DockWindowFactory = this;
            Extender.DockPaneSplitterControlFactory = this;
            Extender.DockPaneCaptionFactory = this;
            Extender.DockPaneStripFactory = this;
            Extender.DockIndicatorFactory = this;
            Extender.DockOutlineFactory = this;
            Extender.PaneIndicatorFactory = this;
            Extender.PanelIndicatorFactory = this;
            Extender.FloatWindowFactory = this;
        }

        public AutoHideStripBase CreateAutoHideStrip(WeifenLuo.WinFormsUI.Docking.DockPanel panel) { return new PlainAutoHideStrip(panel); }
        public WeifenLuo.WinFormsUI.Docking.DockPanel.AutoHideWindowControl CreateAutoHideWindow(WeifenLuo.WinFormsUI.Docking.DockPanel panel) { return new WeifenLuo.WinFormsUI.Docking.DockPanel.AutoHideWindowControl(panel); }
        /// <summary>
        /// A bare SplitterBase with no extra drawing.
        /// </summary>
        public SplitterBase CreateSplitterControl(ISplitterHost host) { return new SplitterBase(); }
        public DockWindow CreateDockWindow(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel, DockState dockState) { return new PlainDockWindow(dockPanel, dockState); }
        public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new DockPane.SplitterControlBase(pane); }
        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new PlainCaption(pane); }
        public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new PlainStrip(pane); }
        /// <summary>
        /// The dock, pane and panel indicator factories return null, so no drop-target indicators
        /// are built.
        /// </summary>
        public WeifenLuo.WinFormsUI.Docking.DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(WeifenLuo.WinFormsUI.Docking.DockPanel.DockDragHandler dockDragHandler) { return null; }
        public DockOutlineBase CreateDockOutline() { return new PlainOutline(); }
        public WeifenLuo.WinFormsUI.Docking.DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { return null; }
        public WeifenLuo.WinFormsUI.Docking.DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) { return null; }
        public FloatWindow CreateFloatWindow(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel, DockPane pane) { return new PlainFloatWindow(dockPanel, pane); }
        public FloatWindow CreateFloatWindow(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel, DockPane pane, Rectangle bounds) { return new PlainFloatWindow(dockPanel, pane, bounds); }

        private class PlainDockWindow : DockWindow
        {
            public PlainDockWindow(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState) { }
        }

        /// <summary>
        /// 浮动窗口：Mono下点击未激活的浮动窗口时，先是点中的框得到焦点，随后的激活又把焦点交给窗口的
        /// ActiveControl（停靠窗格）：激活后把焦点还给点中的框
        /// </summary>
        private class PlainFloatWindow : FloatWindow
        {
            public PlainFloatWindow(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel, DockPane pane) : base(dockPanel, pane) { }
            public PlainFloatWindow(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel, DockPane pane, Rectangle bounds) : base(dockPanel, pane, bounds) { }

            protected override void WndProc(ref Message m)
            {
                // Only an activation message with a non-zero WParam captures the form's
                // ActiveControl. For any other message, focused stays null and the method simply
                // passes the message on.
                Control focused = m.Msg == 0x0006 && m.WParam != IntPtr.Zero ? ActiveControl : null;  // WM_ACTIVATE，激活
                while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null) focused = ((ContainerControl)focused).ActiveControl;
                // Focus is restored only if that control already had focus before base handling,
                // that is, when the click gave it focus first.
                bool keep = focused != null && focused.Focused;
                base.WndProc(ref m);
                // If base processing moved focus away, it is handed back; if focus stayed, nothing
                // is done.
                if (keep && !focused.Focused) focused.Focus();
            }
        }

        private class PlainOutline : DockOutlineBase
        {
            /// <summary>
            /// Both overrides are empty, so no outline appears while dragging.
            /// </summary>
            protected override void OnShow() { }
            protected override void OnClose() { }
        }

        private class PlainCaption : DockPaneCaptionBase
        {
            public PlainCaption(DockPane pane) : base(pane) { }
            /// <summary>
            /// Zero height hides the pane caption.
            /// </summary>
            protected override int MeasureHeight() { return 0; }
        }

        private class PlainAutoHideStrip : AutoHideStripBase
        {
            public PlainAutoHideStrip(WeifenLuo.WinFormsUI.Docking.DockPanel panel) : base(panel) { }
            /// <summary>
            /// The auto-hide strip takes no space, has no tab areas and never reports a hit.
            /// </summary>
            protected override int MeasureHeight() { return 0; }
            protected override Rectangle GetTabBounds(Tab tab) { return Rectangle.Empty; }
            protected override IDockContent HitTest(Point point) { return null; }
        }

        /// <summary>
        /// 文档标签条：按顺序画出每个标签的TabText，点击选中
        /// </summary>
        private class PlainStrip : DockPaneStripBase
        {
            /// <summary>
            /// Height in pixels of the strip and of every tab rectangle.
            /// </summary>
            private const int TabHeight = 22;

            public PlainStrip(DockPane pane) : base(pane) { }

            /// <summary>
            /// Only document panes show the strip; other panes get zero height.
            /// </summary>
            protected override int MeasureHeight() { return DockPane.DockState == DockState.Document ? TabHeight : 0; }
            /// <summary>
            /// Tabs are never scrolled, so there is nothing to bring into view; tabs past the
            /// strip's width are laid out beyond it.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }
            /// <summary>
            /// Any change to the tabs only repaints, since the bounds are recomputed on each paint.
            /// </summary>
            protected override void OnRefreshChanges() { Invalidate(); }

            /// <summary>
            /// Lays tabs left to right, each as wide as its text plus 16 pixels. Texts measuring 40
            /// and 60 give the first tab (0,0,56,22) and the second (56,0,76,22). A tab that is not
            /// in this pane gets an empty rectangle.
            /// </summary>
            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                foreach (Tab t in Tabs)
                {
                    // A null TabText is measured as an empty string, which gives a 16-pixel tab.
                    int w = TextRenderer.MeasureText(t.Content.DockHandler.TabText ?? "", Font).Width + 16;
                    if (t == tab) return new Rectangle(x, 0, w, TabHeight);
                    x += w;
                }
                return Rectangle.Empty;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                // The bounds are in strip coordinates and are converted to screen coordinates for
                // the outline.
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            protected override int HitTest(Point point)
            {
                // Returns the first tab whose rectangle contains the point, or -1 for a point past
                // the last tab.
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point)) return i;
                return -1;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                foreach (Tab t in Tabs)
                {
                    Rectangle r = GetTabBounds(t);
                    // The selected tab is filled with the window color and the others with the
                    // control color.
                    bool active = t.Content == DockPane.ActiveContent;
                    e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.Control, r);
                    // Width and height are reduced by one so the right and bottom border lines
                    // fall inside the rectangle.
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, t.Content.DockHandler.TabText, Font, r, SystemColors.ControlText);
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                int index = HitTest(e.Location);
                // Clicking a tab selects its content; a click on empty strip space changes
                // nothing.
                if (index >= 0) DockPane.ActiveContent = Tabs[index].Content;
            }
        }
    }
}
