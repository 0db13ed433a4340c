/*
 * Label subclass that filters window messages: a left-button double-click arms a flag, and the
 * next WM_GETTEXT message is then swallowed without reaching the base handler. After that one
 * message, text requests pass through normally again. The public property exposes the same flag,
 * so setting it to true also suppresses the next text request.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;


namespace AsiExtensionCtrl
{
    public class cLabel : System.Windows.Forms.Label
    {
        /// <summary>
        /// Windows message numbers: 13 is WM_GETTEXT (0x000D) and 515 is WM_LBUTTONDBLCLK (0x0203).
        /// </summary>
        private int WM_GETTEXT = 13;
        private int WM_LBUTTONDBLCLK = 515;
        private bool m_CopyTextToClipBoardOnDoubleClick;

        public bool CopyTextToClipBoardOnDoubleClick { get { return m_CopyTextToClipBoardOnDoubleClick; } set { m_CopyTextToClipBoardOnDoubleClick = value; } }

        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        protected override void WndProc(ref Message m)
        {
            // The double-click message itself still goes on to the base handler below.
            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                m_CopyTextToClipBoardOnDoubleClick = true;
            }
            // Returning without calling base.WndProc leaves the message unanswered; clearing the
            // flag first limits this to one message per double-click.
            if (m.Msg == WM_GETTEXT && m_CopyTextToClipBoardOnDoubleClick)
            {
                m_CopyTextToClipBoardOnDoubleClick = false;
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // cLabel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
