using System;
using System.Text;
using System.Drawing;

namespace TwinCAT.BACnet.ExtensionHelper
{
    /// <summary>
    /// Helper class for GUI stuff
    /// </summary>
    class GuiHelper
    {
        /// <summary>
        /// Shows an error tooltip for the passed textbox and error message
        /// </summary>
        /// <param name="errString"></param>
        /// <param name="ip"></param>
        public static void ShowErrorToolTip(string errString, System.Windows.Forms.TextBox ip)
        {
            // A new ToolTip is created on every call and never disposed, so repeated errors each
            // leave one behind.
            System.Windows.Forms.ToolTip ttip = new System.Windows.Forms.ToolTip();
            ttip.ToolTipTitle = LangHelper.ResMan.GetString("INPUTERROR");
            ttip.IsBalloon = true;
            ttip.UseFading = true;
            ttip.AutoPopDelay = 10000;
            ttip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // The balloon sits 10 px left of and 70 px above the first character and stays 2000
            // ms; the timeout given to Show overrides AutoPopDelay.
            ttip.Show(errString, ip, ip.GetPositionFromCharIndex(0).X - 10, ip.GetPositionFromCharIndex(0).Y - 70, 2000);
        }
        /// <summary>
        /// Creates an info tooltip with the passed label
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public static System.Windows.Forms.ToolTip CreateInfoToolTip(string title)
        {
            // The caller owns the returned ToolTip and must dispose it.
            System.Windows.Forms.ToolTip ttip = new System.Windows.Forms.ToolTip();
            ttip.ToolTipTitle = title;
            ttip.IsBalloon = true;
            ttip.UseFading = true;
            ttip.AutoPopDelay = 20000;
            ttip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            return ttip;
        }

        public static Image GetDrawImage( System.Drawing.Icon icon )
        {
            Image img;
            Bitmap bmp;
            bmp = icon.ToBitmap();

            // The thumbnail at the same size gives an image that does not depend on bmp, so bmp
            // can be disposed before returning.
            img = bmp.GetThumbnailImage(
                    bmp.Width, 
                    bmp.Height, 
                    null, 
                    IntPtr.Zero);

            bmp.Dispose();
            


            return img;


        }
    }
}
