/*
 * Exposes a COM-registered property-page class that reuses BACnetObjectProperties unchanged except
 * that it switches the inherited page into offline view mode.
 */
namespace BACnetExtensionCtrl {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using TCatSysManagerLib;
    using TwinCAT.Ads.BACnetExtension;
    using System.Xml.Serialization;
    using System.Runtime.CompilerServices;
    using BACnetDefinitions;

    [ProgId("BACnetObjectOfflineProperties.ExtensionPP"), ComVisible(true), Guid("FDB4054E-50F0-49d8-A85F-294AEB429E31")]
    public class BACnetOfflineObjectProperties : BACnetObjectProperties {

        public BACnetOfflineObjectProperties() : base() {
            // The flag only becomes true after the base constructor has finished.
            offlineViewMode = true;
        }
    }
  }
