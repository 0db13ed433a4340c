using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TwinCAT.Ads;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Dialog of the device scan (BACnetDeviceExtension.ScanClients): progress of the scan time,
    /// the devices found with a check box each, rescan, and adding the checked devices as clients.
    /// The device extension creates it on its scan thread, shows it modeless while the devices
    /// answer and modal while the user selects and while the clients are added; other threads
    /// then report their progress through SetNewProgressText and Invoke.
    /// </summary>
    public partial class ClientScanDialog : Form
    {
        /// <summary>
        /// The devices found, in the order of the grid rows.
        /// </summary>
        public List<BACnetDeviceExtension.ClientInfo> clients;

        /// <summary>
        /// Select, network, device id and address. The columns after them show the properties that
        /// the extended scan reads from each device.
        /// </summary>
        private const int FixedColumns = 4;

        private string progressText = "";

        public ClientScanDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The scan time of timeoutCfgBox (seconds) in steps of 50 ms, one progress bar step each.
        /// </summary>
        public int Get50msSteps()
        {
            return (int)timeoutCfgBox.Value * 20;
        }

        /// <summary>
        /// A row is added when it is checked and is no existing client (those rows are read-only).
        /// </summary>
        public bool IsClientToAdd(int row)
        {
            DataGridViewCell cell = clientScanDataGrid[0, row];
            return !cell.ReadOnly && (cell.Value is bool) && (bool)cell.Value;
        }

        public int GetNrOfSelectedClients()
        {
            int nSelected = 0;
            for (int i = 0; i < clientScanDataGrid.Rows.Count; i++)
            {
                if (IsClientToAdd(i))
                {
                    nSelected++;
                }
            }
            return nSelected;
        }

        /// <summary>
        /// The scan entry that the device extension keeps in the Tag of the row's device id cell.
        /// </summary>
        public BACnetDeviceExtension.ClientInfo GetRowClientInfo(int row)
        {
            return (BACnetDeviceExtension.ClientInfo)clientScanDataGrid[2, row].Tag;
        }

        /// <summary>
        /// Shows a device that is a client already: greyed and not to be changed.
        /// </summary>
        public void MarkRowDisabled(int row)
        {
            DataGridViewRow gridRow = clientScanDataGrid.Rows[row];
            gridRow.ReadOnly = true;
            gridRow.DefaultCellStyle.ForeColor = SystemColors.GrayText;
            gridRow.DefaultCellStyle.BackColor = SystemColors.Control;
        }

        public string GetProgressText()
        {
            return progressText;
        }

        /// <summary>
        /// May be called from any thread; the text is kept at once and shown on the dialog's
        /// thread.
        /// </summary>
        public void SetNewProgressText(string text)
        {
            progressText = text;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new MethodInvoker(() => { progressLabel.Text = progressText; }));
                }
                catch (Exception)
                {
                    // the dialog is closed already
                }
            }
            else
            {
                progressLabel.Text = text;
            }
        }

        /// <summary>
        /// The device's stack scans with a configuration when the scan is limited to the local
        /// network.
        /// </summary>
        public bool UseScanEx()
        {
            return localScanCheckbox.Checked;
        }

        /// <summary>
        /// Writes the configuration of the extended scan at the writer's position and returns its
        /// length: a UInt32 of scan flags, bit 0 for a Who-Is on the local network only. Without
        /// flags nothing is written and 0 is returned, and the default scan runs.
        /// </summary>
        public int GetExScanCfg(AdsBinaryWriter writer)
        {
            uint flags = 0;
            if (localScanCheckbox.Checked)
            {
                flags |= 1;
            }
            if (flags == 0)
            {
                return 0;
            }
            writer.Write(flags);
            return sizeof(uint);
        }

        /// <summary>
        /// Whether the objects of the new clients are scanned all at once, one thread per client.
        /// </summary>
        public bool GetParallelMode()
        {
            return parallelCheckbox.Checked;
        }

        /// <summary>
        /// Devices whose stack has no extended scan answer no property reads: their columns go.
        /// </summary>
        public void RemoveExtendetCols()
        {
            while (clientScanDataGrid.Columns.Count > FixedColumns)
            {
                clientScanDataGrid.Columns.RemoveAt(FixedColumns);
            }
        }

        /// <summary>
        /// A check box takes its new value only when the cell's edit ends; commit it at once, so
        /// that the selection read on "Add Clients" is the one shown.
        /// </summary>
        private void clientScanDataGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (clientScanDataGrid.IsCurrentCellDirty)
            {
                clientScanDataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}
