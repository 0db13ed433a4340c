/*
 * Lets the user pick BACnet clients and servers, their objects and those objects' properties from
 * the TwinCAT system-manager tree, and turns the checks or selection into BACnet request
 * structures. Init climbs from the given item to the device item, reads each client/server child
 * and its objects once through ProduceXml into a cached list, and builds TreeView nodes from that
 * cache through the three filter combo boxes. A filter change rebuilds the nodes from the cache,
 * reusing existing nodes by key so their check state carries over. Init must run before the Set*
 * and Get* methods. The Set* methods pre-check nodes from existing specifications, and the Get*
 * methods read the checks back after Select or Cancel closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BACnetDefinitions;
using TCatSysManagerLib;

namespace BACnetExtensionCtrl.Controls
{
    public partial class PropertySelectionDialog : Form
    {

        /// <summary>
        /// The icons are static, so each new dialog reloads all of them and replaces the ones other
        /// instances share. Each one is read from an embedded resource at 16x16.
        /// </summary>
        private static Icon clientIcon;
        private static Icon serverIcon;
        private static Icon objectIcon;
        private static Icon propertyIcon;
        private static Icon propertySelIcon;
        private static Icon objectSelIcon;
        private static Icon structViewIcon;


        /// <summary>
        /// One BACnet object read from the tree. Its type and identifier come from the item's XML,
        /// and childs holds nested objects, or null when the item has no children.
        /// </summary>
        private struct ObjInfo 
        {
            public string name;
            public BACnetObjectType objType;
            public BACnetObjectIdentifier objId;
            public List<ObjInfo> childs;
        };
        /// <summary>
        /// One client or server below the device item. bIsServer is set when the client id reads as
        /// 0, and childs stays null unless objects are shown.
        /// </summary>
        private struct CsInfo
        {
            public string name;
            public int bacnetId;
            public bool bIsServer;
            public List<ObjInfo> childs;
        }


        /// <summary>
        /// These flags from Init decide whether object and property nodes are built, and whether
        /// only the client/server that holds m_ipItem is listed.
        /// </summary>
        private bool m_showObjects;
        private bool m_showProperties;
        private bool m_parentOnly;
        /// <summary>
        /// Kept so the filter handlers can rebuild the tree from the same starting item.
        /// </summary>
        private ITcSmTreeItem m_ipItem;

        /// <summary>
        /// When true, a server node's Tag keeps its id positive like a client's. Otherwise the id
        /// is negated, and that sign later decides how device identifiers are filled.
        /// </summary>
        private bool m_bIsRemoteObj = false;

        /// <summary>
        /// Filled once by InitItemCache. While it is non-null, InitPropertyListView rebuilds the
        /// nodes from it without reading the system-manager tree again.
        /// </summary>
        private List<CsInfo> itemCache = null;

        /// <summary>
        /// One parser is shared by every item's XML, so each read must finish before the next
        /// LoadXml, including the one in a recursive GetObjects call.
        /// </summary>
        private System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

        public PropertySelectionDialog()
        {
            InitializeComponent();
            Assembly exe = Assembly.GetExecutingAssembly();
            clientIcon = new System.Drawing.Icon(exe.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetClient.ico"), new System.Drawing.Size(16, 16));
            serverIcon = new System.Drawing.Icon(exe.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetServer.ico"), new System.Drawing.Size(16, 16));
            objectIcon = new System.Drawing.Icon(exe.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetObject.ico"), new System.Drawing.Size(16, 16));
            propertyIcon = new System.Drawing.Icon(exe.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetProperty.ico"), new System.Drawing.Size(16, 16));
            propertySelIcon = new System.Drawing.Icon(exe.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetPropertyChecked.ico"), new System.Drawing.Size(16, 16));
            objectSelIcon = new System.Drawing.Icon(exe.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetObjectChecked.ico"), new System.Drawing.Size(16, 16));
            structViewIcon = new System.Drawing.Icon(exe.GetManifestResourceStream("BACnetExtensionCtrl.Resources.StructuredView.ico"), new System.Drawing.Size(16, 16));

            // The order of adding fixes the image indices used throughout: 0 client, 1 server, 2
            // object, 3 property, 4 checked property, 5 checked object, 6 structured view.
            treeView1.ImageList = new ImageList();
            treeView1.ImageList.Images.Add(clientIcon);
            treeView1.ImageList.Images.Add(serverIcon);
            treeView1.ImageList.Images.Add(objectIcon);
            treeView1.ImageList.Images.Add(propertyIcon);
            treeView1.ImageList.Images.Add(propertySelIcon);
            treeView1.ImageList.Images.Add(objectSelIcon);
            treeView1.ImageList.Images.Add(structViewIcon);

        }

        /// <summary>
        /// Turns on check boxes. The multi-property getters and setters work on Checked, while
        /// GetSelectedProperty and GetSelectedObject use the single selected node.
        /// </summary>
        public void EnableMultiSelect()
        {
            this.treeView1.CheckBoxes = true;
        }


        /// <summary>
        /// Stores the options, fills the filter boxes when properties are shown and builds the
        /// tree. Only then does it hook the filter handlers, so setting each box to index 0 here
        /// does not start a rebuild.
        /// </summary>
        public void Init(ITcSmTreeItem ipItem, bool showObjects, bool showProperties, bool parentOnly, bool isRemoteObj)
        {
            this.m_showObjects = showObjects;
            this.m_showProperties = showProperties;
            this.m_parentOnly = parentOnly;
            this.m_ipItem = ipItem;
            this.m_bIsRemoteObj = isRemoteObj;

            // Without property nodes the filters have nothing to act on, so all three boxes are
            // disabled and left empty.
            if (!showProperties)
            {
                this.propFilterBox.Enabled = false;
                this.dataTypeFilterBox.Enabled = false;
                this.objFilterBox.Enabled = false;
            }
            else
            {
                // Index 0 in each box means no filtering. IsPropertyInFilter and IsObjectInFilter
                // test SelectedIndex == 0 before they compare items.
                this.propFilterBox.Items.Add("All Properties");
                foreach (BACnetPropertyIdentifier prop in System.Enum.GetValues(typeof(BACnetPropertyIdentifier)))
                {
                    propFilterBox.Items.Add(prop);
                }
                propFilterBox.SelectedIndex = 0;


                this.dataTypeFilterBox.Items.Add("All Types");
                // Adds the enum values at positions 1 through 14 by name, with "DataType" removed.
                // IsPropertyInFilter strips the same text, so the strings compare equal.
                for (int i = 1; i < 15; i++)
                {
                    this.dataTypeFilterBox.Items.Add(System.Enum.GetValues(typeof(BACnetDataTypes)).GetValue(i).ToString().Replace("DataType", ""));
                }
                dataTypeFilterBox.SelectedIndex = 0;

                this.objFilterBox.Items.Add("All Objects");
                foreach (BACnetObjectType objType in System.Enum.GetValues(typeof(BACnetObjectType)))
                {
                    objFilterBox.Items.Add(objType);
                }
                objFilterBox.SelectedIndex = 0;
            }

            InitPropertyListView(ipItem);
            ActivateFilterHandler();

            this.treeView1.Update();
        }


        /// <summary>
        /// A property passes only if both the property filter and the data-type filter pass. The
        /// data type is looked up for the given object type, so the same property can pass for one
        /// object type and fail for another.
        /// </summary>
        private bool IsPropertyInFilter(BACnetObjectType objType, BACnetPropertyIdentifier propType)
        {
            bool dataTypeFit = false;
            bool propertyFit = false;

            // The double cast keeps the low 16 bits of the enum value before widening it to uint
            // for the description lookup.
            BACnetDefinitions.PropEntryDesc desc = BACnetDefinitions.PropertyDescriptions.GetPropDesc((uint)(ushort)(int)propType);
           
            if (dataTypeFilterBox.SelectedIndex == 0)
            {
                dataTypeFit = true;
            }
            else if (desc.DataType((ushort)(int)objType).ToString().Replace("DataType", "") == dataTypeFilterBox.SelectedItem.ToString())
            {
                dataTypeFit = true;
            }

            if (propFilterBox.SelectedIndex == 0)
            {
                propertyFit = true;
            }
            else if ((BACnetPropertyIdentifier)propFilterBox.SelectedItem == propType)
            {
                propertyFit = true;
            }

            if(!propertyFit)
            {
                return false;
            }
            return dataTypeFit;
        }

        /// <summary>
        /// Structured views always pass, so the objects nested in them can still be shown.
        /// Otherwise index 0 passes everything, and any other index needs an exact type match.
        /// </summary>
        private bool IsObjectInFilter(BACnetObjectType objType)
        {
            bool objFilterFit = false;

            if (objType == BACnetObjectType.StructuredView)
                return true;

            if (objFilterBox.SelectedIndex == 0)
            {
                objFilterFit = true;
            }
            else if ((BACnetObjectType)objFilterBox.SelectedItem == objType)
            {
                objFilterFit = true;
            }
            return objFilterFit;
        }

        /// <summary>
        /// Builds ObjInfo entries for the children of treeItem and recurses into any child that has
        /// children of its own. get_Child takes 1-based indices, so the loop passes i+1.
        /// </summary>
        private List<ObjInfo> GetObjects(ITcSmTreeItem treeItem)
        {
            List<ObjInfo> childs = new List<ObjInfo>();
            for (int i=0; i<treeItem.ChildCount;i++)
            { 
                ObjInfo obj = new ObjInfo();
                ITcSmTreeItem objItem = treeItem.get_Child(i+1);
                string xml = objItem.ProduceXml(true);
                // Name, type and identifier are all read before the recursive call below, which
                // reloads the shared doc.
                this.doc.LoadXml(xml);

                obj.name = objItem.Name;
        
                obj.objType = (BACnetObjectType)BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadObjectType(this.doc);
                obj.objId = new BACnetObjectIdentifier();
                obj.objId.objId = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueUInt32(this.doc, "TcIoBACnetPropCfg_PropObjectIdentifier");

                // A structured view with no children is dropped from the list, while one with
                // children keeps them nested.
                if (objItem.ChildCount > 0)
                    obj.childs = GetObjects(objItem);
                else
                    obj.childs = null;

                //if ChildCount==0 this is a structureview without childs -> doesn't belong to object tree
                if(obj.objType == BACnetObjectType.StructuredView && obj.childs == null)
                    continue;
                

                childs.Add(obj);
            }

            return childs;

        }

        /// <summary>
        /// Reads each child of the device item, skipping any whose name contains "Notification
        /// Sink". The client id is read first; a value of 0 marks the item as a server, and its id
        /// is then read from the server configuration. For example, client id 0 and server id 7
        /// give bIsServer true and bacnetId 7.
        /// </summary>
        private void InitItemCache(ITcSmTreeItem devItem, ITcSmTreeItem ipItem)
        {
            itemCache = new List<CsInfo>();
            for (int i = 0; i < devItem.ChildCount; i++)
            {
                ITcSmTreeItem child = devItem.get_Child(i + 1);
                if(child.Name.Contains("Notification Sink"))
                    continue;
                CsInfo csInfo = new CsInfo();
                string xml = child.ProduceXml(true);
                this.doc.LoadXml(xml);
                csInfo.bacnetId = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueInt32(doc, "BACnetClientConfiguration.bacNetId");
                csInfo.name = child.Name;
                if (csInfo.bacnetId == 0)
                {
                    csInfo.bIsServer = true;
                    csInfo.bacnetId = BACnetExtensionCtrl.ExtentionHelper.XmlHelper.ReadParameterValueInt32(doc, "BACnetServerConfiguration.bacNetId");
                }
                // Object lists are read only when objects are shown, and this call reloads doc, so
                // the ids above must already be read.
                if (m_showObjects)
                {
                    csInfo.childs = GetObjects(child);
                }

                //Add all client/server items unless only the one holding the initial item is wanted
                if (!m_parentOnly || child == GetClientServerTreeItem(ipItem))
                {
                    itemCache.Add(csInfo);
                }
            }       
        }

        /// <summary>
        /// Climbs until the item's grandparent has the path name "TIID". That yields the direct
        /// child of the item GetDeviceTreeItem returns, which is how InitItemCache picks out the
        /// parent client/server.
        /// </summary>
        private ITcSmTreeItem GetClientServerTreeItem(ITcSmTreeItem item)
        {

            while (item.Parent.Parent.PathName != "TIID")
            {
                item = item.Parent;
            }
            
            return item;
        }

        /// <summary>
        /// Climbs until the parent's path name is "TIID" and returns that top item, whose children
        /// InitItemCache reads.
        /// </summary>
        private ITcSmTreeItem GetDeviceTreeItem(ITcSmTreeItem ipItem)
        {
            //Goto top
            ITcSmTreeItem item = ipItem;
            while (item.Parent.PathName != "TIID")
            {
                item = item.Parent;
            }
            return item;
        }


        

        /// <summary>
        /// Builds or refreshes the root nodes from the cache. Each node is keyed by name plus id;
        /// for example, "Server" with id 7 gives the key "Server7". An existing node with that key
        /// is taken out and added again, so its checks and children stay across filter changes
        /// while it moves to the end of the list.
        /// </summary>
        private void InitPropertyListView(ITcSmTreeItem ipItem)
        {
            ITcSmTreeItem devItem = GetDeviceTreeItem(ipItem);



            if (this.itemCache == null)
            {
                this.InitItemCache(devItem, ipItem);
            }

            foreach (CsInfo csInfo in this.itemCache)
            {
                TreeNode csNode = new TreeNode();

                if (this.treeView1.Nodes[csInfo.name + csInfo.bacnetId.ToString()] != null)
                {
                    csNode = this.treeView1.Nodes[csInfo.name + csInfo.bacnetId.ToString()];
                    this.treeView1.Nodes.RemoveByKey(csInfo.name + csInfo.bacnetId.ToString());
                }

                csNode.Text = csInfo.name;
                csNode.Name = csInfo.name + csInfo.bacnetId.ToString();

                // For a server with id 7, Tag is 7 for a remote object and -7 otherwise. Clients
                // always get the positive id, and the sign later decides whether the device
                // identifier gets an extra valid-field bit.
                if (csInfo.bIsServer)
                {
                    csNode.ImageIndex = 1;
                    csNode.SelectedImageIndex = 1;
                    if (m_bIsRemoteObj)
                    {
                        csNode.Tag = csInfo.bacnetId;
                    }
                    else
                    {
                        csNode.Tag = -csInfo.bacnetId;
                    }
                }
                else
                {
                    csNode.ImageIndex = 0;
                    csNode.SelectedImageIndex = 0;
                    csNode.Tag = csInfo.bacnetId;
                }

                if (m_showObjects && csInfo.childs != null)
                {
                    foreach (ObjInfo obj in csInfo.childs)
                    {
                        AddObjectNode(csNode, obj);
                    }
                }
                this.treeView1.Nodes.Add(csNode);
            }
        }

        /// <summary>
        /// Adds or refreshes one object node, keyed by name plus objId, and attaches its properties
        /// and nested objects first. The node is attached to parentNode only if its type passes the
        /// object filter, so a filtered-out object also hides everything below it.
        /// </summary>
        private void AddObjectNode(TreeNode parentNode, ObjInfo objInfo)
        {
            TreeNode objNode = new TreeNode();

            if (parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()] != null)
            {
                objNode = parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()];
                parentNode.Nodes.RemoveByKey(objInfo.name + objInfo.objId.objId.ToString());
            }

            
            objNode.Text = objInfo.name;
            objNode.Name = objInfo.name + objInfo.objId.objId.ToString();
            objNode.Tag = objInfo.objId;

            if (objInfo.objType == BACnetObjectType.StructuredView)
                objNode.ImageIndex = 6;
            else
                objNode.ImageIndex = 2;

            objNode.SelectedImageIndex = 2;


            if (m_showProperties)
            {
                AddProperties(objInfo.objType, objNode);
            }

            if (objInfo.childs != null)
            {
                foreach (ObjInfo child in objInfo.childs)
                {
                    AddObjectNode(objNode, child);
                }
            }

            if (IsObjectInFilter(objInfo.objType))
            {
                parentNode.Nodes.Add(objNode);
            }
        }

        /// <summary>
        /// Adds the property nodes supported for the object type, skipping structured views and
        /// identifiers above 512. Property nodes are reused by name like object nodes, but one that
        /// fails the filter is removed and not added back.
        /// </summary>
        private void AddProperties(BACnetObjectType objType, TreeNode objNode)
        {
            if (objType == BACnetObjectType.StructuredView)
                return;

            // Keyed by property name, so the nodes are attached in alphabetical order rather than
            // in enum order.
            SortedDictionary<string, TreeNode> sortNodes = new SortedDictionary<string, TreeNode>();


            foreach (BACnetPropertyIdentifier prop in ObjectDescriptions.SupportedOnlineProps(objType))
            {
                if ((ushort)(int)prop <= 512)
                {
                    TreeNode propNode = new TreeNode();

                    
                    if (objNode.Nodes[prop.ToString()] != null)
                    {
                        propNode = objNode.Nodes[prop.ToString()];
                        objNode.Nodes.RemoveByKey(prop.ToString());
                    }
                    
                    propNode.Name = prop.ToString();
                    if (IsPropertyInFilter(objType, prop))
                    {
                        propNode.Text = prop.ToString();
                        propNode.Tag = prop;
                        propNode.ImageIndex = 3;
                        propNode.SelectedImageIndex = 4;
                        sortNodes.Add(propNode.Name, propNode);
                    } 
                }
            }

            foreach (KeyValuePair<string,TreeNode> KVP in sortNodes)
            {
                objNode.Nodes.Add(KVP.Value);
            }
        }

        /// <summary>
        /// Reads the single selected node. Anything other than a property node, such as an object
        /// or device node, raises an exception.
        /// </summary>
        public BACnetPropertyIdentifier GetSelectedProperty()
        {
            if (this.treeView1.SelectedNode.Tag.GetType() == typeof(BACnetPropertyIdentifier))
            {
                return (BACnetPropertyIdentifier)this.treeView1.SelectedNode.Tag;
            }
            else
            {
                throw (new Exception("No Property Selected"));
            }
        }


        /// <summary>
        /// Returns the parent object's identifier when the selected node is a property under an
        /// object node, and throws otherwise.
        /// </summary>
        public BACnetObjectIdentifier GetSelectedObject()
        {
            if (this.treeView1.SelectedNode.Tag.GetType() == typeof(BACnetPropertyIdentifier) && this.treeView1.SelectedNode.Parent.Tag.GetType() == typeof(BACnetObjectIdentifier))
            {
                return (BACnetObjectIdentifier)this.treeView1.SelectedNode.Parent.Tag;
            }
            else
            {
                throw (new Exception("No Property Selected"));
            }
        }


        /// <summary>
        /// True when any entry for the same object identifier lists propId. Entries with a null
        /// property list are skipped.
        /// </summary>
        private bool IsPropInSpec(ReadAccessSpecificationList readSpec, BACnetObjectIdentifier objId, BACnetPropertyIdentifier propId)
        {
            foreach (ReadAccessSpecification readSpecEntry in readSpec.entries)
            {
                if (readSpecEntry.objectIdentifier.objId == objId.objId)
                {
                    if (readSpecEntry.propertyReferenceList.entries != null)
                    {
                        foreach (BACnetPropertyReference propEntry in readSpecEntry.propertyReferenceList.entries)
                        {
                            if (propEntry.propertyIdentifier == propId)
                                return true;
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Checks the properties named in readSpec, looking only under the first root node, then
        /// refreshes each object's icon. CheckNode also expands every ancestor, so the checked
        /// nodes are visible when the dialog opens.
        /// </summary>
        public void SetPropertiesSelection(ReadAccessSpecificationList readSpec)
        {
            TreeNode csTree = this.treeView1.Nodes[0];
            List<TreeNode> objTreeNodes = GetObjectNodesFlat(csTree);
            foreach (TreeNode objNode in objTreeNodes)
            {
                foreach (TreeNode propNode in objNode.Nodes)
                {
                    if (IsPropInSpec(readSpec, (BACnetObjectIdentifier)objNode.Tag, (BACnetPropertyIdentifier)propNode.Tag))
                    {
                        this.CheckNode(propNode);
                    }
                }
                UpdateObjectIcons(objNode);
            }   
        }

        /// <summary>
        /// A reference matches only when its object identifier, the device instance from its device
        /// identifier and its property all equal the given ones.
        /// </summary>
        private bool IsPropInSpec(BACnetDeviceObjectPropertyReference[] devRefs, BACnetObjectIdentifier objId, BACnetPropertyIdentifier propId, int bacNetId)
        {
            foreach (BACnetDeviceObjectPropertyReference devRef in devRefs)
            {
                if (devRef.objectIdentifier.objId == objId.objId)
                {
                    if (devRef.deviceIdentifier.GetInstanceId() == bacNetId)
                    {
                        if (devRef.propertyIdentifier == propId)
                            return true;
                    }
                }
            }

            return false;
        }

        /*
         Start of Helper methods not knowing tree structure or importing knowledge of object structure
         */
        private void GetObjectNodesFlatRec(List<TreeNode> treeNodes, TreeNode csTree)
        {
            // Collects object nodes depth-first. It skips structured views but still descends into
            // them, so objects grouped under a structured view are included.
            foreach (TreeNode child in csTree.Nodes)
            {
                if (child.Tag is BACnetObjectIdentifier)
                {
                    BACnetObjectIdentifier objId = (BACnetObjectIdentifier)child.Tag;
                    if (objId.GetObjType() != BACnetObjectType.StructuredView )
                    {
                        treeNodes.Add(child);
                    }
                }
                GetObjectNodesFlatRec(treeNodes, child);
            }
        }

        private List<TreeNode> GetObjectNodesFlat(TreeNode csTree)
        {
            List<TreeNode> treeNodes = new List<TreeNode>();
            GetObjectNodesFlatRec(treeNodes, csTree);

            return treeNodes;
        }

        /// <summary>
        /// Setting Checked raises the tree's AfterCheck handler, which refreshes the parent
        /// object's icon. The loop then expands every ancestor up to the root.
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
        /*
         End of helper methods
         */

        public void SetPropertiesSelection(BACnetDeviceObjectPropertyReference[] readSpec)
        {
            // Unlike the ReadAccessSpecificationList overload, this walks every root node and
            // matches references per device.
            foreach (TreeNode csTree in this.treeView1.Nodes)
            {
                // bacNetId drops the sign of the tag, so a local server compares by its positive id.
                int bacNetId = Math.Abs((int)csTree.Tag);

                List<TreeNode> objTreeNodes = GetObjectNodesFlat(csTree);

                foreach (TreeNode objNode in objTreeNodes)
                {
                    foreach (TreeNode propNode in objNode.Nodes)
                    {
                        if (IsPropInSpec(readSpec, (BACnetObjectIdentifier)objNode.Tag, (BACnetPropertyIdentifier)propNode.Tag, bacNetId))
                        {
                            this.CheckNode(propNode);
                        }
                    }
                    UpdateObjectIcons(objNode);
                }   
            }
        }

        /// <summary>
        /// Builds one read spec for each object node under the first root node that is checked or
        /// has a checked descendant. A checked object takes all its property nodes; otherwise only
        /// its checked properties are listed, each with validFields 1. For example, an object with
        /// two of five properties checked gives one entry with two references.
        /// </summary>
        public ReadAccessSpecificationList GetSelectedProperties()
        {
            ReadAccessSpecificationList rasList = new ReadAccessSpecificationList();

            List<ReadAccessSpecification> listEntries = new List<ReadAccessSpecification>();
            
            //will in typ "TreeNode" it will be the tree as list because not neccessary to know which child branch (so no rekursiv algo needed)

            TreeNode csTree = this.treeView1.Nodes[0]; //on client between there will be a whole deep tree branch to the objects
            
            List<TreeNode> objTreeNodes = GetObjectNodesFlat(csTree);

            foreach (TreeNode objNode in objTreeNodes)
            {
                if (this.HasSelectedChilds(objNode) || objNode.Checked)
                {
                    ReadAccessSpecification rasEntry = new ReadAccessSpecification();
                    rasEntry.objectIdentifier = (BACnetObjectIdentifier)objNode.Tag;

                    List<BACnetPropertyReference> propStructList = new List<BACnetPropertyReference>();
                    foreach (TreeNode propNode in objNode.Nodes)
                    {
                        if (propNode.Checked || objNode.Checked)
                        {
                            BACnetPropertyReference prs = new BACnetPropertyReference();
                            prs.validFields = 1u;
                            prs.propertyIdentifier = (BACnetPropertyIdentifier)propNode.Tag;
                            propStructList.Add(prs);
                        }
                    }

                    rasEntry.propertyReferenceList = new BACnetPropertyReferenceList();
                    rasEntry.propertyReferenceList.entries = propStructList.ToArray();
                    listEntries.Add(rasEntry);

                }
            }

            rasList.entries = listEntries.ToArray();
            return rasList;
        }


        /// <summary>
        /// Collects one reference for each checked property node under every root node. An object's
        /// own check counts only through the property checks that AfterCheck passes down to it.
        /// </summary>
        public BACnetDeviceObjectPropertyReference[] GetSelectedDeviceObjProperties()
        {
            List<BACnetDeviceObjectPropertyReference> list = new List<BACnetDeviceObjectPropertyReference>();

            foreach (TreeNode csTree in this.treeView1.Nodes)
            {
                List<TreeNode> objTreeNodes = GetObjectNodesFlat(csTree);

                foreach (TreeNode node in objTreeNodes)
                {
                    foreach (TreeNode propNode in node.Nodes)
                    {
                        if (propNode.Checked)
                        {
                            BACnetDeviceObjectPropertyReference devObjProp = new BACnetDeviceObjectPropertyReference();

                            //Because of Unsigned variables in devObObjProp (and our init value of -1), we have to differ between devices
                            //and have to create two different sets of device properties in those cases.

                            if ((int)csTree.Tag < 0)
                            {
                                // Negating the tag gives back the instance id, so -7 gives device
                                // instance 7, and bit 8 stays clear. A positive tag is used as it
                                // is and also sets bit 8.
                                devObjProp.deviceIdentifier.objId = (uint)(-(int)csTree.Tag);
                                devObjProp.deviceIdentifier.SetObjType(BACnetObjectType.Device);
                            }
                            else
                            {
                                devObjProp.deviceIdentifier.objId = (uint)(int)csTree.Tag;
                                devObjProp.deviceIdentifier.SetObjType(BACnetObjectType.Device);
                                devObjProp.validFields |= 8u;
                            }



                            devObjProp.objectIdentifier = (BACnetObjectIdentifier)node.Tag;
                            devObjProp.propertyIdentifier = (BACnetPropertyIdentifier)propNode.Tag;
                            // Bits 1 and 2 are set on every reference, together with the object
                            // and property identifiers.
                            devObjProp.validFields |= 1u;
                            devObjProp.validFields |= 2u;


                            list.Add(devObjProp);
                        }
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Walks the tree like GetSelectedDeviceObjProperties but builds action commands. After the
        /// identifiers and valid-field bits are set, each command takes its value from props
        /// through UpdatePropertyValue.
        /// </summary>
        public BACnetActionCommand[] GetSelectedBACnetActions(List<PropertyGridEntry> props)
        {
            List<BACnetActionCommand> list = new List<BACnetActionCommand>();

            foreach (TreeNode csTree in this.treeView1.Nodes)
            {
                List<TreeNode> objTreeNodes = GetObjectNodesFlat(csTree);

                foreach (TreeNode node in objTreeNodes)
                {
                    foreach (TreeNode propNode in node.Nodes)
                    {
                        if (propNode.Checked)
                        {
                            BACnetActionCommand actionCmd = new BACnetActionCommand();

                            //Because of Unsigned variables in devObObjProp (and our init value of -1), we have to differ between devices
                            //and have to create two different sets of device properties in those cases.

                            if ((int)csTree.Tag < 0)
                            {
                                // As above, a negative tag is negated back to the instance id.
                                // Only a positive tag sets bit 1 here.
                                actionCmd.deviceIdentifier.objId = (uint)(-(int)csTree.Tag);
                                actionCmd.deviceIdentifier.SetObjType(BACnetObjectType.Device);
                            }
                            else
                            {
                                actionCmd.deviceIdentifier.objId = (uint)(int)csTree.Tag;
                                actionCmd.deviceIdentifier.SetObjType(BACnetObjectType.Device);
                                actionCmd.validFields |= 1u;
                            }

                            actionCmd.objectIdentifier = (BACnetObjectIdentifier)node.Tag;
                            actionCmd.propertyIdentifier = (BACnetPropertyIdentifier)propNode.Tag;
                            // Bits 2, 4, 16, 128 and 256 are set on every command, whatever the
                            // sign of the device tag.
                            actionCmd.validFields |= 2u;
                            actionCmd.validFields |= 4u;

                            actionCmd.validFields |= 16u;
                            actionCmd.validFields |= 128u;
                            actionCmd.validFields |= 256u;
                            actionCmd.UpdatePropertyValue(props);


                            list.Add(actionCmd);
                        }
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// True when an action matches the object identifier, the device instance and the property.
        /// </summary>
        private bool IsPropInActions(BACnetActionCommand[] actions, BACnetObjectIdentifier objId, BACnetPropertyIdentifier propId, int bacNetId)
        {
            foreach (BACnetActionCommand actionCmd in actions)
            {
                if (actionCmd.objectIdentifier.objId == objId.objId && actionCmd.deviceIdentifier.GetInstanceId() == bacNetId)
                {
                    if (actionCmd.propertyIdentifier == propId)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Pre-checks every property that appears in actions, one root node at a time, then
        /// refreshes the object icons.
        /// </summary>
        public void SetSelectedBACnetActions(BACnetActionCommand[] actions)
        {
            foreach (TreeNode csTree in this.treeView1.Nodes)
            {
                // As in SetPropertiesSelection, the tag is compared without its sign.
                int bacNetId = Math.Abs((int)csTree.Tag);

                List<TreeNode> objTreeNodes = GetObjectNodesFlat(csTree);

                foreach (TreeNode objNode in objTreeNodes)
                {
                    foreach (TreeNode propNode in objNode.Nodes)
                    {
                        if (IsPropInActions(actions, (BACnetObjectIdentifier)objNode.Tag, (BACnetPropertyIdentifier)propNode.Tag, bacNetId))
                        {
                            this.CheckNode(propNode);
                        }
                    }
                    UpdateObjectIcons(objNode);
                }
            }
        }
        



        /***********************************************
         * Currently only used for model view 
         * 
         */

        public int[] GetDevicesWithSeletectProperties()
        {
            // Returns the raw root tags of devices that have any checked node, so a local server
            // appears with its negative id.
            List<int> devices = new List<int>();
            foreach (TreeNode csTree in this.treeView1.Nodes)
            {
                if (HasSelectedChilds(csTree))
                {
                    devices.Add((int)csTree.Tag);
                }
            }
            return (devices.ToArray());
        }
        
        /// <summary>
        /// Recurses through every descendant without stopping early. It returns true if t itself or
        /// any node below it is checked.
        /// </summary>
        public bool HasSelectedChilds(TreeNode t)
        {
            bool hasChilds = false;
            foreach (TreeNode child in t.Nodes)
            {
                if (HasSelectedChilds(child))
                {
                    hasChilds = true;
                }
            }
            if(t.Checked|| hasChilds)
                return true;
            return false;
        }

        /// <summary>
        /// Walks up from the selected node to the first node tagged with an int, which is a root
        /// client or server node, and returns its tag. With no selection, or no such node, it
        /// returns 0.
        /// </summary>
        public int GetSelectedDevice()
        {
            TreeNode csTree = this.treeView1.SelectedNode; //on client between there will be a whole deep tree branch to the objects
            while (csTree != null)
            {
                if (csTree.Tag is int)
                    break;

                csTree = csTree.Parent;
            }

            if (csTree != null)
                return (int)csTree.Tag;
            else
                return 0;
        }

        /// <summary>
        /// Both buttons set DialogResult before closing, so the caller can tell Select from Cancel.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void selectButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        
        /// <summary>
        /// True only for object nodes whose identifier decodes to the structured-view type.
        /// </summary>
        private bool IsStructuredViewNode(TreeNode node)
        {
            if (node.Tag is BACnetObjectIdentifier)
            {
                if (((BACnetObjectIdentifier)node.Tag).GetObjType() == BACnetObjectType.StructuredView)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the checked-object image (5) when the node or any node below it is checked, and
        /// the plain object image (2) otherwise.
        /// </summary>
        private void UpdateObjectIcons(TreeNode objNode)
        {
            //StructureView always must be choosen (not possible to remove) 
            //and so there is no image for this (shows always he default image)
            if (this.IsStructuredViewNode(objNode))
                return;
            if (HasSelectedChilds(objNode))
            {
                objNode.SelectedImageIndex = 5;
                objNode.ImageIndex = 5;
            }
            else
            {
                objNode.SelectedImageIndex = 2;
                objNode.ImageIndex = 2;
            }
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// Checking or unchecking an object copies the state to each direct child. Each such change
        /// raises this handler again for the property, which refreshes the parent's icon, and the
        /// object's own icon is refreshed after the loop.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if(e.Node.Tag is BACnetObjectIdentifier)
            {
                foreach (TreeNode prop in e.Node.Nodes)
                {
                    if (e.Node.Checked)
                    {
                        prop.Checked = true;
                    }
                    else
                    {
                        prop.Checked = false;
                    }
                }
                this.UpdateObjectIcons(e.Node);
            }
            if (e.Node.Tag is BACnetPropertyIdentifier)
            {
                UpdateObjectIcons(e.Node.Parent);
            }
        }

        /// <summary>
        /// Each filter change rebuilds the nodes from the cached items. Nodes are reused by key, so
        /// checks made so far survive unless a filter now removes those nodes.
        /// </summary>
        private void dataTypeFilterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitPropertyListView(this.m_ipItem);
        }

        private void propertyFilterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitPropertyListView(this.m_ipItem);
        }

        private void objFilterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitPropertyListView(this.m_ipItem);
        }

        /// <summary>
        /// Every handler rebuilds through InitPropertyListView with the item stored by Init, so
        /// Init must have run before any box can change.
        /// </summary>
        private void ActivateFilterHandler()
        {
            this.objFilterBox.SelectedIndexChanged += new System.EventHandler(this.objFilterBox_SelectedIndexChanged);
            this.dataTypeFilterBox.SelectedIndexChanged += new System.EventHandler(this.propertyFilterBox_SelectedIndexChanged);
            this.propFilterBox.SelectedIndexChanged += new System.EventHandler(this.dataTypeFilterBox_SelectedIndexChanged);
            
        }
    }
}
