using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Shows the log buffer of a trend log: one row per record with its time stamp, its logged
    /// values and, where the record holds them, its status flags.
    /// </summary>
    public partial class TrendLogBufferWizard : Form
    {
        public TrendLogBufferWizard(ITcSmTreeItem ipObj, ITcSysManager2 ipSysMan)
        {
            InitializeComponent();

            Text = "Log Buffer - " + XmlHelper.TrimObjectName(ipObj.Name);
        }

        public void SetLogBuffer(BACnetLogRecordList logBuffer)
        {
            listView.Items.Clear();
            foreach (BACnetLogRecord record in logBuffer.entries)
            {
                List<string> values = new List<string>();
                foreach (BACnetLogDatum datum in record.logDatum.entries)
                {
                    values.Add(datum.ToString());
                }
                // Bit 2 of validFields marks the status flags as present.
                string statusFlags = ((record.validFields & 4u) > 0) ? StructParser.GetBitFieldString(typeof(BACnetStatusFlags), record.statusFlags) : "";
                listView.Items.Add(new ListViewItem(new string[] { record.timestamp.ToString(), String.Join("; ", values.ToArray()), statusFlags }));
            }
        }
    }
}
