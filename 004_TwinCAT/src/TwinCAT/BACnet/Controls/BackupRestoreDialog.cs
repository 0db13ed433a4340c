using System.Collections.Generic;
using System.Windows.Forms;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Backup and restore of a server's device (BACnetServerSettings): during a backup it lists
    /// the configuration files the device has prepared, for a restore it asks for confirmation
    /// (DialogResult OK starts it).
    /// </summary>
    public partial class BackupRestoreDialog : Form
    {
        public BackupRestoreDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The files of a backup, or null for a restore.
        /// </summary>
        public void SetCfgFiles(List<string> cfgFiles)
        {
            cfgFileListBox.Items.Clear();
            if (cfgFiles != null)
            {
                this.Text = "Backup";
                infoLabel.Text = "Configuration files of the device (" + cfgFiles.Count.ToString() + "):";
                foreach (string cfgFile in cfgFiles)
                {
                    cfgFileListBox.Items.Add(cfgFile);
                }
                cfgFileListBox.Visible = true;
                okButton.Text = "Close";
                cancelButton.Visible = false;
            }
            else
            {
                this.Text = "Restore";
                infoLabel.Text = "Restore the configuration files of the device?";
                cfgFileListBox.Visible = false;
                okButton.Text = "Restore";
                cancelButton.Visible = true;
            }
        }
    }
}
