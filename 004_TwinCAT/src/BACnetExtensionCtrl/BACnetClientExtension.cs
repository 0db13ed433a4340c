/*
 * Acts as the COM extension behind a BACnet client item in the system manager tree. Init3 stores
 * the system manager and then calls Init, which accepts only device-level items. Init keeps the
 * item, makes sure the client's ADS port is set in the item's XML parameters and adds a Device
 * child when the item has none. The property pages, the object-count check in Recalc and the
 * prompt in CheckConfig all work on the item kept by Init. ScanDevices hands that item and the
 * system manager to BACnetDeviceExtension.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TCatSysManagerLib;
using BACnetExtensionCtrl.ExtentionHelper;
using System.Xml;
using TwinCAT.Ads;
using BACnetDefinitions;

namespace BACnetExtensionCtrl
{
    [ComVisible(true)]
    [Guid("3B366494-B268-44a5-9CE4-903DF126E971")]
    [ProgId("BACnetExtensionCtrl.BACnetClientExtension")]
    public class BACnetClientExtension : ITcSmExtension4
    {
        /// <summary>
        /// Set only by Init3; it stays null when the host calls Init directly, and ScanDevices
        /// passes it on as it is.
        /// </summary>
        private ITcSysManager2 _ipSysMan;
        private ITcSmTreeItem _ipTreeItem;
        /// <summary>
        /// Scratch XML buffer; IntializeClientCfg reloads it from the item before reading, so
        /// earlier content never matters.
        /// </summary>
        private XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Called by the garbage collector's finalizer, at no fixed time, to drop this wrapper's
        /// reference to each COM object that Init or Init3 stored.
        /// </summary>
        ~BACnetClientExtension()
        {
            if (_ipTreeItem != null)
            {
                Marshal.ReleaseComObject(_ipTreeItem);
            }
            if (_ipSysMan != null)
            {
                Marshal.ReleaseComObject(_ipSysMan);
            }
        }

        public string Extension(TCatSysManagerLib.EXTENSION_TYPE extensionType, int extensionIdx)
        {
            if (extensionType != TCatSysManagerLib.EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGE)
            {
                throw new COMException("Invalid Extension index", -2147024809);
            }

            // Valid indices must stay below the count from ExtensionCount: 0 gives the settings
            // page and 1 the object overview.
            switch (extensionIdx)
            {
                case 0: return "BACnetClientSettings.ExtensionPP";
                case 1: return "BACnetObjectOverviewClient.ExtensionPP";
                default: throw new COMException("Invalid Extension index", -2147024809);
            }
        }

        public int ExtensionCount(TCatSysManagerLib.EXTENSION_TYPE extensionType)
        {
            if (extensionType != TCatSysManagerLib.EXTENSION_TYPE.EXTENSION_TYPE_PROPERTYPAGE)
            {
                return 0;
            }
            else
            {
                return 2;   // 2 property pages available
            }
        }
        
        public void Init(ITcSmTreeItem ipItem)
        {
            if (ipItem.ItemType != (int)TCatSysManagerLib.ITEM_TYPES.ITEMTYPE_DEVICELEVEL)
            {
                throw new COMException("Invalid item type", -2147024809);
            }
            
            Trace.WriteLine("DotNetExtension.Init");

            _ipTreeItem = ipItem;
            // The as cast leaves _extOwner null if the item does not implement
            // ITcSmExtensionOwner, and CheckConfig then accepts without asking.
            _extOwner = ipItem as ITcSmExtensionOwner ;
            IntializeClientCfg();
            // Only an item with no children gets a Device child, so calling Init again on a
            // populated item adds nothing.
            if (ipItem.ChildCount == 0)
                _ipTreeItem.CreateChild("Device", (int)TCatSysManagerLib.ITEM_TYPES.ITEMTYPE_DEVICELEVEL, "", 0x03060308u);
        }

        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            _ipSysMan = ipSysMan ;
            ((ITcSmTreeItemExtension)this).Init(ipItem);
        }

        public void IntializeClientCfg()
        {
            string xml;
            xml = _ipTreeItem.ProduceXml(true);
            doc.LoadXml(xml);
            ushort adsPort = XmlHelper.ReadParameterValueUInt16(doc, "BACnetClientConfiguration.adsPort");
            // A port of 0 means none is assigned yet; the generated port is written into the XML
            // and pushed back into the item, so later calls find it non-zero and skip this.
            if (adsPort == 0)
            {
                ushort clientServerPort = AdsHelper.GenerateAdsClientServerPort(_ipTreeItem);
                XmlHelper.WriteParameterValue(doc, "BACnetClientConfiguration.adsPort", clientServerPort);
                XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
            }
        }
        
        public TCatSysManagerLib.ITcSmExtensionOwner _extOwner;
        private bool inRecalc = false;
        private int m_ChildCnt;

        public void Recalc(out bool pbUpdateView)
        {
            pbUpdateView = false;

            // The flag blocks re-entry while CheckAndIncrementMaxObjects runs.
            if (inRecalc == true) return;

            if (_ipTreeItem != null)
            {
                // m_ChildCnt starts at 0, so the first call on an item with children does the
                // check; later calls do it only when the count has changed, e.g. from 3 to 4 after
                // an object is added.
                if (_ipTreeItem.ChildCount != m_ChildCnt)
                {
                    m_ChildCnt = _ipTreeItem.ChildCount;
                    // The object count is taken over the parent device, and the maximum-objects
                    // setting is checked and raised only above 1000.
                    if (ExtHelper.GetDeviceObjectCount(_ipTreeItem.Parent) > 1000)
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
            if (_extOwner != null)
            {
                // Returns true only when the user answers Yes.
                if (_extOwner.TcMessageBox("Invalid configuration. Continue anyway?",
                                            TCatSysManagerLib.TCMESSAGEBOX_TYPE.TCMESSAGEBOX_YESNO) == TCatSysManagerLib.TCMESSAGEBOX_RESULT.TCMR_YES)
                    return true;
                else
                    return false;
            }

            return true;
        }

        public void Freshup()
        {
        }

        public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
        {
            BACnetDeviceExtension bnDeviceExt = new BACnetDeviceExtension();
            bnDeviceExt.ScanAndAddObjects(_ipTreeItem, _ipSysMan, false);
            // Always reports that a reload is required, whatever the scan added.
            bReloadRequired = true;
        }

        public bool IsScanDevicesAvailable()
        {
            return true;
        }
    }
}
