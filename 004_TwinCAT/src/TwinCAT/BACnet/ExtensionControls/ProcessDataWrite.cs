/*
 * Edits how one BACnet property of a TwinCAT tree item is written as output process data. The
 * constructor reads the item's XML, finds the `TcIoBACnetClientPdOutCfg` entry whose propId
 * matches the property, and loads its flags, cycle time and priority into the controls. Each later
 * user edit calls ConsumeXml, which fetches fresh XML from the item, lets UpdateData rewrite the
 * matching entries and hands the document back. Toggling checkEnable adds or removes the
 * property's Outputs symbol and its config entries, then recomputes bit offsets with
 * RecalcOutputSymbolOffsets.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using TwinCAT.BACnet.ExtensionHelper;
using System.Xml;
using TwinCAT.BACnet.BACnetDefinitions;
using TCatSysManagerLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TwinCAT.BACnet.ExtensionControls
{
	/// <summary>
	/// Summary description for ProcessDataWrite.
	/// </summary>
	public class ProcessDataWrite : UserControl
	{
		private PropEntryDesc eDesc;
		private ITcSmTreeItem ipItem;
		/// <summary>
		/// Read once in the constructor; isCommandable(objType) decides whether a priority is
		/// shown, loaded and stored.
		/// </summary>
		ushort objType;
		/// <summary>
		/// Set true around every ConsumeAll; while it is true ConsumeXml returns at once, so
		/// control events raised during a write-back do not start a nested one.
		/// </summary>
		public bool inConsumeXml;
		private System.ComponentModel.IContainer components = null;
		public GroupBox propName;
		private Panel panel1;
		private Panel panel2;
		private LinkLabel labelPriorityBox;
		private Panel panel14;
		private ComboBox priorityBox;
		private Panel panel9;
		private Panel panel6;
		private Panel panel3;
		private Panel panel7;
		private Panel panel8;
		private Panel panel5;
		private LinkLabel linkLabel3;
		public CheckBox checkPeriodicWrite;
		private LinkLabel labelCycleTime;
		private Panel panel4;
		private TextBox cycleTimeBox;
		private LinkLabel linkLabel4;
		public CheckBox checkWriteOnChange;
		private Panel panel13;
		private Panel panel17;
		public CheckBox checkEnable;

		public ProcessDataWrite(PropEntryDesc eDesc, ITcSmTreeItem ipItem, XmlDocument doc)
		{
			this.eDesc = eDesc;
			this.ipItem = ipItem;			

			InitializeComponent();

			// Determine the object type of this object
			objType = XmlHelper.ReadObjectType(doc);

			// The group box is enabled only when an Outputs symbol for this property already
			// exists.
			if (isPropProcessDataActive(doc, eDesc))
			{
				propName.Enabled = true;
				checkEnable.Checked = true;
			}
			else
				propName.Enabled = false;

			// priority handling						
			if (eDesc.isCommandable(objType))
			{
				// Lists the first 16 BACnetPriorities names and selects the last by default; a
				// stored priority n maps to index n-1, e.g. stored 8 selects index 7.
				for (int i = 0; i < 16; i++)
					priorityBox.Items.Add(Enum.GetNames(typeof(BACnetPriorities)).GetValue(i));

				priorityBox.SelectedIndex = 15;
			}

			// cycle time and flags			
			byte[] buf = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
			ClientPDOutCfg[] inCfg = Deserializer<ClientPDOutCfg>.RawDeserializeArray(buf);
			for(int i=0; i<inCfg.Length; i++)
			{
				if (inCfg[i].propId == (ushort)eDesc.propType)
				{
					// Bit 1 of flags means periodic write and bit 0 means write on change; e.g.
					// flags 0x0302 checks periodic, unchecks write on change and shows tick modulo
					// 3.
					checkPeriodicWrite.Checked  = (inCfg[i].flags & 2) > 0;
					checkWriteOnChange.Checked  = (inCfg[i].flags & 1) > 0;					
					cycleTimeBox.Text = inCfg[i].cycleTime.ToString();

                    // tooltip
                    ToolTip tooltip = GuiHelper.CreateInfoToolTip("Cycle Time Configuration");
                    tooltip.SetToolTip(labelCycleTime, "Tick modulo: " + ((inCfg[i].flags & 0xFF00) >> 8).ToString());

					if(eDesc.isCommandable(objType) && inCfg[i].priority != 0)
						priorityBox.SelectedIndex = (int)(inCfg[i].priority - 1);
				}
			}



			// Check if relevant features are available and grey it if not.
			if (eDesc.isCommandable(objType) == false)
			{
				// Non-commandable objects get a single placeholder item, and the priority row is
				// hidden.
				priorityBox.Enabled = false;
				priorityBox.Items.Clear();
				priorityBox.Items.Add("not available");
				priorityBox.SelectedIndex = 0;

				// overall priority hiding
				labelPriorityBox.Hide();
				priorityBox.Hide();
			}

			// These handlers are attached only after the initial values are set, so filling the
			// controls above does not trigger a write-back.
			priorityBox.SelectedIndexChanged += new EventHandler(priorityBox_SelectedIndexChanged);
			cycleTimeBox.TextChanged += new EventHandler(cycleTimeBox_TextChanged);
		}

		public void ConsumeXml()
		{
			// Does nothing without a tree item or while a write-back is already running.
			if (ipItem != null && inConsumeXml == false)
			{
				inConsumeXml = true;
				string xmlStr = "";
				XmlDocument newDoc = new XmlDocument();

				// Works on XML freshly produced by the item each time, not on the document passed
				// to the constructor.
				xmlStr = ipItem.ProduceXml(true);
				newDoc.LoadXml(xmlStr);

				UpdateData(newDoc);

				XmlHelper.ConsumeAll(ipItem, newDoc);
				inConsumeXml = false;
			}
		}

		/// <summary>
		/// Rewrites every config entry whose propId matches this property from the current control
		/// state; entries of other properties pass through unchanged.
		/// </summary>
		public void UpdateData(XmlDocument doc)
		{			
			byte[] buf = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
			ClientPDOutCfg[] cfg = Deserializer<ClientPDOutCfg>.RawDeserializeArray(buf);

			for (int i=0; i<cfg.Length; i++)
			{
				if (cfg[i].propId != (ushort)eDesc.propType)
					continue;
				// Resetting flags to 0 also clears the tick-modulo bits 8–15.
				cfg[i].flags = 0;
                if (this.checkPeriodicWrite.Checked)
                    cfg[i].flags |= 2;
                if (this.checkWriteOnChange.Checked)
				    cfg[i].flags |= 1;

				try
				{
					// Empty or non-numeric text throws FormatException, and negative or too-large
					// text such as "-5" throws OverflowException; both show an error and restore
					// the stored value. Restoring fires TextChanged, which ConsumeXml ignores
					// because inConsumeXml is set.
					cfg[i].cycleTime = uint.Parse(this.cycleTimeBox.Text);
				}	
				catch(System.FormatException)
				{
					GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("FORMATERROR"), this.cycleTimeBox);
					this.cycleTimeBox.Text = cfg[i].cycleTime.ToString();
				}
				catch(System.OverflowException)
				{
					GuiHelper.ShowErrorToolTip(LangHelper.ResMan.GetString("FORMATERROR"), this.cycleTimeBox);
					this.cycleTimeBox.Text = cfg[i].cycleTime.ToString();
				}
				// priority
				if (eDesc.isCommandable(objType))
					cfg[i].priority = (uint)(this.priorityBox.SelectedIndex + 1);
				else
					cfg[i].priority = 0;

				// The stored priority is SelectedIndex+1, giving 1..16, or 0 for non-commandable
				// objects. The whole array is serialized and written back after each matching
				// entry.
				buf = Deserializer<ClientPDOutCfg>.RawSerializeArray(cfg);
				XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", buf);
			}
		}

		/// <summary>
		/// GetSymbolBitOffs returning uint.MaxValue is treated as "symbol not present".
		/// </summary>
		public bool isPropProcessDataActive(XmlDocument doc, PropEntryDesc eDesc)
		{
			// Check for the existance of the symbol corrensponding to the property.						
			if (XmlHelper.GetSymbolBitOffs(doc, "Outputs", eDesc.propName) != uint.MaxValue)
				return true;

			return false;			
		}

		/// <summary>
		/// For every config entry, looks up the property description by propId and stores the
		/// current bit offset of its Outputs symbol, truncated to ushort.
		/// </summary>
		public static void RecalcOutputSymbolOffsets(XmlDocument doc)
		{
			byte[] buf = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
			ClientPDOutCfg[] cfg = Deserializer<ClientPDOutCfg>.RawDeserializeArray(buf);
			for (int j=0; j<cfg.Length; j++ )
			{
				PropEntryDesc eDesc = BACnetDefinitions.PropertyDescriptions.GetPropDesc(cfg[j].propId);
				cfg[j].bitOffs =  (ushort)XmlHelper.GetSymbolBitOffs(doc, "Outputs", eDesc.propName);
			}					
			buf = Deserializer<ClientPDOutCfg>.RawSerializeArray(cfg);
			XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", buf);
		}

		/// <summary>
		/// Wired to Click, not CheckStateChanged, so only user clicks reach it.
		/// </summary>
		private void checkEnable_CheckStateChanged(object sender, EventArgs e)
		{
			XmlDocument doc = new XmlDocument();
			string xmlStr = ipItem.ProduceXml(true);
			doc.LoadXml(xmlStr);

			if (checkEnable.Checked == true)
			{ // Enable				
				// The new entry gets propId, the symbol's bit offset and the bit size of the
				// property's TMC type. Its raw bytes are appended to the existing buffer, and the
				// remaining fields keep default values until ConsumeXml fills them.
				XmlHelper.AddSymbol(doc, "Outputs", eDesc.propName, eDesc.GetProcessDataTmcType(objType));
												
				// Append client write configuration
				ClientPDOutCfg tmpCfg = new ClientPDOutCfg();
				tmpCfg.propId	= (ushort)eDesc.propType;
				tmpCfg.bitOffs	= XmlHelper.GetSymbolBitOffs(doc, "Outputs", eDesc.propName);
				tmpCfg.bitLen	= XmlHelper.GetBaseTypeBitSize(eDesc.GetProcessDataTmcType(objType));

				byte[] confBuf  = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
				byte[] tmpBuf   = Deserializer<ClientPDOutCfg>.RawSerialize(tmpCfg);
				XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg",
					ArrayHelper.MergeArray(new byte[][]{confBuf, tmpBuf}));

				inConsumeXml = true;
				XmlHelper.ConsumeAll(ipItem, doc);
				inConsumeXml = false;

				this.propName.Enabled = true;
             
                // tooltip
                ToolTip tooltip = GuiHelper.CreateInfoToolTip("Cycle Time Configuration");
                tooltip.SetToolTip(labelCycleTime, "Tick modulo: 0");
					
			}
			else
			{	// Disable
				// Every entry for this property is dropped. Each entry with priority n > 0 also
				// has its symbol propName + "_Priority" + n removed, e.g. priority 8 removes
				// propName_Priority8.
				XmlHelper.RemoveSymbol(doc, "Outputs", eDesc.propName);

				// delete entry from client write config (we need to delete all priority wirte config entries for this property);				
				byte[] buf = XmlHelper.ReadParameterHexData(doc, "TcIoBACnetClientPdOutCfg");
				ClientPDOutCfg[] cfg = Deserializer<ClientPDOutCfg>.RawDeserializeArray(buf);

				// go through the entries and identify priority write properties								
				List<ClientPDOutCfg> newList = new List<ClientPDOutCfg>();
				for (int i=0; i<cfg.Length; i++)
				{
					if (cfg[i].propId != (ushort)eDesc.propType)
						newList.Add(cfg[i]); // copy to list
					else
						if (cfg[i].priority > 0) // a priority write property, needs to be additionally removed as a symbol.
							XmlHelper.RemoveSymbol(doc, "Outputs", eDesc.propName + "_Priority" + cfg[i].priority.ToString());
				}
				buf = Deserializer<ClientPDOutCfg>.RawSerializeArray(newList.ToArray());
				XmlHelper.WriteParameterHexData(doc, "TcIoBACnetClientPdOutCfg", buf);

				// check in config (rebuild UI) after symbols where removed
				inConsumeXml = true;
                XmlHelper.ConsumeAll(ipItem, doc);
				inConsumeXml = false;

				                		
				// reproduce XML tree				
				xmlStr = ipItem.ProduceXml(true);
				// Reloaded so that the offsets read next reflect the item's layout after the
				// removal.
				doc.LoadXml(xmlStr);

				// we need to redefine all symbol bit offsets after we removed the symbols,
				// since symbol and configuration offsets are the same (build on appending symbol-configurations).
				RecalcOutputSymbolOffsets(doc);

				inConsumeXml = true;
				XmlHelper.ConsumeAll(ipItem, doc);
				inConsumeXml = false;
				// After either branch, the ConsumeXml call below stores the current flags, cycle
				// time and priority. When enabling, these go into the appended entry.
				this.propName.Enabled = false;
			}

			// Get and write back new state-config
			ConsumeXml();
		}


		private void checkWriteOnChange_Click(object sender, EventArgs e)
		{
            // Checking one write mode clears the other, so a click never leaves both flags set;
            // both can still end up unchecked.
            checkPeriodicWrite.Checked = false;
			ConsumeXml();
		}

		private void checkPeriodicWrite_Click(object sender, EventArgs e)
		{
            checkWriteOnChange.Checked = false;
			ConsumeXml();
		}

		private void cycleTimeBox_TextChanged(object sender, EventArgs e)
		{
			// Every keystroke triggers a full produce/consume round trip; clearing the box shows
			// the format error and restores the stored value.
			ConsumeXml();
		}

		private void priorityBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ConsumeXml();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only on explicit disposal, then defers to the base
			// control.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.propName = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.checkPeriodicWrite = new System.Windows.Forms.CheckBox();
            this.labelCycleTime = new System.Windows.Forms.LinkLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cycleTimeBox = new System.Windows.Forms.TextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.checkWriteOnChange = new System.Windows.Forms.CheckBox();
            this.labelPriorityBox = new System.Windows.Forms.LinkLabel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.priorityBox = new System.Windows.Forms.ComboBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel17 = new System.Windows.Forms.Panel();
            this.checkEnable = new System.Windows.Forms.CheckBox();
            this.propName.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // propName
            // 
            this.propName.AutoSize = true;
            this.propName.Controls.Add(this.panel1);
            this.propName.Location = new System.Drawing.Point(28, 8);
            this.propName.Name = "propName";
            this.propName.Size = new System.Drawing.Size(388, 71);
            this.propName.TabIndex = 2;
            this.propName.TabStop = false;
            this.propName.Text = "Present Value";
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.panel13);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(382, 52);
            this.panel1.TabIndex = 0;
            // 
            // panel13
            // 
            this.panel13.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel13.Location = new System.Drawing.Point(0, 48);
            this.panel13.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(382, 4);
            this.panel13.TabIndex = 17;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.linkLabel3);
            this.panel3.Controls.Add(this.checkPeriodicWrite);
            this.panel3.Controls.Add(this.labelCycleTime);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.cycleTimeBox);
            this.panel3.Controls.Add(this.panel7);
            this.panel3.Controls.Add(this.panel8);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 28);
            this.panel3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(382, 20);
            this.panel3.TabIndex = 14;
            // 
            // linkLabel3
            // 
            this.linkLabel3.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel3.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.linkLabel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.linkLabel3.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel3.LinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel3.Location = new System.Drawing.Point(19, 0);
            this.linkLabel3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(128, 20);
            this.linkLabel3.TabIndex = 28;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "Periodic Write";
            this.linkLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabel3.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // checkPeriodicWrite
            // 
            this.checkPeriodicWrite.AutoSize = true;
            this.checkPeriodicWrite.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkPeriodicWrite.Location = new System.Drawing.Point(4, 0);
            this.checkPeriodicWrite.Name = "checkPeriodicWrite";
            this.checkPeriodicWrite.Size = new System.Drawing.Size(15, 20);
            this.checkPeriodicWrite.TabIndex = 27;
            this.checkPeriodicWrite.UseVisualStyleBackColor = true;
            this.checkPeriodicWrite.Click += new System.EventHandler(this.checkPeriodicWrite_Click);
            // 
            // labelCycleTime
            // 
            this.labelCycleTime.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.labelCycleTime.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.labelCycleTime.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelCycleTime.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.labelCycleTime.LinkColor = System.Drawing.SystemColors.ControlText;
            this.labelCycleTime.Location = new System.Drawing.Point(207, 0);
            this.labelCycleTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelCycleTime.Name = "labelCycleTime";
            this.labelCycleTime.Size = new System.Drawing.Size(110, 20);
            this.labelCycleTime.TabIndex = 26;
            this.labelCycleTime.TabStop = true;
            this.labelCycleTime.Text = "Cycle time (ms)";
            this.labelCycleTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelCycleTime.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(317, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(4, 20);
            this.panel4.TabIndex = 25;
            // 
            // cycleTimeBox
            // 
            this.cycleTimeBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.cycleTimeBox.Location = new System.Drawing.Point(321, 0);
            this.cycleTimeBox.Name = "cycleTimeBox";
            this.cycleTimeBox.Size = new System.Drawing.Size(57, 20);
            this.cycleTimeBox.TabIndex = 24;
            this.cycleTimeBox.Text = "1000";
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel7.Location = new System.Drawing.Point(378, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(4, 20);
            this.panel7.TabIndex = 13;
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(4, 20);
            this.panel8.TabIndex = 9;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 20);
            this.panel5.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(382, 8);
            this.panel5.TabIndex = 13;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.linkLabel4);
            this.panel2.Controls.Add(this.checkWriteOnChange);
            this.panel2.Controls.Add(this.labelPriorityBox);
            this.panel2.Controls.Add(this.panel14);
            this.panel2.Controls.Add(this.priorityBox);
            this.panel2.Controls.Add(this.panel9);
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(382, 20);
            this.panel2.TabIndex = 10;
            // 
            // linkLabel4
            // 
            this.linkLabel4.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel4.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.linkLabel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.linkLabel4.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel4.LinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLabel4.Location = new System.Drawing.Point(19, 0);
            this.linkLabel4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.Size = new System.Drawing.Size(128, 20);
            this.linkLabel4.TabIndex = 22;
            this.linkLabel4.TabStop = true;
            this.linkLabel4.Text = "Write on Change";
            this.linkLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabel4.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // checkWriteOnChange
            // 
            this.checkWriteOnChange.AutoSize = true;
            this.checkWriteOnChange.Checked = true;
            this.checkWriteOnChange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkWriteOnChange.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkWriteOnChange.Location = new System.Drawing.Point(4, 0);
            this.checkWriteOnChange.Name = "checkWriteOnChange";
            this.checkWriteOnChange.Size = new System.Drawing.Size(15, 20);
            this.checkWriteOnChange.TabIndex = 21;
            this.checkWriteOnChange.UseVisualStyleBackColor = true;
            this.checkWriteOnChange.Click += new System.EventHandler(this.checkWriteOnChange_Click);
            // 
            // labelPriorityBox
            // 
            this.labelPriorityBox.ActiveLinkColor = System.Drawing.SystemColors.ControlText;
            this.labelPriorityBox.DisabledLinkColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.labelPriorityBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelPriorityBox.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.labelPriorityBox.LinkColor = System.Drawing.SystemColors.ControlText;
            this.labelPriorityBox.Location = new System.Drawing.Point(152, 0);
            this.labelPriorityBox.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPriorityBox.Name = "labelPriorityBox";
            this.labelPriorityBox.Size = new System.Drawing.Size(74, 20);
            this.labelPriorityBox.TabIndex = 20;
            this.labelPriorityBox.TabStop = true;
            this.labelPriorityBox.Text = "Priority";
            this.labelPriorityBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelPriorityBox.VisitedLinkColor = System.Drawing.SystemColors.ActiveCaptionText;
            // 
            // panel14
            // 
            this.panel14.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel14.Location = new System.Drawing.Point(226, 0);
            this.panel14.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(4, 20);
            this.panel14.TabIndex = 19;
            // 
            // priorityBox
            // 
            this.priorityBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.priorityBox.FormattingEnabled = true;
            this.priorityBox.Location = new System.Drawing.Point(230, 0);
            this.priorityBox.Name = "priorityBox";
            this.priorityBox.Size = new System.Drawing.Size(148, 21);
            this.priorityBox.TabIndex = 18;
            // 
            // panel9
            // 
            this.panel9.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel9.Location = new System.Drawing.Point(378, 0);
            this.panel9.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(4, 20);
            this.panel9.TabIndex = 13;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(4, 20);
            this.panel6.TabIndex = 9;
            // 
            // panel17
            // 
            this.panel17.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel17.Location = new System.Drawing.Point(0, 0);
            this.panel17.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(8, 82);
            this.panel17.TabIndex = 13;
            // 
            // checkEnable
            // 
            this.checkEnable.AutoSize = true;
            this.checkEnable.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkEnable.Location = new System.Drawing.Point(8, 0);
            this.checkEnable.Name = "checkEnable";
            this.checkEnable.Size = new System.Drawing.Size(15, 82);
            this.checkEnable.TabIndex = 14;
            this.checkEnable.UseVisualStyleBackColor = true;
            this.checkEnable.Click += new System.EventHandler(this.checkEnable_CheckStateChanged);
            // 
            // ProcessDataWrite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.checkEnable);
            this.Controls.Add(this.panel17);
            this.Controls.Add(this.propName);
            this.Name = "ProcessDataWrite";
            this.Size = new System.Drawing.Size(419, 82);
            this.propName.ResumeLayout(false);
            this.propName.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
