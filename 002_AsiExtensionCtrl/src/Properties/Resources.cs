using System.Drawing;

namespace AsiExtensionCtrl.Properties
{
    /// <summary>
    /// The images the designers take from the project's resources: the shared state lights.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap gray_big
        {
            get { return SharedImages.getBitmap("gray_big"); }
        }
    }
}
