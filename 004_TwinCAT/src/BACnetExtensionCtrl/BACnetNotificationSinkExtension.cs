using System;
using System.Linq;

using System.Runtime.InteropServices;

using TCatSysManagerLib;
using System.Diagnostics;
using System.Xml;

using TwinCAT.Ads;
using BACnetExtensionCtrl.ExtentionHelper;

namespace BACnetExtensionCtrl
{
    [Guid("3B366494-B268-44a5-9CE4-903DF126E974")]
    [ProgId("BACnetExtensionCtrl.BACnetNotificationSinkExtension")]
    [ComVisible(true)]

    public class BACnetNotificationSinkExtension : ITcSmExtension4, ITcSmExtension2, ITcSmExtension, ITcSmTreeItemExtension
    {
        #region private fields
        private ITcSysManager2 _ipSysMan = null;
        private ITcSmTreeItem _ipTreeItem = null;
        XmlDocument doc = new XmlDocument();
        ITcSmExtensionOwner _extOwner = null;
        private bool inRecalc = false;

        #endregion

        #region Object Finalizer
        /// <summary>
        /// References are released only if Init or Init3 stored them; the owner field is a cast of
        /// the tree item and is not released separately.
        /// </summary>
        ~BACnetNotificationSinkExtension()
        {
            //----------------------------------------------------------------------------
            // Status      : Manually coded
            // Description : Releases the acquired object references
            //----------------------------------------------------------------------------
            if (this._ipTreeItem != null)
                Marshal.ReleaseComObject(this._ipTreeItem);

            if (this._ipSysMan != null)
                Marshal.ReleaseComObject(this._ipSysMan);
        }
        #endregion
        #region ITcSmExtension Members

        public string Extension(EXTENSION_TYPE extensionType, int extensionIdx)
        {
            //----------------------------------------------------------------------------
            // Status      : Done
            // Description : Determines extension type and returns the extension index
            //----------------------------------------------------------------------------
            if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE_TREEITEM_PROPPAGE)
                throw new COMException("Invalid Extension index", (int)SmCommonHResults.TCSMERR_E_INVALIDARG);

            // Indices 0 and 1 must stay in step with the count of 2 returned by ExtensionCount.
            switch (extensionIdx)
            {
                case 0:
                    return "BACnetNotificationSinkExtension.OnlinePP";
                case 1:
                    return "BACnetNotificationSinkExtension.SettingsPP";
                default:
                    throw new COMException("Invalid Extension index", (int)SmCommonHResults.TCSMERR_E_INVALIDARG);
            }
        }

        public int ExtensionCount(EXTENSION_TYPE extensionType)
        {
            //----------------------------------------------------------------------------
            // Status      : Done
            // Description : Determines how many extension this object has 
            //----------------------------------------------------------------------------
            if (extensionType != EXTENSION_TYPE.EXTENSION_TYPE_TREEITEM_PROPPAGE)
                return 0;
            else
                return 2;
        }

