using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using TCatSysManagerLib;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Library;


namespace TwinCAT.BACnet.Extension
{
    /// <summary>
    /// stucture used to show information about new bacnet object add or change 
    /// </summary>
    public struct BACnetObjectInfo
    {
        /// <summary>
        /// treeitem that was added or changed
        /// </summary>
        public ITcSmTreeItem ipItem;
        /// <summary>
        /// bacnet object or hostname of remote device
        /// </summary>
        public string objName;
        /// <summary>
        /// true if the device is remote device
        /// </summary>
        public bool bIsRemoteObj;
        /// <summary>
        /// bacnet object identifier
        /// </summary>
        public BACnetObjectIdentifier objId;
        /// <summary>
        /// treeitem push id
        /// </summary>
        public string treeItemId;
        /// <summary>
        /// xml info for treeitem after chgit
        /// </summary>
        public XmlDocument doc;
    }
    /// <summary>
    /// new object info delegate
    /// </summary>
    public delegate void NewObjInfo(BACnetObjectInfo objInfo);
}
