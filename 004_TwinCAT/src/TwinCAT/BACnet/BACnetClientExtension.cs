/*
 * Configures a BACnet client box in the TwinCAT system manager tree as a COM-visible extension.
 * Init3 stores the system manager, then Init checks that the item is a box. Init then loads the
 * item's XML to read the revision and to assign an ADS port when none is set or the item was
 * pasted. It also adds a "Device" child box if there is none. The revision decides which property
 * pages Extension offers, Recalc raises the maximum object setting for large devices, and
 * ScanDevices hands scanning to a device extension created on the parent item.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet
{
    [ProgId("BACnetExtensionCtrl.BACnetClientExtension"), ComVisible(true), Guid("3B366494-B268-44a5-9CE4-903DF126E971")]
    public class BACnetClientExtension : ITcSmExtension4
    {
        /// <summary>
        /// Stays 6 until IntializeClientCfg reads the revision from the item XML; the alarming and
        /// statistics pages need a value above 6.
        /// </summary>
        private uint m_Rev = 6;
        private ITcSysManager2 _ipSysMan;
        private XmlDocument doc = new XmlDocument();
        private ITcSmTreeItem _ipTreeItem;
        public ITcSmExtensionOwner _extOwner;
        /// <summary>
        /// Set only around CheckAndIncrementMaxObjects in Recalc, so that a recalc raised by that
        /// call returns at once.
        /// </summary>
        private bool inRecalc = false;
        public string Extension(EXTENSION_TYPE extensionType, int extensionIdx)
        {
            // Only UI extensions are served; any other extension type fails with a COMException.
            if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE__UI_EXTENSION)
                throw new COMException("Invalid Extension index", unchecked((int)0x80070057));

            switch (extensionIdx)
            {
                case 0:
                    return "BACnetClientSettings.ExtensionPP";
                case 1:
                    return "BACnetObjectOverviewClient.ExtensionPP";
                case 2:
                    return "BACnetClientCyclicData.ExtensionPP";
                case 3:
                    // Indices 3 and 4 resolve only for revisions above 6; at revision 6 or lower
                    // they break out and reach the exception after the switch.
                    if(m_Rev > 6) return "BACnetAlarmingView.ExtensionPP";
                    break;
                case 4:
                    if (m_Rev > 6) return "BACnetClientSettings.StatisticsPP";
                    break;
            }
            throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
        }
        public int ExtensionCount(EXTENSION_TYPE extensionType)
        {
            if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE__UI_EXTENSION)
                return 0;
            return 5;
        }

        /// <summary>
        /// Releases the COM references to the tree item and the system manager when this object is
        /// finalized.
        /// </summary>
        ~BACnetClientExtension()
        {
            if (_ipTreeItem != null && Marshal.IsComObject(_ipTreeItem))
            {
                Marshal.ReleaseComObject(_ipTreeItem);
            }
            if (_ipSysMan != null && Marshal.IsComObject(_ipSysMan))
            {
                Marshal.ReleaseComObject(_ipSysMan);
            }
        }

        public void Init(ITcSmTreeItem ipItem)
        {
            if (ipItem.ItemType != (uint)TreeItemType.TREEITEMTYPE__BOX)
                throw new COMException("Invalid item type", unchecked((int)0x80070057));
            Trace.WriteLine("DotNetExtension.Init");
            _ipTreeItem = ipItem;

            // The as-cast leaves _extOwner null when the item does not implement
            // ITcSmExtensionOwner.
            _extOwner = ipItem as ITcSmExtensionOwner;

            IntializeClientCfg();
            // A client item without children gets a "Device" box created under it.
            if (ipItem.ChildCount == 0)
            {
                    _ipTreeItem.CreateChild("Device", (int)TreeItemType.TREEITEMTYPE__BOX, "",
                        XmlHelper.GetRevCLSID(_ipTreeItem, 50725640u));
            }
        }
        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            // The system manager is stored before Init so that ScanDevices can pass it on; calling
            // Init alone leaves it null.
            _ipSysMan = ipSysMan;
            Init(ipItem);
        }

        public void IntializeClientCfg()
        {
            string outXml = _ipTreeItem.ProduceXml(true);
            doc.LoadXml(outXml);
            m_Rev = BACnetDescription.GetRevision(doc);
            bool pasted = false;
            XmlNode xmlNodePath = doc.SelectSingleNode("/TreeItem/PathName");
            // A non-empty PathName in the produced XML is taken as the sign that the item was
            // pasted.
            if (xmlNodePath != null && xmlNodePath.InnerText.Length > 0) pasted = true;

            ushort adsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetClientConfiguration.adsPort");

            // Port 0 counts as unset, and a pasted client gets a newly generated port instead of
            // the copied value; the document is pushed back to the item with
            // ConsumeParameterValues.
            if (adsPort == 0 || pasted)
            {
                ushort idValue = AdsHelper.GenerateAdsClientServerPort(_ipTreeItem);
                XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.adsPort", idValue);

                    XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
            }
        }
        public void Recalc(out bool pbUpdateView)
        {
            pbUpdateView = false;
            if (inRecalc)

                return;
            // The whole check is skipped while ExtensionCtrl.skipMaxObjCheck is set.
            if (ExtensionCtrl.skipMaxObjCheck == false)
            {
                int cnt = ExtHelper.GetChildCount(_ipTreeItem);
                if (_ipTreeItem != null && cnt != m_ChildCnt)
                {
                    // using m_ChildCnt is a workaround to prevent endless recalc loops, as setting the widget triggers a new recalc event.
                    m_ChildCnt = cnt;

                    // Counts the objects of the device that owns this client, so the limit is
                    // raised only past 1000 objects.
                    if (ExtHelper.GetDeviceObjectCount(_ipTreeItem.Parent) > 1000) // only if required ...
                    {
                        inRecalc = true;
                        XmlHelper.CheckAndIncrementMaxObjects(_ipTreeItem);
                        inRecalc = false;
                    }
                }
            }


        }

        public bool CheckConfig()
        {
            return true;
        }
        public void Freshup()
        {
        }

        /// <summary>
        /// Last descendant count seen by Recalc; it starts at 0, so the first Recalc on a non-empty
        /// tree runs the check.
        /// </summary>
        private int m_ChildCnt;

        public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
        {
            BACnetDeviceExtension devExt = new BACnetDeviceExtension();
            devExt.Init3(_ipTreeItem.Parent, _ipSysMan);
            // Objects are scanned and added beneath this client item, and a reload is always
            // reported afterwards.
            devExt.ScanAndAddObjects(_ipTreeItem, _ipSysMan, true, false, false);
            bReloadRequired = true;
            return;
        }

        public bool IsScanDevicesAvailable()
        {
            return true;
        }
    }
}
