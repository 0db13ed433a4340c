/*
 * Shows a Windows Forms dialog for picking BACnet objects from a tree and properties from a
 * checked list, plus a set of bulk operations on them. The selection is then packed into a
 * ProcessDataWizardOperation, which runs behind an ObjectsWizardProgressDialog.
 * InitObjectsAndProperties reads the device's child tree items into m_objList and records which
 * object types occur in m_usedObjTypes. InitClientSettings and ActivateServerMode both build the
 * property list from m_usedObjTypes, so they give an empty list unless that call came first. While
 * the dialog is open, the tree's check events keep each ObjInfo.bIsSelected in m_objList in step.
 * Apply then hands that same dictionary to the operation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using TCatSysManagerLib;

//AMS
using TwinCAT.Ads;
using TwinCAT.BACnet.BACnetDefinitions;
using TwinCAT.BACnet.Extension;
using TwinCAT.BACnet.ExtensionHelper;
using TwinCAT.BACnet.Ads;
using ObjInfo = TwinCAT.BACnet.Extension.ProcessDataWizardOperation.ObjInfo;


namespace TwinCAT.BACnet.Controls
{
    public class ProcessDataWizardDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The icons are static, so all dialog instances share them, and every constructor call
        /// loads them again from the embedded resources.
        /// </summary>
        private static System.Drawing.Icon clientIcon;
        private static System.Drawing.Icon serverIcon;
        private static System.Drawing.Icon objectIcon;
        private static System.Drawing.Icon propertyIcon;
        private static System.Drawing.Icon propertySelIcon;
        private static System.Drawing.Icon objectSelIcon;
        private static System.Drawing.Icon structViewIcon;
              
        /// <summary>
        /// System manager and tree items are stored by InitObjectsAndProperties and passed on to
        /// the operation, the connection and the source picker.
        /// </summary>
        private ITcSysManager2 m_ipSysMan;

        private ITcSmTreeItem m_ipDevice;
        private ITcSmTreeItem m_ipTreeItem;
        /// <summary>
        /// Every object read from the tree, keyed by its identifier. A duplicate identifier is
        /// stored under a substitute key, but its ObjInfo keeps the real identifier.
        /// </summary>
        private Dictionary<BACnetObjectIdentifier, ObjInfo> m_objList = new Dictionary<BACnetObjectIdentifier, ObjInfo>();

        /// <summary>
        /// Starts true. ActivateServerMode sets it to false, which switches the meaning of several
        /// checkboxes when Apply runs.
        /// </summary>
        private bool m_bClientMode = true;
        /// <summary>
        /// Object types that got a category node, in enum order. The property lists are built from
        /// these types.
        /// </summary>
        private List<BACnetObjectType> m_usedObjTypes = new List<BACnetObjectType>();

        private ObjectsWizardProgressDialog progressDiag;
        private ProcessDataWizardOperation pdWizOp;

        private bool m_bOfflineMode = true; // Server Mode, if true it is for device configuration (offline), if false its for target access

        /// <summary>
        /// Loads the icons into the tree's image list, selects the first entry of both activate and
        /// deactivate combos, and takes the server-only controls out of the operations group. The
        /// result is the client layout until ActivateServerMode rebuilds the group.
        /// </summary>
        public ProcessDataWizardDialog()
        {
            InitializeComponent();

            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            clientIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetClient.ico"), new Size(16, 16));
            serverIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetServer.ico"), new Size(16, 16));
            objectIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetObject.ico"), new Size(16, 16));
            propertyIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetProperty.ico"), new Size(16, 16));
            propertySelIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetPropertyChecked.ico"), new Size(16, 16));
            objectSelIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.BACnetObjectChecked.ico"), new Size(16, 16));
            structViewIcon = new Icon(myAssembly.GetManifestResourceStream("TwinCAT.BACnet.Resources.StructuredView.ico"), new Size(16, 16));
            // The order of the Add calls fixes the image indices used elsewhere: 0 client, 1
            // server, 2 object, 3 property, 4 checked property, 5 checked object, 6 structured
            // view.
            objSelectionView.ImageList = new ImageList();
            objSelectionView.ImageList.Images.Add(clientIcon);
            objSelectionView.ImageList.Images.Add(serverIcon);
            objSelectionView.ImageList.Images.Add(objectIcon);
            objSelectionView.ImageList.Images.Add(propertyIcon);
            objSelectionView.ImageList.Images.Add(propertySelIcon);
            objSelectionView.ImageList.Images.Add(objectSelIcon);
            objSelectionView.ImageList.Images.Add(structViewIcon);


            // Setting index 0 means SelectedItem is never null when Apply calls ToString on it,
            // even if the combo was never touched.
            activateProcessDataCombo.SelectedIndex = 0;
            deactivateProcessDataCombo.SelectedIndex = 0; 
            
            // The encoding and transfer controls are removed from the group rather than hidden.
            // ActivateServerMode adds them back.
            groupBox1.Controls.Remove(stringEncodingSelection);
            changeEncodingCheckBox.Visible = false;
            groupBox1.Controls.Remove(changeEncodingCheckBox);

            transferPropertySelectButton.Enabled = true;
            transferPropertySourceTextbox.Enabled = true;
            transferPropertySourceLabel.Enabled = true;
            groupBox1.Controls.Remove(transferPropertySelectButton);
            groupBox1.Controls.Remove(transferPropertySourceTextbox);
            groupBox1.Controls.Remove(transferPropertySourceLabel);
            groupBox1.Controls.Remove(transferPropertyDataCheckbox);
        
        }

        /// <summary>
        /// Walks the children of a tree item and builds one ObjInfo per child from its XML
        /// description, recursing into children that have children of their own. Each entry starts
        /// selected. Entries are registered in m_objList as a side effect, and only the ones added
        /// under their own identifier are returned, so the returned list serves as the parent's
        /// childs list.
        /// </summary>
        private List<ObjInfo> InitObjects(ITcSmTreeItem treeItem)
        {
            List<ObjInfo> objList = new List<ObjInfo>();

            for (int i = 0; i < treeItem.ChildCount; i++)
            {

                ObjInfo objInfo = new ObjInfo();
                // The loop index runs from 0, while the child is fetched at i + 1.
                ITcSmTreeItem currObj = treeItem.get_Child(i + 1);
                XmlDocument currObjDoc = new XmlDocument();
                string objDesc = currObj.ProduceXml(true);
                currObjDoc.LoadXml(objDesc);

                objInfo.name = currObj.Name;
                objInfo.objType = (BACnetObjectType)XmlHelper.ReadObjectType(currObjDoc);
                objInfo.objId = new BACnetObjectIdentifier();
                objInfo.objId.objId = XmlHelper.ReadParameterValueUInt32(currObjDoc, "TcIoBACnetPropCfg_PropObjectIdentifier");
                objInfo.bIsSelected = true;
                objInfo.doc = currObjDoc;
                objInfo.objItem = currObj;
                if (currObj.ChildCount > 0)
                {
                    objInfo.childs = InitObjects(currObj);
                }
                else
                {
                    objInfo.childs = null;
                }

                // A structured view with no children is dropped completely. Every other object is
                // kept.
                if (objInfo.objType != BACnetObjectType.StructuredView || objInfo.childs != null)
                {
                    // For a duplicate, the first object keeps its own key. A later one goes under
                    // type value 1023 with the lowest instance not yet used, counting from 0. For
                    // example, two further copies of one identifier get (1023, 0) and (1023, 1).
                    // That entry is not added to the returned list.
                    if (!m_objList.ContainsKey(objInfo.objId))
                    {
                        m_objList.Add(objInfo.objId, objInfo);
                        objList.Add(objInfo);
                    }
                    else
                    {
                        uint free = 0;
                        BACnetObjectIdentifier tmp = new BACnetObjectIdentifier((UInt16)1023, free);
                        while (m_objList.ContainsKey(tmp))
                        {
                            free++;
                            tmp = new BACnetObjectIdentifier((UInt16)1023, free);
                        }

                        m_objList.Add(new BACnetObjectIdentifier((UInt16)1023, free), objInfo);
                    }

                }
            }

            return objList;
        }

        /// <summary>
        /// Builds a node keyed by name plus raw identifier value, for example "Temp" with raw value
        /// 5 gives key "Temp5". It then adds child nodes for the whole childs subtree. If a node
        /// with that key already exists, it is taken out and reused, so it ends up last among its
        /// siblings.
        /// </summary>
        private void AddObjectNodeHierarchic(TreeNode parentNode, ObjInfo objInfo)
        {
            TreeNode newNode = new TreeNode();
            if (parentNode.Nodes[objInfo.name+objInfo.objId.objId.ToString()] != null)
            {
                newNode = parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()];
                parentNode.Nodes.RemoveByKey(objInfo.name + objInfo.objId.objId.ToString());
            }
            
            newNode.Text = objInfo.name;
            newNode.Name = objInfo.name + objInfo.objId.objId.ToString();
            newNode.Tag = objInfo.objId;

            // Structured views get image 6, all other objects get image 2 (the unchecked object
            // icon).
            if (objInfo.objType == BACnetObjectType.StructuredView)
            {
                newNode.ImageIndex = 6;
                newNode.SelectedImageIndex = 6;
            }
            else
            {
                newNode.ImageIndex = 2;
                newNode.SelectedImageIndex = 2;
            }

            if (objInfo.childs != null)
            {
                foreach (ObjInfo childObjInfo in objInfo.childs)
                {
                    AddObjectNodeHierarchic(newNode, childObjInfo);
                }
            }

            parentNode.Nodes.Add(newNode);
        }

        /// <summary>
        /// Same keying, reuse and icon rules as AddObjectNodeHierarchic, but without descending
        /// into childs, so every object becomes a flat leaf under its category.
        /// </summary>
        private void AddObjectNode(TreeNode parentNode, ObjInfo objInfo)
        {
            TreeNode newNode = new TreeNode();
            if (parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()] != null)
            {
                newNode = parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()];
                parentNode.Nodes.RemoveByKey(objInfo.name + objInfo.objId.objId.ToString());
            }

            newNode.Text = objInfo.name;
            newNode.Name = objInfo.name + objInfo.objId.objId.ToString();
            newNode.Tag = objInfo.objId;

            if (objInfo.objType == BACnetObjectType.StructuredView)
            {
                newNode.ImageIndex = 6;
                newNode.SelectedImageIndex = 6;
            }
            else
            {
                newNode.ImageIndex = 2;
                newNode.SelectedImageIndex = 2;
            }
          
            parentNode.Nodes.Add(newNode);
        }

        /// <summary>
        /// Builds a three-level tree: a root named after the tree item, then one category node per
        /// object type, then one leaf per m_objList entry. The tree item's parent is kept as the
        /// device for the operation.
        /// </summary>
        public void InitObjectsAndProperties(ITcSysManager2 ipSysMan, ITcSmTreeItem ipTreeItem)
        {
            m_ipSysMan = ipSysMan;
            m_ipDevice = ipTreeItem.Parent;
            m_ipTreeItem = ipTreeItem; // device

            // init treeview

            objSelectionView.Nodes.Add(ipTreeItem.Name);
            TreeNode root = objSelectionView.Nodes[objSelectionView.Nodes.Count - 1];

            // The root gets the client icon only if server mode has not been switched on before
            // this call.
            if (m_bClientMode)
            {
                root.ImageIndex = 0;
                root.SelectedImageIndex = 0;
            }

            InitObjects(ipTreeItem);

            TreeNode objNode;


            foreach (BACnetObjectType objType in Enum.GetValues(typeof(BACnetObjectType)))
            {
                objNode = null;
                uint objectsInCat = 0;

                // All m_objList values are scanned once per enum member, and entries are grouped
                // by the type inside their identifier. Duplicates stored under a substitute key
                // still land in their real type's category. One with both the same name and
                // identifier reuses the existing leaf.
                foreach (ObjInfo objInfo in m_objList.Values)
                {
                    BACnetObjectIdentifier objId = objInfo.objId;

                    if (objId.GetObjType() == objType)
                    {  
                        if (objNode == null)
                        {
                            objNode = new TreeNode();
                            objNode.Text = objType.ToString();
                            objNode.Name = objType.ToString();
                            objNode.ImageIndex = 6;
                            objNode.SelectedImageIndex = 6;
                            // The category's tag is a structured-view identifier with instance 0.
                            // This makes IsStructuredViewNode treat categories as structured
                            // views, so checking a category skips the m_objList update and the
                            // icon change.
                            objNode.Tag = new BACnetObjectIdentifier(BACnetObjectType.StructuredView, (UInt32)0);                            
                            root.Nodes.Add(objNode);
                        }

                        AddObjectNode(objNode, objInfo);
                        objectsInCat++;
                    }
                }

                if (objNode != null)
                {
                    if (!m_usedObjTypes.Contains(objType))
                    {
                        m_usedObjTypes.Add(objType);
                    }


                    // The suffix counts the leaves added, e.g. three analog inputs give
                    // "AnalogInput (3 Objects)". A category is only created once a match is found,
                    // so the count is at least 1.
                    if (objectsInCat == 1)
                    {
                        objNode.Text += " (1 Object)";
                    }
                    else if (objectsInCat > 1)
                    {
                        objNode.Text += " (" + objectsInCat.ToString() + " Objects)";
                    }
                }
            }

            // Checking the root raises AfterCheck, which checks each child. Each of those
            // assignments raises AfterCheck again, so the whole tree ends up checked, matching
            // bIsSelected = true from InitObjects.
            root.Checked = true;
        }


        /// <summary>
        /// Fills the property list for client mode. It takes only those supported properties that
        /// count as process input or output data for at least one used object type. The
        /// SortedDictionary keyed by name removes duplicates and orders the list alphabetically.
        /// </summary>
        public void InitClientSettings(ITcSmTreeItem ipClient)
        {

            SortedDictionary<string, BACnetPropertyIdentifier> processDataProps = new SortedDictionary<string, BACnetPropertyIdentifier>();

            // init property list
            foreach (BACnetObjectType objType in m_usedObjTypes)
            {               
                foreach (BACnetPropertyIdentifier propId in PropertyDescriptions.GetSupportedOnlineProps(objType, false))
                {
                    PropEntryDesc pedesc = PropertyDescriptions.GetPropDesc((UInt32)propId);

                    if (pedesc.isProcessInData((UInt16)objType, true) || pedesc.isProcessOutData((UInt16)objType, true))
                    {
                        if (!processDataProps.ContainsKey(propId.ToString()))
                        {
                            processDataProps.Add(propId.ToString(), propId);
                        }
                    }
                }               
            }

            foreach (BACnetPropertyIdentifier propId in processDataProps.Values)
            {
                propSelectionList.Items.Add(propId);
            }

            // The revision is read from the client item passed in, not from the device item.
            // Revisions 7 and up add four read modes after the three from the designer, for seven
            // in total.
            UInt32 revision = BACnetDescription.GetRevision(ipClient);

            if (revision > 6)
            {
                pdReadMode.Items.Add("ConfirmedCOV");
                pdReadMode.Items.Add("RPM-O");
                pdReadMode.Items.Add("RPM-C");
                pdReadMode.Items.Add("UnsolicitedCOV");
            }

        }

        /// <summary>
        /// Switches to server mode. bOfflineMode true means settings mode and false means online
        /// mode, which disables the actions that only apply to settings. The group is then cleared
        /// and refilled with the server controls. The cycle-time, read/write-mode, priority and
        /// delete-objects controls are not added back, so they are no longer shown.
        /// </summary>
        public void ActivateServerMode(bool bOfflineMode)
        {
            m_bClientMode = false;
            m_bOfflineMode = bOfflineMode;
            
            // disable invalid action elements
            if (!m_bOfflineMode)
            {
                activateProcessDataCheckBox.Enabled = false;
                deactivateProcessDataCheckBox.Enabled = false;
                optimizeTickModuloCheckBox.Enabled = false;
                resetTickModuloCheckBox.Enabled = false;
                changePdInCfgCheckBox.Enabled = false;
                enablePropertyWriteProt.Enabled = false;

                transferPropertyDataCheckbox.Text = "Clone Property Data (Online)";
                this.Text = "BACnet/IP Property Wizard - Online Mode";
            }
            else
            {
                this.Text = "BACnet/IP Property Wizard - Settings Mode";
            }

            groupBox1.Controls.Clear();
            groupBox1.Controls.Add(activateProcessDataCheckBox);
            groupBox1.Controls.Add(deactivateProcessDataCheckBox);
            groupBox1.Controls.Add(activateProcessDataCombo);
            groupBox1.Controls.Add(deactivateProcessDataCombo);
            // The tick-modulo and input-config checkboxes are reused with new captions. Apply
            // reads optimizeTickModulo as "disable optional property", resetTickModulo as "enable"
            // and changePdInCfg as "disable write protection". Their click handlers still make the
            // two optional-property boxes exclude each other.
            optimizeTickModuloCheckBox.Text = "Disable optional property";
            groupBox1.Controls.Add(optimizeTickModuloCheckBox);
            resetTickModuloCheckBox.Text = "Enable optional property";
            groupBox1.Controls.Add(resetTickModuloCheckBox);
            enablePropertyWriteProt.Visible = true;
            groupBox1.Controls.Add(enablePropertyWriteProt);
            changePdInCfgCheckBox.Text = "Disable property write protection";
            groupBox1.Controls.Add(changePdInCfgCheckBox);

            if (bOfflineMode)
            {
                copyOnlineSettingsCheckbox.Text = "Transfer Property Data (Online to Settings)";
            }
            else
            {
                copyOnlineSettingsCheckbox.Text = "Transfer Property Data (Settings to Online)";
            }
            groupBox1.Controls.Add(copyOnlineSettingsCheckbox);

            foreach (Enum stringEncoding in Enum.GetValues(typeof(StringEncodingTypes)))
            {
                stringEncodingSelection.Items.Add(stringEncoding);
            }


            // Selecting index 0 means Apply's cast of SelectedItem to StringEncodingTypes always
            // has a value to convert.
            stringEncodingSelection.SelectedIndex = 0;
            groupBox1.Controls.Add(stringEncodingSelection);
            changeEncodingCheckBox.Visible = true;
            groupBox1.Controls.Add(changeEncodingCheckBox);

            // The transfer source controls start disabled.
            // transferPropertyDataCheckbox_CheckedChanged enables them together when the clone box
            // is checked.
            transferPropertySelectButton.Enabled = false;
            transferPropertySourceTextbox.Enabled = false;
            transferPropertySourceLabel.Enabled = false;
            groupBox1.Controls.Add(transferPropertySelectButton);
            groupBox1.Controls.Add(transferPropertySourceTextbox);
            groupBox1.Controls.Add(transferPropertySourceLabel);
            groupBox1.Controls.Add(transferPropertyDataCheckbox);

            // init property list
            propSelectionList.Items.Clear();

            // Unlike client mode, every supported property of the used types is listed, whether or
            // not it is process data.
            SortedDictionary<string, BACnetPropertyIdentifier> processDataProps = new SortedDictionary<string, BACnetPropertyIdentifier>();
            foreach (BACnetObjectType objType in m_usedObjTypes)
            {
                foreach (BACnetPropertyIdentifier propId in PropertyDescriptions.GetSupportedOnlineProps(objType, false))
                {
                    if (!processDataProps.ContainsKey(propId.ToString()))
                    {
                        processDataProps.Add(propId.ToString(), propId);
                    }

                    // command props?
                    PropEntryDesc pedesc = PropertyDescriptions.GetPropDesc((UInt32)propId);

                    // If any listed property is commandable for its type, identifiers 2001 to 2015
                    // are added as well. The name-keyed dictionary adds them only once, however
                    // many commandable properties there are.
                    if (pedesc.isCommandable((UInt16)objType, propId))
                    {
                        for (UInt16 cpropId = 2001; cpropId <= 2015; cpropId++)
                        {
                            BACnetPropertyIdentifier pid = (BACnetPropertyIdentifier)cpropId;

                            if (!processDataProps.ContainsKey(pid.ToString()))
                            {
                                processDataProps.Add(pid.ToString(), pid);
                            }                            
                        }
                    }
                }
            }

                 
            foreach (BACnetPropertyIdentifier propId in processDataProps.Values)
            {
                propSelectionList.Items.Add(propId);
            }
        }

        private void objectPage_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the state of every control into a new ProcessDataWizardOperation. Client mode
        /// takes the tick-modulo and in/out config flags. Server mode takes the reused checkboxes,
        /// encoding, transfer and copy settings. The operation is started, the progress dialog is
        /// shown modally, and this form closes once that dialog returns.
        /// </summary>
        private void applyButton_Click(object sender, EventArgs e)
        {
            this.pdWizOp = new ProcessDataWizardOperation();
            this.pdWizOp.bActivateProcessData = this.activateProcessDataCheckBox.Checked;
            this.pdWizOp.bDeactivateProcessData = this.deactivateProcessDataCheckBox.Checked;
            this.pdWizOp.activateProcessDataMode = this.activateProcessDataCombo.SelectedItem.ToString();
            this.pdWizOp.deActivateProcessDataMode = this.deactivateProcessDataCombo.SelectedItem.ToString();
            this.pdWizOp.bDeleteObjects = this.deleteObjectCheckbox.Checked;

            if (this.m_bClientMode)
            {
                this.pdWizOp.bOptimizeTickModulo = this.optimizeTickModuloCheckBox.Checked;
                this.pdWizOp.bChangePdInCfg = this.changePdInCfgCheckBox.Checked;
                this.pdWizOp.bChangePdOutCfg = this.changePdOutCheckBox.Checked;
                this.pdWizOp.bResetTickModulo = this.resetTickModuloCheckBox.Checked;
            }
            else
            {
                this.pdWizOp.bOfflineMode = this.m_bOfflineMode;

                // A connection is opened only when working online or when online data must be
                // copied into settings. It is disposed after the progress dialog has returned.
                if (!this.m_bOfflineMode || copyOnlineSettingsCheckbox.Checked)
                {
                    this.pdWizOp.conn = new BACnetConnectionBase(this.m_ipTreeItem, this.m_ipSysMan);
                }

                this.pdWizOp.bEnableOptProp = this.resetTickModuloCheckBox.Checked;
                this.pdWizOp.bDisableOptProp = this.optimizeTickModuloCheckBox.Checked;

                this.pdWizOp.bEnableWriteProt = this.enablePropertyWriteProt.Checked;
                this.pdWizOp.bDisableWriteProt = this.changePdInCfgCheckBox.Checked;

                this.pdWizOp.bChangeStringEncoding = this.changeEncodingCheckBox.Checked;
                this.pdWizOp.newStringEncoding = (TwinCAT.BACnet.BACnetDefinitions.StringEncodingTypes)stringEncodingSelection.SelectedItem;

                // The Tag holds an identifier only after a source object was chosen through the
                // picker. Until then, the transfer flag and source are left at their defaults.
                if (transferPropertySourceTextbox.Tag is BACnetObjectIdentifier)
                {
                    this.pdWizOp.bTransferPropertyData = transferPropertyDataCheckbox.Checked;
                    this.pdWizOp.transferPropertyDataSource = (TwinCAT.BACnet.BACnetDefinitions.BACnetObjectIdentifier)transferPropertySourceTextbox.Tag;
                }

                // Holding Shift while clicking Apply in settings mode also asks the copy step to
                // add missing properties.
                if (m_bOfflineMode && ((Control.ModifierKeys & Keys.Shift) != 0))
                {
                    this.pdWizOp.bCopyOnlineSettingsAddMissingProps = true;
                }

                this.pdWizOp.bCopyOnlineSettings = copyOnlineSettingsCheckbox.Checked;
            }

            this.pdWizOp.pdReadMode = this.pdReadMode.Text;
            this.pdWizOp.pdWriteMode = this.pdWriteMode.Text;
            // These Parse calls rely on the TextChanged handlers, which restore the last valid or
            // default text whenever the input fails to parse. That includes an empty box.
            this.pdWizOp.resubscriptionTime = UInt32.Parse(this.resubscriptionTextBox.Text);
            this.pdWizOp.pdInCycleTime = UInt32.Parse(this.pnInCycleTimeTextBox.Text);      
            this.pdWizOp.covInc = ParseHelper.ParseSingle(this.covIncrementTextBox.Text);
            this.pdWizOp.pdOutCycleTime = UInt32.Parse(this.pnOutCycleTimeTextBox.Text);
            this.pdWizOp.fixModulo = Byte.Parse(this.fixTickModuloTextBox.Text);
            this.pdWizOp.bClientMode = m_bClientMode;


            // With no priority chosen, null is passed rather than an empty string.
            if (priorityBox.SelectedItem != null)
            {
                this.pdWizOp.selectedPriority = this.priorityBox.SelectedItem.ToString();
            }
            else
            {
                this.pdWizOp.selectedPriority = null;
            }


            // Only checked items are collected, in list order. The items are the boxed
            // BACnetPropertyIdentifier values added when the list was filled.
            List<BACnetPropertyIdentifier> selProps = new List<BACnetPropertyIdentifier>();
            for (Int32 i = 0; i < this.propSelectionList.Items.Count; i++)
            {
                if (this.propSelectionList.GetItemChecked(i))
                {
                    selProps.Add((BACnetPropertyIdentifier)this.propSelectionList.Items[i]);
                }
            }
            this.pdWizOp.selectedProps = selProps;
            // The dictionary itself is handed over, including the bIsSelected flags kept current
            // by AfterCheck and entries under substitute keys.
            this.pdWizOp.objList = this.m_objList;
            this.pdWizOp.ipDevice = this.m_ipDevice;
            this.pdWizOp.ipSysMan = this.m_ipSysMan;


            progressDiag = new ObjectsWizardProgressDialog();
            // The operation is attached to the progress dialog before it starts. ShowDialog then
            // blocks until the progress dialog closes.
            progressDiag.SetAsyncOperation(this.pdWizOp);
            this.pdWizOp.StartProcessDataActions();
            progressDiag.ShowDialog();

            Close();

            if (this.pdWizOp.conn != null)
            {
                this.pdWizOp.conn.Dispose();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The Cancel button's DialogResult is already Cancel in the designer. Here it is set
            // explicitly before closing.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Enabling the fixed modulo enables its value box and clears the optimize option, so at
        /// most one of the two is checked.
        /// </summary>
        private void resetTickModuloCheckBox_Click(object sender, EventArgs e)
        {
            if (resetTickModuloCheckBox.Checked == true)
            {
                fixTickModuloTextBox.Enabled = true;
                optimizeTickModuloCheckBox.Checked = false;
            }
            else
            {
                fixTickModuloTextBox.Enabled = false;
            }
        }

        /// <summary>
        /// Checking optimize disables the fixed value box and clears the reset option. Unchecking
        /// it leaves both alone.
        /// </summary>
        private void optimizeTickModuloCheckBox_Click(object sender, EventArgs e)
        {
            if (optimizeTickModuloCheckBox.Checked == true)
            {
                fixTickModuloTextBox.Enabled = false;
                resetTickModuloCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Enables the read-mode, input cycle, resubscription and COV increment fields only while
        /// the input config change is checked.
        /// </summary>
        private void changePdInCfgCheckBox_Click(object sender, EventArgs e)
        {
            if (changePdInCfgCheckBox.Checked == true)
            {
                pdReadMode.Enabled = true;
                pnInCycleTimeTextBox.Enabled = true;
                resubscriptionTextBox.Enabled = true;
                covIncrementTextBox.Enabled = true;
            }
            else
            {
                pdReadMode.Enabled = false;
                pnInCycleTimeTextBox.Enabled = false;
                resubscriptionTextBox.Enabled = false;
                covIncrementTextBox.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the write-mode, output cycle and priority fields only while the output config
        /// change is checked.
        /// </summary>
        private void changePdOutCheckBox_Click(object sender, EventArgs e)
        {
            if (changePdOutCheckBox.Checked == true)
            {
                pdWriteMode.Enabled = true;
                pnOutCycleTimeTextBox.Enabled = true;
                priorityBox.Enabled = true;
            }
            else
            {
                pdWriteMode.Enabled = false;
                pnOutCycleTimeTextBox.Enabled = false;
                priorityBox.Enabled = false;
            }
        }

        /// <summary>
        /// Activate and deactivate exclude each other. Checking one clears the other and disables
        /// the other's mode combo.
        /// </summary>
        private void activateProcessDataCheckBox_Click(object sender, EventArgs e)
        {
            if (activateProcessDataCheckBox.Checked == true)
            {
                activateProcessDataCombo.Enabled = true;
                deactivateProcessDataCheckBox.Checked = false;
                deactivateProcessDataCombo.Enabled = false;
            }
            else
            {
                activateProcessDataCombo.Enabled = false;
            }
        }

        private void deactivateProcessDataCheckBox_Click(object sender, EventArgs e)
        {
            if (deactivateProcessDataCheckBox.Checked == true)
            {
                deactivateProcessDataCombo.Enabled = true;
                activateProcessDataCheckBox.Checked = false;
                activateProcessDataCombo.Enabled = false;
            }
            else
            {
                deactivateProcessDataCombo.Enabled = false;
            }
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// True for category nodes and structured-view objects, because both carry a
        /// structured-view identifier. False for the root, whose Tag is null because it was added
        /// by name only.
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
        /// Post-order search: true if this node or any descendant is checked. Every child is
        /// visited without stopping early.
        /// </summary>
        private bool HasSelectedChilds(TreeNode t)
        {
            bool ret = false;

            foreach (TreeNode child in t.Nodes)
            {
                if (HasSelectedChilds(child))
                {
                    ret = true;
                }
            }

            if (t.Checked || ret)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the checked-object icon (5) on a non-structured node when it or a descendant is
        /// checked, otherwise the plain object icon (2). The ImageIndex != 0 test keeps the client
        /// icon on the root. A root without that icon, as in server mode, gets the object icons
        /// too.
        /// </summary>
        private void UpdateObjectIcons(TreeNode objNode)
        {
            if (!IsStructuredViewNode(objNode))
            {
                if (HasSelectedChilds(objNode))
                {
                    if (objNode.ImageIndex != 0)
                    {
                        objNode.SelectedImageIndex = 5;
                        objNode.ImageIndex = 5;
                    }
                }
                else
                {
                    if (objNode.ImageIndex != 0)
                    {
                        objNode.SelectedImageIndex = 2;
                        objNode.ImageIndex = 2;
                    }
                }
            }
        }

        private void objSelectionView_AfterCheck(object sender, TreeViewEventArgs e)
        {
                       
            // Setting a child's Checked raises AfterCheck for that child, so the new state spreads
            // through the whole subtree.
            foreach (TreeNode tn in e.Node.Nodes)
            {
                if (e.Node.Checked)
                {
                    tn.Checked = true;
                }
                else
                {
                    tn.Checked = false;
                }
            }

            if (e.Node.Tag != null)
            {
                if (!IsStructuredViewNode(e.Node))
                {
                    // The keys are copied first because the loop writes back through the indexer,
                    // which would break an enumeration of the live Keys. The entry is matched on
                    // the identifier stored in ObjInfo plus the node text, so entries under
                    // substitute keys are found too.
                    foreach (BACnetObjectIdentifier key in new List<BACnetObjectIdentifier>(m_objList.Keys))
                    {
                        ObjInfo objInfo = m_objList[key];
                        if (objInfo.objId.Equals((BACnetObjectIdentifier)e.Node.Tag) && objInfo.name == e.Node.Text)
                        {
                            objInfo.bIsSelected = e.Node.Checked;
                            m_objList[key] = objInfo;
                        }
                    }

                }
               
             }

            // Only the node that changed gets its icon refreshed. Its parent and category keep
            // theirs.
            UpdateObjectIcons(e.Node);
            

        }

        /// <summary>
        /// Unchecks every category, which clears its leaves through AfterCheck, then checks exactly
        /// the leaves whose tag is in objList. It only looks two levels below the first root node.
        /// </summary>
        public void SetObjectSelection(List<BACnetObjectIdentifier> objList)
        {
            TreeNode root = objSelectionView.Nodes[0];

            TreeNode col;

            foreach (TreeNode node in root.Nodes)
            {
                col = (TreeNode)node;
                col.Checked = false;

                foreach (TreeNode subnode in col.Nodes)
                {
                    if (objList.Contains((BACnetObjectIdentifier)subnode.Tag))
                    {
                        subnode.Checked = true;
                    }
                    else
                    {
                        subnode.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the children first, then the node itself. The node's own AfterCheck sets all its
        /// children again, so the end state is a fully checked subtree.
        /// </summary>
        private void SelectTreeNode(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                SelectTreeNode(child);
            }

            node.Checked = true;
        }

        private void DeselectTreeNode(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                DeselectTreeNode(child);
            }

            node.Checked = false;
        }

        /// <summary>
        /// Select All acts on whichever tab is shown: tab 1 is the property list and tab 0 the
        /// object tree, going by the order the pages were added. On the property tab, only
        /// identifiers below 800 are checked.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (objPropTabControl.SelectedIndex == 1)
            {
                // prop page
                for (int i = 0; i < this.propSelectionList.Items.Count; i++)
                {
                    if (((uint)(BACnetPropertyIdentifier)propSelectionList.Items[i] < 800))
                    {
                        this.propSelectionList.SetItemChecked(i, true);
                    }

                }
            }

            if (objPropTabControl.SelectedIndex == 0)
            {
                // obj page
                foreach (TreeNode root in this.objSelectionView.Nodes)
                {
                    SelectTreeNode(root);
                }
            }
        }

        /// <summary>
        /// Deselect All clears every property regardless of its identifier, or the whole object
        /// tree.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (objPropTabControl.SelectedIndex == 1)
            {
                // prop page
                for (int i = 0; i < this.propSelectionList.Items.Count; i++)
                {
                    this.propSelectionList.SetItemChecked(i, false);
                }
            }

            if (objPropTabControl.SelectedIndex == 0)
            {
                // obj page
                foreach (TreeNode root in this.objSelectionView.Nodes)
                {
                    DeselectTreeNode(root);
                }
            }
        }

        private void tabControl1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The last parsable text is kept in Tag. Unparsable text, including an empty box or a
        /// value above 255, is replaced by that text, or by "0" before any valid edit. Setting Text
        /// again raises this handler once more. The restored text parses, so the recursion stops
        /// there.
        /// </summary>
        private void fixTickModuloTextBox_TextChanged(object sender, EventArgs e)
        {
            Byte value = 0;

            if (!Byte.TryParse(fixTickModuloTextBox.Text, out value))
            {
                if (fixTickModuloTextBox.Tag == null)
                {
                    fixTickModuloTextBox.Text = "0";
                }else
                {
                    fixTickModuloTextBox.Text = (string)fixTickModuloTextBox.Tag;
                }
            }else{
                fixTickModuloTextBox.Tag = fixTickModuloTextBox.Text;
            }
        }

        /// <summary>
        /// Same scheme for the input cycle time, falling back to "1000". The designer sets the
        /// initial text before attaching this handler, so Tag stays null until the first valid
        /// edit.
        /// </summary>
        private void pnInCycleTimeTextBox_TextChanged(object sender, EventArgs e)
        {
            UInt32 value = 0;

            if (!UInt32.TryParse(pnInCycleTimeTextBox.Text, out value))
            {
                if (pnInCycleTimeTextBox.Tag == null)
                {
                    pnInCycleTimeTextBox.Text = "1000";
                }else{
                    pnInCycleTimeTextBox.Text = (string)pnInCycleTimeTextBox.Tag;
                }
            }else{
                pnInCycleTimeTextBox.Tag = pnInCycleTimeTextBox.Text;
            }
        }

        /// <summary>
        /// Same scheme using float.TryParse, falling back to "0". Apply parses the text with
        /// ParseHelper.ParseSingle instead.
        /// </summary>
        private void covIncrementTextBox_TextChanged(object sender, EventArgs e)
        {
            float value = 0;

            if (!float.TryParse(covIncrementTextBox.Text, out value))
            {
                if (covIncrementTextBox.Tag == null)
                {
                    covIncrementTextBox.Text = "0";
                }else{
                    covIncrementTextBox.Text = (string)covIncrementTextBox.Tag;
                }
            }else{
                covIncrementTextBox.Tag = covIncrementTextBox.Text;
            }
        }


        /// <summary>
        /// Same scheme for the output cycle time, falling back to "1000".
        /// </summary>
        private void pnOutCycleTimeTextBox_TextChanged(object sender, EventArgs e)
        {
            UInt32 value = 0;

            if (!UInt32.TryParse(pnOutCycleTimeTextBox.Text, out value))
            {
                if (pnOutCycleTimeTextBox.Tag == null)
                {
                    pnOutCycleTimeTextBox.Text = "1000";
                }else{
                    pnOutCycleTimeTextBox.Text = (string)pnOutCycleTimeTextBox.Tag;
                }
            }else{
                pnOutCycleTimeTextBox.Tag = pnOutCycleTimeTextBox.Text;
            }

        }

        /// <summary>
        /// Same scheme for the resubscription interval, falling back to "240".
        /// </summary>
        private void resubscriptionTextBox_TextChanged(object sender, EventArgs e)
        {

            UInt32 value = 0;

            if (!UInt32.TryParse(resubscriptionTextBox.Text, out value))
            {
                if (resubscriptionTextBox.Tag == null)
                {
                    resubscriptionTextBox.Text = "240";
                }
                else
                {
                    resubscriptionTextBox.Text = (string)resubscriptionTextBox.Tag;
                }
            }
            else
            {
                resubscriptionTextBox.Tag = resubscriptionTextBox.Text;
            }
        }

        private void changeEncodingCheckBox_Click(object sender, EventArgs e)
        {
            this.stringEncodingSelection.Enabled = changeEncodingCheckBox.Checked;
        }

        /// <summary>
        /// The source label, text box and picker button follow the clone checkbox together.
        /// </summary>
        private void transferPropertyDataCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            this.transferPropertySelectButton.Enabled = transferPropertyDataCheckbox.Checked;
            this.transferPropertySourceTextbox.Enabled = transferPropertyDataCheckbox.Checked;
            this.transferPropertySourceLabel.Enabled = transferPropertyDataCheckbox.Checked;
        }

        /// <summary>
        /// Opens the property selection dialog on the device item. On OK, the chosen object is
        /// shown as text and stored in Tag, which Apply reads. An exception while reading the
        /// selection leaves the previous text and Tag unchanged.
        /// </summary>
        private void transferPropertySelectButton_Click(object sender, EventArgs e)
        {
           
     

            if (m_ipTreeItem != null)
            {
               
                
                PropertySelectionDialog diag = new PropertySelectionDialog();

                diag.Init(m_ipTreeItem, true, false, true, false);
            

                if (diag.ShowDialog() == DialogResult.OK)
                {
                    try
                    {

                        BACnetObjectIdentifier objId = diag.GetSelectedSingleObject();
                        this.transferPropertySourceTextbox.Text = objId.ToString();
                        this.transferPropertySourceTextbox.Tag = objId;
                        
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the context menu, then the form
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It creates every control, sets captions, default texts and enabled
        /// states, and wires the event handlers above. Each text box handler is attached after its
        /// initial Text is set, so the defaults do not pass through the validation handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.applyButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.objPropTabControl = new System.Windows.Forms.TabControl();
            this.objectPage = new System.Windows.Forms.TabPage();
            this.objSelectionView = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.propPage = new System.Windows.Forms.TabPage();
            this.propSelectionList = new System.Windows.Forms.CheckedListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.enablePropertyWriteProt = new System.Windows.Forms.CheckBox();
            this.activateProcessDataCombo = new System.Windows.Forms.ComboBox();
            this.priorityBox = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.pnOutCycleTimeTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.pdWriteMode = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.changePdOutCheckBox = new System.Windows.Forms.CheckBox();
            this.covIncrementTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.fixTickModuloTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.resubscriptionTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pnInCycleTimeTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pdReadMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.resetTickModuloCheckBox = new System.Windows.Forms.CheckBox();
            this.optimizeTickModuloCheckBox = new System.Windows.Forms.CheckBox();
            this.changePdInCfgCheckBox = new System.Windows.Forms.CheckBox();
            this.deactivateProcessDataCheckBox = new System.Windows.Forms.CheckBox();
            this.activateProcessDataCheckBox = new System.Windows.Forms.CheckBox();
            this.deactivateProcessDataCombo = new System.Windows.Forms.ComboBox();
            this.stringEncodingSelection = new System.Windows.Forms.ComboBox();
            this.changeEncodingCheckBox = new System.Windows.Forms.CheckBox();
            this.transferPropertySelectButton = new System.Windows.Forms.Button();
            this.transferPropertySourceTextbox = new System.Windows.Forms.TextBox();
            this.transferPropertySourceLabel = new System.Windows.Forms.Label();
            this.transferPropertyDataCheckbox = new System.Windows.Forms.CheckBox();
            this.copyOnlineSettingsCheckbox = new System.Windows.Forms.CheckBox();
            this.deleteObjectCheckbox = new System.Windows.Forms.CheckBox();
            this.objPropTabControl.SuspendLayout();
            this.objectPage.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.propPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.applyButton.Location = new System.Drawing.Point(508, 415);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 3;
            this.applyButton.Text = "Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(411, 415);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // objPropTabControl
            // 
            this.objPropTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.objPropTabControl.Controls.Add(this.objectPage);
            this.objPropTabControl.Controls.Add(this.propPage);
            this.objPropTabControl.Location = new System.Drawing.Point(5, 3);
            this.objPropTabControl.Name = "objPropTabControl";
            this.objPropTabControl.SelectedIndex = 0;
            this.objPropTabControl.Size = new System.Drawing.Size(250, 405);
            this.objPropTabControl.TabIndex = 0;
            this.objPropTabControl.Click += new System.EventHandler(this.tabControl1_Click);
            // 
            // objectPage
            // 
            this.objectPage.Controls.Add(this.objSelectionView);
            this.objectPage.Location = new System.Drawing.Point(4, 22);
            this.objectPage.Name = "objectPage";
            this.objectPage.Padding = new System.Windows.Forms.Padding(3);
            this.objectPage.Size = new System.Drawing.Size(242, 379);
            this.objectPage.TabIndex = 1;
            this.objectPage.Text = "Select Objects";
            this.objectPage.UseVisualStyleBackColor = true;
            this.objectPage.Click += new System.EventHandler(this.objectPage_Click);
            // 
            // objSelectionView
            // 
            this.objSelectionView.CheckBoxes = true;
            this.objSelectionView.ContextMenuStrip = this.contextMenuStrip1;
            this.objSelectionView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objSelectionView.Location = new System.Drawing.Point(3, 3);
            this.objSelectionView.Name = "objSelectionView";
            this.objSelectionView.Size = new System.Drawing.Size(236, 373);
            this.objSelectionView.TabIndex = 0;
            this.objSelectionView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.objSelectionView_AfterCheck);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(136, 48);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(135, 22);
            this.toolStripMenuItem1.Text = "Select All";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(135, 22);
            this.toolStripMenuItem2.Text = "Deselect All";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // propPage
            // 
            this.propPage.Controls.Add(this.propSelectionList);
            this.propPage.Location = new System.Drawing.Point(4, 22);
            this.propPage.Name = "propPage";
            this.propPage.Padding = new System.Windows.Forms.Padding(3);
            this.propPage.Size = new System.Drawing.Size(242, 370);
            this.propPage.TabIndex = 0;
            this.propPage.Text = "Select Properties";
            this.propPage.UseVisualStyleBackColor = true;
            // 
            // propSelectionList
            // 
            this.propSelectionList.CheckOnClick = true;
            this.propSelectionList.ContextMenuStrip = this.contextMenuStrip1;
            this.propSelectionList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propSelectionList.FormattingEnabled = true;
            this.propSelectionList.Location = new System.Drawing.Point(3, 3);
            this.propSelectionList.Name = "propSelectionList";
            this.propSelectionList.Size = new System.Drawing.Size(236, 364);
            this.propSelectionList.TabIndex = 0;
            this.propSelectionList.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.deleteObjectCheckbox);
            this.groupBox1.Controls.Add(this.enablePropertyWriteProt);
            this.groupBox1.Controls.Add(this.activateProcessDataCombo);
            this.groupBox1.Controls.Add(this.priorityBox);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.pnOutCycleTimeTextBox);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.pdWriteMode);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.changePdOutCheckBox);
            this.groupBox1.Controls.Add(this.covIncrementTextBox);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.fixTickModuloTextBox);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.resubscriptionTextBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.pnInCycleTimeTextBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.pdReadMode);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.resetTickModuloCheckBox);
            this.groupBox1.Controls.Add(this.optimizeTickModuloCheckBox);
            this.groupBox1.Controls.Add(this.changePdInCfgCheckBox);
            this.groupBox1.Controls.Add(this.deactivateProcessDataCheckBox);
            this.groupBox1.Controls.Add(this.activateProcessDataCheckBox);
            this.groupBox1.Controls.Add(this.deactivateProcessDataCombo);
            this.groupBox1.Controls.Add(this.stringEncodingSelection);
            this.groupBox1.Controls.Add(this.changeEncodingCheckBox);
            this.groupBox1.Controls.Add(this.transferPropertySelectButton);
            this.groupBox1.Controls.Add(this.transferPropertySourceTextbox);
            this.groupBox1.Controls.Add(this.transferPropertySourceLabel);
            this.groupBox1.Controls.Add(this.transferPropertyDataCheckbox);
            this.groupBox1.Location = new System.Drawing.Point(263, 18);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(320, 390);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Operations";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // enablePropertyWriteProt
            // 
            this.enablePropertyWriteProt.AutoSize = true;
            this.enablePropertyWriteProt.Location = new System.Drawing.Point(6, 110);
            this.enablePropertyWriteProt.Name = "enablePropertyWriteProt";
            this.enablePropertyWriteProt.Size = new System.Drawing.Size(175, 17);
            this.enablePropertyWriteProt.TabIndex = 24;
            this.enablePropertyWriteProt.Text = "Enable property write protection";
            this.enablePropertyWriteProt.UseVisualStyleBackColor = true;
            this.enablePropertyWriteProt.Visible = false;
            // 
            // activateProcessDataCombo
            // 
            this.activateProcessDataCombo.Enabled = false;
            this.activateProcessDataCombo.FormattingEnabled = true;
            this.activateProcessDataCombo.Items.AddRange(new object[] {
            "ReadWrite",
            "Read",
            "Write"});
            this.activateProcessDataCombo.Location = new System.Drawing.Point(184, 15);
            this.activateProcessDataCombo.Name = "activateProcessDataCombo";
            this.activateProcessDataCombo.Size = new System.Drawing.Size(121, 21);
            this.activateProcessDataCombo.TabIndex = 22;
            // 
            // priorityBox
            // 
            this.priorityBox.Enabled = false;
            this.priorityBox.FormattingEnabled = true;
            this.priorityBox.Items.AddRange(new object[] {
            "Priority_1",
            "Priority_2",
            "Priority_3",
            "Priority_4",
            "Priority_5",
            "Priority_6",
            "Priority_7",
            "Priority_8",
            "Priority_9",
            "Priority_10",
            "Priority_11",
            "Priority_12",
            "Priority_13",
            "Priority_14",
            "Priority_15",
            "Priority_16"});
            this.priorityBox.Location = new System.Drawing.Point(184, 338);
            this.priorityBox.Name = "priorityBox";
            this.priorityBox.Size = new System.Drawing.Size(121, 21);
            this.priorityBox.TabIndex = 21;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(23, 341);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 13);
            this.label8.TabIndex = 20;
            this.label8.Text = "Priority";
            // 
            // pnOutCycleTimeTextBox
            // 
            this.pnOutCycleTimeTextBox.Enabled = false;
            this.pnOutCycleTimeTextBox.Location = new System.Drawing.Point(184, 312);
            this.pnOutCycleTimeTextBox.Name = "pnOutCycleTimeTextBox";
            this.pnOutCycleTimeTextBox.Size = new System.Drawing.Size(121, 20);
            this.pnOutCycleTimeTextBox.TabIndex = 19;
            this.pnOutCycleTimeTextBox.Text = "1000";
            this.pnOutCycleTimeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.pnOutCycleTimeTextBox.TextChanged += new System.EventHandler(this.pnOutCycleTimeTextBox_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(23, 313);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(81, 13);
            this.label6.TabIndex = 18;
            this.label6.Text = "Cycle Time (ms)";
            // 
            // pdWriteMode
            // 
            this.pdWriteMode.Enabled = false;
            this.pdWriteMode.FormattingEnabled = true;
            this.pdWriteMode.Items.AddRange(new object[] {
            "OnChange",
            "Periodic"});
            this.pdWriteMode.Location = new System.Drawing.Point(184, 284);
            this.pdWriteMode.Name = "pdWriteMode";
            this.pdWriteMode.Size = new System.Drawing.Size(121, 21);
            this.pdWriteMode.TabIndex = 17;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(23, 287);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(129, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Process Data Write Mode";
            // 
            // changePdOutCheckBox
            // 
            this.changePdOutCheckBox.AutoSize = true;
            this.changePdOutCheckBox.Location = new System.Drawing.Point(6, 261);
            this.changePdOutCheckBox.Name = "changePdOutCheckBox";
            this.changePdOutCheckBox.Size = new System.Drawing.Size(249, 17);
            this.changePdOutCheckBox.TabIndex = 15;
            this.changePdOutCheckBox.Text = "Change Process Data Out Configuration (Write)";
            this.changePdOutCheckBox.UseVisualStyleBackColor = true;
            this.changePdOutCheckBox.Click += new System.EventHandler(this.changePdOutCheckBox_Click);
            // 
            // covIncrementTextBox
            // 
            this.covIncrementTextBox.Enabled = false;
            this.covIncrementTextBox.Location = new System.Drawing.Point(184, 235);
            this.covIncrementTextBox.Name = "covIncrementTextBox";
            this.covIncrementTextBox.Size = new System.Drawing.Size(121, 20);
            this.covIncrementTextBox.TabIndex = 14;
            this.covIncrementTextBox.Text = "0";
            this.covIncrementTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.covIncrementTextBox.TextChanged += new System.EventHandler(this.covIncrementTextBox_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(23, 236);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "COV Increment";
            // 
            // fixTickModuloTextBox
            // 
            this.fixTickModuloTextBox.Enabled = false;
            this.fixTickModuloTextBox.Location = new System.Drawing.Point(184, 111);
            this.fixTickModuloTextBox.Name = "fixTickModuloTextBox";
            this.fixTickModuloTextBox.Size = new System.Drawing.Size(121, 20);
            this.fixTickModuloTextBox.TabIndex = 12;
            this.fixTickModuloTextBox.Text = "0";
            this.fixTickModuloTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.fixTickModuloTextBox.TextChanged += new System.EventHandler(this.fixTickModuloTextBox_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(23, 112);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Tick Modulo";
            // 
            // resubscriptionTextBox
            // 
            this.resubscriptionTextBox.Enabled = false;
            this.resubscriptionTextBox.Location = new System.Drawing.Point(184, 207);
            this.resubscriptionTextBox.Name = "resubscriptionTextBox";
            this.resubscriptionTextBox.Size = new System.Drawing.Size(121, 20);
            this.resubscriptionTextBox.TabIndex = 10;
            this.resubscriptionTextBox.Text = "240";
            this.resubscriptionTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.resubscriptionTextBox.TextChanged += new System.EventHandler(this.resubscriptionTextBox_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 210);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(129, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Resubscription Interval (s)";
            // 
            // pnInCycleTimeTextBox
            // 
            this.pnInCycleTimeTextBox.Enabled = false;
            this.pnInCycleTimeTextBox.Location = new System.Drawing.Point(184, 183);
            this.pnInCycleTimeTextBox.Name = "pnInCycleTimeTextBox";
            this.pnInCycleTimeTextBox.Size = new System.Drawing.Size(121, 20);
            this.pnInCycleTimeTextBox.TabIndex = 8;
            this.pnInCycleTimeTextBox.Text = "1000";
            this.pnInCycleTimeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.pnInCycleTimeTextBox.TextChanged += new System.EventHandler(this.pnInCycleTimeTextBox_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 180);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Cycle Time (ms)";
            // 
            // pdReadMode
            // 
            this.pdReadMode.Enabled = false;
            this.pdReadMode.FormattingEnabled = true;
            this.pdReadMode.Items.AddRange(new object[] {
            "COV",
            "COV and Polling",
            "Polling"});
            this.pdReadMode.Location = new System.Drawing.Point(184, 155);
            this.pdReadMode.Name = "pdReadMode";
            this.pdReadMode.Size = new System.Drawing.Size(121, 21);
            this.pdReadMode.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 158);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Process Data Read Mode";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // resetTickModuloCheckBox
            // 
            this.resetTickModuloCheckBox.AutoSize = true;
            this.resetTickModuloCheckBox.Location = new System.Drawing.Point(6, 88);
            this.resetTickModuloCheckBox.Name = "resetTickModuloCheckBox";
            this.resetTickModuloCheckBox.Size = new System.Drawing.Size(254, 17);
            this.resetTickModuloCheckBox.TabIndex = 4;
            this.resetTickModuloCheckBox.Text = "Set fix Process Data Access Time (Tick Modulo)";
            this.resetTickModuloCheckBox.UseVisualStyleBackColor = true;
            this.resetTickModuloCheckBox.Click += new System.EventHandler(this.resetTickModuloCheckBox_Click);
            // 
            // optimizeTickModuloCheckBox
            // 
            this.optimizeTickModuloCheckBox.AutoSize = true;
            this.optimizeTickModuloCheckBox.Location = new System.Drawing.Point(6, 65);
            this.optimizeTickModuloCheckBox.Name = "optimizeTickModuloCheckBox";
            this.optimizeTickModuloCheckBox.Size = new System.Drawing.Size(239, 17);
            this.optimizeTickModuloCheckBox.TabIndex = 3;
            this.optimizeTickModuloCheckBox.Text = "Optimize Process Data Access (Tick Modulo)";
            this.optimizeTickModuloCheckBox.UseVisualStyleBackColor = true;
            this.optimizeTickModuloCheckBox.Click += new System.EventHandler(this.optimizeTickModuloCheckBox_Click);
            // 
            // changePdInCfgCheckBox
            // 
            this.changePdInCfgCheckBox.AutoSize = true;
            this.changePdInCfgCheckBox.Location = new System.Drawing.Point(6, 133);
            this.changePdInCfgCheckBox.Name = "changePdInCfgCheckBox";
            this.changePdInCfgCheckBox.Size = new System.Drawing.Size(242, 17);
            this.changePdInCfgCheckBox.TabIndex = 2;
            this.changePdInCfgCheckBox.Text = "Change Process Data In Configuration (Read)";
            this.changePdInCfgCheckBox.UseVisualStyleBackColor = true;
            this.changePdInCfgCheckBox.Click += new System.EventHandler(this.changePdInCfgCheckBox_Click);
            // 
            // deactivateProcessDataCheckBox
            // 
            this.deactivateProcessDataCheckBox.AutoSize = true;
            this.deactivateProcessDataCheckBox.Location = new System.Drawing.Point(6, 42);
            this.deactivateProcessDataCheckBox.Name = "deactivateProcessDataCheckBox";
            this.deactivateProcessDataCheckBox.Size = new System.Drawing.Size(145, 17);
            this.deactivateProcessDataCheckBox.TabIndex = 1;
            this.deactivateProcessDataCheckBox.Text = "Deactivate Process Data";
            this.deactivateProcessDataCheckBox.UseVisualStyleBackColor = true;
            this.deactivateProcessDataCheckBox.Click += new System.EventHandler(this.deactivateProcessDataCheckBox_Click);
            // 
            // activateProcessDataCheckBox
            // 
            this.activateProcessDataCheckBox.AutoSize = true;
            this.activateProcessDataCheckBox.Location = new System.Drawing.Point(6, 19);
            this.activateProcessDataCheckBox.Name = "activateProcessDataCheckBox";
            this.activateProcessDataCheckBox.Size = new System.Drawing.Size(132, 17);
            this.activateProcessDataCheckBox.TabIndex = 0;
            this.activateProcessDataCheckBox.Text = "Activate Process Data";
            this.activateProcessDataCheckBox.UseVisualStyleBackColor = true;
            this.activateProcessDataCheckBox.Click += new System.EventHandler(this.activateProcessDataCheckBox_Click);
            // 
            // deactivateProcessDataCombo
            // 
            this.deactivateProcessDataCombo.Enabled = false;
            this.deactivateProcessDataCombo.FormattingEnabled = true;
            this.deactivateProcessDataCombo.Items.AddRange(new object[] {
            "ReadWrite",
            "Read",
            "Write"});
            this.deactivateProcessDataCombo.Location = new System.Drawing.Point(184, 42);
            this.deactivateProcessDataCombo.Name = "deactivateProcessDataCombo";
            this.deactivateProcessDataCombo.Size = new System.Drawing.Size(121, 21);
            this.deactivateProcessDataCombo.TabIndex = 23;
            // 
            // stringEncodingSelection
            // 
            this.stringEncodingSelection.Enabled = false;
            this.stringEncodingSelection.FormattingEnabled = true;
            this.stringEncodingSelection.Location = new System.Drawing.Point(184, 155);
            this.stringEncodingSelection.Margin = new System.Windows.Forms.Padding(4);
            this.stringEncodingSelection.Name = "stringEncodingSelection";
            this.stringEncodingSelection.Size = new System.Drawing.Size(121, 21);
            this.stringEncodingSelection.TabIndex = 26;
            // 
            // changeEncodingCheckBox
            // 
            this.changeEncodingCheckBox.AutoSize = true;
            this.changeEncodingCheckBox.Location = new System.Drawing.Point(6, 157);
            this.changeEncodingCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.changeEncodingCheckBox.Name = "changeEncodingCheckBox";
            this.changeEncodingCheckBox.Size = new System.Drawing.Size(141, 17);
            this.changeEncodingCheckBox.TabIndex = 25;
            this.changeEncodingCheckBox.Text = "Change String Encoding";
            this.changeEncodingCheckBox.UseVisualStyleBackColor = true;
            this.changeEncodingCheckBox.Click += new System.EventHandler(this.changeEncodingCheckBox_Click);
            // 
            // transferPropertySelectButton
            // 
            this.transferPropertySelectButton.Enabled = false;
            this.transferPropertySelectButton.Location = new System.Drawing.Point(122, 198);
            this.transferPropertySelectButton.Margin = new System.Windows.Forms.Padding(4);
            this.transferPropertySelectButton.Name = "transferPropertySelectButton";
            this.transferPropertySelectButton.Size = new System.Drawing.Size(31, 20);
            this.transferPropertySelectButton.TabIndex = 28;
            this.transferPropertySelectButton.Text = "...";
            this.transferPropertySelectButton.UseVisualStyleBackColor = true;
            this.transferPropertySelectButton.Click += new System.EventHandler(this.transferPropertySelectButton_Click);
            // 
            // transferPropertySourceTextbox
            // 
            this.transferPropertySourceTextbox.Enabled = false;
            this.transferPropertySourceTextbox.Location = new System.Drawing.Point(161, 198);
            this.transferPropertySourceTextbox.Margin = new System.Windows.Forms.Padding(4);
            this.transferPropertySourceTextbox.Name = "transferPropertySourceTextbox";
            this.transferPropertySourceTextbox.ReadOnly = true;
            this.transferPropertySourceTextbox.Size = new System.Drawing.Size(144, 20);
            this.transferPropertySourceTextbox.TabIndex = 27;
            // 
            // transferPropertySourceLabel
            // 
            this.transferPropertySourceLabel.AutoSize = true;
            this.transferPropertySourceLabel.Enabled = false;
            this.transferPropertySourceLabel.Location = new System.Drawing.Point(36, 201);
            this.transferPropertySourceLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.transferPropertySourceLabel.Name = "transferPropertySourceLabel";
            this.transferPropertySourceLabel.Size = new System.Drawing.Size(78, 13);
            this.transferPropertySourceLabel.TabIndex = 26;
            this.transferPropertySourceLabel.Text = "Source Object:";
            // 
            // transferPropertyDataCheckbox
            // 
            this.transferPropertyDataCheckbox.AutoSize = true;
            this.transferPropertyDataCheckbox.Location = new System.Drawing.Point(6, 179);
            this.transferPropertyDataCheckbox.Margin = new System.Windows.Forms.Padding(4);
            this.transferPropertyDataCheckbox.Name = "transferPropertyDataCheckbox";
            this.transferPropertyDataCheckbox.Size = new System.Drawing.Size(168, 17);
            this.transferPropertyDataCheckbox.TabIndex = 25;
            this.transferPropertyDataCheckbox.Text = "Clone Property Data (Settings)";
            this.transferPropertyDataCheckbox.UseVisualStyleBackColor = true;
            this.transferPropertyDataCheckbox.CheckedChanged += new System.EventHandler(this.transferPropertyDataCheckbox_CheckedChanged);
            // 
            // copyOnlineSettingsCheckbox
            // 
            this.copyOnlineSettingsCheckbox.AutoSize = true;
            this.copyOnlineSettingsCheckbox.Location = new System.Drawing.Point(6, 221);
            this.copyOnlineSettingsCheckbox.Name = "copyOnlineSettingsCheckbox";
            this.copyOnlineSettingsCheckbox.Size = new System.Drawing.Size(183, 17);
            this.copyOnlineSettingsCheckbox.TabIndex = 29;
            this.copyOnlineSettingsCheckbox.Text = "Transfer Data (Online to Settings)";
            this.copyOnlineSettingsCheckbox.UseVisualStyleBackColor = true;
            // 
            // deleteObjectCheckbox
            // 
            this.deleteObjectCheckbox.AutoSize = true;
            this.deleteObjectCheckbox.Location = new System.Drawing.Point(6, 365);
            this.deleteObjectCheckbox.Name = "deleteObjectCheckbox";
            this.deleteObjectCheckbox.Size = new System.Drawing.Size(96, 17);
            this.deleteObjectCheckbox.TabIndex = 29;
            this.deleteObjectCheckbox.Text = "Delete Objects";
            this.deleteObjectCheckbox.UseVisualStyleBackColor = true;
            // 
            // ProcessDataWizardDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(594, 443);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.objPropTabControl);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Name = "ProcessDataWizardDialog";
            this.Text = "BACnet/IP Property Wizard";
            this.objPropTabControl.ResumeLayout(false);
            this.objectPage.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.propPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// Page 0 holds the object tree and page 1 the property list. The Select/Deselect All
        /// handlers rely on this order.
        /// </summary>
        private System.Windows.Forms.TabControl objPropTabControl;
        private System.Windows.Forms.TabPage objectPage;
        private System.Windows.Forms.TabPage propPage;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox activateProcessDataCheckBox;
        /// <summary>
        /// Also reused in server mode as "Enable optional property".
        /// </summary>
        private System.Windows.Forms.CheckBox resetTickModuloCheckBox;
        /// <summary>
        /// Also reused in server mode as "Disable optional property".
        /// </summary>
        private System.Windows.Forms.CheckBox optimizeTickModuloCheckBox;
        /// <summary>
        /// Also reused in server mode as "Disable property write protection".
        /// </summary>
        private System.Windows.Forms.CheckBox changePdInCfgCheckBox;
        private System.Windows.Forms.CheckBox deactivateProcessDataCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox resubscriptionTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox pnInCycleTimeTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox pdReadMode;
        /// <summary>
        /// Tag holds the last text that parsed as a byte.
        /// </summary>
        private System.Windows.Forms.TextBox fixTickModuloTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox priorityBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox pnOutCycleTimeTextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox pdWriteMode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox changePdOutCheckBox;
        private System.Windows.Forms.TextBox covIncrementTextBox;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Root, then category nodes, then object leaves. Leaf tags are object identifiers, and
        /// category tags are structured-view identifiers with instance 0.
        /// </summary>
        private System.Windows.Forms.TreeView objSelectionView;
        private System.Windows.Forms.CheckedListBox propSelectionList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ComboBox deactivateProcessDataCombo;
        private System.Windows.Forms.ComboBox activateProcessDataCombo;
        /// <summary>
        /// Invisible until ActivateServerMode shows it.
        /// </summary>
        private System.Windows.Forms.CheckBox enablePropertyWriteProt;
        private System.Windows.Forms.ComboBox stringEncodingSelection;
        private System.Windows.Forms.CheckBox changeEncodingCheckBox;
        private System.Windows.Forms.CheckBox transferPropertyDataCheckbox;
        private System.Windows.Forms.Button transferPropertySelectButton;
        /// <summary>
        /// Read-only. Its Tag holds the chosen source identifier, and Apply transfers property data
        /// only when it does.
        /// </summary>
        private System.Windows.Forms.TextBox transferPropertySourceTextbox;
        private System.Windows.Forms.Label transferPropertySourceLabel;
        private System.Windows.Forms.CheckBox copyOnlineSettingsCheckbox;
        private System.Windows.Forms.CheckBox deleteObjectCheckbox;
    }
}
