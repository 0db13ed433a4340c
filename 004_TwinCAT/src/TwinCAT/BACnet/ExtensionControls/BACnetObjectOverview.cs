using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using TCatSysManagerLib;
using TwinCAT.BACnet.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Overview of all objects below a server (or, for the client page, a client): one row per
    /// object, one column per property of the overview. Online the values are read from the
    /// device over ADS, in offline mode from the stored settings. Each cell holds an
    /// OverviewGridItemDesc, whose text is the cell's text.
    /// </summary>
    [Guid("EEAB8F2D-19D0-42B6-895F-86EEA4534239"), ProgId("BACnetObjectOverview.ExtensionPP"), ComVisible(true)]
    public partial class BACnetObjectOverview : UserControl, ITcSmExtensionPP3
    {
        protected bool m_bOfflineMode = false;
        protected string m_Caption = "Objects";

        private bool m_bIsClient;
        private ITcSmTreeItem _ipItem;
        private ITcSysManager2 _ipSysMan;

        /// <summary>
        /// The properties shown, one column each, in this order.
        /// </summary>
        private static BACnetPropertyIdentifier[] overviewProps = new BACnetPropertyIdentifier[] {
            BACnetPropertyIdentifier.ObjectName, BACnetPropertyIdentifier.ObjectIdentifier,
            BACnetPropertyIdentifier.PresentValue, BACnetPropertyIdentifier.StatusFlags,
            BACnetPropertyIdentifier.EventState, BACnetPropertyIdentifier.OutOfService,
            BACnetPropertyIdentifier.Units, BACnetPropertyIdentifier.Description,
            BACnetPropertyIdentifier.EventEnable, BACnetPropertyIdentifier.LimitEnable };

        /// <summary>
        /// Flag images of the bit field cells, also drawn by BACnetObjectProperties. For a field of
        /// n bits, image i shows bit i cleared, n + i set, and 2n + i set in a selected cell.
        /// </summary>
        public static Image[] sflagsImages;
        public static Image[] eventEnableImages;
        public static Image[] limitEnableImages;

        /// <summary>
        /// Placeholder images: an empty box for a cleared bit, a filled one for a set bit.
        /// </summary>
        static BACnetObjectOverview()
        {
            sflagsImages = CreateFlagImages(4);
            eventEnableImages = CreateFlagImages(3);
            limitEnableImages = CreateFlagImages(2);
        }

        private static Image[] CreateFlagImages(int bits)
        {
            Color[] fill = new Color[] { Color.White, Color.Gray, Color.Black };
            Image[] images = new Image[3 * bits];
            for (int i = 0; i < images.Length; i++)
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Brush brush = new SolidBrush(fill[i / bits]))
                {
                    g.FillRectangle(brush, 2, 2, 12, 12);
                    g.DrawRectangle(Pens.Black, 2, 2, 11, 11);
                }
                images[i] = bmp;
            }
            return images;
        }

        public BACnetObjectOverview()
            : this(false)
        {
        }

        public BACnetObjectOverview(bool isClient)
        {
            InitializeComponent();
            m_bIsClient = isClient;

            foreach (BACnetPropertyIdentifier prop in overviewProps)
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.HeaderText = PropertyDescriptions.GetPropDesc((uint)prop).propName;
                column.Tag = prop;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                // Wide enough for the images of four flags.
                column.MinimumWidth = 84;
                dataGridView1.Columns.Add(column);
            }
        }

        ~BACnetObjectOverview()
        {
            if (_ipItem != null && Marshal.IsComObject(_ipItem))
                Marshal.ReleaseComObject(_ipItem);
            if (_ipSysMan != null && Marshal.IsComObject(_ipSysMan))
                Marshal.ReleaseComObject(_ipSysMan);
        }

        #region ITcSmExtensionPP3 Members

        public string Caption
        {
            get { return m_Caption; }
        }

        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            _ipSysMan = ipSysMan;
            _ipItem = ipItem;
            Init(ipSysMan, ipItem, ipExtension);
            BACnetDescription.SetCurrentRevision(BACnetExtension.GetXml(ipItem));
        }

        public void SetActivate(bool newActivateState)
        {
            if (newActivateState)
                UpdateOverview();
        }

        public void UpdateData(bool bSaveAndValidate)
        {
            if (!bSaveAndValidate)
                UpdateOverview();
        }

        #endregion

        /// <summary>
        /// Fills the grid anew: one row per object below the item, headed by the object's tree
        /// item name. A property the object doesn't have (or that can't be read) leaves an empty
        /// cell.
        /// </summary>
        public void UpdateOverview()
        {
            if (_ipItem == null)
                return;

            TreeItemHelper objList = new TreeItemHelper();
            objList.InitObjList(_ipItem);

            BACnetConnectionBase conn = null;
            if (!m_bOfflineMode)
            {
                try
                {
                    if (m_bIsClient)
                        conn = new BacnetClientConnection(_ipItem, _ipSysMan);
                    else
                        conn = new BacnetServerConnection(_ipItem, _ipSysMan);
                }
                catch (Exception)
                {
                }
            }

            dataGridView1.SuspendLayout();
            dataGridView1.Rows.Clear();
            foreach (BACnetObjectInfo objInfo in objList.m_objList)
            {
                BACnetObjectType objType = objInfo.objId.GetObjType();
                List<BACnetPropertyIdentifier> supportedProps = new List<BACnetPropertyIdentifier>(PropertyDescriptions.GetSupportedOnlineProps(objType, false));
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(dataGridView1);
                row.HeaderCell.Value = objInfo.ipItem.Name;

                for (int i = 0; i < overviewProps.Length; i++)
                {
                    PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc((uint)overviewProps[i]);
                    object value = null;
                    try
                    {
                        if (m_bOfflineMode)
                        {
                            if (XmlHelper.HexBinParameterExists(objInfo.doc, eDesc.xmlParaName))
                                value = BACnetObjectConfiguration.ReadProperty(objInfo.doc, overviewProps[i]);
                        }
                        else if (conn != null && supportedProps.Contains(overviewProps[i]))
                        {
                            value = conn.ReadProperty(objInfo.objId, overviewProps[i]);
                        }
                    }
                    catch (Exception)
                    {
                        value = null;
                    }

                    object gridValue = null;
                    if (value != null)
                        gridValue = eDesc.BACnetTypeToString(value, (ushort)objType, null);
                    row.Cells[i].Value = new OverviewGridItemDesc(gridValue, value, eDesc, objInfo.objId, objInfo.ipItem);
                }
                dataGridView1.Rows.Add(row);
            }
            dataGridView1.ResumeLayout();

            if (conn != null)
                conn.Dispose();
        }

        /// <summary>
        /// Bit field cells of status flags, event enable and limit enable show one image per bit.
        /// </summary>
        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(e.Value is OverviewGridItemDesc))
                return;

            Image[] images = null;
            int bits = 0;
            switch ((BACnetPropertyIdentifier)dataGridView1.Columns[e.ColumnIndex].Tag)
            {
                case BACnetPropertyIdentifier.StatusFlags:
                    images = sflagsImages;
                    bits = 4;
                    break;
                case BACnetPropertyIdentifier.EventEnable:
                    images = eventEnableImages;
                    bits = 3;
                    break;
                case BACnetPropertyIdentifier.LimitEnable:
                    images = limitEnableImages;
                    bits = 2;
                    break;
            }

            object propValue = ((OverviewGridItemDesc)e.Value).propValue;
            if (images == null || propValue == null)
                return;
            // An online read may deliver the bit field as a uint.
            byte[] val = (propValue is uint) ? BitConverter.GetBytes((uint)propValue) : propValue as byte[];
            if (val == null)
                return;

            e.PaintBackground(e.ClipBounds, true);
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            for (byte i = 0; i < bits; i++)
            {
                int idx = i;
                if (BitFieldHelper.IsBitFieldBitSet(val, i))
                    idx += selected ? 2 * bits : bits;
                e.Graphics.DrawImage(images[idx], e.CellBounds.X + i * 20, e.CellBounds.Y + 2);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Opens the process data wizard on the objects of the client, or the property wizard on
        /// those of the server (settings in offline mode, the device's values online).
        /// </summary>
        private void processDataWizardItem_Click(object sender, EventArgs e)
        {
            ProcessDataWizardDialog wizardDlg = new ProcessDataWizardDialog();
            wizardDlg.InitObjectsAndProperties(_ipSysMan, _ipItem);
            if (m_bIsClient)
                wizardDlg.InitClientSettings(_ipItem);
            else
                wizardDlg.ActivateServerMode(m_bOfflineMode);
            wizardDlg.ShowDialog();
            UpdateOverview();
        }

        #region Register / Unregister the DotNet Configurator

        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access.
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // And create the 'Control' key.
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
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it.
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open HKCR\CLSID\{guid} for write access.
            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

            // Delete the 'Control' key, but don't throw an exception if it does not exist.
            k.DeleteSubKey("Control", false);

            // Next open up InprocServer32.
            k.OpenSubKey("InprocServer32", true);

            // And delete the CodeBase key, again not throwing if missing.
            k.DeleteSubKey("CodeBase", false);

            // Finally close the main key.
            k.Close();
        }

        #endregion
    }
}
