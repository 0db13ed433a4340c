using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text;
using System.Net.Sockets;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using TwinCAT.Ads;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Controls;
using TwinCAT.BACnet.Library;

namespace TwinCAT.BACnet.ExtensionControls
{
    /// <summary>
    /// Registered for COM under a fixed GUID and ProgId so the host can create it as a property
    /// page; RegisterClass and UnregisterClass below run during COM registration. This class does
    /// not declare the grid members it uses, such as dataGridView1, m_properties, rowDesc,
    /// adsClient, offlineViewMode, objType, propViewCtx and updateTimer; they come from
    /// BACnetDataGridBase.
    /// </summary>
    [ComVisible(true)]
    [Guid("89BB4535-5A89-43a0-89C5-19A4697E5C5F")]
    [ProgId("BACnetObjectProperties.ExtensionPP")]
    public class BACnetObjectProperties : BACnetDataGridBase, ITcSmExtensionPP3
    {
        #region Private Fields

        /// <summary>
        /// AMS net id of the device that hosts the BACnet server or client. Init2 sets it from the
        /// device's XML net id combined with the target net id, and ConnectAds and the online row
        /// tooltips use it.
        /// </summary>
        private AmsNetId deviceNetId;
        /// <summary>
        /// ADS port of the BACnet server, or of the client when the server port reads as 0.
        /// Together with deviceNetId it addresses every online read and write.
        /// </summary>
        private ushort amsPort;
        
        /// <summary>
        /// Shared by all instances and false here, so failed reads create no error rows.
        /// AddErrGridEntry still marks the descriptor as not available online, and that flag keeps
        /// AddGridData from adding a row for it.
        /// </summary>
        private static bool showErrorsInGrid = false;

        /// <summary>
        /// ConnectAds creates this reader over adsStream; it is null until then. Online reads fill
        /// adsStream from position 0 and then read the bytes back through this reader.
        /// </summary>
        AdsBinaryReader adsReader = null;
        /// <summary>
        /// Each CommitOnlineData call creates a new writer over adsStream after resetting the
        /// stream position to 0.
        /// </summary>
        AdsBinaryWriter adsWriter = null;
        /// <summary>
        /// Holds whichever XML was loaded last. After Init2 it is the object's own configuration;
        /// ReadAndSortPropertyData and CommitOfflineData reload it from the tree item before using
        /// it.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Object identifier of the shown object. It is the ADS index offset for all property reads
        /// and writes, and it is read again when an offline edit changes ObjectIdentifier.
        /// </summary>
        public UInt32 objId = 0;
        /// <summary>
        /// Read from the IsRemoteObj parameter. Remote objects get the BACnet timeout, skip the
        /// write-protection reads and use the reduced offline property set.
        /// </summary>
        public bool bIsRemoteObj = false;

        /// <summary>
        /// Shared buffer for read responses and write requests. Each user sets Position to 0 first,
        /// so a read response must be consumed before the next operation reuses the buffer.
        /// </summary>
        private AdsStream adsStream = new AdsStream(500000);

        /// <summary>
        /// Typed value that UpdateClipBoardValue parses from clipboard XML. Paste is offered only
        /// when its runtime type equals the type of the current row's value; it is null when the
        /// clipboard text holds no '&lt;'.
        /// </summary>
        private object copyPasteValue;

        /// <summary>
        /// Indices into propViewCtx.Items in the order InitializeComponent adds them: 0 read, 1
        /// write, 3 copy, 4 paste, 6 add, 7 add several, 8 remove, 10 auto update, 11 auto commit,
        /// 12 expand all, with separators at 2, 5 and 9. Changing that AddRange order means
        /// changing these values too.
        /// </summary>
        private const int CTX_UPPROP = 0;
        private const int CTX_WRITEPROP = 1;
        private const int CTX_COPY = 3;
        private const int CTX_PASTE = 4;
        private const int CTX_ADDELEM = 6;
        private const int CTX_ADDELEMMUL = 7;
        private const int CTX_REMELEM = 8;
        private const int CTX_AUTOUP = 10;
        private const int CTX_AUTOCMT = 11;
        private const int CTX_EXPAND = 12;

        /// <summary>
        /// Configuration revision read in Init2. IsMagicColumn accepts a top-level row with
        /// property id 0 as a wizard cell only when this value is above 6.
        /// </summary>
        private uint m_Rev = 6;

        /// <summary>
        /// Set from the TcIoBACnetIsDynamicObj parameter. Like remote objects, dynamic objects skip
        /// InitSupportedOfflineProps and use the reduced offline property list.
        /// </summary>
        bool isDynamicObj = false;

        /// <summary>
        /// Row-header and value-cell icons drawn by dataGridView1_CellPainting. They are static, so
        /// the five images are loaded once for all instances.
        /// </summary>
        private static System.Drawing.Image InEditBitmap;
        private static System.Drawing.Image WriteProtBitmap;
        private static System.Drawing.Image MagicColumnBitmap;
        private static System.Drawing.Image InWbpBitmap;
        private static System.Drawing.Image InWbpNotYetBitmap;

        private System.Windows.Forms.BindingSource propertyEntryBindingSource;
        /// <summary>
        /// The menu items below are the context-menu entries built in InitializeComponent; the CTX_
        /// constants give their positions in propViewCtx.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem uToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addElementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeElementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem writePropertyDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoCommitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem expandAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addElementsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// The sixteen priority items are not placed in propViewCtx. EnablePriorityWriteProperty
        /// adds them as a submenu of the write item for commandable properties, and
        /// DisablePriorityWriteProperty clears them again.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem priority1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority4ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority5ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority6ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority7ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority8ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority9ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority10ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority11ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority12ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority13ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority14ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priorty15ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priority16ToolStripMenuItem;

        /// <summary>
        /// Loads the five icons from embedded resources at 16x16, converts each into an image with
        /// GuiHelper.GetDrawImage and then disposes the icon. The conversion must come before
        /// Dispose because the images outlive the icons. The resource names must match the
        /// assembly's manifest resource names.
        /// </summary>
        static BACnetObjectProperties()
        {

            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            Icon inEditIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.InEdit.ico"), new Size(16, 16));
            Icon writeProtIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.WriteProt.ico"), new Size(16, 16));
            Icon magicColumnIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.MagicColumn.ico"), new Size(16, 16));
            Icon inWbpIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.InWbp.ico"), new Size(16, 16));
            Icon inWbpNotYetIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.InWbpNotYet.ico"), new Size(16, 16));

            InEditBitmap = GuiHelper.GetDrawImage(inEditIcon);
            WriteProtBitmap = GuiHelper.GetDrawImage(writeProtIcon);
            MagicColumnBitmap = GuiHelper.GetDrawImage(magicColumnIcon);
            InWbpBitmap = GuiHelper.GetDrawImage(inWbpIcon);
            InWbpNotYetBitmap = GuiHelper.GetDrawImage(inWbpNotYetIcon);

            inEditIcon.Dispose();
            writeProtIcon.Dispose();
            magicColumnIcon.Dispose();
            inWbpIcon.Dispose();
            inWbpNotYetIcon.Dispose();
        }
        #endregion

        /// <summary>
        /// Column whose header drives sorting: -1 selects the default grouping order from
        /// CalculateGroupingSortOrder, 0 sorts by name, 1 by numeric id and 3 by type plus id. The
        /// field is static, so a header click in one instance changes the order in every instance.
        /// </summary>
        private static int sortColumnIdx = -1;
	
        /// <summary>
        /// Auto commit starts checked here; Init2 then sets it from the shared bAutoCommitActive
        /// flag and clears it in offline mode.
        /// </summary>
        public BACnetObjectProperties()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            autoCommitToolStripMenuItem.Checked = true;
          
        }
        /// <summary>
        /// Finalizer: disposes the ADS client if it is still connected, empties the XML document
        /// and forces a garbage collection. It runs on the finalizer thread, not on the UI thread.
        /// </summary>
        ~BACnetObjectProperties()
        {
            if (adsClient.IsConnected)
            {
                adsClient.Dispose();
            }
            doc.RemoveAll();

            GC.Collect();
        }
        
        /// <summary>
        /// Page title from the language resources: the settings caption offline and the properties
        /// caption online.
        /// </summary>
        public string Caption
        {
            get
            {
                if (offlineViewMode)
                {
                    return LangHelper.ResMan.GetString("SETTINGS");
                }
                else
                {
                    return LangHelper.ResMan.GetString("PROPERTIES");
                }
            }
        }

        /// <summary>
        /// Last clipboard text that parsed into a value, so UpdateClipBoardValue does not parse the
        /// same text again on every right click.
        /// </summary>
        private string oldClipBoardValue;

        private void ExtensionPP_Load(object sender, EventArgs e)
        {
            
        }


        #region Methods
        #region Helper methods

        /// <summary>
        /// COM registration hook. The key arrives as a full path under HKEY_CLASSES_ROOT, so the
        /// prefix is removed before the key is opened relative to ClassesRoot. It adds an empty
        /// Control subkey and stores the assembly's CodeBase under InprocServer32 so the in-process
        /// server can be located from the registry.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // OpenSubKey returns null when the key does not exist; the CreateSubKey call that
            // follows then throws and registration stops.
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            Microsoft.Win32.RegistryKey ctrl = k.CreateSubKey("Control");
            ctrl.Close();

            Microsoft.Win32.RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();