        public void Init(ITcSmTreeItem ipItem)
        {
            //----------------------------------------------------------------------------
            // Status      : Done
            // Description : Initializes the extension object 
            //----------------------------------------------------------------------------
            if (ipItem.ItemType != (int)XTIME_AUTOMATION_INTERFACE_CONSTANTS.XAUTOMATIONINTERFACE_TREEITEMTYPE_BACNETNOTIFICATIONSINK)
                throw new COMException("Invalid item type", (int)SmCommonHResults.TCSMERR_E_INVALIDARG);

            Trace.WriteLine("DotNetExtension.Init");

            this._ipTreeItem = ipItem;
            // The owner is optional; when the item does not implement ITcSmExtensionOwner this
            // stays null and CheckConfig skips its prompt.
            this._extOwner = ipItem as ITcSmExtensionOwner;

            string xmlDataOriginal = ipItem.ProduceXml(true);
            doc.LoadXml(xmlDataOriginal);
        }
        private void InitializeCfg()
        {

            // The XML is produced again rather than reusing the copy loaded in Init, so the port
            // check sees the item's current parameters and not a stale snapshot.
            string xmlData = _ipTreeItem.ProduceXml(true);
            doc.LoadXml(xmlData);

            // A port value of 0 means none is assigned, so a new one is generated only then; an
            // existing non-zero port is left untouched on every later recalc.
            if (XmlHelper.ReadParameterValueUInt16(doc, "TcIoBACnetAdsPort") == 0)
            {
                //No ADS Port is assigned, so we need to generate one...
                ushort port = AdsHelper.GenerateAdsClientServerPort(this._ipTreeItem);
                XmlHelper.WriteParameterValue(doc, "TcIoBACnetAdsPort", port);
                // The change made to the local XmlDocument has no effect on the tree item until it
                // is consumed back into it here.
                XmlHelper.ConsumeParameterValues(_ipTreeItem, doc);
            }
        }
        #endregion

        #region ITcSmExtension2 Members

        public void Init3(ITcSmTreeItem ipItem, ITcSysManager2 ipSysMan)
        {
            //----------------------------------------------------------------------------
            // Status      : Initial implementation
            // Description : Initializes the extension object with all known information 
            //----------------------------------------------------------------------------
            this._ipSysMan = ipSysMan;
            // The system manager is stored first so it is already set when Init runs.
            this.Init(ipItem);
        }

        #endregion

        #region ITcSmExtension4 Members

        public void Recalc(out bool pbUpdateView)
        {
            //----------------------------------------------------------------------------
            // Description : Called by the extension owner to indicate e.g. a topilogy 
            //               change you should react on
            //----------------------------------------------------------------------------
            pbUpdateView = false;

            // The flag is set before InitializeCfg because writing the port back through
            // ConsumeParameterValues can make the owner call Recalc again; without it that nested
            // call would reload the XML and try to assign a port a second time.
            if (inRecalc)
            {
                //Prevent from recursively calling Recalc...
                return;
            }
            else
            {
                inRecalc = true;
            }

            InitializeCfg();

            // This line is skipped if InitializeCfg throws, leaving the flag set so every later
            // Recalc returns at once.
            inRecalc = false;
        }

        public bool CheckConfig()
        {
            //----------------------------------------------------------------------------
            // Status      : Initial implementation
            // Description : Allows an extension to veto against an activation of the 
            //               configuration.
            //----------------------------------------------------------------------------

            if (this._extOwner != null)
            {
                // A Yes answer lets activation go ahead and No vetoes it; the question is asked on
                // every activation, whatever the configuration holds.
                if (_extOwner.TcMessageBox("Invalid configuration. Continue anyway?", TCMESSAGEBOX_TYPE.TCMESSAGEBOX_ICONQUESTION | TCMESSAGEBOX_TYPE.TCMESSAGEBOX_YESNO) == TCMESSAGEBOX_RESULT.TCMESSAGEBOX_RESULT_YES)
                    return true;
                else
                    return false;
            }
            else
                return true;
        }

        public void Freshup()
        {
            //----------------------------------------------------------------------------
            // Description : Extension holder has to call Freshup for each extension 
            //               on activating a configuration  
            //----------------------------------------------------------------------------
        }

        public void ScanDevices(bool bQuiet, bool bVerify, out bool bReloadRequired)
        {
            //----------------------------------------------------------------------------
            // Description : Scans fieldbus for new and deleted nodes, eventually does
            //               further diagnostic
            //----------------------------------------------------------------------------
            bReloadRequired = false;
        }

        public bool IsScanDevicesAvailable()
        {
            //----------------------------------------------------------------------------
            // Description : You may disable device scan at all, e.g. all network cards
            //               are deactivated or node is offline and cant be connected to
            //----------------------------------------------------------------------------
            return false;
        }

        #endregion
    }
}
