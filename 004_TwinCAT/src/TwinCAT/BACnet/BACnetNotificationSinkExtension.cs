/*
 * Attaches to a BACnet tree item as a notification sink and gives that item a unique identity the
 * first time it is set up. The host calls Init3 or Init, which checks the item type, keeps the
 * item and loads its XML. A zero ADS port marks a fresh item, and only then does the code generate
 * a port and a process id that no sibling already uses. It writes both back into the item and
 * renames the item after the process id. The extension offers two property pages and has no
 * recalc, config-check or scan behaviour.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using TCatSysManagerLib;

namespace TwinCAT.BACnet
{
    [ProgId("BACnetExtensionCtrl.BACnetNotificationSinkExtension"),
    Guid("3B366494-B268-44a5-9CE4-903DF126E974"),
    ComVisible(true)]
    public class BACnetNotificationSinkExtension : ITcSmExtension4, ITcSmExtension2, ITcSmExtension, ITcSmTreeItemExtension
    {
        #region Declarations
        private ITcSysManager2 _ipSysMan;  // to access I/O configuration
        private ITcSmTreeItem _ipTreeItem; // to access the tree item, to which the extension is bound.
        private ITcSmExtensionOwner _extOwner; // channel link adviser, i.e. callback interface
        /// <summary>
        /// Tree item type accepted by Init; any other type makes Init throw a COMException before
        /// any state is stored.
        /// </summary>
        private const int bacnetItemType = 48;
        #endregion //Declarations
        /// <summary>
        /// Holds the item's XML between loading it and writing the generated values back in
        /// InitializeCfg.
        /// </summary>
        private System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

        #region ITcSmExtension2 Member
        public string Extension(EXTENSION_TYPE extensionType, Int32 extensionIdx)
        {
            if (extensionType != EXTENSION_TYPE.PP)
                throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
            // Indexes 0 and 1 match the count of 2 that ExtensionCount reports for property pages;
            // any other index throws.
            switch (extensionIdx)
            {
                case 0:
                    return "BACnetNotificationSinkExtension.SettingsPP";
                case 1:
                    return "BACnetNotificationSinkExtension.OnlinePP";
                default:
                    throw new COMException("Invalid Extension index", unchecked((int)0x80070057));
            }
        }

        /// <summary>
        /// Reports 2 pages for the PP type and 0 for every other type, so Extension is only asked
        /// for indexes 0 and 1.
        /// </summary>
        public Int32 ExtensionCount(EXTENSION_TYPE extensionType)
        {
            if (extensionType != EXTENSION_TYPE.PP)
                return 0;
            return 2;
        }

        #endregion //ITcSmExtension2 Member

        #region ITcSmExtension Member

        public void Init(ITcSmTreeItem ipItem)
        {
            if (ipItem.ItemType != bacnetItemType)
                throw new COMException("Invalid item type", unchecked((int)0x80070057));
            _ipTreeItem = ipItem;
            // The as cast yields null when the item does not implement the owner interface, so no
            // exception is raised here.
            _extOwner = ipItem as ITcSmExtensionOwner;
            InitializeCfg();
        }

        #endregion //ITcSmExtension Member

        #region Constructor-Destructor
        public BACnetNotificationSinkExtension()
        {
        }
        ~BACnetNotificationSinkExtension()
        {
            // Runs when the object is collected and releases the COM references stored by Init and
            // Init3; the IsComObject check skips references that are not COM objects.
            if (_ipTreeItem != null && Marshal.IsComObject(_ipTreeItem))
                Marshal.ReleaseComObject(_ipTreeItem);
            if (_ipSysMan != null && Marshal.IsComObject(_ipSysMan))
                Marshal.ReleaseComObject(_ipSysMan);
        }
        #endregion //Constructor-Destructor

        #region Process-routines
        /// <summary>
        /// Returns the lowest id from 10000 up that no sibling uses, the item itself included. Each
        /// sibling, read by 1-based index, has its TcIoBACnetProcessId parameter collected.
        /// Example: siblings holding 0, 10000 and 10001 give 10002. If every id through 65520 is
        /// taken, the loop runs out and 65521 is returned.
        /// </summary>
        public static int GenerateProcessId(ITcSmTreeItem ipItem)
        {
            System.Xml.XmlDocument docProc = new System.Xml.XmlDocument();
            List<int> lst = new List<int>();
            for (int i = 0; i < ipItem.Parent.ChildCount; i++)
            {
                ITcSmTreeItem tpT = ipItem.Parent[i + 1];
                string val = tpT.ProduceXml();
                docProc.LoadXml(val);
                lst.Add(ExtensionHelper.XmlHelper.ReadParameterValueInt32(docProc, "TcIoBACnetProcessId"));
            }

            int pId;
            for(pId= 10000; pId < 65521; pId++)
            {
                if (lst.Contains(pId))
                    continue;
                else
                    break;
            }
            return pId;
        }
        private void InitializeCfg()
        {
            string val = _ipTreeItem.ProduceXml();
            doc.LoadXml(val);

            // writing default values
            if (TwinCAT.BACnet.ExtensionHelper.XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetAdsPort") == 0)
            {
                // A fresh item gets a generated ADS port and process id; items that are already
                // configured keep their values and name.
                ushort adsPort = ExtensionHelper.AdsHelper.GenerateAdsClientServerPort(_ipTreeItem);
                ExtensionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetAdsPort", adsPort);
                int pId = GenerateProcessId(_ipTreeItem);
                ExtensionHelper.XmlHelper.WriteParameterValue(doc, "TcIoBACnetProcessId", pId);

                // Writes the generated values into the tree item before renaming it; process id
                // 10002 gives the name NSINK_10002 (Notification Sink).
                ExtensionHelper.XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
                _ipTreeItem.Name = "NSINK_" + pId + " (Notification Sink)";
            }
        }
        #endregion //Process-routines

        #region ITcSmExtension4
        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            // Keeps the system manager reference, then takes the same path as Init.
            _ipSysMan = ipSysMan;
            this.Init(ipItem);
        }
        #endregion //ITcSmExtension4

        #region ITcSmTreeItemExtension Member
        /// <summary>
        /// Nothing is recalculated, and the view is never asked to update.
        /// </summary>
        public void Recalc(out bool pbUpdateView)
        {
            pbUpdateView = false;
        }

        public bool CheckConfig()
        {
            return true;
        }

        public void Freshup()
        {
        }
        #endregion //ITcSmTreeItemExtension Member

        #region ITcSmTreeItemExtension Member
        public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
        {
            bReloadRequired = false;
        }

        public bool IsScanDevicesAvailable()
        {
            return false;
        }
        #endregion //ITcSmTreeItemExtension Member
    }
}
