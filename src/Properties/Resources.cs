/*
 * Exposes three bitmaps from the assembly's embedded resources, each looked up by name through one
 * shared ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace Client.Pub.MainformWindow.Properties
{
    /// <summary>
    /// 程序资源（Resources.resx）
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's full name, or every property read
        /// throws.
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("Client.Pub.MainformWindow.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap whisper1 { get { return (Bitmap)resourceManager.GetObject("whisper1"); } }
        internal static Bitmap Broadcase2 { get { return (Bitmap)resourceManager.GetObject("Broadcase2"); } }
        internal static Bitmap pingImgNo1 { get { return (Bitmap)resourceManager.GetObject("pingImgNo1"); } }
    }
}
