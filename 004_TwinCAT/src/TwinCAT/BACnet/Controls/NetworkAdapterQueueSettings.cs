/*
 * A dialog that sets how a BACnet device's network adapter is served (in the BACnet task, in a
 * separate queue task with a chosen priority, or in multiprotocol mode) and its send and receive
 * queue sizes. The constructor reads the tree item's parameter XML, picks the mode from whether
 * TcIoBACnetQueueTaskOid exists and whether it is zero, and fills the controls. The three mode
 * check boxes have AutoCheck off and act as one exclusive choice through their MouseClick
 * handlers. Apply creates the queue task when that mode is chosen, then WriteDeviceParameter edits
 * a fresh copy of the XML and hands it back to the item.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Extension;

namespace TwinCAT.BACnet.Controls
{
    /// <summary>
    /// Card for settings the BACnet Network Queue Adappter
    /// </summary>
    public class NetworkAdapterQueueSettings : System.Windows.Forms.Form
    {
        private ITcSmTreeItem ipItem;
        private ITcSysManager2 ipSysMan;
        /// <summary>
        /// Starts at 6 and is replaced by the revision read from the XML in the constructor.
        /// WriteDeviceParameter checks it to decide whether to write the TcIoBACnetEnableQueues
        /// flag.
        /// </summary>
        private uint m_Rev = 6;

        #region Hosted controls declaration
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        /// <summary>
        /// Its Minimum changes at run time with the mode: 10 in queue task and multiprotocol mode,
        /// 0 in normal mode.
        /// </summary>
        private System.Windows.Forms.NumericUpDown recvQueueSize;
        private System.Windows.Forms.NumericUpDown sendQueueSize;
        /// <summary>
        /// Enabled only in queue task mode. The designer limits it to 1..60.
        /// </summary>
        private System.Windows.Forms.NumericUpDown taskPriority;
        private System.Windows.Forms.CheckBox queueTaskModeCheckbox;
        private System.Windows.Forms.CheckBox multiProtModeCheckbox;
        private System.Windows.Forms.CheckBox normalOperationModeCheckbox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Card for settings the BACnet Network Queue Adappter
        /// </summary>
        public NetworkAdapterQueueSettings(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            InitializeComponent();

            this.ipItem = ipItem;
            this.ipSysMan = ipSysMan;

            // The parameters are always read from the item here and are not cached.
            // WriteDeviceParameter reads them again when it runs.
            string strXml = ipItem.ProduceXml(true);
            XmlDocument parameterXml = new XmlDocument();
            parameterXml.LoadXml(strXml);

            m_Rev = BACnetDescription.GetRevision(parameterXml);

            // read queue task parameter
            if (XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetQueueTaskOid"))
            {
                uint queueOid = XmlHelper.ReadParameterValueUInt32(parameterXml, "TcIoBACnetQueueTaskOid");

                // An OID of zero stands for multiprotocol mode. A nonzero OID names an existing
                // queue task, and that task's priority is shown.
                if (queueOid == 0)
                {
                    multiProtModeCheckbox.Checked = true;
                    taskPriority.Enabled = false;
                }
                else
                {
                    queueTaskModeCheckbox.Checked = true;
                    taskPriority.Value = (decimal)BACnetDeviceConfiguration.GetQueueTaskPriority(ipSysMan, ipItem, queueOid);
                    taskPriority.Enabled = true;
                }
                // This minimum is set before the stored receive size is loaded further down.
                recvQueueSize.Minimum = 10;
                
            }
            else
            {
                recvQueueSize.Minimum = 0;
                normalOperationModeCheckbox.Checked = true;
                taskPriority.Enabled = false;
            }

            //read send queue
            if (XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetSendQueueSize"))
            {
                sendQueueSize.Value = XmlHelper.ReadParameterValueUInt32(parameterXml, "TcIoBACnetSendQueueSize");
            }
            else
            {
                // An absent send size is shown as 1000. This matches WriteDeviceParameter, which
                // drops a size of 1000 from the XML for revisions above 6.
                sendQueueSize.Value = 1000;
            }

            // read receive queue
            if (XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetRecvQueueSize"))
            {
                recvQueueSize.Value = XmlHelper.ReadParameterValueUInt32(parameterXml, "TcIoBACnetRecvQueueSize");
            }
            else
            {
                recvQueueSize.Value = 1000;
            }

            // Setting the values above raises ValueChanged, and that handler enables Apply.
            // Disabling it last means Apply becomes available only after the user changes
            // something.
            okButton.Enabled = false;
        }
        #endregion

        #region Eventhandling

        /// <summary>
        /// Writes the settings to the device
        /// </summary>
        public void WriteDeviceParameter()
        {
            // Builds the parameter set from the item's current XML and the dialog's controls, then
            // writes it back in one ConsumeParameters call.
            string strXml = ipItem.ProduceXml(true);
            XmlDocument parameterXml = new XmlDocument();
            parameterXml.LoadXml(strXml);

            // remove legacy enable queue parameter
            if (XmlHelper.EnumParameterExists(parameterXml, "TcIoBACnetEnableQueues"))
            {
                // The flag is always removed first. Only the revision 6 branch at the end adds it
                // back.
                XmlHelper.RemoveParameter(parameterXml, "TcIoBACnetEnableQueues");
            }

            // write Queue task parameter
            if (normalOperationModeCheckbox.Checked)
            {
                if (XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetQueueTaskOid"))
                {
                    XmlHelper.RemoveParameter(parameterXml, "TcIoBACnetQueueTaskOid");
                }
            }
            else if (queueTaskModeCheckbox.Checked)
            {
                if (!XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetQueueTaskOid"))
                {
                    // Creates the OID parameter only when it is missing. Its value is then written
                    // in both cases.
                    XmlHelper.AddParameterOTCID(parameterXml, "TcIoBACnetQueueTaskOid", XmlHelper.GetRevCLSID(parameterXml, 50724921u));
                }

                // Finds the queue task's OID from the chosen priority. When called from Apply, the
                // task was already created by CreateNetworkTask before this runs.
                XmlHelper.WriteParameterValue(parameterXml, "TcIoBACnetQueueTaskOid", BACnetDeviceConfiguration.GetQueueTaskOid(this.ipSysMan, this.ipItem, (uint)taskPriority.Value));
            }
            else if (multiProtModeCheckbox.Checked)
            {
                if (!XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetQueueTaskOid"))
                {
                    XmlHelper.AddParameterOTCID(parameterXml, "TcIoBACnetQueueTaskOid", XmlHelper.GetRevCLSID(parameterXml, 50724921u));
                }

                // Stores zero, which the constructor reads back as multiprotocol mode.
                XmlHelper.WriteParameterValue(parameterXml, "TcIoBACnetQueueTaskOid", 0u);
            }

            //write send queue
            uint rev = BACnetDescription.GetRevision(parameterXml);
            // For revision 7 or higher, a size of 1000 is removed from the XML, because an absent
            // size is treated as 1000. Example: rev 7 with send size 1000 removes the parameter.
            // Rev 6 with send size 1000, or rev 7 with send size 500, writes the value.
            if (sendQueueSize.Value == 1000 && rev > 6)
            {
                if (XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetSendQueueSize"))
                {
                    XmlHelper.RemoveParameter(parameterXml, "TcIoBACnetSendQueueSize");
                }
            }
            else
            {
                if (!XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetSendQueueSize"))
                {
                    XmlHelper.AddParameterUlong(parameterXml, "TcIoBACnetSendQueueSize", XmlHelper.GetRevCLSID(parameterXml, 50724919u));
                }

                XmlHelper.WriteParameterValue(parameterXml, "TcIoBACnetSendQueueSize", (uint)sendQueueSize.Value);
            }

            //write receive queue
            if (recvQueueSize.Value == 1000 && rev > 6)
            {
                // Same rule as for the send queue. A receive size of 1000 on a revision above 6 is
                // left out of the XML.
                if (XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetRecvQueueSize"))
                {
                    XmlHelper.RemoveParameter(parameterXml, "TcIoBACnetRecvQueueSize");
                }
            }
            else
            {
                if (!XmlHelper.ValueParameterExists(parameterXml, "TcIoBACnetRecvQueueSize"))
                {
                    XmlHelper.AddParameterUlong(parameterXml, "TcIoBACnetRecvQueueSize", XmlHelper.GetRevCLSID(parameterXml, 50724920u));
                }

                XmlHelper.WriteParameterValue(parameterXml, "TcIoBACnetRecvQueueSize", (uint)recvQueueSize.Value);
            }

            // write additional parameter if revision 6
            if (m_Rev == 6)
            {
                // Uses m_Rev from the constructor, not the rev just read. For revision 6, the flag
                // is written as "true" in both queue modes and stays removed in normal mode.
                if (!normalOperationModeCheckbox.Checked)
                {
                    if (!XmlHelper.EnumParameterExists(parameterXml, "TcIoBACnetEnableQueues"))
                    {
                        XmlHelper.AddParameterBool(parameterXml, "TcIoBACnetEnableQueues", XmlHelper.GetRevCLSID(parameterXml, 50724918u));
                    }

                    XmlHelper.WriteParameterEnumValue(parameterXml, "TcIoBACnetEnableQueues", "true");
                }
                else
                {
                    if (XmlHelper.EnumParameterExists(parameterXml, "TcIoBACnetEnableQueues"))
                    {
                        XmlHelper.RemoveParameter(parameterXml, "TcIoBACnetEnableQueues");
                    }
                }
            }
            // The item is not changed until this call. If an earlier helper call fails, nothing is
            // written back.
            XmlHelper.ConsumeParameters(ipItem, parameterXml);
        }

        /// <summary>
        /// OK-Button-Eventhandler
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Create Queue task if queue mode is checked
            if(queueTaskModeCheckbox.Checked == true)
            {
                // Runs before WriteDeviceParameter so that its queue-task branch can look up the
                // task's OID by the same priority.
                BACnetDeviceConfiguration.CreateNetworkTask(ipSysMan, ipItem.Name, (uint)taskPriority.Value);
            }

            WriteDeviceParameter();
            // Lets the caller that showed the dialog tell Apply apart from Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cancel-Button click-EventHandler
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Queue Task Mode CheckBox-EventHandler
        /// </summary>
        private void queueTaskModeCheckbox_MouseClick(object sender, MouseEventArgs e)
        {
            // AutoCheck is off, so a click does not toggle the box. Clicking an already checked
            // mode does nothing, which keeps exactly one mode checked.
            if (queueTaskModeCheckbox.Checked == false)
            {
                //Set to Queue Task Mode
                queueTaskModeCheckbox.Checked = true;
                normalOperationModeCheckbox.Checked = false;
                multiProtModeCheckbox.Checked = false;
                taskPriority.Enabled = true;
                okButton.Enabled = true;

                // Queue task mode needs a receive queue of at least 10. Values below that are
                // raised by the control.
                recvQueueSize.Minimum = 10;
            }
        }

        /// <summary>
        /// Normal Operation Mode CheckBox-EventHandler
        /// </summary>
        private void normalOperationModeCheckbox_MouseClick(object sender, MouseEventArgs e)
        {
            if (normalOperationModeCheckbox.Checked == false)
            {
                //Set to normal Operation mode
                queueTaskModeCheckbox.Checked = false;
                normalOperationModeCheckbox.Checked = true;
                multiProtModeCheckbox.Checked = false;                
                taskPriority.Enabled = false;
                okButton.Enabled = true;

                // Normal mode allows a receive queue size of 0.
                recvQueueSize.Minimum = 0;
            }
        }

        /// <summary>
        /// Multiprotocol Mode CheckBox-EventHandler
        /// </summary>
        private void multiProtModeCheckbox_MouseClick(object sender, MouseEventArgs e)
        {
            if (multiProtModeCheckbox.Checked == false)
            {
                //Set to multiprotocol mode
                queueTaskModeCheckbox.Checked = false;
                normalOperationModeCheckbox.Checked = false;
                multiProtModeCheckbox.Checked = true;
                taskPriority.Enabled = false;
                okButton.Enabled = true;

                // Multiprotocol mode uses the same minimum of 10 as queue task mode.
                recvQueueSize.Minimum = 10;
            }
        }

        /// <summary>
        /// Network adapter queue size changed-eventhandler
        /// </summary>
        private void recvQueueSize_ValueChanged(object sender, EventArgs e)
        {
            // Any size or priority change enables Apply, including the changes made by the
            // constructor. The constructor disables Apply again after loading.
            okButton.Enabled = true;
        }

        /// <summary>
        /// Network adapter send queue size changed-eventhandler
        /// </summary>
        private void sendQueueSize_ValueChanged(object sender, EventArgs e)
        {
            okButton.Enabled = true;
        }
        
        /// <summary>
        /// Task priority changed-eventhandler
        /// </summary>
        private void taskPriority_ValueChanged(object sender, EventArgs e)
        {
            okButton.Enabled = true;
        }

        #endregion

        #region protected methods
        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose. The base
            // class then releases the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Component Designer generated code
        /// <summary>Required method for Designer support. Do not modify.</summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.recvQueueSize = new System.Windows.Forms.NumericUpDown();
            this.sendQueueSize = new System.Windows.Forms.NumericUpDown();
            this.taskPriority = new System.Windows.Forms.NumericUpDown();
            this.queueTaskModeCheckbox = new System.Windows.Forms.CheckBox();
            this.multiProtModeCheckbox = new System.Windows.Forms.CheckBox();
            this.normalOperationModeCheckbox = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.recvQueueSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sendQueueSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taskPriority)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 177);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Recv Queue Size";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 203);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Send Queue Size";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(27, 133);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Task Priority";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(11, 238);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(148, 237);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 9;
            this.okButton.Text = "Apply";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // recvQueueSize
            // 
            this.recvQueueSize.Location = new System.Drawing.Point(148, 175);
            this.recvQueueSize.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.recvQueueSize.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.recvQueueSize.Name = "recvQueueSize";
            this.recvQueueSize.Size = new System.Drawing.Size(75, 20);
            this.recvQueueSize.TabIndex = 10;
            this.recvQueueSize.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.recvQueueSize.ValueChanged += new System.EventHandler(this.recvQueueSize_ValueChanged);
            // 
            // sendQueueSize
            // 
            this.sendQueueSize.Location = new System.Drawing.Point(148, 201);
            this.sendQueueSize.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.sendQueueSize.Name = "sendQueueSize";
            this.sendQueueSize.Size = new System.Drawing.Size(75, 20);
            this.sendQueueSize.TabIndex = 11;
            this.sendQueueSize.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.sendQueueSize.ValueChanged += new System.EventHandler(this.sendQueueSize_ValueChanged);
            // 
            // taskPriority
            // 
            this.taskPriority.Location = new System.Drawing.Point(148, 131);
            this.taskPriority.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.taskPriority.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.taskPriority.Name = "taskPriority";
            this.taskPriority.Size = new System.Drawing.Size(75, 20);
            this.taskPriority.TabIndex = 12;
            this.taskPriority.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.taskPriority.ValueChanged += new System.EventHandler(this.taskPriority_ValueChanged);
            // 
            // queueTaskModeCheckbox
            // 
            this.queueTaskModeCheckbox.AutoCheck = false;
            this.queueTaskModeCheckbox.AutoSize = true;
            this.queueTaskModeCheckbox.Location = new System.Drawing.Point(11, 91);
            this.queueTaskModeCheckbox.Name = "queueTaskModeCheckbox";
            this.queueTaskModeCheckbox.Size = new System.Drawing.Size(115, 17);
            this.queueTaskModeCheckbox.TabIndex = 13;
            this.queueTaskModeCheckbox.Text = "Queue Task Mode";
            this.queueTaskModeCheckbox.UseVisualStyleBackColor = true;
            this.queueTaskModeCheckbox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.queueTaskModeCheckbox_MouseClick);
            // 
            // multiProtModeCheckbox
            // 
            this.multiProtModeCheckbox.AutoCheck = false;
            this.multiProtModeCheckbox.AutoSize = true;
            this.multiProtModeCheckbox.Location = new System.Drawing.Point(11, 51);
            this.multiProtModeCheckbox.Name = "multiProtModeCheckbox";
            this.multiProtModeCheckbox.Size = new System.Drawing.Size(184, 17);
            this.multiProtModeCheckbox.TabIndex = 14;
            this.multiProtModeCheckbox.Text = "Multiprotocol Mode (e.g. BK9000)";
            this.multiProtModeCheckbox.UseVisualStyleBackColor = true;
            this.multiProtModeCheckbox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.multiProtModeCheckbox_MouseClick);
            // 
            // normalOperationModeCheckbox
            // 
            this.normalOperationModeCheckbox.AutoCheck = false;
            this.normalOperationModeCheckbox.AutoSize = true;
            this.normalOperationModeCheckbox.Location = new System.Drawing.Point(11, 11);
            this.normalOperationModeCheckbox.Name = "normalOperationModeCheckbox";
            this.normalOperationModeCheckbox.Size = new System.Drawing.Size(203, 17);
            this.normalOperationModeCheckbox.TabIndex = 15;
            this.normalOperationModeCheckbox.Text = "Normal Mode (BACnet only operation)";
            this.normalOperationModeCheckbox.UseVisualStyleBackColor = true;
            this.normalOperationModeCheckbox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.normalOperationModeCheckbox_MouseClick);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(27, 71);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(188, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "(Network adapter served in other task)";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(27, 31);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(200, 13);
            this.label5.TabIndex = 17;
            this.label5.Text = "(Network adapter served in BACnet task)";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(27, 110);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(196, 13);
            this.label6.TabIndex = 18;
            this.label6.Text = "(Network adapter served in Queue task)";
            // 
            // NetworkAdapterQueueSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(238, 272);
            this.ControlBox = false;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.normalOperationModeCheckbox);
            this.Controls.Add(this.multiProtModeCheckbox);
            this.Controls.Add(this.queueTaskModeCheckbox);
            this.Controls.Add(this.taskPriority);
            this.Controls.Add(this.sendQueueSize);
            this.Controls.Add(this.recvQueueSize);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "NetworkAdapterQueueSettings";
            this.Text = "Network Adapter Settings";
            ((System.ComponentModel.ISupportInitialize)(this.recvQueueSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sendQueueSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taskPriority)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion                       
    }
}
