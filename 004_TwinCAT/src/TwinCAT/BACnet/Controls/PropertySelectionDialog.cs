/*
 * Shows the BACnet clients and servers under the device that holds a given system manager item,
 * with their objects and optionally their properties, in a tree the user picks from. The user
 * picks either one node, confirmed by Select or double-click, or many through check boxes. Init
 * reads the client/server items and their objects once, via ProduceXml, into a cache and builds
 * nodes tagged by level: an int BACnet id on client/server roots, a BACnetObjectIdentifier on
 * objects and a BACnetPropertyIdentifier on properties. Filter boxes rebuild the tree from the
 * cache, reusing nodes by name. Callers preset checks with SetPropertiesSelection or
 * SetSelectedBACnetActions and read results back as read specs, device object property references,
 * action commands or the confirmed node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using System.Xml;
using System.Reflection;
using System.IO;

using TCatSysManagerLib;
using TwinCAT.BACnet.ExtensionHelper;

namespace TwinCAT.BACnet.Controls
{
    public partial class PropertySelectionDialog : Form
    {
        /// <summary>
        /// Shared by all instances and reassigned by every constructor; each one is loaded from an
        /// embedded resource at 16×16.
        /// </summary>
        static Icon clientIcon, serverIcon, objectIcon, propertyIcon, propertySelIcon, objectSelIcon, structViewIcon;

        /// <summary>
        /// Set by Init and read while the tree is built: m_showObjects decides whether objects are
        /// read and shown, m_showProperties whether property nodes are added, and m_parentOnly
        /// whether only the client/server holding the given item is listed.
        /// </summary>
        private bool m_showObjects, m_showProperties, m_parentOnly;
        /// <summary>
        /// Kept so that each filter change can rebuild the tree from the same item.
        /// </summary>
        private ITcSmTreeItem m_ipItem; // reference to the object

        /// <summary>
        /// Builds the image list whose positions the rest of the class uses as fixed indices: 0
        /// client, 1 server, 2 object, 3 property, 4 checked property, 5 checked object, 6
        /// structured view, then one bitmap for each object type that has an embedded image.
        /// </summary>
        public PropertySelectionDialog()
        {
            InitializeComponent();

            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            clientIcon = new Icon(asm.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetClient.ico"), new System.Drawing.Size(16, 16));

            serverIcon = new Icon(asm.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetServer.ico"), new System.Drawing.Size(16, 16));

            objectIcon = new Icon(asm.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetObject.ico"), new System.Drawing.Size(16, 16));

            propertyIcon = new Icon(asm.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetProperty.ico"), new System.Drawing.Size(16, 16));

            propertySelIcon = new Icon(asm.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetPropertyChecked.ico"), new System.Drawing.Size(16, 16));

            objectSelIcon = new Icon(asm.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetObjectChecked.ico"), new System.Drawing.Size(16, 16));

            structViewIcon = new Icon(asm.GetManifestResourceStream("TwinCAT.BACnet.Resources.StructuredView.ico"), new System.Drawing.Size(16, 16));

            // The order of the seven Add calls below fixes image indices 0 to 6, which
            // InitPropertyListView, AddObjectNode, AddProperties and GetObjImageIndex use as
            // literal numbers.
            treeView1.ImageList = new ImageList();

            treeView1.ImageList.Images.Add(clientIcon);
            
            treeView1.ImageList.Images.Add(serverIcon);
            
            treeView1.ImageList.Images.Add(objectIcon);
            
            treeView1.ImageList.Images.Add(propertyIcon);

            treeView1.ImageList.Images.Add(propertySelIcon);

            treeView1.ImageList.Images.Add(objectSelIcon);
            
            treeView1.ImageList.Images.Add(structViewIcon);

            int index = 7; //start here
            // Object types without a bitmap resource get no image and no objIcons entry;
            // GetObjImageIndex then falls back to index 6.
            foreach (BACnetDefinitions.BACnetObjectTypeShort objType in Enum.GetValues(typeof(BACnetDefinitions.BACnetObjectTypeShort)))
            {
                // Any failure while loading one bitmap skips that type only, and the loop goes on
                // with the next.
                try
                {
                    Stream objStream = asm.GetManifestResourceStream("TwinCAT.BACnet.Resources.ObjectIcons."+objType.ToString() + ".bmp");
                    if (objStream != null)
                    {
                        Bitmap objImage = new Bitmap(objStream);
                        treeView1.ImageList.Images.Add(objImage);
                        objIcons.Add(objType, index);
                        // index only advances after a successful Add, so it always equals the
                        // image's position: the first bitmap found lands at 7, the second at 8,
                        // and so on.
                        index++;
                    }
                }
                catch(Exception)
                {
                }
            }
        }

        /// <summary>
        /// The cast to the short enum keeps the numeric value, so a full object type finds its
        /// bitmap only when objIcons has a key with the same number.
        /// </summary>
        private int GetObjImageIndex(BACnetDefinitions.BACnetObjectType objType)
        {
            if (objIcons.ContainsKey((BACnetDefinitions.BACnetObjectTypeShort)objType))
                return objIcons[(BACnetDefinitions.BACnetObjectTypeShort)objType];
            else
                return 6; // structured view image index
        }
        
        /// <summary>
        /// With check boxes on, double-click no longer confirms a node, and results are read from
        /// checked nodes instead of the confirmed one.
        /// </summary>
        public void EnableMultiSelect()
        {
            treeView1.CheckBoxes = true;
        }

        /// <summary>
        /// Decides the sign of a server node's tag in InitPropertyListView.
        /// </summary>
        private bool m_bIsRemoteObj;
        /// <summary>
        /// Full-filter variant. The boxes are filled and set to index 0 before
        /// ActivateFilterHandler attaches their SelectedIndexChanged handlers, so these first
        /// selections do not trigger extra rebuilds; afterwards every filter change calls
        /// InitPropertyListView.
        /// </summary>
        public void Init(ITcSmTreeItem ipItem, bool showObjects, bool showProperties, bool parentOnly, bool isRemoteObj)
        {
            m_showObjects = showObjects;
            m_showProperties = showProperties;
            m_parentOnly = parentOnly;
            m_ipItem = ipItem;
            m_bIsRemoteObj = isRemoteObj;
            m_bClientServerChildSelect = true;

            // Without property nodes the filters have nothing to act on, so all three boxes are
            // disabled and stay empty.
            if (!showProperties)
            {
                propFilterBox.Enabled = false;
                dataTypeFilterBox.Enabled = false;
                objFilterBox.Enabled = false;
            }
            else
            {
                // add all property identifiers in the list box
                propFilterBox.Items.Add("All Properties");
                foreach (BACnetDefinitions.BACnetPropertyIdentifier propId in Enum.GetValues(typeof(BACnetDefinitions.BACnetPropertyIdentifier)))
                    propFilterBox.Items.Add(propId);

                propFilterBox.SelectedIndex = 0;

                dataTypeFilterBox.Items.Add("All Types");

                // Lists the BACnetDataTypes values at enum positions 1 to 14 with the text
                // "DataType" removed; IsPropertyInFilter strips the same text before comparing, so
                // both places must stay in step.
                for (int i = 1; i < 15; i++)
                    dataTypeFilterBox.Items.Add(Enum.GetValues(typeof(BACnetDefinitions.BACnetDataTypes)).GetValue(i).ToString().Replace("DataType", ""));

                dataTypeFilterBox.SelectedIndex = 0;

                objFilterBox.Items.Add("All Objects");

                foreach (BACnetDefinitions.BACnetObjectType objType in Enum.GetValues(typeof(BACnetDefinitions.BACnetObjectType)))
                    objFilterBox.Items.Add(objType);

                objFilterBox.SelectedIndex = 0;
            }

            InitPropertyListView(ipItem);
            ActivateFilterHandler();

            treeView1.Update();
        }
        /// <summary>
        /// Fixed-filter variant: object type and property filters are locked at index 1 to the
        /// given values, the data type filter to "All Types", all disabled, and no change handlers
        /// are attached, so the tree is built once with that object type and property only.
        /// </summary>
        public void Init(ITcSmTreeItem ipItem, bool showObjects, bool showProperties, bool parentOnly, bool isRemoteObj, BACnetDefinitions.BACnetObjectType objFilter, BACnetDefinitions.BACnetPropertyIdentifier propFilter)
        {
            m_showObjects = showObjects;
            m_showProperties = showProperties;
            m_parentOnly = parentOnly;
            m_ipItem = ipItem;
            m_bIsRemoteObj = isRemoteObj;
            m_bClientServerChildSelect = true;

            if (!showProperties)
            {
                propFilterBox.Enabled = false;
                dataTypeFilterBox.Enabled = false;
                objFilterBox.Enabled = false;
            }
            else
            {
                // add only the given property identifier in the list box
                propFilterBox.Items.Add("All Properties");
                propFilterBox.Items.Add(propFilter);

                propFilterBox.SelectedIndex = 1;
                propFilterBox.Enabled = false;

                dataTypeFilterBox.Items.Add("All Types");
                dataTypeFilterBox.SelectedIndex = 0;
                dataTypeFilterBox.Enabled = false;

                objFilterBox.Items.Add("All Objects");
                objFilterBox.Items.Add(objFilter);
                objFilterBox.SelectedIndex = 1;
                objFilterBox.Enabled = false;
            }

            InitPropertyListView(ipItem);
            treeView1.Update();
        }

        /// <summary>
        /// A property passes only when both the property and the data type filter accept it. Index
        /// 0 is the "All" entry. For the property box no selection also counts as a match; the data
        /// type box needs index 0 or an item equal to the property's data type for this object type
        /// with "DataType" removed.
        /// </summary>
        private bool IsPropertyInFilter(BACnetDefinitions.BACnetObjectType objType, BACnetDefinitions.BACnetPropertyIdentifier propType)
        {
            bool dataTypeInFilter = false, propInFilter = false;
            BACnetDefinitions.PropEntryDesc propDesc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((ushort)propType);

            // check data type filter
            if (dataTypeFilterBox.SelectedIndex == 0) // "All" selected
                dataTypeInFilter = true;
            else if (dataTypeFilterBox.SelectedItem != null && propDesc.DataType((ushort)objType).ToString().Replace("DataType", "") == (string)dataTypeFilterBox.SelectedItem)
                dataTypeInFilter = true;

            // check property filter
            if (propFilterBox.SelectedIndex == 0) // "All" selected
                propInFilter = true;
            else if (propFilterBox.SelectedItem != null)
            {
                // Any index above 0 holds an enum value, so the cast is valid; only index 0 holds
                // a string.
                if ((BACnetDefinitions.BACnetPropertyIdentifier)propFilterBox.SelectedItem == propType)
                    propInFilter = true;
            }
            else 
                propInFilter = true; // nothing selected

            if (propInFilter)
                return dataTypeInFilter;
            return false;
        }

        /// <summary>
        /// Index 0 or no selection accepts every type; otherwise the selected enum value must equal
        /// objType.
        /// </summary>
        private bool IsObjectInFilter(BACnetDefinitions.BACnetObjectType objType)
        {
            bool objInFilter = false;

            // any structured view object will be added independent from filter
            if (objType == BACnetDefinitions.BACnetObjectType.StructuredView)
                return true;

            if (objFilterBox.SelectedIndex == 0) // "All" selected
                objInFilter = true;
            else if (objFilterBox.SelectedItem != null)
            {
                if ((BACnetDefinitions.BACnetObjectType)objFilterBox.SelectedItem == objType)
                    objInFilter = true;
            }
            else
                objInFilter = true; // nothing selected

            return objInFilter;
        }

        /// <summary>
        /// One object read from the system manager; childs holds nested objects and is null when
        /// the item has no children, and csTreeItemName is the client/server item it was found
        /// under.
        /// </summary>
        private struct ObjInfo
        {
            public string name;
            public BACnetDefinitions.BACnetObjectType objType;
            public BACnetDefinitions.BACnetObjectIdentifier objId;
            public string csTreeItemName;
            public List<ObjInfo> childs;
        }

        /// <summary>
        /// Reads the children of treeItem recursively into ObjInfo values, fetching them by 1-based
        /// index. Structured views are kept only if they have at least one child object, so empty
        /// views never reach the tree.
        /// </summary>
        List<ObjInfo> GetObjects(ITcSmTreeItem treeItem, string csTreeItemName)
        {
            List<ObjInfo> objInfoList = new List<ObjInfo>();
            for (int i = 0; i < treeItem.ChildCount; ++i)
            {
                ObjInfo objInfo = new ObjInfo();

                ITcSmTreeItem child = treeItem.get_Child(i + 1);
                string sXmlContent = child.ProduceXml(true);
                // doc is shared with the recursive call and with InitItemCache; all values are
                // read from it before the recursion below reloads it with a child's XML.
                doc.LoadXml(sXmlContent);

                objInfo.name = child.Name;
                objInfo.objType = (BACnetDefinitions.BACnetObjectType)XmlHelper.ReadObjectType(doc);                
                objInfo.objId = new BACnetDefinitions.BACnetObjectIdentifier();
                objInfo.objId.objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                objInfo.csTreeItemName = csTreeItemName;
                // The same client/server name is passed down, so nested objects record the
                // top-level item rather than their direct parent.
                if (child.ChildCount > 0)
                    objInfo.childs = GetObjects(child, csTreeItemName);
                else
                    objInfo.childs = null;

                // structured views have to contain childs otherwise they are not added
                if (objInfo.objType != BACnetDefinitions.BACnetObjectType.StructuredView || objInfo.childs != null)
                    objInfoList.Add(objInfo);

            }
            return objInfoList;
        }
        
        /// <summary>
        /// One client or server under the device. bacnetId comes from the client configuration, or
        /// from the server configuration when that reads 0; ipItem is kept for GetSelectedClients.
        /// </summary>
        struct CsInfo
        {
            public string name;
            public Int32 bacnetId;
            public bool bIsServer;
            public List<ObjInfo> childs;
            public ITcSmTreeItem ipItem;
        }
        /// <summary>
        /// Filled by the first InitPropertyListView and reused by every rebuild, so filter changes
        /// never read from the system manager again.
        /// </summary>
        List<CsInfo> itemCache = null;
        // only relevant in the beginning when connecting to devices to fill the item cache
        void InitItemCache(ITcSmTreeItem devItem, ITcSmTreeItem ipItem)
        {
            itemCache = new List<CsInfo>();

            // Children are fetched by 1-based index; items whose name contains "Notification Sink"
            // are skipped entirely.
            for (int i = 0; i < devItem.ChildCount; i++) // iterate through all client/server
            {
                ITcSmTreeItem item = devItem.get_Child(i + 1);
                if (!item.Name.Contains("Notification Sink"))
                {
                    CsInfo csInfo = new CsInfo();
                    string sXmlContent = item.ProduceXml(true);
                    doc.LoadXml(sXmlContent);
                    csInfo.bacnetId = XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.bacNetId");
                    csInfo.ipItem = item;
                    csInfo.name = item.Name;

                    //first try read as client
                    if (csInfo.bacnetId == 0)
                    {
                        // if reading client fails it must be a server
                        csInfo.bIsServer = true;
                        csInfo.bacnetId = XmlHelper.ReadParameterValueInt32(doc, "BACnetServerConfiguration.bacNetId");
                    }

                    // read objects (and properties for the current property node)
                    if (m_showObjects == true)
                        csInfo.childs = GetObjects(item, item.Name);

                    // With m_parentOnly set, only the client/server containing ipItem is cached;
                    // objects were still read for the others but are not kept.
                    if (m_parentOnly == false || item == GetClientServerTreeItem(ipItem))
                    {
                        this.itemCache.Add(csInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Walks up until the item's grandparent has the path name "TIID", so the result sits two
        /// levels below it: the client/server under the device.
        /// </summary>
        ITcSmTreeItem GetClientServerTreeItem(ITcSmTreeItem item)
        {
            while (item.Parent.Parent.PathName != "TIID") item = item.Parent;
            return item;
        }

        /// <summary>
        /// Walks up until the parent has the path name "TIID", giving the device item one level
        /// below it.
        /// </summary>
        ITcSmTreeItem GetDeviceTreeItem(ITcSmTreeItem ipItem)
        {
            ITcSmTreeItem devItem = ipItem;
            while (devItem.Parent.PathName != "TIID") devItem = devItem.Parent;
            return devItem;
        }

        /// <summary>
        /// Scratch document reused for every ProduceXml result; each LoadXml replaces the previous
        /// content.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        /// <summary>
        /// IsPropInSpec uses it to decide which client/server a reference without a device
        /// identifier belongs to.
        /// </summary>
        string refCsTreeItemName = ""; // this is the cs tree item where the BACnet property object is added

        /// <summary>
        /// Builds or rebuilds the root nodes from itemCache. A root with the same name is taken out
        /// and reused rather than replaced, so its check state and the nodes below it survive a
        /// filter change; it is then added again at the end of the root list.
        /// </summary>
        void InitPropertyListView(ITcSmTreeItem ipItem)
        {
            ITcSmTreeItem devItem = GetDeviceTreeItem(ipItem);
            ITcSmTreeItem csTreeItem = GetClientServerTreeItem(ipItem);
            if (csTreeItem != null) this.refCsTreeItemName = csTreeItem.Name;

            if (itemCache == null)
                InitItemCache(devItem, ipItem);

            foreach (CsInfo csInfo in itemCache)
            {
                TreeNode csNode = new TreeNode();
                if (this.treeView1.Nodes[csInfo.name] != null)
                {
                    csNode = this.treeView1.Nodes[csInfo.name];
                    this.treeView1.Nodes.RemoveByKey(csInfo.name);
                }
                csNode.Text = csInfo.name;
                csNode.Name = csInfo.name;
                // Tag rule: clients and remote servers carry the positive BACnet id, local servers
                // the negated id. Example: a local server with id 1234 gets Tag -1234, which later
                // yields a device reference without the device-identifier bit.
                if (csInfo.bIsServer)
                {
                    csNode.ImageIndex = 1;
                    csNode.SelectedImageIndex = 1;
                    if (m_bIsRemoteObj)
                        csNode.Tag = csInfo.bacnetId;
                    else
                        csNode.Tag = -csInfo.bacnetId;
                }
                else
                {
                    csNode.ImageIndex = 0;
                    csNode.SelectedImageIndex = 0;
                    csNode.Tag = csInfo.bacnetId;
                }
                // add objects to tree
                if (m_showObjects == true && csInfo.childs != null)
                {
                    foreach (ObjInfo objInfo in csInfo.childs)
                        AddObjectNode(csNode, objInfo);
                }
                this.treeView1.Nodes.Add(csNode);
            }
        }

        /// <summary>
        /// Returns the system manager items of checked roots. The signed tag is compared directly
        /// with the cached id, so a root tagged with a negated id matches only when that id is 0.
        /// </summary>
        public List<ITcSmTreeItem> GetSelectedClients()
        {
            List<ITcSmTreeItem> retVal = new List<ITcSmTreeItem>();

            foreach(TreeNode node in this.treeView1.Nodes)
                foreach(CsInfo info in itemCache)
                    // either int tag which equals to bacnetId
                    if((int)node.Tag == info.bacnetId && node.Checked)
                        retVal.Add(info.ipItem);
                        

            return retVal;
        }

        /// <summary>
        /// Builds one object node, reusing a same-named child of parentNode, adds its properties
        /// and nested objects, and attaches it only if the object type filter accepts it.
        /// Structured views always pass, so a view stays even when the filter drops all its
        /// children.
        /// </summary>
        void AddObjectNode(TreeNode parentNode, ObjInfo objInfo)
        {
            TreeNode objNode = new TreeNode();
            if (parentNode.Nodes[objInfo.name] != null)
            {
                objNode = parentNode.Nodes[objInfo.name];
                parentNode.Nodes.RemoveByKey(objInfo.name);
            }

            // Ordinary objects show their identifier in parentheses after the name; structured
            // views show the name only.
            if (objInfo.objType != BACnetDefinitions.BACnetObjectType.StructuredView)
                objNode.Text = XmlHelper.GetObjectName(objInfo.name, objInfo.objType) + " (" + objInfo.objId.ToString() + ")";
            else
                objNode.Text = XmlHelper.GetObjectName(objInfo.name, objInfo.objType);
            objNode.Name = objInfo.name;
            // This tag type marks an object node; GetObjectNodesFlatRec, treeView1_AfterCheck and
            // the selection methods recognise objects by it.
            objNode.Tag = objInfo.objId;
            
            if (objInfo.objType == BACnetDefinitions.BACnetObjectType.StructuredView)
                objNode.ImageIndex = 6;
            else
                objNode.ImageIndex = GetObjImageIndex(objInfo.objType);
            
            objNode.SelectedImageIndex = objNode.ImageIndex;

            // add property items
            if (m_showProperties)
                AddProperties(objInfo.objType, objNode);
            
            // add child objects, if object is a structured view
            if (objInfo.childs != null)
            {
                foreach (ObjInfo childInfo in objInfo.childs)
                    AddObjectNode(objNode, childInfo);
            }

            // The node is fully built before this check, so a rejected node is simply not
            // attached; a reused node was already removed above and so disappears from the tree.
            if (IsObjectInFilter(objInfo.objType))
                parentNode.Nodes.Add(objNode);
        }

        /// <summary>
        /// Adds the property nodes supported for objType, sorted by name. Each same-named node is
        /// removed first and added again only if it passes IsPropertyInFilter, so a filter change
        /// both hides and restores properties while keeping their check state.
        /// </summary>
        void AddProperties(BACnetDefinitions.BACnetObjectType objType, TreeNode objNode)
        {
            if (objType == BACnetDefinitions.BACnetObjectType.StructuredView)
                return; // structured views have no properties that can be added to a descriptor list!!!

            SortedDictionary<string, TreeNode> propNames = new SortedDictionary<string, TreeNode>();
            foreach (BACnetDefinitions.BACnetPropertyIdentifier propId in BACnetDefinitions.ObjectDescriptions.SupportedOnlineProps(objType))
            {
                if ((ushort)propId <= 700) // higher property ids are proprietary to the current device
                {
                    TreeNode propNode = new TreeNode();
                    if (objNode.Nodes[propId.ToString()] != null)
                    {
                        propNode = objNode.Nodes[propId.ToString()];
                        objNode.Nodes.RemoveByKey(propId.ToString());
                    }
                    propNode.Name = propId.ToString();

                    if (IsPropertyInFilter(objType, propId))
                    {
                        propNode.Text = propId.ToString();
                        propNode.Tag = propId;
                        propNode.ImageIndex = 3;
                        // Unchecked and selected icons are image list entries 3 and 4.
                        propNode.SelectedImageIndex = 4;
                        // SortedDictionary.Add throws ArgumentException on a duplicate key, so
                        // each property id must appear once in the list returned for objType.
                        propNames.Add(propNode.Name, propNode);
                    } 
                }
            }
            // sort alphabetically
            foreach (KeyValuePair<string, TreeNode> ent in propNames)
                objNode.Nodes.Add(ent.Value);
        }

        private TreeNode m_selectedNode; // selected node on confirm, kept as Mono's TreeView drops SelectedNode once ShowDialog has returned

        /// <summary>
        /// Needs a selected node. With none, m_selectedNode is null and the call throws
        /// NullReferenceException before reaching its own exception.
        /// </summary>
        public BACnetDefinitions.BACnetPropertyIdentifier GetSelectedProperty()
        {
            // A property node is recognised by its Tag type; object and client/server nodes fall
            // through to the exception.
            if(m_selectedNode.Tag.GetType() == typeof(BACnetDefinitions.BACnetPropertyIdentifier))
                return (BACnetDefinitions.BACnetPropertyIdentifier)m_selectedNode.Tag;
            throw(new Exception("No Property Selected"));
        }

        /// <summary>
        /// Returns the object that the confirmed property belongs to, read from the parent's tag;
        /// both the node and its parent must carry the expected tag types, otherwise the generic
        /// exception is thrown.
        /// </summary>
        public BACnetDefinitions.BACnetObjectIdentifier GetSelectedObject()
        {
            if (m_selectedNode.Tag.GetType() == typeof(BACnetDefinitions.BACnetPropertyIdentifier) 
                &&
                m_selectedNode.Parent.Tag.GetType() == typeof(BACnetDefinitions.BACnetObjectIdentifier))
                return (BACnetDefinitions.BACnetObjectIdentifier)m_selectedNode.Parent.Tag;
            throw (new Exception("No Property Selected"));
        }

        /// <summary>
        /// For confirming an object itself; structured views also pass, since they carry the same
        /// tag type.
        /// </summary>
        public BACnetDefinitions.BACnetObjectIdentifier GetSelectedSingleObject()
        {
            if (m_selectedNode.Tag.GetType() == typeof(BACnetDefinitions.BACnetObjectIdentifier))
                return (BACnetDefinitions.BACnetObjectIdentifier)m_selectedNode.Tag;
            throw (new Exception("No Property Selected"));
        }

        /// <summary>
        /// True when readSpec names propId for an entry with the same objId value; the
        /// client/server is not considered, and entries with a null property list are skipped.
        /// </summary>
        private bool IsPropInSpec(BACnetDefinitions.ReadAccessSpecificationList readSpec, BACnetDefinitions.BACnetObjectIdentifier objId, BACnetDefinitions.BACnetPropertyIdentifier propId)
        {
            foreach (BACnetDefinitions.ReadAccessSpecification spec in readSpec.entries)
                if (spec.objectIdentifier.objId == objId.objId)
                    if (spec.propertyReferenceList.entries != null)
                        foreach (BACnetDefinitions.BACnetPropertyReference propRef in spec.propertyReferenceList.entries)
                            if (propRef.propertyIdentifier == propId)
                                return true;
            return false;
        }

        /// <summary>
        /// Searches only the first root node, so at least one root must exist and objects under
        /// other roots stay unchecked. Each CheckNode raises AfterCheck, and the object icon is
        /// refreshed after its properties are processed.
        /// </summary>
        public void SetPropertiesSelection(BACnetDefinitions.ReadAccessSpecificationList readSpec)
        {
            foreach (TreeNode objTreeNode in GetObjectNodesFlat(treeView1.Nodes[0]))
            {
                foreach (TreeNode propTreeNode in objTreeNode.Nodes)
                {
                    if (IsPropInSpec(readSpec, (BACnetDefinitions.BACnetObjectIdentifier)objTreeNode.Tag, (BACnetDefinitions.BACnetPropertyIdentifier)propTreeNode.Tag))
                        CheckNode(propTreeNode);
                }
                UpdateObjectIcons(objTreeNode);
            }
        }

        /// <summary>
        /// Bit 8 of validFields marks a device identifier, whose instance must then equal the root
        /// id without sign. Without it the reference counts as local and matches only under the
        /// root whose name equals refCsTreeItemName. Example: tag -1234 gives csBacnetId 1234,
        /// matching a device instance of 1234.
        /// </summary>
        private bool IsPropInSpec(BACnetDefinitions.BACnetDeviceObjectPropertyReference[] devRefs, BACnetDefinitions.BACnetObjectIdentifier objId, BACnetDefinitions.BACnetPropertyIdentifier propId, int bacNetIdCs, string curCsTreeItemName)
        {
            uint csBacnetId = 0;
            if (bacNetIdCs < 0)
                csBacnetId = (uint)-bacNetIdCs;
            else
                csBacnetId = (uint)bacNetIdCs;

            foreach (BACnetDefinitions.BACnetDeviceObjectPropertyReference devRef in devRefs)
            {
                BACnetDefinitions.BACnetDeviceObjectPropertyReference objRef = (BACnetDefinitions.BACnetDeviceObjectPropertyReference)devRef;
                bool correctBacnetId = false;
                if ((objRef.validFields & 8) > 0)
                {
                    // device identifier valid (property is in server or different client)
                    BACnetDefinitions.BACnetObjectIdentifier devId = (BACnetDefinitions.BACnetObjectIdentifier)objRef.deviceIdentifier;
                    if (devId.GetInstanceId() == csBacnetId)
                        correctBacnetId = true;
                }
                else if (curCsTreeItemName == refCsTreeItemName)
                    correctBacnetId = true;

                // Both object identifiers are compared as whole objId values.
                if(objRef.objectIdentifier.objId == objId.objId)
                    if (correctBacnetId && (BACnetDefinitions.BACnetPropertyIdentifier)objRef.propertyIdentifier == propId)
                            return true;
            }
            return false;
        }

        /// <summary>
        /// Lets a check on a root cascade to its children in treeView1_AfterCheck; both Init
        /// overloads set it to true.
        /// </summary>
        private bool m_bClientServerChildSelect = false;
        public void EnableClientServerChildSelect()
        {
            m_bClientServerChildSelect = true;
        }

        /// <summary>
        /// Depth-first walk that appends object nodes in tree order, each parent before its
        /// children. Structured views are skipped but still descended into, as are property nodes,
        /// so nested objects are found at any depth.
        /// </summary>
        private void GetObjectNodesFlatRec(List<TreeNode> treeNodes, TreeNode csTree)
        {
            foreach (TreeNode node in csTree.Nodes)
            {
                if (node.Tag is BACnetDefinitions.BACnetObjectIdentifier)
                {
                    BACnetDefinitions.BACnetObjectIdentifier objId = (BACnetDefinitions.BACnetObjectIdentifier)node.Tag;
                    if(objId.GetObjType() != BACnetDefinitions.BACnetObjectType.StructuredView)
                        treeNodes.Add(node);
                }
                GetObjectNodesFlatRec(treeNodes, node);
            }
        }

        private List<TreeNode> GetObjectNodesFlat(TreeNode csTree)
        {
            List<TreeNode> treeNodes= new List<TreeNode>();
            GetObjectNodesFlatRec(treeNodes, csTree);
            return treeNodes;
        }

        /// <summary>
        /// Setting Checked raises AfterCheck, which may cascade to children or refresh the parent
        /// icon; expanding every ancestor makes the checked node visible.
        /// </summary>
        private void CheckNode(TreeNode node)
        {
            node.Checked = true;
            while (node.Parent != null)
            {
                node = node.Parent;
                node.Expand();
            }
        }

        /// <summary>
        /// Unlike the read-spec overload this covers every root, passing each root's signed tag and
        /// text so IsPropInSpec can tell which client/server a reference belongs to.
        /// </summary>
        public void SetPropertiesSelection(BACnetDefinitions.BACnetDeviceObjectPropertyReference[] readSpec)
        {
            foreach (TreeNode csTreeNode in treeView1.Nodes)
            {
                foreach (TreeNode objTreeNode in GetObjectNodesFlat(csTreeNode))
                {
                    foreach (TreeNode propTreeNode in objTreeNode.Nodes)
                    {
                        if (IsPropInSpec(readSpec, (BACnetDefinitions.BACnetObjectIdentifier)objTreeNode.Tag, (BACnetDefinitions.BACnetPropertyIdentifier)propTreeNode.Tag, (int)csTreeNode.Tag, csTreeNode.Text))
                            CheckNode(propTreeNode);
                    }
                    UpdateObjectIcons(objTreeNode);
                }
            }
        }

        /// <summary>
        /// One ReadAccessSpecification for each non-view object under the first root that is
        /// checked or has a checked descendant. A checked object lists all its property nodes, an
        /// unchecked one only its checked properties: object unchecked, A checked, B not gives only
        /// A. Each property reference gets validFields 1.
        /// </summary>
        public BACnetDefinitions.ReadAccessSpecificationList GetSelectedProperties()
        {
            BACnetDefinitions.ReadAccessSpecificationList readSpecList = new BACnetDefinitions.ReadAccessSpecificationList();
            List<BACnetDefinitions.ReadAccessSpecification> readSpecs = new List<BACnetDefinitions.ReadAccessSpecification>();
            foreach (TreeNode node in GetObjectNodesFlat(treeView1.Nodes[0]))
            {
                if (!HasSelectedChilds(node) && !node.Checked)
                    continue;
                BACnetDefinitions.ReadAccessSpecification readSpec = new BACnetDefinitions.ReadAccessSpecification();
                readSpec.objectIdentifier = (BACnetDefinitions.BACnetObjectIdentifier)node.Tag;
                List<BACnetDefinitions.BACnetPropertyReference> refs = new List<BACnetDefinitions.BACnetPropertyReference>();
                foreach (TreeNode propNode in node.Nodes)
                {
                    if (propNode.Checked || node.Checked)
                    {
                        BACnetDefinitions.BACnetPropertyReference propRef = new BACnetDefinitions.BACnetPropertyReference();
                        propRef.validFields = 1;
                        propRef.propertyIdentifier = (BACnetDefinitions.BACnetPropertyIdentifier)propNode.Tag;
                        refs.Add(propRef);
                    }
                }
                readSpec.propertyReferenceList = new BACnetDefinitions.BACnetPropertyReferenceList();
                readSpec.propertyReferenceList.entries = refs.ToArray();
                readSpecs.Add(readSpec);
            }
            readSpecList.entries = readSpecs.ToArray();
            return readSpecList;
        }

        /// <summary>
        /// One reference per checked property node across all roots. A negative root tag becomes
        /// the positive instance with bit 8 clear, other tags keep their value and set bit 8.
        /// Example: tag -1234 gives instance 1234 and validFields 3; tag 77 gives instance 77 and
        /// validFields 11.
        /// </summary>
        public BACnetDefinitions.BACnetDeviceObjectPropertyReference[] GetSelectedDeviceObjProperties()
        {
            List<BACnetDefinitions.BACnetDeviceObjectPropertyReference> propRef = new List<BACnetDefinitions.BACnetDeviceObjectPropertyReference>();
            foreach (TreeNode csNode in treeView1.Nodes)
            {
                foreach (TreeNode objNode in GetObjectNodesFlat(csNode))
                {
                    foreach (TreeNode propNode in objNode.Nodes)
                    {
                        if (propNode.Checked)
                        {
                            BACnetDefinitions.BACnetDeviceObjectPropertyReference devObjPropRef = new BACnetDefinitions.BACnetDeviceObjectPropertyReference();
                            // <= 0 means "local" BACnet object (broadcast, object and property) otherwise server, foreign client
                            if ((int)csNode.Tag < 0)
                            {
                                devObjPropRef.deviceIdentifier.objId = (UInt32)(-(int)csNode.Tag);
                                devObjPropRef.deviceIdentifier.SetObjType(BACnetDefinitions.BACnetObjectType.Device);
                            }
                            else
                            {
                                devObjPropRef.deviceIdentifier.objId = (UInt32)(int)csNode.Tag;
                                devObjPropRef.deviceIdentifier.SetObjType(BACnetDefinitions.BACnetObjectType.Device);
                                devObjPropRef.validFields |= 8; // we have a valid device identifier (case of external devices)
                            }
                            devObjPropRef.objectIdentifier = (BACnetDefinitions.BACnetObjectIdentifier)objNode.Tag;
                            devObjPropRef.propertyIdentifier = (BACnetDefinitions.BACnetPropertyIdentifier)propNode.Tag;
                            devObjPropRef.validFields |= 1;
                            devObjPropRef.validFields |= 2;
                                
                            propRef.Add(devObjPropRef);
                        }
                    }
                }
            }
            return propRef.ToArray();
        }

        /// <summary>
        /// Same walk and sign rule as GetSelectedDeviceObjProperties, but with the action command's
        /// own bit layout and each value filled from props by UpdatePropertyValue. Example: tag 77
        /// gives validFields 407, a negative tag gives 406 because bit 1 stays clear.
        /// </summary>
        public BACnetDefinitions.BACnetActionCommand[] GetSelectedBACnetActions(List<BACnetDefinitions.PropertyGridEntry> props)
        {
            List<BACnetDefinitions.BACnetActionCommand> actionCommands = new List<BACnetDefinitions.BACnetActionCommand>();
            foreach (TreeNode csNode in treeView1.Nodes)
            {
                foreach (TreeNode objNode in GetObjectNodesFlat(csNode))
                {
                    foreach (TreeNode propNode in objNode.Nodes)
                    {
                        if (propNode.Checked)
                        {
                            BACnetDefinitions.BACnetActionCommand actionsCmd = new BACnetDefinitions.BACnetActionCommand();
                            // <= 0 means "local" BACnet object (broadcast, object and property) otherwise server, foreign client
                            if ((int)csNode.Tag < 0)
                            {
                                actionsCmd.deviceIdentifier.objId = (UInt32)(-(int)csNode.Tag);
                                actionsCmd.deviceIdentifier.SetObjType(BACnetDefinitions.BACnetObjectType.Device);
                            }
                            else
                            {
                                actionsCmd.deviceIdentifier.objId = (UInt32)(int)csNode.Tag;
                                actionsCmd.deviceIdentifier.SetObjType(BACnetDefinitions.BACnetObjectType.Device);
                                actionsCmd.validFields |= 1; // we have a valid device identifier (case of external devices)
                            }
                            actionsCmd.objectIdentifier = (BACnetDefinitions.BACnetObjectIdentifier)objNode.Tag;
                            actionsCmd.propertyIdentifier = (BACnetDefinitions.BACnetPropertyIdentifier)propNode.Tag;
                            actionsCmd.validFields |= 2; //objId
                            actionsCmd.validFields |= 4; //propId
                            actionsCmd.validFields |= 16; //propValue
                            actionsCmd.validFields |= 128; // action is valid
                            actionsCmd.validFields |= 256; // iteration delay
                            actionsCmd.UpdatePropertyValue(props);
                            actionCommands.Add(actionsCmd);
                        }
                    }
                }
            }
            return actionCommands.ToArray();
        }

        private bool IsPropInActions(BACnetDefinitions.BACnetActionCommand[] actions, BACnetDefinitions.BACnetObjectIdentifier objId, BACnetDefinitions.BACnetPropertyIdentifier propId, int bacNetId)
        {
            // A match needs object id, device instance and property to agree. The instance is
            // compared with the node tag without its sign.
            foreach (BACnetDefinitions.BACnetActionCommand action in actions)
                if (action.objectIdentifier.objId == objId.objId && (int)action.deviceIdentifier.GetInstanceId() == Math.Abs(bacNetId) && action.propertyIdentifier == propId)
                    return true;
            return false;
        }

        /// <summary>
        /// Checks every property node found in actions across all roots, then refreshes each
        /// object's icon; CheckNode also expands the path to each match.
        /// </summary>
        public void SetSelectedBACnetActions(BACnetDefinitions.BACnetActionCommand[] actions)
        {
            foreach (TreeNode csTreeNode in treeView1.Nodes)
            {
                foreach (TreeNode objTreeNode in GetObjectNodesFlat(csTreeNode))
                {
                    foreach (TreeNode propTreeNode in objTreeNode.Nodes)
                    {
                        if (IsPropInActions(actions, (BACnetDefinitions.BACnetObjectIdentifier)objTreeNode.Tag, (BACnetDefinitions.BACnetPropertyIdentifier)propTreeNode.Tag, (int)csTreeNode.Tag))
                            CheckNode(propTreeNode);
                    }
                    UpdateObjectIcons(objTreeNode);
                }
            }
        }

        // find devices which have selected properties, to check if devices should be added to the io config
        public int[] GetDevicesWithSeletectProperties()
        {
            // Root tags are returned with their sign, so local servers appear as negated ids.
            List<int> devices = new List<int>();

            foreach (TreeNode node in treeView1.Nodes)
                if (HasSelectedChilds(node))
                    devices.Add((int)node.Tag);

            return devices.ToArray();
        }

        /// <summary>
        /// Recursive and without early exit: every node of the subtree is visited, and t itself
        /// counts, so a checked leaf returns true.
        /// </summary>
        public bool HasSelectedChilds(TreeNode t)
        {
            bool bHasChilds = false;
            foreach (TreeNode node in t.Nodes)
                if (HasSelectedChilds(node))
                    bHasChilds = true;
            if (t.Checked || bHasChilds)
                return true;
            return false;
        }

        /// <summary>
        /// Walks up from the confirmed node to the first node with an int tag, the root, and
        /// returns its signed tag; with no confirmed node, or no such ancestor, it returns 0.
        /// </summary>
        public int GetSelectedDevice()
        {
            TreeNode node = m_selectedNode;
            while (node != null && !(node.Tag is Int32))
                node = node.Parent;
            if (node != null)
                return (int)node.Tag;
            else return 0;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void selectButton_Click(object sender, EventArgs e)
        {
            // With no node selected this stores null, and the GetSelected methods that read
            // m_selectedNode then fail as described on GetSelectedProperty.
            m_selectedNode = treeView1.SelectedNode;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// A structured view is recognised by the object type inside its identifier tag, not by its
        /// image.
        /// </summary>
        bool IsStructuredViewNode(TreeNode node)
        {
            if (node.Tag is BACnetDefinitions.BACnetObjectIdentifier)
                if (((BACnetDefinitions.BACnetObjectIdentifier)node.Tag).GetObjType() == BACnetDefinitions.BACnetObjectType.StructuredView)
                    return true;
            return false;
        }

        /// <summary>
        /// Ordinary object nodes get their type's image from GetObjImageIndex whether or not
        /// anything below them is checked; structured view nodes are left unchanged.
        /// </summary>
        void UpdateObjectIcons(TreeNode objNode)
        {
            if (!IsStructuredViewNode(objNode))
            {
                if (HasSelectedChilds(objNode))
                {
                    BACnetDefinitions.BACnetObjectIdentifier objId = (BACnetDefinitions.BACnetObjectIdentifier)objNode.Tag;
                    objNode.ImageIndex = GetObjImageIndex(objId.GetObjType());
                }
                else
                {
                    BACnetDefinitions.BACnetObjectIdentifier objId = (BACnetDefinitions.BACnetObjectIdentifier)objNode.Tag;
                    objNode.ImageIndex = GetObjImageIndex(objId.GetObjType());
                }
            }
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
                   
        }

        /// <summary>
        /// Double-click confirms only in single-select mode; with check boxes it does nothing here.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (!treeView1.CheckBoxes)
            {
                m_selectedNode = treeView1.SelectedNode;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Setting a child's Checked raises AfterCheck for that child too, so checks cascade: a
        /// root checks each object, each object checks its properties, and each property handler
        /// refreshes its object's icon. Structured views carry an object tag, so they pass the
        /// cascade on to nested objects.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (m_bClientServerChildSelect && e.Node.Tag is int)
            {
                foreach (TreeNode childNode in e.Node.Nodes)
                    if (e.Node.Checked)
                        childNode.Checked = true;
                    else
                        childNode.Checked = false;
            }

            if(e.Node.Tag is BACnetDefinitions.BACnetObjectIdentifier)
            {
                foreach (TreeNode childNode in e.Node.Nodes)
                    if (e.Node.Checked)
                        childNode.Checked = true;
                    else
                        childNode.Checked = false;
                UpdateObjectIcons(e.Node);
            }
            if (e.Node.Tag is BACnetDefinitions.BACnetPropertyIdentifier)
            {
                // Property nodes are only ever added under object nodes, so the parent is the
                // owning object.
                UpdateObjectIcons(e.Node.Parent);
            }
        }

        /// <summary>
        /// Each filter handler rebuilds the whole tree from the cache using the current selections
        /// of all three boxes.
        /// </summary>
        private void dataTypeFilterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitPropertyListView(this.m_ipItem);
        }

        private void propertyFilterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitPropertyListView(this.m_ipItem);
        }

        private void objFilterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitPropertyListView(this.m_ipItem);
        }

        /// <summary>
        /// Turns typed text back into a selection: an item whose text equals the box text is
        /// selected, the last one if several match, and with no selection the box falls back to
        /// index 0, the "All" entry. A changed index triggers a rebuild once ActivateFilterHandler
        /// has run.
        /// </summary>
        private void propFilterBox_Leave(object sender, EventArgs e)
        {
            for (int i = 0; i < this.propFilterBox.Items.Count; i++)
            {
                if (propFilterBox.Items[i].ToString() == propFilterBox.Text)
                    propFilterBox.SelectedIndex = i;
            }
            if (propFilterBox.SelectedItem == null)
                propFilterBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Same text-to-selection rule as propFilterBox_Leave, for the object type filter.
        /// </summary>
        private void objFilterBox_Leave(object sender, EventArgs e)
        {
            for (int i = 0; i < this.objFilterBox.Items.Count; i++)
            {
                if (objFilterBox.Items[i].ToString() == objFilterBox.Text)
                    objFilterBox.SelectedIndex = i;
            }
            if (objFilterBox.SelectedItem == null)
                objFilterBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Same text-to-selection rule as propFilterBox_Leave, for the data type filter.
        /// </summary>
        private void dataTypeFilterBox_Leave(object sender, EventArgs e)
        {
            for (int i = 0; i < this.dataTypeFilterBox.Items.Count; i++)
            {
                if (dataTypeFilterBox.Items[i].ToString() == dataTypeFilterBox.Text)
                    dataTypeFilterBox.SelectedIndex = i;
            }
            if (dataTypeFilterBox.SelectedItem == null)
                dataTypeFilterBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Called by the first Init overload only, after the boxes hold their initial selections;
        /// each call adds one more copy of every handler.
        /// </summary>
        private void ActivateFilterHandler()
        {
            objFilterBox.SelectedIndexChanged += new EventHandler(objFilterBox_SelectedIndexChanged);
            dataTypeFilterBox.SelectedIndexChanged += new EventHandler(propertyFilterBox_SelectedIndexChanged);
            propFilterBox.SelectedIndexChanged += new EventHandler(dataTypeFilterBox_SelectedIndexChanged);
        }
        /// <summary>
        /// Field initializers run before the constructor body, so the dictionary exists when the
        /// icon loop adds to it.
        /// </summary>
        private Dictionary<BACnetDefinitions.BACnetObjectTypeShort, int> objIcons = new Dictionary<BACnetDefinitions.BACnetObjectTypeShort, int>(); // image index per object type
    }
}
