/*
 * Paints the bar itself so its fill can take any brush: the filled width is Value's share of
 * Minimum..Maximum, drawn over a window-coloured background.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AsiExtensionCtrl
{
    /// <summary>
    /// A progress bar drawn in the colour of ProgressBarColor (inputs green, outputs orange).
    /// </summary>
    public class NewProgressBar : ProgressBar
    {
        private Brush m_ProgressBarColor = Brushes.Green;

        public NewProgressBar()
        {
            // UserPaint routes drawing to OnPaint instead of the native bar.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Brush ProgressBarColor
        {
            get { return m_ProgressBarColor; }
            set { m_ProgressBarColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int range = Maximum - Minimum;
            // Width 200, range 0..100 and Value 25 give 50 px; long keeps the product from
            // overflowing.
            int width = range > 0 ? (int)((long)ClientRectangle.Width * (Value - Minimum) / range) : 0;
            e.Graphics.FillRectangle(SystemBrushes.Window, ClientRectangle);
            e.Graphics.FillRectangle(m_ProgressBarColor, 0, 0, width, ClientRectangle.Height);
        }
    }
}