            k.Close();
        }

        /// <summary>
        /// COM unregistration hook: strips the same prefix and deletes the Control subkey. Passing
        /// false means a missing subkey does not throw.
        /// </summary>
        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            // Strip off HKEY_CLASSES_ROOT\ from the passed key as I don't need it
            StringBuilder sb = new StringBuilder(key);
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            // Open the CLSID\{guid} key for write access
            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            k.DeleteSubKey("Control", false);
            k.OpenSubKey("InprocServer32", true);
            k.DeleteSubKey("CodeBase", false);
            k.Close();
        }

        /// <summary>
        /// Finds the device tree item above this object. PathName parts are separated by '^', and
        /// the loop climbs (number of parts minus 2) levels: for a path A^B^C^D it climbs two
        /// parents from D and returns B. With an empty PathName it climbs until the parent's
        /// PathName is TIID.
        /// </summary>
        private ITcSmTreeItem GetDeviceTreeItem()
        {
            ITcSmTreeItem item = _ipTreeItem;
            if (item.PathName != "")
            {
                //Bit of a hack to calculate the levels...
                String[] components = item.PathName.Split(new char[] { '^' });
                for (int i = 0; i < components.Length - 2; i++)
                {
                    item = item.Parent;
                }
                return item;
            }
            while (item.Parent.PathName != "TIID")
            {
                item = item.Parent;
            }
            return item;
        }

        /// <summary>
        /// Same walk as GetDeviceTreeItem but one level lower: it climbs (number of parts minus 3)
        /// levels, so A^B^C^D returns C, the server or client item under the device. Without a
        /// PathName it climbs until the grandparent's PathName is TIID.
        /// </summary>
        private ITcSmTreeItem GetClientServerTreeItem()
        {
            ITcSmTreeItem item = _ipTreeItem;
            if (item.PathName != "")
            {
                //Bit of a hack to calculate the levels...
                String[] components = item.PathName.Split(new char[] { '^' });
                for (int i = 0; i < components.Length - 3; i++)
                {
                    item = item.Parent;
                }
                return item;
            }
            while (item.Parent.Parent.PathName != "TIID")
            {
                item = item.Parent;
            }
            return item;
        }
        #endregion


        #region ITcSmExtensionPP3 Interface
        /// <summary>
        /// Performs the initialization of the current instance.
        /// </summary>
        public void Init(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension)
        {
        }

        /// <summary>
        /// Performs the initialization of the current instance with the additional information about the TwinCAT configuration 
        /// generation and the current user.
        /// </summary>
        public void Init2(ITcSysManager2 ipSysMan, ITcSmTreeItem ipItem, ITcSmExtension ipExtension, bool bConfigIdActual, bool bSuperUser, int languageId)
        {
            // The order matters: the device XML gives the net id, the client/server XML gives the
            // port, and the object's own XML is loaded last so doc holds it for all later reads.
            // Any exception ends initialization silently, leaving later settings such as the timer
            // and the auto-commit state unset.
            try
            {
                _ipTreeItem = ipItem;
                _ipSysMan = ipSysMan;
                Init(ipSysMan, ipItem, ipExtension);
                // ProduceXml(true) serializes the tree item's configuration into a string that
                // then replaces doc's contents.
                String xmX = GetDeviceTreeItem().ProduceXml(true);
                doc.LoadXml(xmX);
                ulong XMLnetId = XmlHelper.ReadParameterValueUInt64(doc, "TcIoOwnAmsNetId.netId");

                // AdsHelper.GetAdjustedNetId combines the net id stored in the configuration with
                // the target system's net id; ConnectAds connects to the result.
                deviceNetId = AdsHelper.GetAdjustedNetId(XMLnetId, ipSysMan.GetTargetNetId());
                

                xmX = GetClientServerTreeItem().ProduceXml(true);
                doc.LoadXml(xmX);
                // A server section with adsPort 0 counts as missing, so the client section's port
                // is used instead.
                amsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetServerConfiguration.adsPort");
                if (amsPort == 0)
                {
                    amsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetClientConfiguration.adsPort");
                }


                xmX = ipItem.ProduceXml(true);

                doc.LoadXml(xmX);
                
                // SetCurrentRevision receives this object's XML before the revision, object type
                // and identifier are read from it.
                BACnetDescription.SetCurrentRevision(doc);
                m_Rev = BACnetDescription.GetRevision(doc);

                objType = XmlHelper.ReadObjectType(doc);
                objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

                bIsRemoteObj = XmlHelper.ReadParameterValueBoolean(doc, "IsRemoteObj");

                // An empty string means the parameter is absent and the object counts as not
                // dynamic. Any other text goes to Boolean.Parse, which throws on anything but true
                // or false; the catch then ends Init2.
                string fileData = XmlHelper.ReadParameterValueEnum(doc, "TcIoBACnetIsDynamicObj");
                if (fileData != "")
                {
                    if (Boolean.Parse(fileData))
                    {
                        isDynamicObj = true;
                    }
                }

                // Only local, static objects need InitSupportedOfflineProps; dynamic and remote
                // objects use the reduced property set chosen in ReadAndSortPropertyData.
                if  ( !isDynamicObj && !bIsRemoteObj)
                { 
                    ObjectDescriptions.InitSupportedOfflineProps(doc, objType, bIsRemoteObj);
                }

                if (!offlineViewMode)
                {
                    // Event log objects shown online need the device tree helper so double-clicks
                    // can find remote objects.
                    if (objType == (ushort)BACnetObjectType.EventLog )
                    {
                        // Initialize the Device-Tree-Helper for remote object lookup on double-click
                        NotificationSinkOnlineView.deviceTreeHelper.Init(BACnetExtension.GetDeviceTreeItem(ipItem));

                    }
                }


                // When auto update is switched on globally and the page is online, a
                // System.Timers.Timer calls updateTimer_Elapsed every 1000 ms. Such a timer raises
                // Elapsed on a thread-pool thread, which is why drawing later goes through
                // BeginInvoke.
                if (BACnetDataGridBase.bAutoUpdateActive && !offlineViewMode)
                {
                    autoUpdateToolStripMenuItem.Checked = true;
                    updateTimer = new System.Timers.Timer();
                    updateTimer.Elapsed += new System.Timers.ElapsedEventHandler(updateTimer_Elapsed);
                    updateTimer.Interval = 1000;
                    updateTimer.AutoReset = true;
                    updateTimer.Start();
                }
                // The auto-commit check follows the shared flag but is always cleared offline,
                // where UpdateGridData commits to XML without consulting it.
                if (BACnetDataGridBase.bAutoCommitActive && !offlineViewMode)
                {
                    autoCommitToolStripMenuItem.Checked = true;
                }
                else
                {
                    autoCommitToolStripMenuItem.Checked = false;
                }
            }
            catch (Exception )
            {	

            }   
        }

        /// <summary>
        /// Before the base class saves data, a connected client is disposed and replaced by a new
        /// unconnected one. The next ConnectAds therefore reconnects and reloads the
        /// write-protection configuration.
        /// </summary>
        public override void UpdateData(bool bSaveAndValidate)
        {
            if (bSaveAndValidate && adsClient.IsConnected)
            {
                adsClient.Dispose();
                adsClient = new TcAdsClient();
            }
            base.UpdateData(bSaveAndValidate);
        }
        #endregion
        #endregion
        /// <summary>
        /// Marks each supported property as writable or write-protected. A successful bulk read
        /// ends the method. Otherwise each property with a descriptor is read as one byte from its
        /// write-access index group at objId, and a byte above 0 means writable.
        /// </summary>
        public void ReadOnlineWriteProtectionCfg(TcAdsClient adsClient)
        {
            if (PropertyDescriptions.ReadOnlineBulkWriteProtectionCfg(adsClient, objId))
            {
                return;
            }
            
            // Read  single
            foreach (BACnetPropertyIdentifier currProp in ObjectDescriptions.SupportedOnlineProps((BACnetObjectType)objType))
            {
                UInt32 prop = (UInt32)currProp;
                if (PropertyDescriptions.PropDescExists(prop))
                {
                    PropEntryDesc propEntry = PropertyDescriptions.GetPropDesc(prop);
                    adsStream.Position = 0;
                    try
                    {
                        // The index group is BACnetOffsetForWriteAccessCfg plus the property id;
                        // the index offset is the object id.
                        adsClient.Read((Int32)Const.AdsReadWriteIndexGroup.BACnetOffsetForWriteAccessCfg + (Int32)prop, (long)objId, adsStream);
                        // ReadByte returns -1 when nothing can be read; like 0, that counts as
                        // write-protected.
                        int data = adsStream.ReadByte();
                        if (data > 0)
                        {
                            propEntry.isWriteProt = false;
                        }
                        else
                        {
                            propEntry.isWriteProt = true;
                        }
                    }
                    catch (AdsErrorException ex)
                    {
                        // The error is recorded first. The code 0x745, error code 7, or any
                        // failure on ObjectIdentifier then stops the loop, and the remaining
                        // properties keep their previous flags.
                        AddErrGridEntry(prop, propEntry, ex);
                        if ((int)ex.ErrorCode == 0x745)
                        {
                            break;
                        }
                        //Property not supported
                        if (ex.ErrorCode == (AdsErrorCode)7)
                        {
                            break;
                        }
                        // Break on device Id read error
                        if (currProp == BACnetPropertyIdentifier.ObjectIdentifier)
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        // Errors other than ADS errors mark only this property write-protected,
                        // and the loop continues.
                        propEntry.isWriteProt = true;
                    }
                }
            }
        }
        /// <summary>
        /// Connects only when not yet connected. It picks the longer BACnet timeout for remote
        /// objects and binds adsReader to adsStream. On a fresh connection it loads write
        /// protection for local objects or resets it for remote ones. Exceptions are swallowed, so
        /// the returned IsConnected state is the only sign of failure.
        /// </summary>
        public bool ConnectAds(TcAdsClient adsClient)
        {
            // Init AdsConnection if not yet done
            if (!adsClient.IsConnected)
            {
                try
                {
                    adsClient.Connect(deviceNetId, amsPort);
                    if (bIsRemoteObj)
                    {
                        adsClient.Timeout = Const.AdsBACnetTimeOut;
                    }
                    else
                    {
                        adsClient.Timeout = Const.AdsTimeOut;
                    }
                    
                    // adsReader must exist before any online read, because
                    // ReadAndFormatOnlinePropertyValue and ReadAllProperties read their responses
                    // through it.
                    adsReader = new AdsBinaryReader(adsStream);
                    if (adsClient.IsConnected)
                    {
                        if (!bIsRemoteObj)
                        {
                            ReadOnlineWriteProtectionCfg(adsClient);
                        }
                        else
                        {
                            BACnetDefinitions.PropertyDescriptions.ResetOnlineWriteProtectionCfg(objType);
                        }
                    }
                }
                catch (Exception)
                {
                    // Connection failed
                }
            }
            return adsClient.IsConnected;
        }
        /// <summary>
        /// Reads one property from the XML configuration in doc and converts it to the grid value
        /// type chosen by the descriptor's display type for this object type. Display types not
        /// handled here fall through to a 0x-prefixed hex string when hex data exists, and to the
        /// text Unsupported DisplayType otherwise.
        /// </summary>
        private object ReadAndFormatOfflineData(PropEntryDesc eDesc)
        {
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING)
            {
                return XmlHelper.ReadParameterValueStringEx(doc, eDesc.xmlParaName);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
            {
                UInt32 backData = XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);
                BACnetObjectIdentifier obj = new BACnetObjectIdentifier(backData);
                return obj;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
            {
                return XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);
            }

            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
            {
                return XmlHelper.ReadParameterValueSingle(doc, eDesc.xmlParaName);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJTYPE)
            {
                BACnetObjectType backData = (BACnetObjectType)XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);
                return backData;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                return Boolean.Parse(XmlHelper.ReadParameterValueEnum(doc, eDesc.xmlParaName));
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                UInt32 enumValue = XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);

                // Enum values are picked by position in Enum.GetValues. A value past the member
                // count becomes text: the type name without its namespace, an underscore and the
                // number. For example, value 9 of a type with 4 members gives TypeName_9.
                if (enumValue >= Enum.GetValues(eDesc.GetDotNetType(objType)).Length)
                {
                    return eDesc.GetDotNetType(objType).ToString().Replace("TwinCAT.BACnet.BACnetDefinitions.", "") + "_" + enumValue.ToString();
                }
                else
                {
                    return Enum.GetValues(eDesc.GetDotNetType(objType)).GetValue((int)enumValue);
                }
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                UInt32 enumValue = XmlHelper.ReadParameterValueUInt32(doc, eDesc.xmlParaName);


                // Values below 0xFFFF become a 2-byte array and larger ones 4 bytes, in
                // BitConverter byte order: 5 gives {05,00} and 0x10000 gives {00,00,01,00}.
                // CommitOfflineData turns arrays of 2 or 4 bytes back into integers.
                if (enumValue < 0xffff)
                {
                    return BitConverter.GetBytes((UInt16)enumValue);
                }
                else
                {
                    return BitConverter.GetBytes(enumValue);
                }
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATETIME)
            {
                byte[] data = XmlHelper.ReadParameterHexData(doc, eDesc.xmlParaName);
                // The hex parameter data is mapped directly onto the BACnetDateTime structure.
                BACnetDateTime backData = Deserializer<BACnetDateTime>.RawDeserialize(data);
                return backData;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
            {
                byte[] data = XmlHelper.ReadParameterHexData(doc, eDesc.xmlParaName);
                // The list type is created through its public parameterless constructor and must
                // implement IListSerializable; the new instance then parses the raw XML bytes
                // itself.
                IListSerializable retList = (IListSerializable)eDesc.GetDotNetType(objType).GetConstructor(new System.Type[] { }).Invoke(new object[] { });
                retList.SetStreamData(data);
                return retList;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT)
            {
                byte[] data = XmlHelper.ReadParameterHexData(doc, eDesc.xmlParaName);
                // Structures are deserialized as an array when the descriptor marks the property
                // as an array, and as a single value otherwise.
                if (eDesc.isArray(objType))
                {
                    return eDesc.DeserializeDataArr(data, objType);
                }
                else
                {
                    return eDesc.DeserializeData(data, objType);
                }
            }
            else 
            {
                // Fallback that shows the raw bytes as hex; for example, {0x01,0xAB} gives 0x01AB.
                byte[] data = XmlHelper.ReadParameterHexData(doc, eDesc.xmlParaName);
                if (data != null)
                {
                    string retVal = "0x";
                    for (int i = 0; i < data.Length; i++)
                    {
                        retVal += String.Format("{0:X2}", data[i]);
                    }
                    return retVal;
                }
            }
            return "Unsupported DisplayType";
        }
        /// <summary>
        /// Turns the raw bytes of an ADS read into the value shown in the grid, chosen by display
        /// type. objType selects descriptor data that depends on the object type; ReadList passes
        /// 0xff for element descriptors. Any exception, and any display type not handled here,
        /// yields null.
        /// </summary>
        static public object FormatOnlinePropertyValue(PropEntryDesc eDesc, byte[] data, UInt16 objType)
        {
            
            int dataLen = data.Length;
            try
            {
                if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING)
                {
                    // Try bacnet extended string
                    if (data.Length >= 2 && data[0] == 0)
                    {
                        // At least two bytes starting with a 0 byte are parsed as an extended
                        // BACnetCharacterString stream; other data is decoded with DefaultEncoder
                        // below.
                        BACnetCharacterString extString = new BACnetCharacterString();
                        extString.SetStreamData(data);
                        return extString;
                    }
                    else
                    {
                        BACnetCharacterString returnString = new BACnetCharacterString();
                        returnString.stringData = XmlHelper.DefaultEncoder.GetString(data);
                        // The text is cut at the first NUL after position 0; for example, A B NUL
                        // NUL becomes AB.
                        if (returnString.stringData.IndexOf('\0') > 0)
                        {
                            returnString.stringData = returnString.stringData.Substring(0, returnString.stringData.IndexOf('\0'));
                        }
                        return returnString;
                    }
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
                {
                    // Properties typed as double are decoded from 8 bytes; all others are decoded
                    // as a 4-byte single.
                    if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeDouble)
                    {
                        return BitConverter.ToDouble(data, 0);
                    }
                    else
                    {
                        // A single byte is widened into a 4-byte buffer with that byte in the
                        // first slot before conversion. Other lengths under 4 make ToSingle throw,
                        // and the catch turns that into null.
                        if (data.Length == 1)
                        {
                            byte[] tmpArr = new byte[4];
                            tmpArr[0] = data[0];
                            data = tmpArr;
                        }
                        return BitConverter.ToSingle(data, 0);
                    }

                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
                {
                    // Signed and unsigned integers accept 1, 2 or 4 bytes; any other length leaves
                    // the result at 0.
                    if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeSignedInteger)
                    {
                        Int32 retVal = 0;
                        switch (dataLen)
                        {
                            case 1:
                                retVal = (byte)data[0];
                                break;

                            case 2:
                                retVal = BitConverter.ToInt16(data, 0);
                                break;

                            case 4:
                                retVal = (Int32)BitConverter.ToInt32(data, 0);
                                break;
                        }
                        return retVal;

                    }
                    else
                    {
                        UInt32 retVal = 0;
                        switch (dataLen)
                        {
                            case 1:
                                retVal = (byte)data[0];
                                break;

                            case 2:
                                retVal = BitConverter.ToUInt16(data, 0);
                                break;

                            case 4:
                                retVal = (UInt32)BitConverter.ToUInt32(data, 0);
                                break;
                        }
                        return retVal;
                    }
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES)
                {
                    // Hex-byte and bitfield values stay raw byte arrays; painting and editing read
                    // the bits from them directly.
                    return data;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATETIME)
                {

                    return eDesc.DeserializeData(data, objType);
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
                {
                    // Any nonzero first byte is true; an empty array throws and yields null.
                    return (data[0] > 0 ? true : false);
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
                {
                    UInt32 backData = BitConverter.ToUInt32(data, 0);
                    BACnetObjectIdentifier retVal = new BACnetObjectIdentifier(backData);
                    return retVal;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
                {
                    IListSerializable retList = (IListSerializable)eDesc.GetDotNetType(objType).GetConstructor(new System.Type[] { }).Invoke(new object[] { });
                    retList.SetStreamData(data);
                    return retList;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM || eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJTYPE)
                {
                    // Enumerations and object types accept 1, 2 or 4 bytes and are mapped as in
                    // the offline path: by position in Enum.GetValues, or to TypeName_N text when
                    // out of range.
                    UInt32 backData = 0;
                    switch (dataLen)
                    {
                        case 1:
                            backData = data[0];
                            break;

                        case 2:
                            backData = (UInt32)BitConverter.ToUInt16(data, 0);
                            break;

                        case 4:
                            backData = (UInt32)BitConverter.ToUInt32(data, 0);
                            break;
                    }

                    if (backData >= Enum.GetValues(eDesc.GetDotNetType(objType)).Length)
                    {
                        return eDesc.GetDotNetType(objType).ToString().Replace("TwinCAT.BACnet.BACnetDefinitions.", "") + "_" + backData.ToString();
                    }
                    else
                    {
                        return Enum.GetValues(eDesc.GetDotNetType(objType)).GetValue((int)backData);
                    }
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    return data;
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRUCT ||
                    eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_DATELIST)
                {
                    // Structures and date lists use the descriptor's deserializer, as an array or
                    // a single value depending on the descriptor.
                    if (eDesc.isArray(objType))
                    {
                        return eDesc.DeserializeDataArr(data, objType);
                    }
                    else
                    {
                        return eDesc.DeserializeData(data, objType);
                    }
                }

            }
            catch (Exception )
            {
            }
            return null;
        }
        /// <summary>
        /// Reads an array or list property element by element; ReadAndFormatOnlinePropertyValue
        /// uses it when the whole-property read throws. The 4-byte request carries an index: index
        /// 0 returns the element count as a UInt32, and indices 1 to N return one element each. For
        /// example, a count of 3 leads to reads with 1, 2 and 3, stored at positions 0, 1 and 2.
        /// </summary>
        public object ReadList(TcAdsClient adsClient, BACnetPropertyIdentifier propId, PropEntryDesc eDesc, bool bIsList)
        {
            Type baseType = eDesc.GetListType(objType);

            // Buffers local to this call: up to 40000 bytes per element response and a small
            // stream for the index request, so adsStream is left untouched.
            AdsStream adsRespStream =  new AdsStream(40000);
            AdsBinaryReader respReader = new AdsBinaryReader(adsRespStream);

            AdsStream adsIdxStream = new AdsStream(20);
            AdsBinaryWriter idxWriter = new AdsBinaryWriter(adsIdxStream);

            UInt32 idx = 0;
            // Element descriptor with empty names, the element data type and the parent's property
            // id; FormatOnlinePropertyValue receives 0xff as object type for it.
            PropEntryDesc lvlDesc = new PropEntryDesc("","", eDesc.GetElemDatatype(objType), eDesc.propType); 
            idxWriter.Write(idx);
            adsRespStream.Position = 0;

            // The index group is BACnetOffsetForPropRead plus the property id. Only 4 bytes are
            // requested here because the response is the element count.
            int valueLength = adsClient.ReadWrite((long)((UInt32)Const.AdsReadWriteIndexGroup.BACnetOffsetForPropRead + (UInt32)propId), objId, adsRespStream, 0, 4, adsIdxStream, 0, 4);

            
            UInt32 listLength = respReader.ReadUInt32();
            
            Array retArr = Array.CreateInstance(baseType, listLength);
            for (UInt32 i = 1; i <= listLength; i++)
            {
                adsIdxStream.Position = 0;
                idxWriter.Write(i);

                adsRespStream.Position = 0;

                valueLength = (int)adsClient.ReadWrite((long)((UInt32)Const.AdsReadWriteIndexGroup.BACnetOffsetForPropRead + (UInt32)propId), objId, adsRespStream, 0, 40000, adsIdxStream, 0, 4);
                byte[] respData = respReader.ReadBytes(valueLength);

                if (bIsList)
                {
                    // List element responses go through ArrayHelper.CropArray with 8 before
                    // formatting; array elements are formatted as received.
                    respData = ArrayHelper.CropArray(respData, 8);
                }
                retArr.SetValue(FormatOnlinePropertyValue(lvlDesc, respData, 0xff), i-1);

            }
            // For lists, the element array is stored in the first field that reflection reports on
            // a new instance of the list type, so that type's first field must be its element
            // array.
            if (bIsList)
            {
                // Bit of a hack here ...
                Type retValType = eDesc.GetDotNetType(objType);
                Object retVal = retValType.GetConstructor(new System.Type[] {}).Invoke(new object[] { });
                FieldInfo[] fis = retValType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                fis[0].SetValue(retVal, retArr);
                return retVal;
            }
            else
            {
                return retArr;
            }
        }

        /// <summary>
        /// Reads the ObjectList property element by element with the same index protocol as
        /// ReadList: index 0 yields the count, and indices 1 to N each yield one 4-byte object
        /// identifier. The index offset is BACnetObjListOffs plus the instance id of this object's
        /// identifier, not the raw object id.
        /// </summary>
        public BACnetObjectIdentifier[] ReadObjList(TcAdsClient adsClient)
        {
            AdsStream adsRespStream = new AdsStream(4);
            AdsBinaryReader respReader = new AdsBinaryReader(adsRespStream);

            AdsStream adsIdxStream = new AdsStream(20);
            AdsBinaryWriter idxWriter = new AdsBinaryWriter(adsIdxStream);

            UInt32 idx = 0;
            // This local hides the objId field; it is built from this.objId so the instance id can
            // be extracted.
            BACnetObjectIdentifier objId = new BACnetObjectIdentifier(this.objId);
            idxWriter.Write(idx);
            adsRespStream.Position = 0;

            int valueLength = adsClient.ReadWrite((long)((UInt32)Const.AdsReadWriteIndexGroup.BACnetOffsetForPropRead + (UInt32)BACnetPropertyIdentifier.ObjectList), (Int32)((UInt32)Const.AdsReadWriteIndexOffset.BACnetObjListOffs + (UInt32)objId.GetInstanceId()), adsRespStream, 0, 4, adsIdxStream, 0, 4);


            UInt32 listLength = respReader.ReadUInt32();

            BACnetObjectIdentifier[] retArr = new BACnetObjectIdentifier[(int)listLength];
            for (UInt32 i = 1; i <= listLength; i++)
            {
                adsIdxStream.Position = 0;
                idxWriter.Write(i);

                adsRespStream.Position = 0;

                valueLength = (int)adsClient.ReadWrite((long)((UInt32)Const.AdsReadWriteIndexGroup.BACnetOffsetForPropRead + (UInt32)BACnetPropertyIdentifier.ObjectList), (Int32)((UInt32)Const.AdsReadWriteIndexOffset.BACnetObjListOffs + (UInt32)objId.GetInstanceId()), adsRespStream, 0, 4, adsIdxStream, 0, 4);

                retArr[i-1] = new BACnetObjectIdentifier(respReader.ReadUInt32());

            }
            return retArr;
        }
        /// <summary>
        /// Reads one property online and formats it. LogBuffer uses the log-record index group;
        /// other properties use the property-read group. If that read throws for an array or list
        /// property, the element-wise ReadList result is returned instead; other failures propagate
        /// to the caller.
        /// </summary>
        public object ReadAndFormatOnlinePropertyValue(TcAdsClient adsClient, UInt32 prop, PropEntryDesc eDesc)
        {
                
            adsStream.Position = 0;
            int dataLen = 0;
            if (eDesc.propType == BACnetPropertyIdentifier.LogBuffer)
            {

                dataLen = adsClient.Read((Int32)Const.AdsReadWriteIndexGroup.BACnetOffsetForLogRecordRead + (Int32)prop, objId, adsStream);
            }
            else
            {
                try {
                    dataLen = adsClient.Read((Int32)Const.AdsReadWriteIndexGroup.BACnetOffsetForPropRead + (Int32)prop, objId, adsStream);
                }
                catch (Exception ex) {
                    if (eDesc.isArray(objType) || eDesc.isList(objType))
                    {
                        return ReadList(adsClient, eDesc.propType, eDesc, eDesc.isList(objType));
                    }
                    else
                    {
                        throw ex;
                    }
                }

                
            }
            

            // adsReader reads from adsStream, whose Position was set to 0 before the read;
            // ConnectAds must have created the reader.
            byte[] data = adsReader.ReadBytes(dataLen);
            return FormatOnlinePropertyValue(eDesc, data, objType);

        }


        /// <summary>
        /// Linear search of the top-level rows. The first row with the id wins, and null means the
        /// property has no row yet.
        /// </summary>
        public PropertyGridEntry GetGridPropertyEntry(UInt32 id)
        {
            foreach (PropertyGridEntry prop in m_properties)
            {
                if (prop.propId == id)
                {
                    return prop;
                }
            }
            return null;
        }
        /// <summary>
        /// Puts one property value into m_properties. A non-null o is used as it is. Otherwise the
        /// value comes from XML offline or from the device online, or, when noDataRead is set, from
        /// the row already displayed. An existing row is updated unless its top-level property is
        /// in edit mode, so auto updates do not overwrite pending edits. Child rows are then
        /// refreshed by AddGridSubItemData.
        /// </summary>
        public void AddGridData(TcAdsClient adsClient, PropEntryDesc eDesc, bool noDataRead, object o)
        {
            UInt32 prop = (UInt32)eDesc.propType;
            if (offlineViewMode)
            {
                if (!noDataRead)
                {
                    if (o == null)
                    {
                        o = ReadAndFormatOfflineData(eDesc);
                    }
                }
                else
                {
                    // Without a read, the value comes from the rows already listed in rowDesc. If
                    // several match, the last one wins; if none matches, o keeps the value passed
                    // in.
                    foreach (PropertyGridEntry prop2 in rowDesc.Values)
                    {
                        if (prop2.propId == prop)
                        {
                            o = prop2.propValue;
                        }
                    }
                }
            }
            else
            {
                if (!noDataRead)
                {
                    if (o == null)
                    {
                        // The online read here may throw; callers catch the exception and hand it
                        // to AddErrGridEntry.
                        o = ReadAndFormatOnlinePropertyValue(adsClient, prop, eDesc);
                        // Special handling for multiplexed logrecords...
                        if (o is BACnetDefinitions.BACnetTrendlogMultipleRecordList && !bIsRemoteObj)
                        {
                            ((BACnetDefinitions.BACnetTrendlogMultipleRecordList)(o)).Typify((System.Collections.Generic.List<BACnetDefinitions.PropertyGridEntry>)(m_properties));
                        }
                    }
                }
                else
                {
                    foreach (PropertyGridEntry prop2 in rowDesc.Values)
                    {
                        if (prop2.propId == prop)
                        {
                            o = prop2.propValue;
                        }
                    }
                }
            }

            PropertyGridEntry gridEntry = GetGridPropertyEntry(prop);
            if (gridEntry == null)
            {
                // A new row is created unless an earlier error flagged the property as unavailable
                // online while error rows are hidden.
                if (!eDesc.isNotOnlineAvail || showErrorsInGrid)
                {
                    gridEntry = new PropertyGridEntry(eDesc.propName, prop, eDesc.TypeName(objType), o);
                    gridEntry.eDesc = eDesc;
                    m_properties.Add(gridEntry);
                }
            }
            else
            {
                if (!gridEntry.GetTopLvlProperty().isInEditMode)
                {
                    gridEntry.propValue = o;
                }
            }
            // Sub-items are refreshed only when a row exists, so suppressed properties add
            // nothing.
            if (gridEntry != null)
            {
                AddGridSubItemData(gridEntry, prop, o);
            }
        }
        /// <summary>
        /// Reads all properties in one bulk ADS call and returns false when the caller should fall
        /// back to ReadSingleProperties. With noDataRead it only refreshes the existing rows from
        /// their current values and returns true. Otherwise the response is deserialized as
        /// ReadPropertyMultipleResult entries, each formatted and added. An error in one entry
        /// becomes an error entry instead of failing the whole read.
        /// </summary>
        public bool ReadAllProperties(TcAdsClient adsClient, bool noDataRead)
        {
            // The bulk write-protection read runs only for local objects, and only when data is
            // actually read.
            if ( !bIsRemoteObj && !noDataRead)
            {
                BACnetDefinitions.PropertyDescriptions.ReadOnlineBulkWriteProtectionCfg(adsClient, objId);
            }

            // Read Device info
            
            AdsStream adsIdxStream = new AdsStream(20);
            AdsBinaryWriter idxWriter = new AdsBinaryWriter(adsIdxStream);

            int byteCount = 0;


            try
            {
                
                
                // Bulk read device data (for remote objects)
                if (!noDataRead)
                {
                    // The 4-byte request carries the value 8. The response may use up to 200000
                    // bytes of adsStream, and a response of zero bytes counts as a failed bulk
                    // read.
                    idxWriter.Write((UInt32)8);
                    adsStream.Position = 0;
                    byteCount = adsClient.ReadWrite((Int32)Const.AdsReadWriteIndexGroup.BACnetOffsetForReadAccessSpec, objId, adsStream, 0, 200000, adsIdxStream, 0, 4);
                    if (byteCount == 0)
                    {
                        //no data read
                        return false;
                    }
                }


            }
            catch (Exception )
            {
                // in AdsErrCode 1861 the remote device has exceptionally responded with an 'error' PDU. 
                // this is bail out immediatley and do not try further reads since this is really unlikely that the device 
                // will respond to any further read attempts...
                // Also if bulk read is not supported prepare to handle to single reads...
                return false;
            }
            if (noDataRead)
            {
                // Update m_properties, do not read from device.
                foreach (PropertyGridEntry prop in m_properties )
                {
                    // Each row runs AddGridData again with its own value, so no ADS traffic
                    // happens.
                    AddGridData(adsClient, prop.eDesc, noDataRead, prop.propValue);
                }
            }
            else
            {
                byte[] data = adsReader.ReadBytes(byteCount);

                ReadPropertyMultipleResult[] val = null;

                try
                {
                    // If deserialization fails, the method returns false and the caller retries
                    // property by property.
                    val = ListDeserializer<ReadPropertyMultipleResult>.RawDeserializeList(data).ToArray<ReadPropertyMultipleResult>();
                }
                catch (Exception )
                {
                    return false;
                }

                foreach (ReadPropertyMultipleResult txVal in val)
                {
                    UInt32 prop = (UInt32)txVal.propId;
                    // The descriptor is chosen by property id together with the entry's priority
                    // field cast to a data type.
                    PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc(prop, (BACnetDataTypes)txVal.priority);

                    try
                    {
                        object o = FormatOnlinePropertyValue(eDesc, txVal.propData, this.objType);
                        AddGridData(adsClient, eDesc, noDataRead, o);
                    }
                    catch (AdsErrorException ex)
                    {
                        AddErrGridEntry(prop, eDesc, ex);
                    }
                    catch (Exception ex)
                    {
                        AddErrGridEntry(prop, eDesc, ex);

                    }
                }
                
                // Trend log, trend log multiple and event log objects need LogBuffer. If the bulk
                // response lacks it, it is read separately through the log-record index group.
                if ( objType == (UInt16)BACnetObjectType.TrendLog
                    || objType == (UInt16)BACnetObjectType.TrendlogMultiple
                    || objType == (UInt16)BACnetObjectType.EventLog)
                {
                    bool containsLog = false;
                    foreach (ReadPropertyMultipleResult txVal in val)
                    {
                        if (txVal.propId == BACnetPropertyIdentifier.LogBuffer)
                        {
                            containsLog = true;
                        }
                    }
                    if (!containsLog)
                    {
                        // Trendlog handling...
                        // Extended call with, not ordinary ReadPropertyMultiple read Buffer
                        // Unforunately this call is not part of the ReadPropertyMultiple read request!?
                        PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc((UInt32)BACnetPropertyIdentifier.LogBuffer);

                        UInt32 prop = (UInt32)BACnetPropertyIdentifier.LogBuffer;

                            try
                            {
                                // Passing null makes AddGridData read LogBuffer online through
                                // ReadAndFormatOnlinePropertyValue.
                                AddGridData(adsClient, eDesc, noDataRead, null);
                            }
                            catch (Exception ex)
                            {
                                AddErrGridEntry(prop, eDesc, ex);
                            }
                     
                        
                    }
                }
                
            } // else no dataRead
            return true;
        }

        /// <summary>
        /// Fallback that reads each supported property one at a time, for property ids below 0x200
        /// that have a known descriptor. The code 0x745 or error code 7 stops the loop with false
        /// after the error is recorded; any other error is recorded and the next property is tried.
        /// </summary>
        public bool ReadSingleProperties(TcAdsClient adsClient, bool noDataRead)
        {
            foreach (BACnetPropertyIdentifier currProp in ObjectDescriptions.SupportedOnlineProps((BACnetObjectType)objType))
            {
                UInt32 prop = (UInt32)currProp;
                if (prop < 0x200)
                {
                    if (PropertyDescriptions.PropDescExists(prop))
                    {
                        PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc(prop);
                        try
                        {
                            AddGridData(adsClient, eDesc, noDataRead, null);
                        }
                        catch (AdsErrorException ex)
                        {
                            AddErrGridEntry(prop, eDesc, ex);
                            //Property not implemented
                            if ((int)ex.ErrorCode == 0x745)
                            {
                                return false;
                            }
                            //Property not supported
                            if (ex.ErrorCode == (AdsErrorCode)7)
                            {
                                return false;
                            }
                        }
                        catch (Exception ex)
                        {
                            AddErrGridEntry(prop, eDesc, ex);
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Rebuilds the grid rows from the sorted entries on the UI thread while keeping the scroll
        /// position and current cell. AddAndExpandRows rewrites rows in place, surplus rows are
        /// removed afterwards, and the saved positions are clamped to the new row count.
        /// </summary>
        protected void DrawPropertyData(IList<PropertyGridEntry> propValues)
        {

            int ms = Environment.TickCount;


            this.dataGridView1.SuspendLayout();

            // Save old state
            int firstDisplayFowIdx = dataGridView1.FirstDisplayedScrollingRowIndex;
            int horzScrOffs = dataGridView1.HorizontalScrollingOffset;
            int currRowIndex = 0;
            int currColIndex = 0;
            if (dataGridView1.CurrentCell != null)
            {
                currRowIndex = dataGridView1.CurrentCell.RowIndex;
                currColIndex = dataGridView1.CurrentCell.ColumnIndex;
            }
            // FirstDisplayedScrollingRowIndex is -1 when no row is shown; 0 is used instead so the
            // value can be restored later.
            if (firstDisplayFowIdx == -1)
            {
                firstDisplayFowIdx = 0;
            }


            // Combo cells in columns 2 and 3 are replaced by new, empty combo cells before the
            // rows are filled again.
            for (int i = 0; i < dataGridView1.Rows.Count; ++i)
            {
                if (dataGridView1[2, i] is DataGridViewComboBoxCell)
                {
                    dataGridView1[2, i] = new DataGridViewComboBoxCell();
                }
                if (dataGridView1[3, i] is DataGridViewComboBoxCell)
                {
                    dataGridView1[3, i] = new DataGridViewComboBoxCell();
                }
            }

            // AddAndExpandRows advances currRow past the property and its expanded children;
            // propRow keeps the property's first row for the tooltip.
            int currRow = 0;
            // Tooltips are off while rows are filled and switched back on afterwards.
            dataGridView1.ShowCellToolTips = false;
            foreach (PropertyGridEntry propVal in propValues)
            {
                int propRow = currRow;
                AddAndExpandRows(propVal, ref currRow, 0);

                if (!offlineViewMode)
                {
                    // The online tooltip lists the ADS address used for the property: net id,
                    // port, index group (read offset plus property id) and object id as index
                    // offset, each of the last two as 8 hex digits.
                    dataGridView1[0, propRow].ToolTipText =
                        "Property : " + propVal.propName +
                        "\nAmsNetId : " + deviceNetId.ToString() +
                        "\nAds-Port : " + amsPort.ToString() +
                        "\nIndexGrp : 0x" + String.Format("{0:X8}", (Int32)Const.AdsReadWriteIndexGroup.BACnetOffsetForPropRead + (Int32)propVal.propId) +
                        "\nIndexOffs: 0x" + String.Format("{0:X8}", objId);
                }
            }
            dataGridView1.ShowCellToolTips = true;

            // Delete old entries
            int oldCount = dataGridView1.Rows.Count;
            // Removing at currRow repeatedly drops the tail: with 30 old rows and 25 new ones,
            // index 25 is removed five times.
            for (int i = currRow; i < oldCount; i++)
            {
                dataGridView1.Rows.RemoveAt(currRow);
            }

            // Adjust, if row does not exist anymore.
            if (currRowIndex + 1 > dataGridView1.Rows.Count)
            {
                // A current row beyond the new end moves to the last row; for example, row 27 with
                // 25 rows becomes 24.
                currRowIndex = dataGridView1.Rows.Count - 1;
            }
            dataGridView1.AutoResizeRows();
            dataGridView1.HorizontalScrollingOffset = horzScrOffs;
            // CurrentCell is restored only when the grid still has one.
            if (dataGridView1.CurrentCell != null)
            {
                dataGridView1.CurrentCell = dataGridView1[currColIndex, currRowIndex];
            }
            dataGridView1.ResumeLayout();


            // The first displayed row is clamped to the last row when rows were removed.
            if (dataGridView1.Rows.Count <= firstDisplayFowIdx)
            {
                firstDisplayFowIdx = dataGridView1.Rows.Count - 1;
            }
            dataGridView1.FirstDisplayedScrollingRowIndex = firstDisplayFowIdx;
        }

        /// <summary>
        /// Refreshes the grid. It reads and sorts the data on the calling thread, which can be the
        /// timer thread, then posts DrawPropertyData to the UI thread. A nested call returns at
        /// once while the flag is set, and only the call that set the flag clears it in finally. A
        /// refresh taking over 5000 ms switches auto update off. Errors are swallowed.
        /// </summary>
        public override void UpdateOnlineOfflineData(bool noDataRead, TcAdsClient adsClient)
        {
            bool bOwnsUpdateFlag = false;
            try
            {

                try
                {
                    if (m_bInUpdateOnlineOfflineData)
                    {
                        return;
                    }
                    m_bInUpdateOnlineOfflineData = true;
                    bOwnsUpdateFlag = true;

                    // Timer for autoupdate disabling
                    int ms = Environment.TickCount;

                    IList<PropertyGridEntry> propValues = ReadAndSortPropertyData(adsClient, noDataRead);
                    if (propValues.Count > 0)
                    {

                        // BeginInvoke posts the draw to the control's UI thread with the sorted
                        // list captured; an empty result leaves the grid as it is.
                        this.BeginInvoke((MethodInvoker)
                        (() =>
                        {
                            this.DrawPropertyData(propValues);
                        }));
                    }
                    if (BACnetDataGridBase.bAutoUpdateActive)
                    {
                        // For example, a refresh taking 6200 ms clears the shared auto-update
                        // flag, stops the timer, unchecks the menu item and shows a message.
                        if (Environment.TickCount - ms > 5000)
                        {
                            //disable autoupdate
                            BACnetDataGridBase.bAutoUpdateActive = false;
                            updateTimer.AutoReset = false;
                            updateTimer.Stop();
                            autoUpdateToolStripMenuItem.Checked = false;
                            MessageBox.Show("Auto update has been disabled. ( Update time > 5s )");
                        }
                    }
                }
                catch (Exception )
                {
                    // UpdateOnlineData could not be executed!
                }
            }
            finally
            {
                if (bOwnsUpdateFlag)
                {
                    m_bInUpdateOnlineOfflineData = false;
                }
            }
        }
        /// <summary>
        /// Orders entries by their position in PropertyGrouping.propGroupSortList; entries not in
        /// that list follow, keyed 2000 plus property id. For example, an entry at list index 3
        /// gets key 3 and an ungrouped id 77 gets 2077. Two entries with the same property type
        /// make Dictionary.Add throw, and SortedList.Add throws on equal keys.
        /// </summary>
        protected IList<PropertyGridEntry> CalculateGroupingSortOrder(PropertyGridEntry[] entries)
        {

            Dictionary<BACnetPropertyIdentifier, PropertyGridEntry> unsortedEntries = new Dictionary<BACnetPropertyIdentifier, PropertyGridEntry>();
            foreach (PropertyGridEntry entry in entries)
            {
                unsortedEntries.Add(entry.eDesc.propType, entry);
            }
            
            SortedList<int, PropertyGridEntry> entrySortOrder = new SortedList<int, PropertyGridEntry>();
            for (int i = 0; i < PropertyGrouping.propGroupSortList.Length; i++)
            {
                if (unsortedEntries.ContainsKey(PropertyGrouping.propGroupSortList[i]))
                {
                    entrySortOrder.Add(i, unsortedEntries[PropertyGrouping.propGroupSortList[i]]);
                    unsortedEntries.Remove(PropertyGrouping.propGroupSortList[i]);
                }
            }
            // Add remaining unsorted properties to end of list sorted by propId
            foreach (PropertyGridEntry entry in unsortedEntries.Values)
            {
                entrySortOrder.Add(2000 + (int)entry.propId, entry);
            }
            return entrySortOrder.Values;
        }

        /// <summary>
        /// Collects and sorts the rows. Offline it reloads the XML unless noDataRead is set, drops
        /// rows whose property is not in the current offline set, and adds every offline property
        /// again. Online it connects and tries the bulk read before single reads. The result
        /// follows the clicked header column or the grouping order, reversed when that column's
        /// glyph is descending.
        /// </summary>
        protected IList<PropertyGridEntry> ReadAndSortPropertyData(TcAdsClient adsClient, bool noDataRead)
        {
            IList<PropertyGridEntry> data;
            if (offlineViewMode)
            {
                if (!noDataRead)
                {
                    // Fresh XML, so values edited elsewhere in the configuration show up.
                    string xmX = _ipTreeItem.ProduceXml(true);
                    doc.LoadXml(xmX);
                }
                // in offline mode, cleanup if a new objType is set.
                List<BACnetPropertyIdentifier> offProps = ObjectDescriptions.SupportedOfflineProps((BACnetObjectType)objType, bIsRemoteObj || isDynamicObj);
                // toAdd collects the rows to drop; removal happens in a second loop because a List
                // cannot change while foreach runs over it. This clears properties left over after
                // the object type changes.
                List<PropertyGridEntry> toAdd = new List<PropertyGridEntry>();
                foreach (PropertyGridEntry pVal in m_properties)
                {
                    if (!offProps.Contains((BACnetPropertyIdentifier)pVal.propId))
                    {
                        toAdd.Add(pVal);
                    }
                }
                foreach (PropertyGridEntry pVal in toAdd)
                {
                    m_properties.Remove(pVal);
                }
                foreach (BACnetPropertyIdentifier currProp in offProps)
                {
                    UInt32 prop = (UInt32)currProp;
                    PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc(prop);
                    try
                    {
                        AddGridData(adsClient, eDesc, noDataRead, null);
                    }
                    catch (Exception ex)
                    {
                        AddErrGridEntry(prop, eDesc, ex);
                    }
                }
            }
            else
            {
                // If the connection fails, m_properties stays unchanged, so the old values are
                // sorted and drawn again.
                if (ConnectAds(adsClient))
                {
                    // A false bulk result falls back to single reads; the result of the single
                    // reads is not used here.
                    if (!ReadAllProperties(adsClient, noDataRead))
                    {
                        ReadSingleProperties(adsClient, noDataRead);
                    }
                }
            }
            {
                {
                    {


                        // Header sort: column 0 keys by name, column 1 by numeric id, column 3 by
                        // type text followed by id. Other columns fill neither list and give an
                        // empty result, which UpdateOnlineOfflineData does not draw. Equal keys,
                        // such as two rows with the same name, make SortedList.Add throw.
                        if (sortColumnIdx > -1)
                        {
                            // sort header has been clicked.
                            SortedList<string, PropertyGridEntry> nameSortValues = new SortedList<string, PropertyGridEntry>();
                            SortedList<int, PropertyGridEntry> idSortValues = new SortedList<int, PropertyGridEntry>();
                            // property could be double assigned to all three lists but only one list will be used for final sorting
                            foreach (PropertyGridEntry entry in m_properties)
                            {
                                if (sortColumnIdx == 0)
                                {
                                    nameSortValues.Add(entry.Name, entry);
                                }
                                if (sortColumnIdx == 1)
                                {
                                    idSortValues.Add(Int32.Parse(entry.Id), entry);
                                }
                                if (sortColumnIdx == 3)
                                {
                                    // For example, type text REAL and id 85 give the key REAL85,
                                    // so rows group by type and then by id text.
                                    nameSortValues.Add(entry.propType + entry.Id, entry);
                                }
                            }

                            if (nameSortValues.Count > 0)
                            {
                                data = nameSortValues.Values;
                            }
                            else
                            {
                                data = idSortValues.Values;
                            }
                        }
                        else
                        {
                            // Default propertygrouping sort
                            data = CalculateGroupingSortOrder(m_properties.ToArray<PropertyGridEntry>());
                        }
                        {
                            {

                                // Descending only reverses the ascending list: a, b, c becomes c,
                                // b, a.
                                if (sortColumnIdx > -1)
                                {
                                    IList<PropertyGridEntry> sortedData = data;
                                    if (dataGridView1.Columns[sortColumnIdx].HeaderCell.SortGlyphDirection == SortOrder.Descending)
                                    {
                                        data = new List<PropertyGridEntry>();
                                        for (int i = 0; i < sortedData.Count; i++)
                                        {
                                            data.Add(sortedData[sortedData.Count - i - 1]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// Records a failed read. With error rows enabled, the message becomes the row value,
        /// either in a new row or replacing the old value. In every case the descriptor is flagged
        /// as not available online, which suppresses new rows in AddGridData while errors are
        /// hidden.
        /// </summary>
        private void AddErrGridEntry(UInt32 prop, PropEntryDesc eDesc, Exception ex)
        {
            if (showErrorsInGrid)
            {
                PropertyGridEntry gridEntry = GetGridPropertyEntry(prop);
                if (gridEntry == null)
                {
                    gridEntry = new PropertyGridEntry(eDesc.propName, prop, eDesc.TypeName(objType), ex.Message);
                    gridEntry.eDesc = eDesc;
                    m_properties.Add(gridEntry);
                }
                else
                {
                    gridEntry.Value = ex.Message;
                }
            }
            eDesc.isNotOnlineAvail = true;
        }

        /// <summary>
        /// Read Property Data: reads the current row's property online again into that row, then
        /// redraws from the rows already held. Errors replace the value only when error rows are
        /// enabled. CellMouseClick enables this item only for top-level rows online.
        /// </summary>
        private void UpdatePropertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UInt32 prop = rowDesc[dataGridView1.CurrentCell.RowIndex].propId;

            if (!PropertyDescriptions.PropDescExists(prop))
            {
                return;
            }
            PropEntryDesc eDesc = PropertyDescriptions.GetPropDesc(prop);
            try
            {
                rowDesc[dataGridView1.CurrentCell.RowIndex].propValue = ReadAndFormatOnlinePropertyValue(adsClient, prop, eDesc);

            }
            catch (AdsErrorException ex)
            {
                if (showErrorsInGrid)
                {
                    rowDesc[dataGridView1.CurrentCell.RowIndex].propValue = ex.Message;
                }
            }
            catch (Exception ex)
            {
                if (showErrorsInGrid)
                {
                    rowDesc[dataGridView1.CurrentCell.RowIndex].propValue = ex.Message;
                }
            }
            UpdateOnlineOfflineData(true);

        }
        /// <summary>
        /// Encodes a value into the byte layout used for ADS writes, by display type; null becomes
        /// an empty array. Unlike CommitOnlineData, this method always encodes unsigned values in 4
        /// bytes.
        /// </summary>
        public static byte[] SerializeOnlineData(BACnetDefinitions.PropEntryDesc eDesc, object o, UInt16 objType)
        {
            if (o == null)
            {
                return new byte[0];
            }
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING)
            {
                if (o is System.String)
                {
                    // default string
                    string val = (string)o;
                    return XmlHelper.DefaultEncoder.GetBytes(val);
                }
                else
                {
                    // extended BACnetCharacterString type
                    return ((BACnetCharacterString)o).GetStreamData();
                }

            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
            {
                // A boxed Int32 is encoded as signed; anything else must be a UInt32, or the cast
                // throws.
                if (o is Int32)
                {
                    Int32 val = (Int32)o;
                    return BitConverter.GetBytes(val);
                }
                else
                {
                    UInt32 val = (UInt32)o;
                    return BitConverter.GetBytes(val);
                }
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                // Convert.ToUInt32 accepts boxed enum members; for example, a member with value 2
                // gives {02,00,00,00}.
                return BitConverter.GetBytes(Convert.ToUInt32(o));
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
            {
                if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeDouble)
                {
                    return BitConverter.GetBytes(Convert.ToDouble(o));
                }
                else
                {
                    return BitConverter.GetBytes(Convert.ToSingle(o));
                }

            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                // BitConverter encodes a bool as one byte, 1 or 0.
                return BitConverter.GetBytes((bool)o);
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                return (byte[])o;
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
            {
                return ((IListSerializable)o).GetStreamData();
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES)
            {
                return (byte[])o;
            }
            else
            {
                // The remaining display types are serialized raw with the descriptor's .NET type,
                // as an array when the descriptor says so.
                if (eDesc.isArray(objType))
                {
                    return Deserializer<object>.RawSerializeArray((Array)o, eDesc.GetDotNetType(objType));
                }
                else
                {
                    return Deserializer<object>.RawSerialize(o, eDesc.GetDotNetType(objType));
                }
            }
        }
        /// <summary>
        /// Writes one property to the device. The index group is BACnetOffsetForPropWrite plus the
        /// priority shifted left 26 bits plus the property id, and the index offset is the object
        /// id; for example, priority 8 adds 0x20000000. A nonzero priority always targets
        /// PresentValue. Values are encoded by data type, and any failure shows a balloon tooltip
        /// at the current cell.
        /// </summary>
        public void CommitOnlineData(PropertyGridEntry gridEntry, byte priority)
        {

            UInt32 prop = gridEntry.propId;
            if (priority > 0)
            {
                prop = (UInt32)BACnetPropertyIdentifier.PresentValue;
            }


            // The list and hex-byte checks below use this top-level descriptor; the other checks
            // use the entry's own descriptor.
            PropEntryDesc eDesc = gridEntry.GetTopLvlProperty().eDesc;

            Int32 position = (Int32)((Int64)Const.AdsReadWriteIndexGroup.BACnetOffsetForPropWrite + (priority << 26) + (Int64)prop);

            try
            {


                // Without a connection the write is dropped without any message.
                if (!ConnectAds(adsClient))
                {
                    return;
                }

                adsStream.Position = 0;
                // Writes start at position 0 of the shared stream, and each Write call sends
                // exactly the number of bytes just written.
                adsWriter = new AdsBinaryWriter(adsStream);

                if (gridEntry.propValue == null )
                {
                    // Write Prio NULL ( -> Reset Prio ) - No adsStream data to write.
                    adsClient.Write(position, objId, adsStream, 0, 0);
                    return;
                }

                // Direct serialize handling.
                if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetPriorityValueArr)
                {
                    // Priority-array values send only the slot for the requested priority;
                    // priority 1 reads element 0. The slot's choice must fit the object type:
                    // binary for binary value and output, integer for multistate value and output,
                    // real for analog output and value. Any other combination sends nothing.
                    BACnetDefinitions.BACnetPriorityValue val = ((BACnetPriorityValue[])gridEntry.propValue)[priority - 1];
                    // Write single prio value
                    switch (val.choice)
                    {
                        case BACnetPriorityValueChoice.Null:
                            adsClient.Write(position, objId, adsStream, 0, 0);
                            return;
                        case BACnetPriorityValueChoice.Binary:
                            if (objType != (ushort)BACnetObjectType.BinaryValue && objType != (ushort)BACnetObjectType.BinaryOutput)
                            {
                                return;
                            }
                            adsWriter.Write((UInt32)((int)val.Binary));
                            adsClient.Write(position, objId, adsStream, 0, 4);
                            return;
                        case BACnetPriorityValueChoice.Integer:
                            if (objType != (ushort)BACnetObjectType.MultiStateValue && objType != (ushort)BACnetObjectType.MultiStateOutput)
                            {
                                return;
                            }
                            // An integer slot holding 0 is written as 1.
                            if (val.Integer == 0)
                            {
                                val.Integer = 1;
                            }
                            adsWriter.Write(val.Integer);
                            adsClient.Write(position, objId, adsStream, 0, 4);
                            return;
                        case BACnetPriorityValueChoice.Real:
                            if (objType != (ushort)BACnetObjectType.AnalogOutput && objType != (ushort)BACnetObjectType.AnalogValue)
                            {
                                return;
                            }
                            // A real slot holding NaN is written as 0.
                            if (Single.IsNaN(val.Real))
                            {
                                adsWriter.Write((Single)0);
                            }
                            else
                            {
                                adsWriter.Write(val.Real);
                            }
                            adsClient.Write(position, objId, adsStream, 0, 4);
                            return;
                    }
                    return;
                }


                if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING)
                {
                    if (gridEntry.propValue is System.String)
                    {
                        // default string
                        string val = (string)gridEntry.propValue;
                        byte[] respBuffer = XmlHelper.DefaultEncoder.GetBytes(val);
                        adsWriter.Write(respBuffer);

                        adsClient.Write(position, objId, adsStream, 0, respBuffer.Length);
                    }
                    else
                    {
                        // extended BACnetCharacterString type
                        byte[] respBuffer = ((BACnetCharacterString)gridEntry.propValue).GetStreamData();
                        adsWriter.Write(respBuffer);

                        adsClient.Write(position, objId, adsStream, 0, respBuffer.Length);
                    }

                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeSignedInteger)
                {
                    // Checked before the unsigned branch, so signed integers always go out as 4
                    // bytes.
                    Int32 val = (Int32)gridEntry.propValue;
                    Int32 len = 4;
                    adsWriter.Write(val);
                    adsClient.Write(position, objId, adsStream, 0, len);

                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
                {
                    // Uses the smallest width that holds the value: 200 goes out as 1 byte, 1000
                    // as 2 bytes (E8 03) and 70000 as 4 bytes.
                    UInt32 val = (UInt32)gridEntry.propValue;
                    Int32 len = 4;
                    // Write as Byte or as Uint16
                    if (val <= 0xff)
                    {
                        adsWriter.Write((byte)val);
                        len = 1;
                    }
                    else if (val <= 0xffff)
                    {
                        adsWriter.Write((UInt16)val);
                        len = 2;
                    }
                    else
                    {
                        adsWriter.Write(val);
                    }

                    adsClient.Write(position, objId, adsStream, 0, len);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
                {
                    // Enumerations go out as 4-byte unsigned values.
                    adsWriter.Write(Convert.ToUInt32(gridEntry.propValue));
                    adsClient.Write(position, objId, adsStream, 0, 4);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
                {
                    // Doubles go out as 8 bytes; all other floats go out as 4-byte singles.
                    if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeDouble)
                    {
                        adsWriter.Write(Convert.ToDouble(gridEntry.propValue));
                        adsClient.Write(position, objId, adsStream, 0, 8);
                    }
                    else
                    {

                        adsWriter.Write(Convert.ToSingle(gridEntry.propValue));
                        adsClient.Write(position, objId, adsStream, 0, 4);
                    }

                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
                {
                    adsWriter.Write((bool)gridEntry.propValue);
                    adsClient.Write(position, objId, adsStream, 0, 1);
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    // Bitfields send the raw byte array from Value, whatever its length.
                    byte[] val = (byte[])gridEntry.Value;
                    adsWriter.Write(val);
                    adsClient.Write(position, objId, adsStream, 0, val.Length);
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
                {
                    byte[] val = ((IListSerializable)(gridEntry.propValue)).GetStreamData();
                    adsWriter.Write(val);
                    adsClient.Write(position, objId, adsStream, 0, val.Length);
                }
                else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_HEXBYTES)
                {
                    byte[] val = (byte[])gridEntry.propValue;
                    adsWriter.Write(val);
                    adsClient.Write(position, objId, adsStream, 0, val.Length);
                }
                else
                {
                    // The remaining types are serialized raw with the descriptor's .NET type, as
                    // an array when the descriptor says so.
                    if (gridEntry.eDesc.isArray(objType))
                    {
                        byte[] val = Deserializer<object>.RawSerializeArray((Array)gridEntry.propValue, gridEntry.eDesc.GetDotNetType(objType));
                        adsWriter.Write(val);
                        adsClient.Write(position, objId, adsStream, 0, val.Length);
                    }
                    else
                    {
                        byte[] val = Deserializer<object>.RawSerialize(gridEntry.propValue, gridEntry.eDesc.GetDotNetType(objType));
                        adsWriter.Write(val);
                        adsClient.Write(position, objId, adsStream, 0, val.Length);
                    }
                }
            }
            catch (Exception e)
            {
                // The error appears as a balloon tooltip for 2000 ms, about 60 pixels above the
                // current cell. It names the top-level property of the current row and gives the
                // exception message.
                System.Windows.Forms.ToolTip t = new System.Windows.Forms.ToolTip();
                t.ToolTipTitle = "WriteProperty Error";
                t.IsBalloon = true;
                t.UseFading = true;
                t.AutoPopDelay = 10000;
                t.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
                Rectangle rect = this.dataGridView1.GetCellDisplayRectangle(this.dataGridView1.CurrentCell.ColumnIndex, this.dataGridView1.CurrentCell.RowIndex, true);
                Point location = rect.Location;
                t.Show("Property " + ((BACnetPropertyIdentifier)rowDesc[dataGridView1.CurrentCell.RowIndex].GetTopLvlProperty().propId).ToString() + " (" + e.Message + ")", this, location.X + CTX_AUTOUP, location.Y - 60, 2000);
            }

        }


		/// <summary>
		/// Sets the number of state strings in the state text property.
		/// </summary>
		/// <param name="nrOfStates">the new number of states</param>
		public void AdjustStateTextProperty(UInt32 nrOfStates)
		{
			// State texts are adjusted in the XML configuration, so online calls return at once.
			if (!this.offlineViewMode)
			{
				return;
			}
            // Limit size to 1000 String prev. used by SCT.
            nrOfStates = Math.Min(nrOfStates, 1000);

            // Only the first StateText or ActionText row whose length differs is resized and
            // committed; the loop ends after it.
            foreach (PropertyGridEntry prop in m_properties)
            {
                if (prop.propId == (uint)BACnetPropertyIdentifier.StateText ||
                    prop.propId == (uint)BACnetPropertyIdentifier.ActionText)
                {
                    // The row value must be a CharacterStringExtList; otherwise the cast throws to
                    // the caller.
                    CharacterStringExtList cs = (CharacterStringExtList)prop.propValue;
                    if (cs.entries.Length != nrOfStates)
                    {
                        BACnetCharacterString[] tmp = new BACnetCharacterString[nrOfStates];
                        // Existing texts are kept up to the new length and new slots get numbered
                        // defaults. For example, growing 3 texts to 5 adds State_4 and State_5,
                        // while shrinking 5 to 2 keeps the first two.
                        int copyLen = (int)Math.Min(cs.entries.Length, tmp.Length);
                        Array.Copy(cs.entries, tmp, copyLen);
                        for (int i = cs.entries.Length; i < nrOfStates; ++i)
                        {
                            tmp[i] = new BACnetCharacterString();
                            if (prop.propId == (uint)BACnetPropertyIdentifier.StateText)
                            {
                                tmp[i].stringData = "State_" + ((i + 1).ToString());
                            }
                            else
                            {
                                tmp[i].stringData = "Action_" + ((i + 1).ToString());
                            }
                        }
                        cs.entries = tmp;
                        if (this.offlineViewMode)
                            this.CommitOfflineData(prop);
                        else
                            this.CommitOnlineData(prop, 0);
                        break;
                    }
                }
            }
		}

        /// <summary>
        /// Writes one property value into the given XmlDocument by display type. Object identifiers
        /// also refresh objId, bitfields of 2 or 4 bytes are stored as integers, and lists and
        /// other types are stored as hex data. Afterwards StateText and NumberOfStates are kept in
        /// step. A new StateText list sets NumberOfStates to its length. A new NumberOfStates
        /// resizes the stored StateText list unless StateText is disabled.
        /// </summary>
        public void CommitOfflineData(PropEntryDesc eDesc, PropertyGridEntry gridEntry, XmlDocument doc)
        {
            if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_STRING)
            {
                if (gridEntry.Value is System.String)
                    XmlHelper.WriteParameterStringValue(doc, gridEntry.eDesc.xmlParaName, (string)gridEntry.Value);
                else
                    XmlHelper.WriteParameterStringValueEx(doc, gridEntry.eDesc.xmlParaName, (BACnetDefinitions.BACnetCharacterString)gridEntry.Value);
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJID)
            {
                BACnetObjectIdentifier val = (BACnetObjectIdentifier)gridEntry.Value;
                XmlHelper.WriteParameterValue(doc, gridEntry.eDesc.xmlParaName, val.objId.ToString());
                // objId is read again so later ADS addresses and tooltips use the edited
                // identifier.
                objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BOOLEAN)
            {
                XmlHelper.WriteParameterEnumValue(doc, gridEntry.eDesc.xmlParaName, gridEntry.Value.ToString());
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_UINT)
            {
                // A byte value is stored as a ushort; any other value must be a boxed uint.
                if (gridEntry.Value is byte )
                {
                    XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, (ushort)(byte)gridEntry.Value);
                }
                else
                { 
                    XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, (uint)gridEntry.Value);
                }
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_FLOAT)
            {
                XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, (Single)gridEntry.Value);
            }
            else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_ENUM)
            {
                XmlHelper.WriteParameterValue(doc, gridEntry.eDesc.xmlParaName, Convert.ToUInt32(gridEntry.propValue));
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_OBJTYPE)
            {
                XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, gridEntry.Value.ToString());
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                // For example, {05,00} is stored as 5; arrays of other lengths write nothing.
                Byte[] val = (Byte[])gridEntry.Value;
                if (val.Length == 2)
                {
                    UInt16 valUInt = BitConverter.ToUInt16(val, 0);
                    XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, valUInt);
                }
                else if (val.Length == 4)
                {
                    UInt32 valUInt = BitConverter.ToUInt32(val, 0);
                    XmlHelper.WriteParameterValue(doc, eDesc.xmlParaName, valUInt);
                }
            }
            else if (eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_LIST)
            {
                Byte[] val = ((IListSerializable)gridEntry.propValue).GetStreamData();
                XmlHelper.WriteParameterHexData(doc, eDesc.xmlParaName, val);
            }
            else
            {
                if (gridEntry.eDesc.isArray(objType))
                {
                    byte[] val = Deserializer<object>.RawSerializeArray((Array)gridEntry.propValue, gridEntry.eDesc.GetDotNetType(objType));
                    XmlHelper.WriteParameterHexData(doc, eDesc.xmlParaName, val);
                }
                else
                {
                    byte[] val = Deserializer<object>.RawSerialize(gridEntry.propValue, gridEntry.eDesc.GetDotNetType(objType));
                    XmlHelper.WriteParameterHexData(doc, eDesc.xmlParaName, val);
                }
            }

            // Special handling if PropStates record has changed
            if (gridEntry.propId == (UInt32)BACnetPropertyIdentifier.StateText)
            {
                // NumberOfStates follows the StateText count; for example, 4 texts store 4.
                CharacterStringExtList cs = (CharacterStringExtList)gridEntry.propValue;
                PropEntryDesc n = PropertyDescriptions.GetPropDesc((UInt32)BACnetPropertyIdentifier.NumberOfStates);
                XmlHelper.WriteParameterValue(doc, n.xmlParaName, (UInt32)cs.entries.Length);
            }
            // Special handling if number of states has changed
            if (gridEntry.propId == (UInt32)BACnetPropertyIdentifier.NumberOfStates)
            {
                UInt32 nrOfStates = (UInt32)gridEntry.propValue;
                PropEntryDesc t = PropertyDescriptions.GetPropDesc((UInt32)BACnetPropertyIdentifier.StateText);
                // StateText is read from the same document, resized and written back; for example,
                // 2 texts with NumberOfStates 4 gain State_3 and State_4.
                byte[] data = XmlHelper.ReadParameterHexData(doc, t.xmlParaName);
                CharacterStringExtList cs = new CharacterStringExtList();
                cs.SetStreamData(data);
                if ( cs.entries.Length != nrOfStates && !PropertyDescriptions.IsPropertyDisabled(doc, BACnetPropertyIdentifier.StateText))
                {
                    BACnetCharacterString[] tmp = new BACnetCharacterString[nrOfStates];
                    int copyLen = (int)Math.Min(cs.entries.Length, tmp.Length);
                    Array.Copy(cs.entries,tmp, copyLen);
                    for (int i = cs.entries.Length; i < nrOfStates; ++i)
                    {
                        tmp[i] = new BACnetCharacterString();
                        tmp[i].stringData = "State_" + ((i + 1).ToString());
                    }
                    cs.entries = tmp;
                    XmlHelper.WriteParameterHexData(doc, t.xmlParaName, cs.GetStreamData());
                }
            }
        }
        

        /// <summary>
        /// Commits one top-level property to the tree item. It reloads the item's XML so the write
        /// is applied to the current configuration, writes the value, and hands the document back
        /// through ConsumeParameters, with inConsumeXml true around that call. When ObjectName or
        /// ObjectIdentifier changed, it also renames the item. Exceptions are swallowed.
        /// </summary>
        public void CommitOfflineData(PropertyGridEntry gridEntry)
        {
            UInt32 propId = gridEntry.propId;
            PropEntryDesc eDesc = gridEntry.GetTopLvlProperty().eDesc;
            try
            {

                string xmX = _ipTreeItem.ProduceXml(true);
                doc.LoadXml(xmX);
                CommitOfflineData(eDesc, gridEntry, doc);
                this.inConsumeXml = true;
                XmlHelper.ConsumeParameters(_ipTreeItem, doc);
                this.inConsumeXml = false;

                // Rename treeItem if  this is ObjectName or ObjectIdentifier (NotificationClass )
                if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ObjectName ||
                     gridEntry.eDesc.propType == BACnetPropertyIdentifier.ObjectIdentifier)
                {
                    // Remote and local objects use different naming functions; both get the name
                    // and identifier just written to doc.
                    if (bIsRemoteObj)
                    {
                        _ipTreeItem.Name = TreeItemNaming.GetRemoteTreeItemName(
                            BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ObjectName),
                            (BACnetObjectIdentifier)BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier));

                    }
                    else
                    {
                        _ipTreeItem.Name = TreeItemNaming.GetTreeItemName(
                            BACnetObjectConfiguration.ReadProperty<string>(doc, BACnetPropertyIdentifier.ObjectName),
                            (BACnetObjectIdentifier)BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier));
                    }
                }
            }
            catch (Exception )
            {

            }
        }
        
        /// <summary>
        /// Handles clicks on headers and cells. The top-left corner resets sorting to the grouping
        /// order. A sortable column header moves its glyph from none to ascending and then between
        /// descending and ascending, clears the other columns' glyphs and redraws. Right clicks set
        /// up the context menu for the row; left clicks open combo boxes, expand or collapse rows
        /// and flip bitfield bits.
        /// </summary>
        protected override void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // ColumnIndex -1 is the row-header column; when RowIndex is -1 as well, the click hit
            // the corner cell.
            if (e.ColumnIndex == -1)
            {
                // column header
                if (e.RowIndex == -1)
                {
                    // undo column header field sort and reset sort ordering to default sort order
                    sortColumnIdx = -1;
                    this.UpdateOnlineOfflineData(true);
                }
                return;
            }
            if (e.RowIndex == -1)
            {
                // column header
                // in non sortable header return 
                if (dataGridView1.Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.NotSortable)
                {
                    return;
                }
                // column header
                sortColumnIdx = e.ColumnIndex;
                // The first click on a column makes it the only ascending column.
                if (dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.None)
                {
                    // Reset sortGlyph on all other colums
                    foreach (DataGridViewColumn gridCol in dataGridView1.Columns)
                    {
                        if (gridCol.SortMode != DataGridViewColumnSortMode.NotSortable)
                        {
                            gridCol.HeaderCell.SortGlyphDirection = SortOrder.None;
                        }
                    }
                    dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
                else
                {
                    if (dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                    {
                        dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    }
                    else if (dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending)
                    {
                        dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                    }
                }
                // Redraws without reading, so only the order changes.
                this.UpdateOnlineOfflineData(true);
                return;
            }

            // The clicked cell becomes current because the menu and keyboard handlers take the row
            // from CurrentCell.
            dataGridView1.CurrentCell = dataGridView1[e.ColumnIndex, e.RowIndex];
            // Add handler for property entry change here!
            if (e.Button == MouseButtons.Right)
            {
                // on right click set current grid entry and make a context menu..
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                UpdateClipBoardValue(gridEntry);
                // Adding elements needs an array or list row whose size is not fixed in the
                // current mode.
                if (rowDesc[e.RowIndex].eDesc.isArray(objType) || rowDesc[e.RowIndex].eDesc.isList(objType))
                {
                    if (!rowDesc[e.RowIndex].eDesc.FixedListArraySize(offlineViewMode))
                    {
                        propViewCtx.Items[CTX_ADDELEM].Enabled = true;
                        propViewCtx.Items[CTX_ADDELEMMUL].Enabled = true;
                    }
                    else
                    {
                        propViewCtx.Items[CTX_ADDELEM].Enabled = false;
                        propViewCtx.Items[CTX_ADDELEMMUL].Enabled = false;
                    }
                }
                else
                {
                    propViewCtx.Items[CTX_ADDELEM].Enabled = false;
                    propViewCtx.Items[CTX_ADDELEMMUL].Enabled = false;

                }

                // Removing needs a child row whose parent is an array or list of variable size.
                if (rowDesc[e.RowIndex].parent != null)
                {
                    if (rowDesc[e.RowIndex].parent.eDesc.isArray(objType) || rowDesc[e.RowIndex].parent.eDesc.isList(objType))
                    {
                        if (!rowDesc[e.RowIndex].parent.eDesc.FixedListArraySize(offlineViewMode))
                        {
                            propViewCtx.Items[CTX_REMELEM].Enabled = true;
                        }
                        else
                        {
                            propViewCtx.Items[CTX_REMELEM].Enabled = false;
                        }
                    }
                    else
                    {
                        propViewCtx.Items[CTX_REMELEM].Enabled = false;
                    }
                }
                else
                {
                    propViewCtx.Items[CTX_REMELEM].Enabled = false;
                }

                // Reading is offered only online and only on top-level rows; auto update is
                // offered only online.
                if (offlineViewMode)
                {
                    propViewCtx.Items[CTX_AUTOUP].Enabled = false;
                    propViewCtx.Items[CTX_UPPROP].Enabled = false;
                }
                else
                {
                    propViewCtx.Items[CTX_AUTOUP].Enabled = true;
                    if (rowDesc[e.RowIndex].parent == null)
                        propViewCtx.Items[CTX_UPPROP].Enabled = true;
                    else
                        propViewCtx.Items[CTX_UPPROP].Enabled = false;
                }
                // Copy and paste work only in the value column. Paste also needs a clipboard value
                // with the same runtime type as the row value, and a cell that permits pasting.
                if (e.ColumnIndex == 2)
                {
                    propViewCtx.Items[CTX_COPY].Enabled = true;
                    if (copyPasteValue != null)
                    {
                        if (((object)copyPasteValue.GetType()) == ((object)(rowDesc[e.RowIndex].propValue.GetType())))
                        {
                            if (IsPastePermitted(dataGridView1.CurrentCell, gridEntry))
                            {
                                propViewCtx.Items[CTX_PASTE].Enabled = true;
                            }
                            else
                            {
                                propViewCtx.Items[CTX_PASTE].Enabled = false;
                            }
                        }
                        else
                        {
                            propViewCtx.Items[CTX_PASTE].Enabled = false;
                        }
                    }
                    else
                    {
                        propViewCtx.Items[CTX_PASTE].Enabled = false;
                    }

                }
                else
                {
                    propViewCtx.Items[CTX_COPY].Enabled = false;
                    propViewCtx.Items[CTX_PASTE].Enabled = false;
                }
                

                // Write is offered online when a top-level property has pending edits. Commandable
                // properties get the sixteen priority items as a submenu. Other properties get
                // none, which lets the write item's own click handler do the write.
                if (!offlineViewMode && rowDesc[e.RowIndex].GetTopLvlProperty().isInEditMode)
                {
                    propViewCtx.Items[CTX_WRITEPROP].Enabled = true;
                    // workaround for non priority write properties within an array e.g. hysteresis
                    if (gridEntry.eDesc.isCommandable(objType))
                    {
                        EnablePriorityWriteProperty();
                    }
                    else
                    {
                        DisablePriorityWriteProperty();
                    }
                }
                else
                {
                    propViewCtx.Items[CTX_WRITEPROP].Enabled = false;
                }
                if (!offlineViewMode)
                {
                    propViewCtx.Items[CTX_AUTOCMT].Enabled = true;
                }
                else
                {
                    propViewCtx.Items[CTX_AUTOCMT].Enabled = false;
                }
                propViewCtx.Show(dataGridView1, this.PointToClient(Cursor.Position));
                this.dataGridView1.EndEdit();
            }
            if (e.Button == MouseButtons.Left)
            {
                // A single left click on a combo cell enters edit mode and opens the drop-down
                // list.
                if (dataGridView1.CurrentCell is DataGridViewComboBoxCell)
                {
                    dataGridView1.BeginEdit(true);
                    if (dataGridView1.EditingControl is DataGridViewComboBoxEditingControl)
                    {
                        ((DataGridViewComboBoxEditingControl)dataGridView1.EditingControl).DroppedDown = true;
                    }
                }
                // Process extender....
                if (e.ColumnIndex == 0 && rowDesc[e.RowIndex].eDesc.isExtensible(objType))
                {
                    DataGridViewExtensibleCell xtend = (TwinCAT.BACnet.Controls.DataGridViewExtensibleCell)dataGridView1.CurrentCell;
                    // Clicking the name cell of an expandable row flips isExtended and redraws
                    // without reading, which shows or hides the row's children.
                    if (rowDesc[e.RowIndex].isExtended)
                    {
                        rowDesc[e.RowIndex].isExtended = false;
                    }
                    else
                    {
                        rowDesc[e.RowIndex].isExtended = true;
                    }
                    this.UpdateOnlineOfflineData(true);
                }

                // Bit toggling applies to writable top-level rows: event transition bits have 3
                // bits and LimitEnable has 2. Each bit icon is a 16x16 square at x = bit*20, y = 2
                // within the cell, the same layout dataGridView1_CellPainting uses. For example, a
                // click at x 25 lies in bit 1's square.
                if (e.ColumnIndex == 2)
                {
                    PropertyGridEntry gridEntry = rowDesc[e.RowIndex];
                    if (gridEntry.parent == null)
                    {
                        if (gridEntry.eDesc.dispType == DisplayType.DISPLAYTYPE_BITFIELD && !gridEntry.eDesc.isWriteProt)
                        {
                            int biVecLength = 0;
                            if (gridEntry.eDesc.dataType == BACnetDefinitions.BACnetDataTypes.DataTypeBACnetEventTransitionBits)
                            {
                                biVecLength = 3;
                            }
                            if (gridEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.LimitEnable)
                            {
                                biVecLength = 2;
                            }

                            if (biVecLength > 0)
                            {
                                for (byte i = 0; i < biVecLength; i++)
                                {
                                    int left = i * 20;
                                    System.Drawing.Region reg = new Region(new Rectangle(left, 2, 16, 16));

                                    if (reg.IsVisible(e.Location))
                                    {
                                        // data starts as the row's own array; the helpers take it
                                        // by reference, and the result is written through
                                        // WriteGridData and committed by UpdateGridData.
                                        byte[] data = (byte[])gridEntry.propValue;
                                        if (BitFieldHelper.IsBitFieldBitSet((byte[])gridEntry.propValue, i))
                                        {
                                            BitFieldHelper.UnSetBitFieldBit(ref data, i);
                                        }
                                        else
                                        {
                                            BitFieldHelper.SetBitFieldBit(ref data, i);
                                        }
                                        // Handle changes immediately...
                                        WriteGridData(rowDesc[e.RowIndex], data);
                                        UpdateGridData(rowDesc[e.RowIndex]);
                                        dataGridView1.EndEdit();
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Appends one default element through AddPropertyElement, passes the changed value up with
        /// InjectToTop and commits through UpdateGridData.
        /// </summary>
        private void addElementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
            AddPropertyElement(gridEntry);
            InjectToTop(gridEntry, gridEntry.propValue);
            UpdateGridData(gridEntry);
        }


        /// <summary>
        /// Removes the current element from its parent array or list. The index comes from the
        /// element name through ParseHelper.GetElementStringElem, and the other elements are copied
        /// into an array one shorter: removing index 2 of 5 copies elements 0 and 1, then elements
        /// 3 and 4 into slots 2 and 3. Lists keep the array in the first reflected field of the
        /// list object. For arrays, the new array replaces the parent value and is passed up with
        /// InjectToTop. An empty collection is left as it is; the parent's children are cleared so
        /// they are rebuilt.
        /// </summary>
        private void removeElementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            PropertyGridEntry current = rowDesc[dataGridView1.CurrentCell.RowIndex];
            int dest = TwinCAT.BACnet.BACnetDefinitions.ParseHelper.GetElementStringElem(current.propName);

            if (current.parent.eDesc.isList(objType))
            {
                Type newType = current.parent.eDesc.GetDotNetType(objType);
                FieldInfo[] fis = newType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                Array srcArray = (Array)fis[0].GetValue(current.parent.propValue);
        
                if (srcArray.Length > 0)
                {
                    Array destArray = Array.CreateInstance(current.eDesc.GetDotNetType(objType), srcArray.Length - 1);

                    // Copy elements before remove entry
                    Array.Copy(srcArray, destArray, dest);

                    // Copy elements after remove entry
                    Array.Copy(srcArray, dest + 1, destArray, dest, destArray.Length - dest);

                    fis[0].SetValue(current.parent.propValue , destArray);
                }
            }
            else
            {
                Array serArray = (Array)current.parent.propValue;

                if (serArray.Length > 0)
                {
                    Array destArray = Array.CreateInstance(current.eDesc.GetDotNetType(objType), serArray.Length - 1);

                    // Copy elements before remove entry
                    Array.Copy(serArray, destArray, dest);

                    // Copy elements after remove entry
                    Array.Copy(serArray, dest+1, destArray, dest, destArray.Length - dest);

                    // Save new reduced array...
                    current.parent.propValue = destArray;
                    InjectToTop(current.parent, current.parent.propValue);
                }
            }
           
            current.parent.childData.Clear();
            UpdateGridData(current);

        }

        /// <summary>
        /// XML writer for clipboard copies: indented with two spaces unless Shift is held, no XML
        /// declaration, UTF-8.
        /// </summary>
        private XmlWriter GetXmlWriter(MemoryStream ms )
        {
            XmlWriterSettings wsettings = new XmlWriterSettings();
            bool useFormatting = (Control.ModifierKeys & Keys.Shift) == 0;
            if (useFormatting)
            {
                wsettings.Indent = true;
                wsettings.IndentChars = "  ";
            }
            wsettings.OmitXmlDeclaration = true;
            wsettings.NewLineOnAttributes = false;
            wsettings.NewLineHandling = NewLineHandling.None;
            wsettings.Encoding = Encoding.UTF8;
            XmlWriter xmlWriter = XmlWriter.Create(ms, wsettings);
            return xmlWriter;
        }


        /// <summary>
        /// Copies the current row's value to the clipboard as XML. The serializer uses the value's
        /// runtime type. For a null value it uses byte[] for bitfields and the descriptor's
        /// serialize type otherwise. Errors are ignored.
        /// </summary>
        private void copyValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];

            try
            {
                XmlSerializer serializer;


                if (gridEntry.propValue != null)
                {
                    serializer = new XmlSerializer(gridEntry.propValue.GetType());
                }
                else if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
                {
                    serializer = new XmlSerializer(typeof(byte[]));
                }
                else
                {
                    serializer = new XmlSerializer(gridEntry.eDesc.GetDotNetSerializeType(objType));
                }

                MemoryStream ms = new MemoryStream();
                XmlWriter xmlWriter = GetXmlWriter(ms);
                
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty prefix and namespace suppress the default xmlns:xsi and xmlns:xsd
                // declarations on the root element.
                ns.Add("", "");
                serializer.Serialize(xmlWriter, gridEntry.propValue, ns);

                // Convert MemoryStream to String
                StreamReader sr = new StreamReader(ms);
                // Rewinds the memory stream so the text just written is read back from the start.
                sr.BaseStream.Seek(0, SeekOrigin.Begin);
                string xml = sr.ReadToEnd();
                
                // Copy string to clipboard
                Clipboard.SetText(xml);
            }
            catch (Exception )
            {
                // ignore this error
            }
        }
        /// <summary>
        /// Refreshes copyPasteValue from the clipboard. Text containing '&lt;' is parsed for the
        /// given row with ConvertXmlStringToGridValue, but only when it differs from the last text
        /// that parsed; a null result keeps the previous value. Text without '&lt;' clears the
        /// value. Identical text is not parsed again for another row, so the cached value stays as
        /// it was parsed for the first row.
        /// </summary>
        private void UpdateClipBoardValue(PropertyGridEntry gridEntry)
        {
            // Get Clipboard
            string clipBoardData = "";
            if (Clipboard.ContainsText())
            {
                clipBoardData = Clipboard.GetText();
            }
            if (clipBoardData.Contains("<"))
            {
                if (clipBoardData != oldClipBoardValue)
                {
                    object val = ConvertXmlStringToGridValue(gridEntry, clipBoardData);
                    if (val != null)
                    {
                        copyPasteValue = val;
                        oldClipBoardValue = clipBoardData;
                    }
                }
            }
            else
            {
                copyPasteValue = null;
            }


        }
        /// <summary>
        /// Pastes the cached clipboard value into the current row and commits it.
        /// </summary>
        private void pasteValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (copyPasteValue != null)
            {
 
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];

                WriteGridData(gridEntry, copyPasteValue);
                UpdateGridData(gridEntry);
            }
        }
        

        /// <summary>
        /// Validation and syncing between related properties for one level of an edit;
        /// UpdateGridData calls it for the edited row and each of its ancestors. It clamps
        /// NumberOfStates and RelinquishDefault of multistate objects and refreshes action commands
        /// and event parameters when their targets change. It also restores the data type of an
        /// action command's value, and keeps the notification class number equal to the instance
        /// part of the object identifier.
        /// </summary>
        protected void OnGridEntryChange(PropertyGridEntry gridEntry)
        {

            if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.NumberOfStates)
            {
                if (objType == (UInt16)BACnetObjectType.MultiStateInput || objType == (UInt16)BACnetObjectType.MultiStateOutput || objType == (UInt16)BACnetObjectType.MultiStateValue)
                {
                    UInt32 val = (UInt32)gridEntry.propValue;
                    // NumberOfStates 0 becomes 1, and a value above 1000 becomes 1000 while
                    // StateText is enabled.
                    if (val == 0)
                    {
                        val = 1;
                        gridEntry.propValue = val;
                        ShowGridErrorToolTip("NumberOfStates must be greater than 0");
                    }
                    if (val > 1000 && !PropertyDescriptions.IsPropertyDisabled(doc, BACnetPropertyIdentifier.StateText))
                    {
                        val = 1000;
                        gridEntry.propValue = val;
                        ShowGridErrorToolTip("NumberOfStates must be smaller than 1000");
                    }


                    // For multistate value and output, a RelinquishDefault above the new count is
                    // lowered to the count; for example, count 3 with default 5 writes 3.
                    if (objType == (UInt16)BACnetObjectType.MultiStateValue || objType == (UInt16)BACnetObjectType.MultiStateOutput)
                    {
                        foreach (PropertyGridEntry gEntry in m_properties)
                        {
                            if (gEntry.eDesc.propType == BACnetPropertyIdentifier.RelinquishDefault)
                            {
                                UInt32 relVal = (UInt32)gEntry.propValue;
                                if (relVal > val)
                                {
                                    WriteGridData(gEntry, val);
                                    UpdateGridData(gEntry);
                                }
                            }
                        }


                    }
                }
            }

            if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.RelinquishDefault)
            {
                if (objType == (UInt16)BACnetObjectType.MultiStateValue || objType == (UInt16)BACnetObjectType.MultiStateOutput)
                {
                    UInt32 val = (UInt32)gridEntry.propValue;
                    // RelinquishDefault 0 becomes 1, and a value above NumberOfStates becomes
                    // NumberOfStates; for example, 7 with 4 states becomes 4.
                    if (val == 0)
                    {
                        gridEntry.propValue = (uint)1;
                        ShowGridErrorToolTip("RelinquishDefault must be greater than 0");
                    }
                    else
                    {
                        foreach (PropertyGridEntry gEntry in m_properties)
                        {
                            if (gEntry.eDesc.propType == BACnetPropertyIdentifier.NumberOfStates)
                            {
                                UInt32 valSt = (UInt32)gEntry.propValue;
                                if (val > valSt)
                                {
                                    gridEntry.propValue = (uint)valSt;
                                    ShowGridErrorToolTip("RelinquishDefault must be smaller than NrOfStates");
                                }
                            }
                        }
                    }
                }
            }

            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetActionCommand)
            {
                BACnetActionCommand val = (BACnetActionCommand)gridEntry.propValue;
                // The old value type is kept so a change can be detected after
                // UpdatePropertyValue.
                BACnetDataTypes valueType = val.propertyValue.dataType;

                // check if propertyIdentifier is supported on the selected target object
                if (!ObjectDescriptions.SupportedOnlineProps(val.objectIdentifier.GetObjType()).Contains(val.propertyIdentifier))
                {
                    // A property that the target object's type does not support is replaced by the
                    // first property that type supports.
                    val.propertyIdentifier = ObjectDescriptions.SupportedOnlineProps(val.objectIdentifier.GetObjType()).ElementAt<BACnetPropertyIdentifier>(0);
                }

                // The cached combo items of the action command's third child are dropped so its
                // property list is rebuilt for the new target.
                string key = GenerateCacheKey(gridEntry.childData[2], typeof(BACnetPropertyIdentifier));
                if (comboBoxCache.ContainsKey(key))
                {
                    comboBoxCache.Remove(key);
                }

                val.UpdatePropertyValue(m_properties);
                // Children are cleared when the value type changed or became null, so the expanded
                // rows are rebuilt with the new layout.
                if (val.propertyValue.dataType != valueType || val.propertyValue.dataType == BACnetDataTypes.DataTypeNull)
                {
                    gridEntry.childData.Clear();
                }
            }

            if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.EventParameters)
            {
                // Applies to an event parameter value or to a row inside listOfBitStringValues.
                // The top-level value is an event parameter list whose first entry is initialized
                // again from the current properties.
                if (gridEntry.propValue is BACnetEventParameter || (gridEntry.parent != null && gridEntry.parent.propName == "listOfBitStringValues"))
                {
                    // top level item may be a event parameter list or event parameter, differentiate this..
                    BACnetEventParameter toInitialize = ((BACnetEventParameterList)gridEntry.GetTopLvlProperty().Value).entries[0];

                    if (toInitialize.UpdatePropertyValue(m_properties))
                    {
                        gridEntry.childData.Clear();
                    }
                }
            }

            // Special case mutiplexed logrecord -> objectPropertyReference could be also set on masterlevel
            // Initialize/Update eventPatameters recursive...
            if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ObjectPropertyReference && gridEntry.parent == null)
            {
                // A change to the top-level ObjectPropertyReference initializes again the first
                // entry of every EventParameters row. When that entry changes, the row is written
                // and committed and its children are cleared.
                foreach (BACnetDefinitions.PropertyGridEntry gEntry in (m_properties))
                {
                    if (gEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.EventParameters)
                    {
                        BACnetEventParameter toInitialize = ((BACnetEventParameterList)gEntry.Value).entries[0];
                        if (toInitialize.UpdatePropertyValue(m_properties))
                        {
                            // Trigger update now!
                            WriteGridData(gEntry, gEntry.propValue);
                            UpdateGridData(gEntry); 
                            gEntry.childData.Clear();
                        }
                    }
                }
            }

            // Restore BinaryPv type of action command
            if (gridEntry.parent != null &&
                gridEntry.parent.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetActionCommand &&
                gridEntry.propName == "propertyValue")
            {
                // Editing the propertyValue child of an action command stores the new data in the
                // parent. A null value gives the null type; otherwise the type is taken from the
                // value's .NET type.
                BACnetActionCommand val = (BACnetActionCommand)gridEntry.parent.propValue;
                BACnetDataTypes oldType = val.propertyValue.dataType;
                if (gridEntry.propValue == null)
                {
                    val.propertyValue.dataType = BACnetDataTypes.DataTypeNull;
                }
                else
                {
                    val.propertyValue.data = gridEntry.propValue;
                    // Special handling for bitfields. client.dll uses Octetstring base type for all bitfields, 
                    // here the old type is preserved since it is not possible to deduct this information from 
                    // the raw data array limiting the number of editable data formats.
                    BACnetDataTypes newType = TypeTranslator.GetBACnetType(gridEntry.propValue.GetType());
                    // Bitfields arrive as octet strings, so an old bitfield type is kept when the
                    // new value maps to an octet string.
                    if (PropEntryDesc.ResolveDispType(oldType) == DisplayType.DISPLAYTYPE_BITFIELD &&
                        newType == BACnetDataTypes.DataTypeOctetString)
                    {
                        val.propertyValue.dataType = oldType;
                    }
                    else
                    {
                        val.propertyValue.dataType = newType;
                    }

                }

                val.UpdatePropertyValue(m_properties);

                // A changed type clears the children so the row layout is rebuilt.
                if (val.propertyValue.dataType != oldType)
                {
                    gridEntry.childData.Clear();
                }

            }

            // Sync or Update Notification class with nc objId
            if (objType == (UInt16)BACnetObjectType.NotificationClass)
            {
                // Editing the NotificationClass number copies it into the instance part of
                // ObjectIdentifier; for example, 7 makes the identifier's instance 7. If that
                // write throws, the number is reset from the ObjectIdentifier row and a tooltip
                // explains why.
                if (gridEntry.GetTopLvlProperty().eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.NotificationClass)
                {
                    foreach (BACnetDefinitions.PropertyGridEntry gEntry in (m_properties))
                    {
                        if (gEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.ObjectIdentifier)
                        {
                            BACnetDefinitions.BACnetObjectIdentifier objId = (BACnetDefinitions.BACnetObjectIdentifier)gEntry.propValue;
                            objId.SetInstanceId((UInt32)gridEntry.propValue);
                            try
                            {
                                WriteGridData(gEntry, objId.ToString());
                                UpdateGridData(gEntry);
                                break;
                            }
                            catch (Exception )
                            {
                                gridEntry.propValue = ((BACnetObjectIdentifier)gEntry.propValue).GetInstanceId();
                                string errMsg = "The entered value could not be processed!";
                                errMsg += "\n ( Notification class number already used by another notification class )";
                                ShowGridErrorToolTip(errMsg);
                                break;
                            }
                        }
                    }
                }
                else if (gridEntry.GetTopLvlProperty().eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.ObjectIdentifier)
                {
                    // Editing ObjectIdentifier copies its instance into NotificationClass unless
                    // the two already match. On failure the number goes back to its old value and
                    // the error is shown.
                    foreach (BACnetDefinitions.PropertyGridEntry gEntry in (m_properties))
                    {
                        if (gEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.NotificationClass)
                        {
                            UInt32 objId = ((BACnetObjectIdentifier)gridEntry.GetTopLvlProperty().propValue).GetInstanceId();
                            UInt32 ncId = (UInt32)gEntry.propValue;
                            if (ncId == objId)
                            {
                                break;
                            }
                            try
                            {
                                gEntry.propValue = objId;
                                WriteGridData(gEntry, gEntry.propValue.ToString());
                                UpdateGridData(gEntry);
                                break;
                            }
                            catch (Exception ex)
                            {
                                gridEntry.propValue = ncId;
                                string errMsg = "The entered value could not be processed!";
                                errMsg += "\n( " + ex.Message +" )";
                                ShowGridErrorToolTip(errMsg);
                                break;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Online and only for local objects, the write-protection flags are read again after a
        /// commit so the row-header icons match the device.
        /// </summary>
        protected void OnPropertyChangePost(PropertyGridEntry gridEntry)
        {
            if (!offlineViewMode && !bIsRemoteObj )
            {
                if (ConnectAds(adsClient))
                {
                    ReadOnlineWriteProtectionCfg(adsClient);
                }
            }
        }

        /// <summary>
        /// Central path after every edit. OnGridEntryChange runs from the edited row up to and
        /// including its top-level entry. Offline, state texts are resized after NumberOfStates or
        /// action list changes, the top-level entry is committed to XML and a deferred refresh
        /// follows. Online with auto commit, the top-level entry is written, with the priority
        /// taken from the row name for priority arrays and 0 otherwise. Without auto commit the
        /// entry is only marked as in edit mode.
        /// </summary>
        protected override void UpdateGridData(PropertyGridEntry gridEntry)
        {
            PropertyGridEntry topLvlEntry = gridEntry;

            while (topLvlEntry.parent != null)
            {
                OnGridEntryChange(topLvlEntry);
                topLvlEntry = topLvlEntry.parent;
            }
            OnGridEntryChange(topLvlEntry);

            // Read out and update TreeItem AFTER  processing of nc Data ...
            if (offlineViewMode)
            {
                // Try to update nrOfState string Array
				if (gridEntry.propId == (uint)BACnetPropertyIdentifier.NumberOfStates && !PropertyDescriptions.IsPropertyDisabled(doc, BACnetPropertyIdentifier.StateText))
				{
					// Skipped when StateText is disabled.
					this.AdjustStateTextProperty((uint)gridEntry.propValue);
				}
                // The number of actions in an action list sets the number of state or action
                // texts; for example, 4 actions give 4 texts.
                if (topLvlEntry.propId == (UInt32)BACnetPropertyIdentifier.Action && topLvlEntry.propValue is BACnetActionListList)
                {
                    BACnetActionListList txVal = (BACnetActionListList)topLvlEntry.propValue;
                    this.AdjustStateTextProperty((UInt32)txVal.entries.Length);
                }
                CommitOfflineData(topLvlEntry);
                OnPropertyChangePost(topLvlEntry);				
				UpdateOnlineOfflineDataDeferred(false);
            }
            else
            {
                if (autoCommitToolStripMenuItem.Checked)
                {
                    if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.PriorityArray)
                    {
                        if (gridEntry.eDesc.dataType == BACnetDataTypes.DataTypeBACnetPriorityValue)
                        {
                            // A priority-value element writes its own slot: element 0 is priority
                            // 1.
                            CommitOnlineData(topLvlEntry, (byte)(ParseHelper.GetElementStringElem(gridEntry.Name) + 1));
                        }
                        else
                        {
                            if (gridEntry.parent == null)
                            {
                                if (gridEntry.propValue is BACnetPriorityValue[])
                                {
                                    // The whole array is written only when all 16 children exist,
                                    // with one write per priority from 1 to 16.
                                    if (gridEntry.childData.Count == 16)
                                    {

                                        for (byte i = 0; i < 16; i++)
                                        {
                                            CommitOnlineData(gridEntry, (byte)(i + 1));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Rows nested below an element use the parent element's index plus
                                // one.
                                CommitOnlineData(topLvlEntry, (byte)(ParseHelper.GetElementStringElem(gridEntry.parent.Name) + 1));
                            }
                        }
                    }
                    else
                    {
                        CommitOnlineData(topLvlEntry, 0);
                    }

                    OnPropertyChangePost(topLvlEntry);

                    UpdateOnlineOfflineDataDeferred(false);
                }
                else
                {
                    // Without auto commit the value stays local until the write item or a priority
                    // item sends it.
                    topLvlEntry.isInEditMode = true;
                    UpdateOnlineOfflineDataDeferred(true);
                }
            }
        }

        /// <summary>
        /// Custom painting. In the row-header column it draws a group border and, online, icons for
        /// pending edits, for changes (saved or not yet saved) and for write protection. In the
        /// value column it adds the wizard icon to cells that IsMagicColumn accepts, and draws
        /// top-level StatusFlags, event transition bits and LimitEnable as one icon per bit, 20
        /// pixels apart.
        /// </summary>
        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // rowDesc.Count is checked because painting can run for rows that are not yet in
            // rowDesc.
            if (e.ColumnIndex == -1 && rowDesc.Count > e.RowIndex && e.RowIndex != -1 && rowDesc[e.RowIndex].bPropGroupBorder)
            {
                e.AdvancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Outset;
            }


            if (e.ColumnIndex == -1 && rowDesc.Count > e.RowIndex && e.RowIndex != -1 && !offlineViewMode)
            {
                // The edit-mode icon takes precedence over the change icons; the write-protection
                // icon is drawn 20 pixels to their right.
                if (rowDesc[e.RowIndex].GetTopLvlProperty().isInEditMode || rowDesc[e.RowIndex].GetTopLvlProperty().eDesc.isWriteProt || rowDesc[e.RowIndex].eDesc.isChanged)
                {
                    e.PaintBackground(e.ClipBounds, true);
                    if (rowDesc[e.RowIndex].GetTopLvlProperty().isInEditMode)
                    {
                        e.Graphics.DrawImage(InEditBitmap, e.CellBounds.X + 2, e.CellBounds.Y + 3);
                    }
                    else if (rowDesc[e.RowIndex].eDesc.isChanged)
                    {
                        if (rowDesc[e.RowIndex].eDesc.isChangedAndNotSaved)
                        {
                            e.Graphics.DrawImage(InWbpNotYetBitmap, e.CellBounds.X + 4, e.CellBounds.Y + 2);
                        }
                        else
                        {
                            e.Graphics.DrawImage(InWbpBitmap, e.CellBounds.X + 4, e.CellBounds.Y + 2);
                        }
                    }
                    if (rowDesc[e.RowIndex].GetTopLvlProperty().eDesc.isWriteProt)
                    {
                        e.Graphics.DrawImage(WriteProtBitmap, e.CellBounds.X + 20, e.CellBounds.Y + 2);
                    }
                    e.Handled = true;
                }
            }


            if (e.ColumnIndex == 2 && rowDesc.Count > e.RowIndex && e.RowIndex != -1)
            {

                if (IsMagicColumn(rowDesc[e.RowIndex]))
                {
                    // The cell is first painted normally, then the 16x16 icon is drawn in its
                    // bottom-right corner.
                    e.Paint(e.ClipBounds, e.PaintParts);
                    e.Graphics.DrawImage(MagicColumnBitmap, e.CellBounds.Right - 16, e.CellBounds.Bottom - 16);
                    e.Handled = true;
                }


                PropertyGridEntry gridEntry = rowDesc[e.RowIndex];
                if (gridEntry.parent == null)
                {
                    if (gridEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.StatusFlags)
                    {
                        e.PaintBackground(e.ClipBounds, true);
                        // Status flags has 4 bits, 0x0F
                        for (byte i = 0; i < 4; i++)
                        {
                            Rectangle rect = e.CellBounds;
                            int left = rect.X + i * 20;

                            // Index i is used for a clear bit, 4+i for a set bit and 8+i for a set
                            // bit in a selected cell; for example, StatusFlags bit 2 uses 2, 6 or
                            // 10.
                            if (BitFieldHelper.IsBitFieldBitSet((byte[])gridEntry.propValue, i))
                            {
                                if (dataGridView1.SelectedCells.Contains(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                                {
                                    e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.sflagsImages[8 + i], left, e.CellBounds.Y + 2);
                                }
                                else
                                {
                                    e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.sflagsImages[4 + i], left, e.CellBounds.Y + 2);
                                }
                            }
                            else
                            {
                                e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.sflagsImages[i], left, e.CellBounds.Y + 2);
                            }
                        }
                        e.Handled = true;
                    }
                    if (gridEntry.eDesc.dataType == BACnetDefinitions.BACnetDataTypes.DataTypeBACnetEventTransitionBits)
                    {
                        e.PaintBackground(e.ClipBounds, true);
                        // 3 bit case
                        for (byte i = 0; i < 3; i++)
                        {
                            Rectangle rect = e.CellBounds;
                            int left = rect.X + i * 20;

                            // Same layout with three bits: indices i, 3+i and 6+i.
                            if (BitFieldHelper.IsBitFieldBitSet((byte[])gridEntry.propValue, i))
                            {
                                if (dataGridView1.SelectedCells.Contains(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                                {
                                    e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.eventEnableImages[6 + i], left, e.CellBounds.Y + 2);
                                }
                                else
                                {
                                    e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.eventEnableImages[3 + i], left, e.CellBounds.Y + 2);
                                }
                            }
                            else
                            {
                                e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.eventEnableImages[i], left, e.CellBounds.Y + 2);
                            }
                        }
                        e.Handled = true;
                    }
                    if (gridEntry.eDesc.propType == BACnetDefinitions.BACnetPropertyIdentifier.LimitEnable)
                    {
                        e.PaintBackground(e.ClipBounds, true);
                        for (byte i = 0; i < 2; i++)
                        {
                            Rectangle rect = e.CellBounds;
                            int left = rect.X + i * 20;

                            // Same layout with two bits: indices i, 2+i and 4+i.
                            if (BitFieldHelper.IsBitFieldBitSet((byte[])gridEntry.propValue, i))
                            {
                                if (dataGridView1.SelectedCells.Contains(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex]))
                                {
                                    e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.limitEnableImages[4 + i], left, e.CellBounds.Y + 2);
                                }
                                else
                                {
                                    e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.limitEnableImages[2 + i], left, e.CellBounds.Y + 2);
                                }
                            }
                            else
                            {
                                e.Graphics.DrawImage(TwinCAT.BACnet.ExtensionControls.BACnetObjectOverview.limitEnableImages[i], left, e.CellBounds.Y + 2);
                            }
                        }
                        e.Handled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Explicit write of pending edits, done only when the item has no priority submenu. For
        /// PriorityArray every slot is written as priority 1 to 16, except priority 6 on binary
        /// output and binary value objects; other properties are written with priority 0. The
        /// top-level row then leaves edit mode.
        /// </summary>
        private void writePropertyDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only send to server if directly clicked, not
            // if the server has been selected to show server dependend properties.
            if (writePropertyDataToolStripMenuItem.DropDownItems.Count == 0)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];

                if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.PriorityArray)
                {
                    // Top Level entry could be sent to Server as hole
                    PropertyGridEntry writeEntry = gridEntry.GetTopLvlProperty();

                    for (int i = 0; i < 16; i++)
                    {

                        // Do not transfer priority 6 (minimum on/off) on binary output and binary value
                        bool noPrio16 = false;
                        if (objType == (UInt16)BACnetObjectType.BinaryOutput && i == 5)
                        {
                            noPrio16 = true;
                        }
                        if (objType == (UInt16)BACnetObjectType.BinaryValue && i == 5)
                        {
                            noPrio16 = true;
                        }
                        if (!noPrio16)
                        {
                            CommitOnlineData(writeEntry, (byte)(i + 1));
                        }
                    }
                }
                else
                {
                    CommitOnlineData(gridEntry.GetTopLvlProperty(), 0);
                }
                gridEntry.GetTopLvlProperty().isInEditMode = false;
                UpdateOnlineOfflineDataDeferred(false);
            }
        }
        /// <summary>
        /// Toggles auto commit and copies the state into the shared flag that later instances read
        /// in Init2.
        /// </summary>
        private void autoCommitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            autoCommitToolStripMenuItem.Checked = !autoCommitToolStripMenuItem.Checked;
            if (autoCommitToolStripMenuItem.Checked)
            {
                BACnetDataGridBase.bAutoCommitActive = true;
            }
            else
            {
                BACnetDataGridBase.bAutoCommitActive = false;
            }

        }

        /// <summary>
        /// Expands all rows through ExpandAllNodes and redraws without reading.
        /// </summary>
        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExpandAllNodes(m_properties);
            this.UpdateOnlineOfflineData(true);
        }

        /// <summary>
        /// Adds the number of elements chosen in the dialog, then passes the value up and commits
        /// it once.
        /// </summary>
        private void addElementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TwinCAT.BACnet.Controls.AddElementsDialog ad = new TwinCAT.BACnet.Controls.AddElementsDialog();
            ad.ShowDialog();
            if (ad.DialogResult == DialogResult.OK)
            {

                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                for (int i = 0; i < ad.GetSeletectNrOfElements(); i++)
                {
                    AddPropertyElement(gridEntry);
                }
                InjectToTop(gridEntry, gridEntry.propValue);
                UpdateGridData(gridEntry);
            }
        }
        #region Priority contextMenu

        /// <summary>
        /// Each priority item commits the current top-level property with its own priority, from 1
        /// to 16.
        /// </summary>
        private void priority1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(1);
        }
        private void priority2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(2);
        }
        private void priority3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(3);
        }

        private void priority4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(4);
        }

        private void priority5ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(5);
        }

        private void priority6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(6);
        }

        private void priority7ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(7);
        }

        private void priority8ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(8);
        }

        private void priority9ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(9);
        }

        private void priority10ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(10);
        }

        private void priority11ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(11);
        }

        private void priority12ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(12);
        }

        private void priority13ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(13);
        }

        private void priority14ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(14);
        }

        private void priorty15ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(15);
        }

        private void priority16ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteGridDataWithPriority(16);
        }

        /// <summary>
        /// Adds the sixteen priority items under the write item; it is called for commandable
        /// properties when the context menu opens.
        /// </summary>
        private void EnablePriorityWriteProperty()
        {
            writePropertyDataToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { priority1ToolStripMenuItem , 
                priority2ToolStripMenuItem, 
                priority3ToolStripMenuItem, 
                priority4ToolStripMenuItem, 
                priority5ToolStripMenuItem, 
                priority6ToolStripMenuItem, 
                priority7ToolStripMenuItem, 
                priority8ToolStripMenuItem, 
                priority9ToolStripMenuItem, 
                priority10ToolStripMenuItem, 
                priority11ToolStripMenuItem, 
                priority12ToolStripMenuItem, 
                priority13ToolStripMenuItem, 
                priority14ToolStripMenuItem, 
                priorty15ToolStripMenuItem, 
                priority16ToolStripMenuItem  
            });
        }
        /// <summary>
        /// Clearing the submenu makes the write item's click handler write directly.
        /// </summary>
        private void DisablePriorityWriteProperty()
        {
            writePropertyDataToolStripMenuItem.DropDownItems.Clear();
        }

        #endregion
		#region WGrid
        /// <summary>
        /// Writes the current row's top-level property at the given priority, ends edit mode and
        /// schedules a refresh.
        /// </summary>
        private void WriteGridDataWithPriority(byte priority)
        {
            PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
            CommitOnlineData(gridEntry.GetTopLvlProperty(), priority);
            gridEntry.GetTopLvlProperty().isInEditMode = false;
            UpdateOnlineOfflineDataDeferred(false);
        }
        #endregion


        /// <summary>
        /// Input check for edited values: an unsigned field named minute must be between 0 and 59.
        /// A failure sets errReason and returns false; everything else passes.
        /// </summary>
        public override bool CheckInputData(PropEntryDesc eDesc, object propValue)
        {
            if (eDesc.DataType(objType) == BACnetDataTypes.DataTypeUnsignedInteger)
            {
                UInt32 data = (UInt32)propValue;
                if (eDesc.propName == "minute" && data > 59)
                {
                    errReason = "Valid values for minute range from 0 .. 59!";
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Decides whether a value cell gets the wizard icon and opens a dialog on double click.
        /// The checks run in order. Log buffers, read access results, local file names ending in
        /// wbpExtStr, top-level property id 0 when the revision is above 6, and local ProcessId are
        /// accepted first. After that, write-protected rows are refused online before references,
        /// recipients, dates, calendar entries, action lists, schedules, scale and resolution are
        /// considered.
        /// </summary>
        private bool IsMagicColumn(PropertyGridEntry gridEntry)
        {
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetLogRecordList)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeReadAccessResultList)
                return true;
            if (objType == (ushort)BACnetObjectType.File && gridEntry.eDesc.propType == BACnetPropertyIdentifier.ObjectName)
            {
                BACnetCharacterString val = (BACnetCharacterString)gridEntry.propValue;
                if (val.stringData.EndsWith(ExtensionCtrl.wbpExtStr) && !bIsRemoteObj)
                {
                    return true;
                }
            }
            if ((UInt32)gridEntry.eDesc.propType == 0 && gridEntry.parent == null && m_Rev > 6)
                return true;
            if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ProcessId && !bIsRemoteObj)
                return true;
            if (gridEntry.eDesc.isWriteProt && !offlineViewMode)
                return false;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference)
                return true;
            if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.RecipientList && gridEntry.parent == null)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetRecipient)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetObjectPropertyReference)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeReadAccessSpecificationList)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDate)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDateRange)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetCalendarEntry)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetActionList)
                return true;
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetCalendarEntryArr)
                return true;
            // A weekly schedule qualifies only when its values are simple. The default value type
            // must be boolean, enumeration or null, and every time entry must be free of wildcards
            // and hold a boolean, a null or a BinaryPV enumeration. Any exception refuses it.
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDailyScheduleList)
            {
                BACnetDailyScheduleList val = (BACnetDailyScheduleList)gridEntry.Value;
                try
                {
                    bool isSimple = true;
                    BACnetDefinitions.BACnetTimeValue templVal = new BACnetTimeValue();

                    templVal.DefaultInit(((List<BACnetDefinitions.PropertyGridEntry>)(m_properties)));
                    if (templVal.value.choice != BACnetValueChoice.BoolValue && templVal.value.choice != BACnetValueChoice.EnumerationValue && templVal.value.choice != BACnetValueChoice.NullValue)
                    {
                        isSimple = false;
                    }
                    foreach (BACnetTimeValueList timeDayValue in val.days)
                    {
                        foreach (BACnetTimeValue timeVal in timeDayValue.entries)
                        {
                            BACnetTime timeOfDay = timeVal.time;

                            if (timeOfDay.ContainsWildCards())
                            {
                                isSimple = false;
                            }
                            if (timeVal.value.choice == BACnetValueChoice.EnumerationValue)
                            {
                                if (timeVal.value.enumerationValue.choice != EnumerationValueChoice.BACnetBinaryPV)
                                {
                                    isSimple = false;
                                }
                            }
                            else if (timeVal.value.choice != BACnetValueChoice.BoolValue && timeVal.value.choice != BACnetValueChoice.NullValue)
                            {
                                isSimple = false;
                            }

                        }
                    }
                    return isSimple;
                }
                catch (Exception )
                {
                    return false;
                }
            }

            // Exception schedules use the same simplicity rule on the time values of every special
            // event.
            if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetSpecialEventList)
            {
                BACnetSpecialEventList val = (BACnetSpecialEventList)gridEntry.Value;
                try
                {
                    bool isSimple = true;
                    BACnetDefinitions.BACnetTimeValue templVal = new BACnetTimeValue();

                    templVal.DefaultInit(((List<BACnetDefinitions.PropertyGridEntry>)(m_properties)));
                    if (templVal.value.choice != BACnetValueChoice.BoolValue && templVal.value.choice != BACnetValueChoice.EnumerationValue && templVal.value.choice != BACnetValueChoice.NullValue)
                    {
                        isSimple = false;
                    }
                    foreach (BACnetSpecialEvent evType in val.entries)
                    {
                        foreach (BACnetTimeValue timeVal in evType.listOfTimeValues.entries)
                        {
                            BACnetTime timeOfDay = timeVal.time;

                            if (timeOfDay.ContainsWildCards())
                            {
                                isSimple = false;
                            }
                            if (timeVal.value.choice == BACnetValueChoice.EnumerationValue)
                            {
                                if (timeVal.value.enumerationValue.choice != EnumerationValueChoice.BACnetBinaryPV)
                                {
                                    isSimple = false;
                                }
                            }
                            else if (timeVal.value.choice != BACnetValueChoice.BoolValue && timeVal.value.choice != BACnetValueChoice.NullValue)
                            {
                                isSimple = false;
                            }

                        }
                    }
                    return isSimple;
                }
                catch (Exception )
                {
                    return false;
                }
            }
          
            // Scale offset and resolution open the combined wizard.
            if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ScaleOffset ||
                gridEntry.eDesc.propType == BACnetPropertyIdentifier.Resolution)
            {
                return true;
            }
            

            return false;
        }
        /// <summary>
        /// Double-click handler for the value column. It ends any edit and, for rows that
        /// IsMagicColumn accepts, opens the matching dialog or wizard and writes the result back
        /// with InjectToTop and UpdateGridData. For references, recipients, read access lists and
        /// action lists, the value is written back and committed after the dialog closes, whatever
        /// the dialog result.
        /// </summary>
        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == -1)
            {
                //grid column click
                return;
            }
            if (e.RowIndex == -1)
            {
                // Grid row click
                return;
            }
            // Forward to click for checkbox in value column!
            if (e.ColumnIndex == 2)
            {
                dataGridView1.EndEdit();
                dataGridView1.CurrentCell = dataGridView1[e.ColumnIndex, e.RowIndex];
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];

                if (!IsMagicColumn(gridEntry))
                    return;

                // Device object property reference: the dialog starts with the current reference
                // selected and returns device, object and property, each marked as present in
                // validFields.
                if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReference)
                {
                    BACnetDeviceObjectPropertyReference val = (BACnetDeviceObjectPropertyReference)gridEntry.propValue;
                    PropertySelectionDialog psd = new PropertySelectionDialog();
                    psd.Init(_ipTreeItem, true, true, false, this.bIsRemoteObj);
                    psd.SetPropertiesSelection(new BACnetDeviceObjectPropertyReference[] { val });
                    psd.ShowDialog();
                    if (psd.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            if (psd.GetSelectedDevice() < 0) // select dynamic time sync recipient
                            {
                                // A negative device selection clears the device-present flag and
                                // stores the number's absolute value; for example, -5 stores 5.
                                val.validFields &= (~(uint)BACnetDeviceObjectPropertyReferenceValidField.DEVICE_IDENTIFIER_PRESENT);
                                val.deviceIdentifier.objId = (uint)(-psd.GetSelectedDevice());
                                val.deviceIdentifier.SetObjType(BACnetObjectType.Device);                                
                            }
                            else
                            {
                                val.validFields |= (uint)(BACnetDeviceObjectPropertyReferenceValidField.DEVICE_IDENTIFIER_PRESENT);
                                val.deviceIdentifier.objId = (uint)psd.GetSelectedDevice();
                                val.deviceIdentifier.SetObjType(BACnetObjectType.Device);                                
                            }

                            val.validFields |= (uint)BACnetDeviceObjectPropertyReferenceValidField.OBJECT_IDENTIFIER_PRESENT;
                            val.objectIdentifier = psd.GetSelectedObject();


                            val.validFields |= (uint)BACnetDeviceObjectPropertyReferenceValidField.PROPERTY_IDENTIFIER_PRESENT;
                            val.propertyIdentifier = psd.GetSelectedProperty();
                        }
                        catch (Exception )
                        {
                        }
                    }
                    gridEntry.propValue = val;
                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetRecipient)
                {
                    // Recipient: the choice becomes device, and the device instance is the
                    // selected number, made positive when negative.
                    BACnetRecipient val = (BACnetRecipient)gridEntry.propValue;
                    PropertySelectionDialog psd = new PropertySelectionDialog();
                    psd.Init(_ipTreeItem, false, false, false, this.bIsRemoteObj);
                    psd.ShowDialog();
                    if (psd.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            val.choice = BACnetRecipientChoice.device;
							                           

                            if (psd.GetSelectedDevice() < 0) // select dynamic time sync recipient
                            {
                                val.device.objId = (uint)-psd.GetSelectedDevice();
                            }
                            else
                            {
                                val.device.objId = (uint)psd.GetSelectedDevice();
                            }
                            val.device.SetObjType(BACnetObjectType.Device);

                        }
                        catch (Exception )
                        {
                        }
                    }
                    gridEntry.propValue = val;
                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetObjectPropertyReference)
                {
                    // Object property reference: the dialog shows it as a device reference with
                    // this client's or server's id, and only object and property are taken back.
                    BACnetObjectPropertyReference val = (BACnetObjectPropertyReference)gridEntry.propValue;
                    PropertySelectionDialog psd = new PropertySelectionDialog();
                    psd.Init(_ipTreeItem, true, true, true, this.bIsRemoteObj);
                    BACnetDeviceObjectPropertyReference devObjProp = new BACnetDeviceObjectPropertyReference(
                    val.objectIdentifier,
                    val.propertyIdentifier,
                    val.propertyArrayIndex,
                    BACnetExtension.GetClientServerId(BACnetExtension.GetClientServerTreeItem(_ipTreeItem)));
                    psd.SetPropertiesSelection(new BACnetDeviceObjectPropertyReference[] { devObjProp });

                    psd.ShowDialog();
                    if (psd.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            val.objectIdentifier = psd.GetSelectedObject();
                            val.propertyIdentifier = psd.GetSelectedProperty();
                        }
                        catch (Exception )
                        {
                        }
                    }
                    gridEntry.propValue = val;
                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeReadAccessSpecificationList)
                {
                    // Read access specification list: multi-select, and the whole selection
                    // replaces the value.
                    ReadAccessSpecificationList val = (ReadAccessSpecificationList)gridEntry.propValue;
                    PropertySelectionDialog psd = new PropertySelectionDialog();
                    psd.Init(_ipTreeItem, true, true, true, this.bIsRemoteObj);
                    psd.EnableMultiSelect();
                    psd.SetPropertiesSelection(val);
                    psd.ShowDialog();
                    if (psd.DialogResult == DialogResult.OK)
                    {
                        try
                        {

                            val = psd.GetSelectedProperties(); ;
                        }
                        catch (Exception )
                        {
                        }
                    }
                    gridEntry.propValue = val;
                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDeviceObjectPropertyReferenceArr)
                {

                    // Device object property reference array: the value is written back only on
                    // OK.
                    BACnetDeviceObjectPropertyReference[] val = (BACnetDeviceObjectPropertyReference[])gridEntry.propValue;
                    PropertySelectionDialog psd = new PropertySelectionDialog();
                    psd.Init(_ipTreeItem, true, true, false, this.bIsRemoteObj);
                    psd.EnableMultiSelect();
                    psd.SetPropertiesSelection(val);
                    psd.ShowDialog();
                    if (psd.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            val = psd.GetSelectedDeviceObjProperties();
                            gridEntry.propValue = val;
                            InjectToTop(gridEntry, gridEntry.propValue);
                            UpdateGridData(gridEntry);
                        }
                        catch (Exception )
                        {
                        }

                    }
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDate)
                {
                    // Dates, date ranges and calendar entries are set from the date dialog and
                    // committed only on OK.
                    DateSelectionDialog dsd = new DateSelectionDialog();
                    dsd.ShowDialog();
                    if (dsd.DialogResult == DialogResult.OK)
                    {
                        gridEntry.propValue = dsd.GetSelectedDate();
                        InjectToTop(gridEntry, gridEntry.propValue);
                        UpdateGridData(gridEntry);
                    }
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDateRange)
                {
                    DateSelectionDialog dsd = new DateSelectionDialog();
                    dsd.ShowDialog();
                    if (dsd.DialogResult == DialogResult.OK)
                    {
                        gridEntry.propValue = dsd.GetSelectedDateRange();
                        InjectToTop(gridEntry, gridEntry.propValue);
                        UpdateGridData(gridEntry);
                    }
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetCalendarEntry)
                {
                    DateSelectionDialog dsd = new DateSelectionDialog();
                    dsd.ShowDialog();
                    if (dsd.DialogResult == DialogResult.OK)
                    {
                        gridEntry.propValue = dsd.GetSelectedCalendarEntry();
                        InjectToTop(gridEntry, gridEntry.propValue);
                        UpdateGridData(gridEntry);
                    }
                }
                else if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.AckedTransitions)
                {
                    // Acknowledging transitions happens in its own wizard; nothing is written back
                    // here.
                    AckTransitionWizardDialog dlg = new AckTransitionWizardDialog(_ipTreeItem, _ipSysMan);
                    dlg.ShowDialog();
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetLogRecordList)
                {
                        // The log buffer wizard is shown without blocking the page.
                        TrendLogBufferWizard txw = new TrendLogBufferWizard(_ipTreeItem, _ipSysMan);
                        txw.SetLogBuffer((BACnetLogRecordList)gridEntry.propValue);
                        txw.Show();
                }
                // A separate if rather than part of the chain: read access results open the group
                // present value wizard and the handler returns.
                if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeReadAccessResultList)
                {
                 
                    GroupPresentValueWizard gpw = new GroupPresentValueWizard(_ipTreeItem, _ipSysMan);
                    gpw.SetPresentValue((ReadAccessResultList)gridEntry.propValue);
                    gpw.Show();
                    return;
                }

                // Action list: the entries come from the multi-select dialog, and the children are
                // cleared so the list rows are rebuilt.
                if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetActionList)
                {
                    BACnetActionList val = (BACnetActionList)gridEntry.propValue;
                    PropertySelectionDialog psd = new PropertySelectionDialog();
                    psd.Init(_ipTreeItem, true, true, false, this.bIsRemoteObj);
                    psd.SetSelectedBACnetActions(val.entries);
                    psd.EnableMultiSelect();
                    psd.ShowDialog();
                    if (psd.DialogResult == DialogResult.OK)
                    {
                        try
                        {
                            val.entries = psd.GetSelectedBACnetActions(m_properties);
                        }
                        catch (Exception )
                        {
                        }

                    }
                    gridEntry.propValue = val;
                    gridEntry.childData.Clear();
                    InjectToTop(gridEntry, gridEntry.propValue);
                    UpdateGridData(gridEntry);
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetCalendarEntryArr)
                {
                    // Calendar entry arrays are imported from an iCalendar file chosen in the
                    // dialog and merged by GetImportedICSData; an import error shows a message.
                    iCalImportDialog iCalDlg = new iCalImportDialog();
                    iCalDlg.SetDirectMode( _ipTreeItem);
                    if (iCalDlg.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            StreamReader sr = new StreamReader(iCalDlg.fileNameBox.Text, false);
                            gridEntry.propValue = BACnetExtension.GetImportedICSData(sr, (BACnetCalendarEntry[])gridEntry.propValue);
                            UpdateGridData(gridEntry);
                        }
                        catch (Exception )
                        {
                            MessageBox.Show("Error importing " + iCalDlg.fileNameBox.Text + ".");
                        }
                    }
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetDailyScheduleList)
                {
                    try
                    {
                        // Weekly schedule wizard, switched to the value type of the default time
                        // value unless that type is null. The ObjectName row must exist; otherwise
                        // the exception is swallowed.
                        TwinCAT.BACnet.Controls.WeeklyScheduleWizard dlg = new TwinCAT.BACnet.Controls.WeeklyScheduleWizard();
                        
                        BACnetDefinitions.BACnetTimeValue templVal = new BACnetTimeValue();

                        templVal.DefaultInit(((List<BACnetDefinitions.PropertyGridEntry>)(m_properties)));

                        if (templVal.value.choice != BACnetValueChoice.NullValue)
                        {
                                dlg.SetBacnetValueMode(templVal.value.choice);
                        }




                        dlg.SetScheduleName((BACnetCharacterString)GetGridPropertyEntry((UInt32)BACnetPropertyIdentifier.ObjectName).propValue);
                        dlg.SetWeeklySchedule((BACnetDailyScheduleList)gridEntry.Value);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            gridEntry.propValue = dlg.GetWeeklySchedule();
                            InjectToTop(gridEntry, gridEntry.propValue);
                            UpdateGridData(gridEntry);
                        }
                    }
                    catch (Exception )
                    {
                    }
                }
                else if (gridEntry.eDesc.DataType(objType) == BACnetDataTypes.DataTypeBACnetSpecialEventList)
                {
                    try
                    {
                        
                        // Exception schedule wizard, set up the same way and also given the client
                        // or server tree item.
                        TwinCAT.BACnet.Controls.ExceptionScheduleWizard dlg = new ExceptionScheduleWizard();
                        dlg.SetClientServerTreeItem(GetClientServerTreeItem());
                        dlg.SetScheduleName((BACnetCharacterString)GetGridPropertyEntry((UInt32)BACnetPropertyIdentifier.ObjectName).propValue);
						
						BACnetDefinitions.BACnetTimeValue templVal = new BACnetTimeValue();

						templVal.DefaultInit(((List<BACnetDefinitions.PropertyGridEntry>)(m_properties)));

						if (templVal.value.choice != BACnetValueChoice.NullValue)
						{
							dlg.SetBacnetValueMode(templVal.value.choice);
						}

                        dlg.SetExceptionSchedule((BACnetSpecialEventList)gridEntry.Value);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            gridEntry.propValue = dlg.GetExceptionSchedule();
                            InjectToTop(gridEntry, gridEntry.propValue);
                            UpdateGridData(gridEntry);
                        }
                    }
                    catch (Exception )
                    {
                    }
                }

                else if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ScaleOffset ||
                gridEntry.eDesc.propType == BACnetPropertyIdentifier.Resolution)
                {
                    try
                    {

                        // Both rows are set from the wizard and committed one after the other.
                        // bUpdateData triggers a full refresh with reads, because the wizard may
                        // change other values.
                        ScaleResolutionWizard dlg = new ScaleResolutionWizard((BACnetObjectType)objType, _ipTreeItem);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            PropertyGridEntry resolution = GetGridPropertyEntry((UInt32)BACnetPropertyIdentifier.Resolution);
                            PropertyGridEntry scale = GetGridPropertyEntry((UInt32)BACnetPropertyIdentifier.ScaleOffset);
                            resolution.propValue = dlg.m_resolution;
                            UpdateGridData(resolution);
                            scale.propValue = dlg.m_scale;
                            UpdateGridData(scale);
                        }

                        // Update the grid since a changed was made in the RES/SOFS behind the scences
                        // (sParameter binding...)
                        if (dlg.bUpdateData)
                        {
                            UpdateOnlineOfflineData(false);
                        }


                    }
                    catch (Exception )
                    {
                    }
                }
                else if (objType == (UInt16)BACnetObjectType.File && gridEntry.eDesc.propType == BACnetPropertyIdentifier.ObjectName)
                {

                    // File objects whose name ends in wbpExtStr: the file is read from the target
                    // over ADS, or, if that gives nothing, from the name with wbpExtStrT. The
                    // parsed content is printed into a text viewer. Holding Ctrl passes no
                    // TreeItemHelper to PrintWbpData.
                    BACnetCharacterString val = (BACnetCharacterString)gridEntry.propValue;
                    if (val.stringData.EndsWith(ExtensionCtrl.wbpExtStr))
                    {
                        try
                        {
                            byte[] extBuffer = null;
                            if (AdsFileHelper.FileExits(new AmsNetId(_ipSysMan.GetTargetNetId()), val.stringData))
                            {
                                extBuffer = AdsFileHelper.ReadFileToBuffer(new AmsNetId(_ipSysMan.GetTargetNetId()), val.stringData);
                            }
                            if (extBuffer == null)
                            {
                                // Try tc2... fallback (no emulation mode...)
                                if (AdsFileHelper.FileExits(new AmsNetId(_ipSysMan.GetTargetNetId()), val.stringData.Replace(ExtensionCtrl.wbpExtStr, ExtensionCtrl.wbpExtStrT)))
                                {
                                    extBuffer = AdsFileHelper.ReadFileToBuffer(new AmsNetId(_ipSysMan.GetTargetNetId()), val.stringData.Replace(ExtensionCtrl.wbpExtStr, ExtensionCtrl.wbpExtStrT));
                                }
                            }
                            if (extBuffer != null)
                            {
                                WbpReader wbpReader = new WbpReader();
                                WbpServerData wbpSd = wbpReader.Read(extBuffer);
                                WbpViewDialog wbpViewer = new WbpViewDialog();
                                TreeItemHelper th = null;
                                if ((Control.ModifierKeys & Keys.Control) == 0)
                                {
                                    th = new TreeItemHelper();
                                    th.InitObjList(BACnetExtension.GetClientServerTreeItem(_ipTreeItem));
                                }
                                wbpViewer.SetText(wbpReader.PrintWbpData(wbpSd, th ).Split(new char[] { '\n' }));
                                wbpViewer.ShowDialog();
                            }
                        }
                        catch (Exception )
                        {

                        }
                    }
                }
                else if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.RecipientList && gridEntry.parent == null)
                {

                    // Adds one destination pointing at this project's device, for a notification
                    // sink or an event log (by its process id). It is written to the stored configuration
                    // offline or to the device online; existing entries are kept and the new one
                    // is appended.
                    ITcSmTreeItem ipDevice = BACnetExtension.GetDeviceTreeItem(_ipTreeItem);
                    // The wizard picks a notification class or sink under this device; a server is
                    // required to receive notifications.
                    NotificationClassRecipientWizard dlg = new NotificationClassRecipientWizard(ipDevice);
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            ITcSmTreeItem ipNc = dlg.GetSelectedNotificationClass(ipDevice);
                            ITcSmTreeItem ipWritingItem = BACnetExtension.GetServer(ipDevice);
                            if (ipWritingItem == null)
                            {
                                // After this message nothing is added, because the next check also
                                // requires a server.
                                System.Windows.Forms.MessageBox.Show("A server must be configured to receive event notifications!", "Could not add recipient");
                            }
                            if (ipNc != null && ipWritingItem != null)
                            {
                                // Check if selected Nc is notificationSink or another Nc
                                XmlDocument doc = BACnetExtension.GetXml(ipNc);
                                BACnetDestination newRecipientEntry = new BACnetDestination();
                                // For a notification sink, the recipient is the server's device
                                // number together with the sink's process id.
                                if (BACnetExtension.IsNotificationSink(doc))
                                {
                                    XmlDocument xmSeverCfg = BACnetExtension.GetXml(ipWritingItem);
                                    UInt32 deviceNr = BACnetServerConfiguration.GetBACnetId(xmSeverCfg);
                                    Int32 processId = BACnetNotificationSinkConfiguration.GetProcessId(doc);
                                    newRecipientEntry.recipient.device.SetInstanceId(deviceNr);
                                    newRecipientEntry.processIdentifier = (UInt32)processId;
                                }
                                else
                                {
                                    // Check if nc is offline or not...
                                    UInt32 processId = 0;
                                    // For another notification class, the process id is read from
                                    // its XML offline or from the device online. The device number
                                    // comes from this object's client or server configuration.
                                    if (offlineViewMode)
                                    {
                                        processId = BACnetObjectConfiguration.ReadProperty<UInt32>(doc, BACnetPropertyIdentifier.ProcessId);
                                    }
                                    else
                                    {
                                        TwinCAT.BACnet.Ads.BACnetConnectionBase conn = new TwinCAT.BACnet.Ads.BACnetConnectionBase(BACnetExtension.GetClientServerTreeItem(ipNc), _ipSysMan);
                                        processId = conn.ReadProperty<UInt32>(
                                        BACnetObjectConfiguration.ReadProperty<BACnetObjectIdentifier>(doc, BACnetPropertyIdentifier.ObjectIdentifier),
                                        BACnetPropertyIdentifier.ProcessId);
                                        conn.Dispose();
                                    }

                                    // Nc is defined within this device
                                    ITcSmTreeItem ipBacDev = BACnetExtension.GetClientServerTreeItem(_ipTreeItem);
                                    XmlDocument xmSeverCfg = BACnetExtension.GetXml(ipBacDev);
                                    if (BACnetExtension.IsClient(xmSeverCfg))
                                    {
                                        newRecipientEntry.recipient.device.SetInstanceId(BACnetClientConfiguration.GetBACnetId(xmSeverCfg));
                                    }
                                    else
                                    {
                                        newRecipientEntry.recipient.device.SetInstanceId(BACnetServerConfiguration.GetBACnetId(xmSeverCfg));
                                    }
                                    newRecipientEntry.processIdentifier = (UInt32)processId;
                                }

                                // The new destination is appended to this object's RecipientList:
                                // in the XML offline, and online by reading the list, appending
                                // and writing it back.
                                if (offlineViewMode)
                                {
                                    XmlDocument thisDoc = BACnetExtension.GetXml(_ipTreeItem);
                                    BACnetDestination[] currentArr = BACnetObjectConfiguration.ReadProperty<BACnetDestination[]>(thisDoc, BACnetPropertyIdentifier.RecipientList);
                                    BACnetDestination[] extArr = ArrayHelper.MergeArray<BACnetDestination>(currentArr, new BACnetDestination[] { newRecipientEntry });
                                    BACnetObjectConfiguration.WriteProperty<BACnetDestination[]>(thisDoc, BACnetPropertyIdentifier.RecipientList, extArr);
                                    XmlHelper.ConsumeAll(_ipTreeItem, thisDoc);
                                }
                                else
                                {
                                    TwinCAT.BACnet.Ads.BACnetConnectionBase conn = new TwinCAT.BACnet.Ads.BACnetConnectionBase(BACnetExtension.GetClientServerTreeItem(_ipTreeItem), _ipSysMan);
                                    BACnetDestination[] currentArr = conn.ReadProperty<BACnetDestination[]>((
                                        new BACnetObjectIdentifier(objId)),
                                        BACnetPropertyIdentifier.RecipientList);
                                    BACnetDestination[] extArr = ArrayHelper.MergeArray<BACnetDestination>(currentArr, new BACnetDestination[] { newRecipientEntry });
                                    conn.WriteProperty((new BACnetObjectIdentifier(objId)),
                                        BACnetPropertyIdentifier.RecipientList,
                                        extArr);
                                }
                                // Force update of current 
                                this.UpdateOnlineOfflineDataDeferred(false);
                            }
                        }
                        catch (Exception )
                        {
                        }
                    }
                }
                else if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ProcessId)
                {
                    // ProcessId: picks the notification classes in this client or server that
                    // should send to this object. Classes whose RecipientList already holds an
                    // entry with this process id, the device choice and this device number start
                    // out selected. After OK, each selected class gets that entry if it is
                    // missing, and each such class the user deselected loses its first matching
                    // entry. The changes go to the XML offline or to the device online.
                    try
                    {
                        // Finds notification classes from different devices.

                        // Select available Ncs...
                        PropertySelectionDialog psd = new PropertySelectionDialog();
                        psd.Init(_ipTreeItem, true, true, true, this.bIsRemoteObj, BACnetObjectType.NotificationClass, BACnetPropertyIdentifier.RecipientList);
                        psd.EnableMultiSelect();

                        TreeItemHelper th = new TreeItemHelper();
                        th.InitObjTree(BACnetExtension.GetClientServerTreeItem(_ipTreeItem));
                        XmlDocument asDoc = BACnetExtension.GetXml(BACnetExtension.GetClientServerTreeItem(_ipTreeItem));
                        UInt32 thisDeviceNr = BACnetServerConfiguration.GetBACnetId(asDoc);

                        UInt32 thisProcessId = 0;
                        // The last ProcessId row wins; without one, the process id is 0.
                        foreach (PropertyGridEntry entry in m_properties)
                        {
                            if (entry.propId == (UInt32)BACnetPropertyIdentifier.ProcessId)
                            {
                                thisProcessId = (UInt32)entry.propValue;
                            }
                        }

                        List<BACnetDeviceObjectPropertyReference> curVal = new List<BACnetDeviceObjectPropertyReference>();

                        XmlDocument acDoc = null;
                        TwinCAT.BACnet.Ads.BACnetConnectionBase conn = new TwinCAT.BACnet.Ads.BACnetConnectionBase(BACnetExtension.GetClientServerTreeItem(_ipTreeItem), _ipSysMan); ;
                        foreach (BACnetObjectIdentifier objId in th.GetObjectList())
                        {
                            if (objId.GetObjType() == BACnetObjectType.NotificationClass)
                            {
                                BACnetObjectInfo objInfo = th.GetObjectInfoByObjectId(objId);
                                BACnetDestination[] destArr = new BACnetDestination[0];
                                if (offlineViewMode)
                                {
                                    acDoc = BACnetExtension.GetXml(objInfo.ipItem);
                                    destArr = BACnetObjectConfiguration.ReadProperty<BACnetDestination[]>(acDoc, BACnetPropertyIdentifier.RecipientList);
                                }
                                else
                                {
                                    destArr = conn.ReadProperty<BACnetDestination[]>(
                                        objId,
                                        BACnetPropertyIdentifier.RecipientList);
                                }
                                

                                foreach (BACnetDestination destEntry in destArr)
                                {
                                    if (destEntry.processIdentifier == thisProcessId &&
                                        destEntry.recipient.choice == BACnetRecipientChoice.device &&
                                        destEntry.recipient.device.GetInstanceId() == thisDeviceNr)
                                    {
                                        curVal.Add(
                                            new BACnetDeviceObjectPropertyReference(objId, BACnetPropertyIdentifier.RecipientList, thisDeviceNr)
                                        );
                                    }
                                }
                            }
                        }
                        psd.SetPropertiesSelection(curVal.ToArray());

                        psd.ShowDialog();
                        if (psd.DialogResult == DialogResult.OK)
                        {
                            // Write Processid and own deviceId to all selected properties,
                            // remove from all other NCs
                            BACnetDeviceObjectPropertyReference[] dopArr = psd.GetSelectedDeviceObjProperties();
                            BACnetDestination newRecipientEntry = new BACnetDestination();


                            newRecipientEntry.processIdentifier = thisProcessId;
                            newRecipientEntry.recipient.choice =BACnetRecipientChoice.device ;
                            newRecipientEntry.recipient.device.SetInstanceId(thisDeviceNr);
                            foreach (BACnetDeviceObjectPropertyReference dopEntry in dopArr)
                            {
                                BACnetDeviceObjectPropertyReference selEntry = dopEntry;
                                BACnetDestination[] destArr = new BACnetDestination[0];
                                // Write Value
                                BACnetObjectInfo objInfo = th.GetObjectInfoByObjectId(selEntry.objectIdentifier);
                                // Remove ignore
                                foreach (BACnetDeviceObjectPropertyReference curdopEntry in curVal)
                                {
                                    BACnetDeviceObjectPropertyReference curEntry = curdopEntry;
                                    if (curEntry.objectIdentifier.objId == selEntry.objectIdentifier.objId)
                                    {
                                        // Selected classes are removed from curVal, so curVal ends
                                        // up holding the deselected ones. The break right after
                                        // Remove ends the enumeration before it can continue over
                                        // the changed list.
                                        curVal.Remove(curEntry);
                                        break;
                                    }

                                }
                                if (offlineViewMode)
                                {
                                    acDoc = BACnetExtension.GetXml(objInfo.ipItem);
                                    destArr = BACnetObjectConfiguration.ReadProperty<BACnetDestination[]>(acDoc, BACnetPropertyIdentifier.RecipientList);
                                }
                                else
                                {
                                    destArr = conn.ReadProperty<BACnetDestination[]>(objInfo.objId, BACnetPropertyIdentifier.RecipientList);
                                }
                                
                                BACnetDestination[] writeArr = destArr;
                                bool bAlreadyExists = false;
                                foreach (BACnetDestination destEntry in destArr)
                                {
                                   // An entry that matches in process id, device choice and device
                                   // identifier means nothing is written.
                                   if(    destEntry.processIdentifier == newRecipientEntry.processIdentifier
                                        && destEntry.recipient.choice == BACnetRecipientChoice.device
                                        && destEntry.recipient.device.objId == newRecipientEntry.recipient.device.objId)
                                    {
                                        bAlreadyExists = true;
                                    }
                                }
                                if (!bAlreadyExists)
                                {
                                    writeArr = ArrayHelper.MergeArray<BACnetDestination>(destArr, new BACnetDestination[] { newRecipientEntry });
                                    if (offlineViewMode)
                                    {
                                        BACnetObjectConfiguration.WriteProperty<BACnetDestination[]>(
                                            acDoc,
                                            BACnetPropertyIdentifier.RecipientList,
                                            writeArr);

                                        XmlHelper.ConsumeAll(objInfo.ipItem, acDoc);
                                    }
                                    else
                                    {
                                        conn.WriteProperty(
                                            objInfo.objId,
                                            BACnetPropertyIdentifier.RecipientList,
                                            writeArr);
                                    }
                                }
                            }

                            // Remove deselected
                            foreach (BACnetDeviceObjectPropertyReference dopEntry in curVal)
                            {

                                BACnetDestination[] destArr; 
                                // Write Value
                                BACnetObjectInfo objInfo = th.GetObjectInfoByObjectId(dopEntry.objectIdentifier);
                                if (offlineViewMode)
                                {
                                    acDoc = BACnetExtension.GetXml(objInfo.ipItem);
                                    destArr = BACnetObjectConfiguration.ReadProperty<BACnetDestination[]>(acDoc, BACnetPropertyIdentifier.RecipientList);
                                }
                                else
                                {
                                    destArr = conn.ReadProperty<BACnetDestination[]>(objInfo.objId, BACnetPropertyIdentifier.RecipientList);
                                }
                                
                                List<BACnetDestination> destList = new List<BACnetDestination>(destArr);
                                foreach (BACnetDestination destEntry in destList)
                                {
                                    if (destEntry.processIdentifier == thisProcessId &&
                                        destEntry.recipient.choice == BACnetRecipientChoice.device &&
                                        destEntry.recipient.device.GetInstanceId() == thisDeviceNr)
                                    {
                                        // Only the first matching entry is removed; break ends the
                                        // enumeration after the change.
                                        destList.Remove(destEntry);
                                        break;
                                    }
                                }
                                if (offlineViewMode)
                                {
                                    // ext to list, write
                                    BACnetObjectConfiguration.WriteProperty<BACnetDestination[]>(
                                           acDoc,
                                           BACnetPropertyIdentifier.RecipientList,
                                           destList.ToArray() );
                                    
                                    XmlHelper.ConsumeAll(objInfo.ipItem, acDoc);
                                }
                                else
                                {
                                    conn.WriteProperty(
                                            objInfo.objId,
                                            BACnetPropertyIdentifier.RecipientList,
                                            destList.ToArray());
                                }
                            }
                        }
                        if (!offlineViewMode)
                        {
                            conn.Dispose();
                        }
                    }
                    catch (Exception )
                    {
                    }
                }

            }
        }
        /// <summary>
        /// Bitfield rows accept a paste even in read-only cells; other rows need a writable cell.
        /// </summary>
        private bool IsPastePermitted(DataGridViewCell cell, PropertyGridEntry gridEntry)
        {
            if (gridEntry.eDesc.DispType(objType) == DisplayType.DISPLAYTYPE_BITFIELD)
            {
                return true;
            }

            if (cell.ReadOnly)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keyboard handling. Space expands or collapses a row in the name column. Ctrl+C copies.
        /// Ctrl+V pastes the whole value, or appends a clipboard element to a variable-size array
        /// or list. Ctrl+X copies and removes an element, and Delete removes an element.
        /// </summary>
        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (dataGridView1.CurrentCell == null)
            {
                return;
            }


            if (e.KeyCode == Keys.Space)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                if (dataGridView1.CurrentCell.ColumnIndex == 0 && gridEntry.eDesc.isExtensible(objType))
                {
                    // Toggle is extended...
                    if (gridEntry.isExtended)
                    {
                        gridEntry.isExtended = false;
                    }
                    else
                    {
                        gridEntry.isExtended = true;
                    }
                    this.UpdateOnlineOfflineData(true);
                    e.Handled = true;
                }

            }

            if (e.KeyCode == Keys.C && (e.Modifiers & Keys.Control) != 0)
            {
                copyValueToolStripMenuItem_Click(this, new EventArgs());
                e.Handled = true;

            }
            if (e.KeyCode == Keys.V && (e.Modifiers & Keys.Control) != 0)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                UpdateClipBoardValue(gridEntry);
                // A whole-value paste needs the cached clipboard value to have the runtime type of
                // the row value and the cell to permit pasting.
                if (copyPasteValue != null &&
                    ((object)copyPasteValue.GetType()) == ((object)(rowDesc[dataGridView1.CurrentCell.RowIndex].propValue.GetType())) &&
                    IsPastePermitted(dataGridView1.CurrentCell, gridEntry))
                {
                    pasteValueToolStripMenuItem_Click(this, new EventArgs());
                    e.Handled = true;
                }
                else
                {
                    if (gridEntry.eDesc.isArray(objType) || gridEntry.eDesc.isList(objType))
                    {
                        if (!gridEntry.eDesc.FixedListArraySize(offlineViewMode))
                        {
                            // Try formatting clipboard to array element 
                            String clipBoardData = "";
                            if (Clipboard.ContainsText())
                            {
                                clipBoardData = Clipboard.GetText();
                            }
                            if (clipBoardData.Contains("<"))
                            {
                                // Otherwise the clipboard XML is parsed as one element of the
                                // collection's element type and appended.
                                object val = ConvertXmlStringToObject(gridEntry.eDesc.GetListType(objType), clipBoardData);
                                if (val != null)
                                {
                                    AddPropertyElement(gridEntry, val);
                                    InjectToTop(gridEntry, gridEntry.propValue);
                                    UpdateGridData(gridEntry);
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                }
            }
            if (e.KeyCode == Keys.X && (e.Modifiers & Keys.Control) != 0)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                // Cut and delete apply only to elements of a variable-size array or list, the same
                // rule that enables Remove Element.
                if (gridEntry.parent != null)
                {
                    if (gridEntry.parent.eDesc.isArray(objType) || gridEntry.parent.eDesc.isList(objType))
                    {
                        if (!gridEntry.parent.eDesc.FixedListArraySize(offlineViewMode))
                        {
                            copyValueToolStripMenuItem_Click(this, new EventArgs());
                            removeElementToolStripMenuItem_Click(this, new EventArgs());
                            e.Handled = true;
                        }
                    }
                }

            }
            if (e.KeyCode == Keys.Delete)
            {
                PropertyGridEntry gridEntry = rowDesc[dataGridView1.CurrentCell.RowIndex];
                if (gridEntry.parent != null)
                {
                    if (gridEntry.parent.eDesc.isArray(objType) || gridEntry.parent.eDesc.isList(objType))
                    {
                        if (!gridEntry.parent.eDesc.FixedListArraySize(offlineViewMode))
                        {
                            removeElementToolStripMenuItem_Click(this, new EventArgs());
                            e.Handled = true;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Marks group borders after the base class colors the row, only in the default grouping
        /// order. A top-level property that starts a group puts the border on the row before it. A
        /// property that ends a group puts the border on its own row only when it is the last row
        /// or the next row belongs to another top-level property. Index errors, such as a group
        /// start in row 0, are swallowed.
        /// </summary>
        protected override void ColorizeGridRow(PropertyGridEntry gridEntry, int propCnt)
        {
            base.ColorizeGridRow(gridEntry, propCnt);

            try
            {
                if (sortColumnIdx == -1)
                {
                    if (PropertyGrouping.IsGroupBorderStart(gridEntry.eDesc.propType) && gridEntry.parent == null)
                    {
                        rowDesc[propCnt - 1].bPropGroupBorder = true;
                    }
                    else if (PropertyGrouping.IsGroupBorderEnd(gridEntry.eDesc.propType))
                    {
                        if ((propCnt + 1 >= rowDesc.Count) || (gridEntry.GetTopLvlProperty().eDesc.propType != rowDesc[propCnt + 1].GetTopLvlProperty().eDesc.propType))
                        {
                            rowDesc[propCnt].bPropGroupBorder = true;
                        }
                        else
                        {
                            rowDesc[propCnt].bPropGroupBorder = false;
                        }
                    }
                    else
                    {
                        rowDesc[propCnt].bPropGroupBorder = false;
                    }
                }
                else
                {
                    rowDesc[propCnt].bPropGroupBorder = false;
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Dropping files or file contents onto the value cell of Datelist, WeeklySchedule or
        /// ExceptionSchedule imports iCalendar data into that value and commits it. Each dropped
        /// file is merged into the result of the previous one, and any error is ignored.
        /// </summary>
        private void dataGridView1_DragDrop(object sender, DragEventArgs e)
        {
            try
            {

                Point point = dataGridView1.PointToClient(new Point(e.X, e.Y));
                DataGridView.HitTestInfo hit = dataGridView1.HitTest(point.X, point.Y);
                // Only interested in cells within the value column...
                if (hit.ColumnIndex == 2  && hit.RowIndex > -1)
                {
                    PropertyGridEntry gridEntry = rowDesc[hit.RowIndex];
                    if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.Datelist)
                    {
                        if (e.Data.GetData(DataFormats.FileDrop) != null)
                        {
                            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                            if (files != null)
                            {
                                foreach (string fileName in files)
                                {
                                    StreamReader sr = new StreamReader(fileName);
                                    gridEntry.propValue = BACnetExtension.GetImportedICSData(sr, (BACnetCalendarEntry[])gridEntry.propValue);
                                    sr.Close();
                                }
                                UpdateGridData(gridEntry);
                            }
                        }
                        else if (e.Data.GetData("FileContents") != null)
                        {
                            // FileContents supplies the data as a memory stream instead of a path.
                            StreamReader sr = new StreamReader((System.IO.MemoryStream)e.Data.GetData("FileContents"));
                            gridEntry.propValue = BACnetExtension.GetImportedICSData(sr, (BACnetCalendarEntry[])gridEntry.propValue);
                            sr.Close();
                            UpdateGridData(gridEntry);
                        }
                    }


                    if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.WeeklySchedule)
                    {
                        if (e.Data.GetData(DataFormats.FileDrop) != null)
                        {
                            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                            if (files != null)
                            {
                                foreach (string fileName in files)
                                {
                                    StreamReader sr = new StreamReader(fileName);
                                    gridEntry.propValue = BACnetExtension.GetImportedICSData(sr, (BACnetDailyScheduleList)gridEntry.propValue);
                                    sr.Close();
                                }
                                UpdateGridData(gridEntry);
                            }
                        }
                        else if (e.Data.GetData("FileContents") != null)
                        {
                            StreamReader sr = new StreamReader((System.IO.MemoryStream)e.Data.GetData("FileContents"));
                            gridEntry.propValue = BACnetExtension.GetImportedICSData(sr, (BACnetDailyScheduleList)gridEntry.propValue);
                            sr.Close();
                            UpdateGridData(gridEntry);
                        }
                    }
                    if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ExceptionSchedule)
                    {
                        if (e.Data.GetData(DataFormats.FileDrop) != null)
                        {
                            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                            if (files != null)
                            {
                                foreach (string fileName in files)
                                {
                                    StreamReader sr = new StreamReader(fileName);
                                    gridEntry.propValue = BACnetExtension.GetImportedICSData(sr, (BACnetSpecialEventList)gridEntry.propValue);
                                    sr.Close();
                                }
                                UpdateGridData(gridEntry);
                            }
                        }
                        else if (e.Data.GetData("FileContents") != null)
                        {
                            StreamReader sr = new StreamReader((System.IO.MemoryStream)e.Data.GetData("FileContents"));
                            gridEntry.propValue = BACnetExtension.GetImportedICSData(sr, (BACnetSpecialEventList)gridEntry.propValue);
                            sr.Close();
                            UpdateGridData(gridEntry);
                        }
                    }
                }
            }
            catch (Exception )
            {

            }
        }

        /// <summary>
        /// Offers a copy effect over the value cell of the three schedule-like properties. Other
        /// value cells keep the current effect, and anything outside the value column gets none.
        /// </summary>
        private void dataGridView1_DragOver(object sender, DragEventArgs e)
        {
            Point point = dataGridView1.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hit = dataGridView1.HitTest(point.X, point.Y);
            // Only interested in cells within the value column...
            if (hit.ColumnIndex == 2  && hit.RowIndex > -1)
            {
                PropertyGridEntry gridEntry = rowDesc[hit.RowIndex];
                if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.Datelist)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.ExceptionSchedule)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else if (gridEntry.eDesc.propType == BACnetPropertyIdentifier.WeeklySchedule)
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        #region ExtensionPpDesigner
		/// <summary>
		/// Builds the context menu and wires the grid events after the base class creates its
		/// controls. The AddRange order fixes the CTX_ indices, autoUpdateToolStripMenuItem comes
		/// from the base class, and the sixteen priority items are created here but attached later
		/// as a submenu.
		/// </summary>
		protected void InitializeComponent()
		{

            base.InitializeComponent();

            this.propertyEntryBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.propViewCtx = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.uToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writePropertyDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.copyValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.addElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addElementsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.autoCommitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority11ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority12ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority13ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority14ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priorty15ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.priority16ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyEntryBindingSource)).BeginInit();
            this.propViewCtx.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            this.dataGridView1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDoubleClick);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            this.dataGridView1.Resize += new System.EventHandler(this.dataGridView1_Resize);
            this.dataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
            this.dataGridView1.AllowDrop = true;
            this.dataGridView1.DragOver += new DragEventHandler(dataGridView1_DragOver);
            this.dataGridView1.DragDrop += new DragEventHandler(dataGridView1_DragDrop);

            // 
            // propViewCtx
            // 
            this.propViewCtx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uToolStripMenuItem,
            this.writePropertyDataToolStripMenuItem,
            this.toolStripSeparator3,
            this.copyValueToolStripMenuItem,
            this.pasteValueToolStripMenuItem,
            this.toolStripSeparator2,
            this.addElementToolStripMenuItem,
            this.addElementsToolStripMenuItem,
            this.removeElementToolStripMenuItem,
            this.toolStripSeparator1,
            this.autoUpdateToolStripMenuItem,
            this.autoCommitToolStripMenuItem,
            this.expandAllToolStripMenuItem});
            this.propViewCtx.Name = "propViewCtx";
            this.propViewCtx.Size = new System.Drawing.Size(183, 264);
            // 
            // uToolStripMenuItem
            // 
            this.uToolStripMenuItem.Name = "uToolStripMenuItem";
            this.uToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.uToolStripMenuItem.Text = "Read Property Data";
            this.uToolStripMenuItem.Click += new System.EventHandler(this.UpdatePropertyToolStripMenuItem_Click);
            // 
            // writePropertyDataToolStripMenuItem
            // 
            this.writePropertyDataToolStripMenuItem.Name = "writePropertyDataToolStripMenuItem";
            this.writePropertyDataToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.writePropertyDataToolStripMenuItem.Text = "Write Property Data";
            this.writePropertyDataToolStripMenuItem.Click += new System.EventHandler(this.writePropertyDataToolStripMenuItem_Click);
            // 
            // priority1ToolStripMenuItem
            // 
            this.priority1ToolStripMenuItem.Name = "priority1ToolStripMenuItem";
            this.priority1ToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.priority1ToolStripMenuItem.Text = "Priority 1 - Manual-Life Safety";
            this.priority1ToolStripMenuItem.Click += new System.EventHandler(this.priority1ToolStripMenuItem_Click);
            // 
            // priority2ToolStripMenuItem
            // 
            this.priority2ToolStripMenuItem.Name = "priority2ToolStripMenuItem";
            this.priority2ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority2ToolStripMenuItem.Text = "Priority 2 - Automatic-Life Safety";
            this.priority2ToolStripMenuItem.Click += new System.EventHandler(this.priority2ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(179, 6);
            // 
            // copyValueToolStripMenuItem
            // 
            this.copyValueToolStripMenuItem.Name = "copyValueToolStripMenuItem";
            this.copyValueToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.copyValueToolStripMenuItem.Text = "Copy Value";
            this.copyValueToolStripMenuItem.Click += new System.EventHandler(this.copyValueToolStripMenuItem_Click);
            // 
            // pasteValueToolStripMenuItem
            // 
            this.pasteValueToolStripMenuItem.Name = "pasteValueToolStripMenuItem";
            this.pasteValueToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.pasteValueToolStripMenuItem.Text = "Paste Value";
            this.pasteValueToolStripMenuItem.Click += new System.EventHandler(this.pasteValueToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(179, 6);
            // 
            // addElementToolStripMenuItem
            // 
            this.addElementToolStripMenuItem.Name = "addElementToolStripMenuItem";
            this.addElementToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.addElementToolStripMenuItem.Text = "Add Element";
            this.addElementToolStripMenuItem.Click += new System.EventHandler(this.addElementToolStripMenuItem_Click);
            // 
            // addElementsToolStripMenuItem
            // 
            this.addElementsToolStripMenuItem.Name = "addElementsToolStripMenuItem";
            this.addElementsToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.addElementsToolStripMenuItem.Text = "Add Elements ...";
            this.addElementsToolStripMenuItem.Click += new System.EventHandler(this.addElementsToolStripMenuItem_Click);
            // 
            // removeElementToolStripMenuItem
            // 
            this.removeElementToolStripMenuItem.Name = "removeElementToolStripMenuItem";
            this.removeElementToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.removeElementToolStripMenuItem.Text = "Remove Element";
            this.removeElementToolStripMenuItem.Click += new System.EventHandler(this.removeElementToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(179, 6);
            // 
            // autoCommitToolStripMenuItem
            // 
            this.autoCommitToolStripMenuItem.Name = "autoCommitToolStripMenuItem";
            this.autoCommitToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.autoCommitToolStripMenuItem.Text = "Auto Commit";
            this.autoCommitToolStripMenuItem.Click += new System.EventHandler(this.autoCommitToolStripMenuItem_Click);
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            this.expandAllToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.expandAllToolStripMenuItem.Text = "Expand All";
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.expandAllToolStripMenuItem_Click);
            // 
            // priority3ToolStripMenuItem
            // 
            this.priority3ToolStripMenuItem.Name = "priority3ToolStripMenuItem";
            this.priority3ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority3ToolStripMenuItem.Text = "Priority 3";
            this.priority3ToolStripMenuItem.Click += new System.EventHandler(this.priority3ToolStripMenuItem_Click);
            // 
            // priority4ToolStripMenuItem
            // 
            this.priority4ToolStripMenuItem.Name = "priority4ToolStripMenuItem";
            this.priority4ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority4ToolStripMenuItem.Text = "Priority 4";
            this.priority4ToolStripMenuItem.Click += new System.EventHandler(this.priority4ToolStripMenuItem_Click);
            // 
            // priority5ToolStripMenuItem
            // 
            this.priority5ToolStripMenuItem.Name = "priority5ToolStripMenuItem";
            this.priority5ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority5ToolStripMenuItem.Text = "Priority 5 - Critical Equipment Control";
            this.priority5ToolStripMenuItem.Click += new System.EventHandler(this.priority5ToolStripMenuItem_Click);
            // 
            // priority6ToolStripMenuItem
            // 
            this.priority6ToolStripMenuItem.Name = "priority6ToolStripMenuItem";
            this.priority6ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority6ToolStripMenuItem.Text = "Priority 6 - Minimum On/Off";
            this.priority6ToolStripMenuItem.Click += new System.EventHandler(this.priority6ToolStripMenuItem_Click);
            // 
            // priority7ToolStripMenuItem
            // 
            this.priority7ToolStripMenuItem.Name = "priority7ToolStripMenuItem";
            this.priority7ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority7ToolStripMenuItem.Text = "Priority 7";
            this.priority7ToolStripMenuItem.Click += new System.EventHandler(this.priority7ToolStripMenuItem_Click);
            // 
            // priority8ToolStripMenuItem
            // 
            this.priority8ToolStripMenuItem.Name = "priority8ToolStripMenuItem";
            this.priority8ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority8ToolStripMenuItem.Text = "Priority 8 - Manual Operator";
            this.priority8ToolStripMenuItem.Click += new System.EventHandler(this.priority8ToolStripMenuItem_Click);
            // 
            // priority9ToolStripMenuItem
            // 
            this.priority9ToolStripMenuItem.Name = "priority9ToolStripMenuItem";
            this.priority9ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority9ToolStripMenuItem.Text = "Priority 9";
            this.priority9ToolStripMenuItem.Click += new System.EventHandler(this.priority9ToolStripMenuItem_Click);
            // 
            // priority10ToolStripMenuItem
            // 
            this.priority10ToolStripMenuItem.Name = "priority10ToolStripMenuItem";
            this.priority10ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority10ToolStripMenuItem.Text = "Priority 10";
            this.priority10ToolStripMenuItem.Click += new System.EventHandler(this.priority10ToolStripMenuItem_Click);
            // 
            // priority11ToolStripMenuItem
            // 
            this.priority11ToolStripMenuItem.Name = "priority11ToolStripMenuItem";
            this.priority11ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority11ToolStripMenuItem.Text = "Priority 11";
            this.priority11ToolStripMenuItem.Click += new System.EventHandler(this.priority11ToolStripMenuItem_Click);
            // 
            // priority12ToolStripMenuItem
            // 
            this.priority12ToolStripMenuItem.Name = "priority12ToolStripMenuItem";
            this.priority12ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority12ToolStripMenuItem.Text = "Priority 12";
            this.priority12ToolStripMenuItem.Click += new System.EventHandler(this.priority12ToolStripMenuItem_Click);
            // 
            // priority13ToolStripMenuItem
            // 
            this.priority13ToolStripMenuItem.Name = "priority13ToolStripMenuItem";
            this.priority13ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority13ToolStripMenuItem.Text = "Priority 13";
            this.priority13ToolStripMenuItem.Click += new System.EventHandler(this.priority13ToolStripMenuItem_Click);
            // 
            // priority14ToolStripMenuItem
            // 
            this.priority14ToolStripMenuItem.Name = "priority14ToolStripMenuItem";
            this.priority14ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority14ToolStripMenuItem.Text = "Priority 14";
            this.priority14ToolStripMenuItem.Click += new System.EventHandler(this.priority14ToolStripMenuItem_Click);
            // 
            // priorty15ToolStripMenuItem
            // 
            this.priorty15ToolStripMenuItem.Name = "priorty15ToolStripMenuItem";
            this.priorty15ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priorty15ToolStripMenuItem.Text = "Priority 15";
            this.priorty15ToolStripMenuItem.Click += new System.EventHandler(this.priorty15ToolStripMenuItem_Click);
            // 
            // priority16ToolStripMenuItem
            // 
            this.priority16ToolStripMenuItem.Name = "priority16ToolStripMenuItem";
            this.priority16ToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            this.priority16ToolStripMenuItem.Text = "Priority 16";
            this.priority16ToolStripMenuItem.Click += new System.EventHandler(this.priority16ToolStripMenuItem_Click);
            // 
            // BACnetObjectProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);

            this.Name = "BACnetObjectProperties";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyEntryBindingSource)).EndInit();
            this.propViewCtx.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion ExtensionPpDesigner
    }
}
