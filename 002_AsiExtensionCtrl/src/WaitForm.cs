using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TwinCAT.Ads;

namespace AsiExtensionCtrl
{
    /// <summary>
    /// The modal "please wait" box shown while a worker thread runs; it closes itself when the worker
    /// has ended.
    /// </summary>
    public class WaitForm : Form
    {
        private Label label_Status;
        private System.Windows.Forms.Timer timer_Worker;

        public Thread Worker;

        public WaitForm()
        {
            label_Status = new Label();
            label_Status.Dock = DockStyle.Fill;
            label_Status.TextAlign = ContentAlignment.MiddleCenter;
            timer_Worker = new System.Windows.Forms.Timer();
            timer_Worker.Interval = 100;
            timer_Worker.Tick += new EventHandler(timer_Worker_Tick);
            Controls.Add(label_Status);
            ClientSize = new Size(240, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "ASI Master";
        }

        public string StatusText
        {
            get { return label_Status.Text; }
            set { label_Status.Text = value; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            timer_Worker.Start();
        }

        private void timer_Worker_Tick(object sender, EventArgs e)
        {
            if (Worker == null || !Worker.IsAlive)
            {
                timer_Worker.Stop();
                Close();
            }
        }
    }

    /// <summary>
    /// Writes the saved slave settings into the terminal's objects 0x8pp0 and stores them in the
    /// terminal (0x1010:01 "save"), in PREOP and on a thread of its own; the page's WaitForm closes
    /// when it has ended.
    /// </summary>
    public class CWriteAndStoreAsiSettingsToCoE
    {
        /// <summary>The settings by slave tag, as SaveSlaveSettings hands them over.</summary>
        public SlaveData.T_SlaveSettings[] Settings;
        /// <summary>0, or the first ADS error of the last run.</summary>
        public int Error;

        public void Start(ExtensionPP owner)
        {
            CTcComCmd cTcComCmd = owner.TcComCmd;
            owner.WaitForm.Worker = new Thread(() => Run(cTcComCmd));
            owner.WaitForm.Worker.IsBackground = true;
            owner.WaitForm.Worker.Start();
        }

        private void Run(CTcComCmd cTcComCmd)
        {
            Error = cTcComCmd == null || Settings == null ? -1 : cTcComCmd.SetEcState(CTcComCmd.E_EcSlaveState.PREOP);
            for (int pp = 1; Error == 0 && pp < ASiDataExchange.ASI_SLAVE_RANGE_A; ++pp)
            {
                SlaveData.T_SlaveSettings a = Settings[pp];
                SlaveData.T_SlaveSettings b = Settings[pp + ASiDataExchange.ASI_SLAVE_RANGE_A];
                // The A and the B slave of a number share the object; each brings its own projected bit.
                Error = Write(cTcComCmd, 0x8000 + pp * 16, 1, BitConverter.GetBytes((ushort)(a._ASI_Address | b._ASI_Address)));
                for (int ab = 0; Error == 0 && ab < 2; ++ab)
                {
                    SlaveData.SlaveIDCode code = ab == 0 ? a._IDCode : b._IDCode;
                    uint[] values = { code.sIOConfig, code.sIdCode, code.sExtIdCode1, code.sExtIdCode2 };
                    for (int i = 0; Error == 0 && i < values.Length; ++i)
                        Error = Write(cTcComCmd, 0x8000 + pp * 16, 0x20 + ab * 5 + i, new byte[] { (byte)values[i] });
                }
            }
            if (Error == 0)
                Error = Write(cTcComCmd, 0x1010, 1, Encoding.ASCII.GetBytes("save"));
            if (cTcComCmd != null)
                cTcComCmd.SetEcState(CTcComCmd.E_EcSlaveState.OP);
        }

        private static int Write(CTcComCmd cTcComCmd, int index, int subIndex, byte[] data)
        {
            return cTcComCmd.Write_CoE_SDO(index, subIndex, false, new AdsStream(data));
        }
    }
}
