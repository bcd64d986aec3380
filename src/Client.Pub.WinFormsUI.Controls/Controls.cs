/*
 * Declares an image-size choice and two controls. The toolbar only stores its three settings, and
 * the dropdown hosts any control at that control's current size.
 */
using System.Windows.Forms;

namespace Client.Pub.WinFormsUI.Controls
{
    public enum ImageSize
    {
        Small,
        Medium,
        Large,
        Huge
    }

    /// <summary>
    /// 常用功能工具栏
    /// </summary>
    public class MultipleImageToolStrip : ToolStrip
    {
        public ImageSize ImageSize { get; set; }
        public object DefaultImageProvider { get; set; }
        public bool UseUnknownImageSizeIcon { get; set; }
    }

    /// <summary>
    /// 弹出容器：在下拉框中显示一个控件
    /// </summary>
    public class PoperContainer : ToolStripDropDown
    {
        public PoperContainer(Control content)
        {
            Padding = Padding.Empty;
            // Turning AutoSize off and zeroing margin and padding keep the host at exactly
            // content.Size, so the dropdown opens with no gap around the content.
            Items.Add(new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = content.Size });
        }
    }
}
