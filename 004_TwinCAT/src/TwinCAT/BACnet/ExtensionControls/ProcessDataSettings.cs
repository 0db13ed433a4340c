using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using Microsoft.Win32;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Process input data of a remote object: one ProcessDataRead row per property that the
    /// object type reads into the Inputs area (read mode, cycle time, COV resubscription and
    /// increment). Each row writes its changes to the tree item itself.
    /// </summary>
    [ProgId("ProcessInDataSettings.ExtensionPP")]
    [Guid("6D1E0C52-8B7A-4F0B-9C3D-2A5E71B4D801")]
    [ComVisible(true)]
    public class ProcessInDataSettings : ProcessDataSettings
    {
        public override string Caption
        {
            get { return "Process Data In"; }
        }

        protected override UserControl CreateRow(PropEntryDesc desc, ushort objType, XmlDocument doc)
        {
            if (!desc.isProcessInData(objType, true))
                return null;
            ProcessDataRead row = new ProcessDataRead(desc, ipItem, doc);
            row.propName.Text = desc.propName;
            return row;
        }
    }

    /// <summary>
    /// Process output data of a remote object: one ProcessDataWrite row per property that the
    /// object type writes from the Outputs area (periodic write or write on change, cycle time,
    /// priority of commandable properties). Each row writes its changes to the tree item itself.
    /// </summary>
    [ProgId("ProcessOutDataSettings.ExtensionPP")]
    [Guid("6D1E0C52-8B7A-4F0B-9C3D-2A5E71B4D802")]
    [ComVisible(true)]
    public class ProcessOutDataSettings : ProcessDataSettings
    {
        public override string Caption
        {
            get { return "Process Data Out"; }
        }

        protected override UserControl CreateRow(PropEntryDesc desc, ushort objType, XmlDocument doc)
        {
            if (!desc.isProcessOutData(objType, true))
                return null;
            ProcessDataWrite row = new ProcessDataWrite(desc, ipItem, doc);
            row.propName.Text = desc.propName;
            return row;
        }
    }

    /// <summary>
    /// The process data pages of a remote object: one row per process data property of the
    /// object type, made by the page of the direction.
    /// </summary>
    public abstract class ProcessDataSettings : UserControl, ITcSmExtensionPP3
    {
        protected ITcSmTreeItem ipItem;
        List<UserControl> m_rows = new List<UserControl>();

        protected ProcessDataSettings()
        {
            InitializeComponent();
        }

        ~ProcessDataSettings()
        {
            if (ipItem != null && Marshal.IsComObject(ipItem))
            {
                Marshal.ReleaseComObject(ipItem);
            }
        }

        public abstract string Caption { get; }

        /// <summary>The row of the property, or null where it is no process data of this direction.</summary>
        protected abstract UserControl CreateRow(PropEntryDesc desc, ushort objType, XmlDocument doc);

        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension,
            bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            this.ipItem = ipItem;
            Init(ipSysMan, ipItem, ipExtension);
            InitProcessDataRows();
        }

        /// <summary>
        /// Builds the rows anew from the item's XML, so that settings changed elsewhere (e.g. by
        /// the process data wizard) are shown.
        /// </summary>
        public void InitProcessDataRows()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ipItem.ProduceXml(true));
            BACnetDescription.SetCurrentRevision(doc);
            ushort objType = XmlHelper.ReadObjectType(doc);

            this.SuspendLayout();
            foreach (UserControl row in m_rows)
            {
                rowPanel.Controls.Remove(row);
                row.Dispose();
            }
            m_rows.Clear();

            foreach (BACnetPropertyIdentifier prop in PropertyDescriptions.GetSupportedOnlineProps((BACnetObjectType)objType, true))
            {
                if (!PropertyDescriptions.PropDescExists((uint)prop))
                    continue;
                UserControl row = CreateRow(PropertyDescriptions.GetPropDesc((uint)prop), objType, doc);
                if (row != null)
                {
                    // Each row keeps its own height in the list.
                    row.AutoSize = false;
                    row.Dock = DockStyle.Top;
                    // Rows docked to the top stack the last added uppermost, so they are inserted
                    // in reverse to show in the order of the object description.
                    m_rows.Insert(0, row);
                }
            }
            rowPanel.Controls.AddRange(m_rows.ToArray());
            this.ResumeLayout();
        }

        public void SetActivate(bool newActivateState)
        {
            if (newActivateState && ipItem != null)
                InitProcessDataRows();
        }

        public void UpdateData(bool bSaveAndValidate)
        {
            // Each row has written its change already; only a reload is left to do.
            if (!bSaveAndValidate && ipItem != null)
                InitProcessDataRows();
        }

        #region Comhandling

        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key - this allows it to show up in 
            // the ActiveX control container 
            RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            // Next create the CodeBase entry - needed if not string named and GACced.
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            // Finally close the main key
            k.Close();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32
            k.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key, again not throwing if missing
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key
            k.Close();
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private Panel rowPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rowPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // rowPanel
            // 
            this.rowPanel.AutoScroll = true;
            this.rowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowPanel.Location = new System.Drawing.Point(0, 0);
            this.rowPanel.Name = "rowPanel";
            this.rowPanel.Padding = new System.Windows.Forms.Padding(8);
            this.rowPanel.Size = new System.Drawing.Size(480, 360);
            this.rowPanel.TabIndex = 0;
            // 
            // ProcessDataSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rowPanel);
            this.Name = "ProcessDataSettings";
            this.Size = new System.Drawing.Size(480, 360);
            this.ResumeLayout(false);
        }
    }
}
