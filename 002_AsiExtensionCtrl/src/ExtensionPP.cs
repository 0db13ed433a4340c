/*
 * Handles the ASI extension page's menus, buttons and panels: state menu items pass a target state
 * to changeTermState, mode and legend options toggle what is visible, and each change redraws the
 * overview through UpdateAsiSystemOverviewView. The store and project handlers run the same
 * sequence: read CoE info for each slave index, project addresses for active or detected slaves,
 * rebuild m_XmlDoc with startup entries cleared, then save settings and startups. Projecting also
 * clears the startup list, turns on protected-mode boot and runs the background CoE write behind a
 * modal wait form. It then requests config mode or asks for a restart. The handlers share
 * m_SlaveData, m_XmlDoc, the ASI status and control arrays, and the manual offline flag.
 */
using System;
using System.Windows.Forms;
using TCatSysManagerLib;


namespace AsiExtensionCtrl
{
    public partial class ExtensionPP : UserControl, IDisposable, ITcSmExtensionPP3
    {
        /// <summary>
        /// Each state menu item only forwards its EtherCAT slave state (OP, SAFEOP or PREOP) to
        /// changeTermState.
        /// </summary>
        private void oPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            changeTermState(CTcComCmd.E_EcSlaveState.OP);
        }

        private void sAFEOPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            changeTermState(CTcComCmd.E_EcSlaveState.SAFEOP);
        }

        private void pREOPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            changeTermState(CTcComCmd.E_EcSlaveState.PREOP);
        }

        private void toggleOnlineOfflineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The view counts as offline when either the ADS terminal is offline or this manual
            // flag is set, so toggling only matters while the terminal is online.
            m_bManualOffline = !m_bManualOffline;
            // The status label is greyed and the strip repainted at once, so the change shows
            // before the overview is rebuilt.
            toolStripStatusLabel_TargetStatus.Enabled = false;
            statusStrip_Status.Refresh();
            // The second argument asks for all slaves unless "show only detected slaves" is
            // checked.
            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        private void hideLegendToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Legend visibility is simply the inverse of the menu item's check state.
            if (hideLegendToolStripMenuItem.Checked)
                flowLayoutPanel2.Visible = false;
            else
                flowLayoutPanel2.Visible = true;
        }

        private void tsmProjectDetectedSlaves_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// try to store corresponding slave variables to CoE (mailbox or writeable PDO)
        /// </summary>
        private void cmdStoreConfiguration_Click(object sender, EventArgs e)
        {
            // Storing is refused while the protected mode flag is set.
            if (m_arrASI_Status[STAT_PROTECT_MODE_ACTIVE]) // check protected mode
            {
                MessageBox.Show("The configuration cannot be stored in Protected Mode, please change to Config Mode!",
                                "Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
                // Returning here leaves slave data, XML and startups untouched.
                return;
            }

            // generate new addresses
            for (int i = 1; i < ASI_SLAVE_RANGE_A; ++i)
            {
                // Index 0 and the index ASI_SLAVE_RANGE_A itself are never visited; the two loops
                // cover 1 to ASI_SLAVE_RANGE_A-1 and ASI_SLAVE_RANGE_A+1 to ASI_MAX_SLAVE_COUNT-1.
                // Every visited slave has its CoE data read, whether or not it gets an address.
                ReadOneCoeInfoDataAndCopyToSlaveSettings(i);
                // Only active or detected slaves get an address; it is written in place into
                // SlaveSettings through the ref argument.
                if (m_SlaveData[i].Active || m_SlaveData[i].Detected)
                    ProjectAddress(true, (uint)i, ref m_SlaveData[i].SlaveSettings._ASI_Address);
            }

            for (int i = (ASI_SLAVE_RANGE_A + 1); i < ASI_MAX_SLAVE_COUNT; ++i)
            {
                ReadOneCoeInfoDataAndCopyToSlaveSettings(i);
                if (m_SlaveData[i].Active || m_SlaveData[i].Detected)
                    ProjectAddress(true, (uint)i, ref m_SlaveData[i].SlaveSettings._ASI_Address);
            }

            // Startup entries are rewritten only when the XML document could be produced; the
            // saves below run in either case.
            if (ProduceXmlDoc(true))
            {
                DeleteAllSlaveSettingsAsStartup(m_XmlDoc);

                // A new bool array is all false, so the ASI control startup entry is added with
                // every control bit cleared.
                bool[] arrASI_Control = new bool[CTRL_STARTUP_SIZE];
                AddAsiControlStartUpEntry(m_XmlDoc, arrASI_Control);

                ConsumeXmlDoc(m_XmlDoc, true);
                // The flag is cleared because the slave startup entries were just deleted from the
                // consumed document.
                m_bStartUpsExisting = false;
            }

            SaveSlaveSettings();
            SaveAllSlaveSettingsAsStartUp();

            // The slave data and settings are reloaded after saving, so the overview shows what
            // was stored and not the edited copies.
            UpdateAllSlaveData(true);
            LoadSettingsFromXml(m_XmlDoc);

            UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
        }

        private void pan_SysOverviewHead_Paint(object sender, PaintEventArgs e)
        {

        }

        private void tableLayoutPanel6_Paint(object sender, PaintEventArgs e)
        {

        }

        private void optEasyMode_CheckedChanged(object sender, EventArgs e)
        {
            // Layout is suspended so the four visibility changes cause a single relayout of the
            // legend panel.
            flowLayoutPanel2.SuspendLayout();

            // Easy mode hides loading and saving of settings and the legend entries for startup
            // and modified settings; expert mode shows them.
            if (optEasyMode.Checked)
            {
                loadSettingsToolStripMenuItem.Visible = false;
                saveSettingsToolStripMenuItem.Visible = false;
                panLegendStartup.Visible = false;
                panLegendSettingsModified.Visible = false;
            }
            else
            {
                loadSettingsToolStripMenuItem.Visible = true;
                saveSettingsToolStripMenuItem.Visible = true;
                panLegendStartup.Visible = true;
                panLegendSettingsModified.Visible = true;
            }

            flowLayoutPanel2.ResumeLayout();
            // While m_arrASI_Status is still null, the overview shows all slaves regardless of the
            // "show only detected" option.
            flowLayoutPanel2.Refresh();

            // just to refresh display
            if (m_arrASI_Status != null)
                UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, !showOnlyDetectedSlavesToolStripMenuItem.Checked);
            else
                UpdateAsiSystemOverviewView(!m_bAdsTerminalOnline || m_bManualOffline, true);
        }

        private void optExpertMode_CheckedChanged(object sender, EventArgs e)
        {
            // Because the shared handler reads only optEasyMode.Checked, either radio button gives
            // the same result.
            optEasyMode_CheckedChanged(sender, e);
        }

        private void mnuProjectDetectedSlaves_Click(object sender, EventArgs e)
        {
            // Without the control array the handler returns silently, with no message.
            if (m_arrASI_Control == null) return;

            if (m_arrASI_Status[STAT_PROTECT_MODE_ACTIVE]) // check protected mode
            {
                MessageBox.Show("Slaves cannot be projected in Protected Mode, please activate Config Mode!",
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return;
            }

            // Answering No aborts before any startup or setting is changed.
            if (MessageBox.Show("All detected Slaves will be projected and 'Auto Boot in Protected Mode' activated. This action needs a temporary switch to PREOP.\nContinue?",
                                "",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.No)
                return;

            // The existing startup entries are first removed through the delete-from-startup
            // button handler.
            button_DelFromStartUp_Click(sender, e);

            // generate new addresses
            for (int i = 1; i < ASI_SLAVE_RANGE_A; ++i)
            {
                ReadOneCoeInfoDataAndCopyToSlaveSettings(i);
                if (m_SlaveData[i].Active || m_SlaveData[i].Detected)
                    ProjectAddress(true, (uint)i, ref m_SlaveData[i].SlaveSettings._ASI_Address);
            }

            for (int i = (ASI_SLAVE_RANGE_A + 1); i < ASI_MAX_SLAVE_COUNT; ++i)
            {
                ReadOneCoeInfoDataAndCopyToSlaveSettings(i);
                if (m_SlaveData[i].Active || m_SlaveData[i].Detected)
                    ProjectAddress(true, (uint)i, ref m_SlaveData[i].SlaveSettings._ASI_Address);
            }

            if (ProduceXmlDoc(true))
            {
                DeleteAllSlaveSettingsAsStartup(m_XmlDoc);

                bool[] arrASI_Control = new bool[CTRL_STARTUP_SIZE];
                AddAsiControlStartUpEntry(m_XmlDoc, arrASI_Control);

                ConsumeXmlDoc(m_XmlDoc, true);
                m_bStartUpsExisting = false;
            }

            SaveSlaveSettings();
            SaveAllSlaveSettingsAsStartUp();

            // After saving, the settings are read back from the new startups and saved again, so
            // memory matches the startup list.
            GetAllSlaveSettingsFromStartUp(true);
            SaveSlaveSettings();


            // set new 'boot in safe op' control
            protectedModeToolStripMenuItem.Checked = true;
            // The item is checked before its click handler runs, so the handler applies
            // protected-mode boot as enabled.
            protectedModeToolStripMenuItem_Click(sender, e);


            // The CoE write runs in the background; the modal wait form below blocks this handler
            // until the form is closed.
            m_cWriteAndStoreAsiSettingsToCoE.Start(this);

            WaitForm.StatusText = "Projecting...";
            WaitForm.ShowDialog(this);

            // reset screen display
            foreach (SlaveProcessDataControl2 slaveProcessDataControl in flowLayoutPanel_A.Controls)
                slaveProcessDataControl.SettingsModified = false;

            // The foreach loops cast each child of both panels to SlaveProcessDataControl2, so any
            // other control type there would throw.
            foreach (SlaveProcessDataControl2 slaveProcessDataControl in flowLayoutPanel_B.Controls)
                slaveProcessDataControl.SettingsModified = false;


            // Config mode is requested only when not manually offline and neither the config nor
            // the protected mode control PDO is linked; otherwise the user is asked to restart.
            if (!m_bManualOffline && string.IsNullOrEmpty(m_arrAdsPdoAddress[(int)CTcComCmd.E_AsiCoE_CtrlStatPdoIndex.EL6002ConfigModeControl].sLinkedWith)
                                && string.IsNullOrEmpty(m_arrAdsPdoAddress[(int)CTcComCmd.E_AsiCoE_CtrlStatPdoIndex.EL6002ProtModeControl].sLinkedWith))
            {
                // The write is skipped when config mode is already requested or the status reports
                // protected mode or offline ready.
                if (m_cTcComCmd != null && m_arrAdsPdoAddress[(int)CTcComCmd.E_AsiCoE_CtrlStatPdoIndex.EL6002ConfigModeControl].Valid && !m_arrASI_Control[(int)CTcComCmd.E_AsiCoE_CtrlStatPdoIndex.EL6002ConfigModeControl]
                    && !m_arrASI_Status[STAT_PROTECT_MODE_ACTIVE] && !m_arrASI_Status[STAT_OFFLINE_READY])
                {
                    toolStripStatusLabel_AsiMode.Enabled = false;
                    statusStrip_Status.Refresh();
                    // Writing true to the config mode control PDO requests config mode; the greyed
                    // mode label shows that a change is pending.
                    m_cTcComCmd.WriteControlPdo(m_arrAdsPdoAddress[(int)CTcComCmd.E_AsiCoE_CtrlStatPdoIndex.EL6002ConfigModeControl], true);
                }

                // wait for bit change ...
                for (int j = 0; !toolStripStatusLabel_ConfigOK.Visible && j < 5000; ++j)
                {
                    // The loop runs up to 5000 times, each with DoEvents and a 1 ms sleep, so at
                    // least about five seconds. It ends early once the config-OK label turns
                    // visible. DoEvents lets status updates run in the meantime.
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }

                // ... and restart that is required
                if (toolStripStatusLabel_ConfigOK.Text.CompareTo("ASI Config NOT OK") == 0)
                {
                    // A restart is asked for only when the label then reads exactly "ASI Config
                    // NOT OK".
                    MessageBox.Show("Please restart the term to activate the new configuration.",
									"",
									MessageBoxButtons.OK,
									MessageBoxIcon.Information);
                }
            }
            else
            {
                // When offline or a control PDO is linked, the write cannot be made from here, so
                // a restart is always requested.
                MessageBox.Show("Please restart the term to activate the new configuration.",
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }


            // The status message is cleared on every path that reaches the end.
            lblStatusMessages.Text = string.Empty;
        }

        private void showProcessDataToolStripMenuItem_CheckedChanged_1(object sender, EventArgs e)
        {
            // The ID code and process data options can be used only while process data is shown.
            if (showProcessDataToolStripMenuItem.Checked)
            {
                showAllSlaveIDCodesToolStripMenuItem.Enabled = true;
                showSlaveProcessDataToolStripMenuItem.Enabled = true;
            }
            else
            {
                showAllSlaveIDCodesToolStripMenuItem.Enabled = false;
                showSlaveProcessDataToolStripMenuItem.Enabled = false;
            }
        }

        private void slaveProcessDataControl_Slave0_Load(object sender, EventArgs e)
        {

        }

        private void flowLayoutPanel_A_Paint(object sender, PaintEventArgs e)
        {
            // Each slave panel takes the input focus whenever it repaints or the mouse pointer
            // enters it.
            flowLayoutPanel_A.Focus();
        }

        private void flowLayoutPanel_A_MouseEnter(object sender, EventArgs e)
        {
            flowLayoutPanel_A.Focus();
        }

        private void flowLayoutPanel_B_Paint(object sender, PaintEventArgs e)
        {
            flowLayoutPanel_B.Focus();
        }

        private void flowLayoutPanel_B_MouseEnter(object sender, EventArgs e)
        {
            flowLayoutPanel_B.Focus();
        }
    }
}
