/*
 * A Windows Forms dialog that lets the user pick BACnet objects and properties, choose bulk
 * operations, and then run them through a ProcessDataWizardOperation. After construction, the
 * caller fills it with InitClientSettings. That method reads the object items under a tree item
 * into m_objList and builds a type-grouped checkbox tree and a property list. ActivateServerMode
 * swaps the operation checkboxes for a server set, relabels them and replaces the property list.
 * Tree check changes write each object's bIsSelected flag back into m_objList. The Apply button
 * copies every control value into a new operation, starts it and waits on a modal progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TCatSysManagerLib;
using BACnetExtensionCtrl.ExtentionHelper;
using BACnetDefinitions;
using TwinCAT.BACnet.Extension;

namespace BACnetExtensionCtrl.Controls {
	public partial class ProcessDataWizardDialog : Form {

		/// <summary>
		/// Stored by InitClientSettings and only handed on to the operation in applyButton_Click.
		/// </summary>
		private ITcSysManager2 m_ipSysMan;
		/// <summary>
		/// Set to the Parent of the item given to InitClientSettings and passed on as
		/// pdWizOp.ipDevice.
		/// </summary>
		private ITcSmTreeItem m_ipDevice; // NOT THE CLIENT!!!
		/// <summary>
		/// Every object kept by InitObjects at any depth, keyed by identifier; the tree's
		/// AfterCheck handler updates bIsSelected here, and Apply hands this same dictionary to the
		/// operation.
		/// </summary>
		private Dictionary<BACnetObjectIdentifier, ProcessDataWizardOperation.ObjInfo> m_objList = new Dictionary<BACnetObjectIdentifier, ProcessDataWizardOperation.ObjInfo>();
		/// <summary>
		/// Stays true until ActivateServerMode runs; Apply uses it to decide which operation flags
		/// the shared checkboxes set.
		/// </summary>
		private bool m_bClientMode = true;
		/// <summary>
		/// The icons are static, but each constructor call loads them again and overwrites the
		/// previous instances.
		/// </summary>
		private static Icon clientIcon;
		private static Icon serverIcon;
		private static Icon objectIcon;
		private static Icon propertyIcon;
		private static Icon propertySelIcon;
		private static Icon objectSelIcon;
		private static Icon structViewIcon;
		private ObjectsWizardProgressDialog progressDiag;
		private ProcessDataWizardOperation pdWizOp;

		/// <summary>
		/// The order of the Images.Add calls fixes the image indices used elsewhere: 0 client, 1
		/// server, 2 object, 3 property, 4 checked property, 5 checked object, 6 structured view.
		/// Both activation combos start at index 0 ("ReadWrite"), so their SelectedItem is never
		/// null when Apply reads it.
		/// </summary>
		public ProcessDataWizardDialog() {
			InitializeComponent();
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			clientIcon = new Icon(assembly.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetClient.ico"), new Size(16,16));
			serverIcon = new Icon(assembly.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetServer.ico"), new Size(16, 16));
			objectIcon = new Icon(assembly.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetObject.ico"), new Size(16, 16));
			propertyIcon = new Icon(assembly.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetProperty.ico"), new Size(16, 16));
			propertySelIcon = new Icon(assembly.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetPropertyChecked.ico"), new Size(16, 16));
			objectSelIcon = new Icon(assembly.GetManifestResourceStream("BACnetExtensionCtrl.Resources.BACnetObjectChecked.ico"), new Size(16, 16));
			structViewIcon = new Icon(assembly.GetManifestResourceStream("BACnetExtensionCtrl.Resources.StructuredView.ico"), new Size(16, 16));
			objSelectionView.ImageList = new ImageList();
			objSelectionView.ImageList.Images.Add(clientIcon);
			objSelectionView.ImageList.Images.Add(serverIcon);
			objSelectionView.ImageList.Images.Add(objectIcon);
			objSelectionView.ImageList.Images.Add(propertyIcon);
			objSelectionView.ImageList.Images.Add(propertySelIcon);
			objSelectionView.ImageList.Images.Add(objectSelIcon);
			objSelectionView.ImageList.Images.Add(structViewIcon);
			activateProcessDataCombo.SelectedIndex = 0;
			deactivateProcessDataCombo.SelectedIndex = 0;
		}

		/// <summary>
		/// Clears the group box and re-adds only the activate/deactivate pairs, the two relabelled
		/// tick-modulo boxes, the write-protection box and the relabelled read-config box. The
		/// read/write configuration fields are no longer shown, though Apply still parses their
		/// text.
		/// </summary>
		public void ActivateServerMode() {
			m_bClientMode = false;
			groupBox1.Controls.Clear();
			groupBox1.Controls.Add(activateProcessDataCheckBox);
			groupBox1.Controls.Add(deactivateProcessDataCheckBox);
            groupBox1.Controls.Add(activateProcessDataCombo);
            groupBox1.Controls.Add(deactivateProcessDataCombo);
			optimizeTickModuloCheckBox.Text = "Disable optional property";
			groupBox1.Controls.Add(optimizeTickModuloCheckBox);
			resetTickModuloCheckBox.Text = "Enable optional property";
			groupBox1.Controls.Add(resetTickModuloCheckBox);
            enablePropertyWriteProt.Visible = true;
            groupBox1.Controls.Add(enablePropertyWriteProt);
			changePdInCfgCheckBox.Text = "Disable property write protection";
			groupBox1.Controls.Add(changePdInCfgCheckBox);
			// The property list is emptied here and rebuilt with identifiers below 800, 1031 to
			// 1048 and 2001 to 2015, ordered by name through the SortedDictionary.
			this.propSelectionList.Items.Clear();
			SortedDictionary<string, BACnetPropertyIdentifier> allPropList = new SortedDictionary<string, BACnetPropertyIdentifier>();
			foreach (BACnetPropertyIdentifier bPropId in Enum.GetValues(typeof(BACnetPropertyIdentifier))) {
				if ((ushort)bPropId < 800) allPropList.Add(bPropId.ToString(), bPropId);
				if ((ushort)bPropId >= 1031 && (ushort)bPropId <= 1048) allPropList.Add(bPropId.ToString(), bPropId);
				if ((ushort)bPropId >= 2001 && (ushort)bPropId <= 2015) allPropList.Add(bPropId.ToString(), bPropId);
			}
			foreach (BACnetPropertyIdentifier bPropId in allPropList.Values) {
				propSelectionList.Items.Add(bPropId);
			}
		}

		/// <summary>
		/// Recursive walk over a tree item's children, whose get_Child index is 1-based, hence i +
		/// 1. Each child's XML is parsed to read its object type and identifier. The object is kept
		/// unless it is a structured view with no children. Kept objects of every depth go into
		/// m_objList. The return value holds only the kept direct children.
		/// </summary>
		private List<ProcessDataWizardOperation.ObjInfo> InitObjects(ITcSmTreeItem treeItem) {
			List<ProcessDataWizardOperation.ObjInfo> objList = new List<ProcessDataWizardOperation.ObjInfo>();
			for (int i = 0; i < treeItem.ChildCount; i++) {
				ProcessDataWizardOperation.ObjInfo objInfo = new ProcessDataWizardOperation.ObjInfo();
				ITcSmTreeItem child = (ITcSmTreeItem)treeItem.get_Child(i + 1);
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				string xml = child.ProduceXml(true);
				doc.LoadXml(xml);
				objInfo.name = child.Name;
				objInfo.objType = (BACnetObjectType)XmlHelper.ReadObjectType(doc);
				objInfo.objId = new BACnetObjectIdentifier();
				objInfo.objId.objId = XmlHelper.ReadParameterValueUInt32(doc, "TcIoBACnetPropCfg_PropObjectIdentifier");
				objInfo.bIsSelected = true;
				objInfo.doc = doc;
				objInfo.objItem = child;
				// A structured view whose children were all dropped still gets an empty, non-null
				// list here, so the check below keeps it.
				if (child.ChildCount > 0) objInfo.childs = InitObjects(child); else objInfo.childs = null;
				if (objInfo.objType != BACnetObjectType.StructuredView || objInfo.childs != null) {
					// Dictionary.Add throws if two items carry the same object identifier.
					m_objList.Add(objInfo.objId, objInfo);
					objList.Add(objInfo);
				}
			}
			return objList;
		}

		/// <summary>
		/// Same as AddObjectNode, except that it recurses into objInfo.childs, so the nodes follow
		/// the object hierarchy instead of being flat.
		/// </summary>
		private void AddObjectNodeHierarchic(TreeNode parentNode, ProcessDataWizardOperation.ObjInfo objInfo) {
			TreeNode objNode = new TreeNode();
			// The node key is the name followed by the numeric identifier, e.g. "Temp" with 42
			// gives "Temp42". An existing node with that key is reused, keeping its children, and
			// is moved to the end.
			if (parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()] != null) {
				objNode = parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()];
				parentNode.Nodes.RemoveByKey(objInfo.name + objInfo.objId.objId.ToString());
			}
			objNode.Text = objInfo.name;
			objNode.Name = objInfo.name + objInfo.objId.objId.ToString();
			objNode.Tag = objInfo.objId;
			// Structured views use image 6 and objects use image 2; the selected image is always
			// 2.
			if (objInfo.objType == BACnetObjectType.StructuredView) objNode.ImageIndex = 6; else objNode.ImageIndex = 2;
			objNode.SelectedImageIndex = 2;
			if (objInfo.childs != null) foreach (ProcessDataWizardOperation.ObjInfo childObjInfo in objInfo.childs) AddObjectNodeHierarchic(objNode, childObjInfo);
			parentNode.Nodes.Add(objNode);
		}

		/// <summary>
		/// Adds or replaces one flat object node under a type group; the node's Tag carries the
		/// identifier that AfterCheck uses to find the entry in m_objList.
		/// </summary>
		private void AddObjectNode(TreeNode parentNode, ProcessDataWizardOperation.ObjInfo objInfo) {
			TreeNode objNode = new TreeNode();
			if (parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()] != null) {
				objNode = parentNode.Nodes[objInfo.name + objInfo.objId.objId.ToString()];
				parentNode.Nodes.RemoveByKey(objInfo.name + objInfo.objId.objId.ToString());
			}
			objNode.Text = objInfo.name;
			objNode.Name = objInfo.name + objInfo.objId.objId.ToString();
			objNode.Tag = objInfo.objId;
			if (objInfo.objType == BACnetObjectType.StructuredView) objNode.ImageIndex = 6; else objNode.ImageIndex = 2;
			objNode.SelectedImageIndex = 2;
			parentNode.Nodes.Add(objNode);
		}

		/// <summary>
		/// Lists every property that is process in- or out-data for at least one object type,
		/// de-duplicated and ordered by name. It then adds a root node named after the client,
		/// collects the objects, and groups them under one node per object type, in enum order.
		/// </summary>
		public void InitClientSettings(ITcSysManager2 ipSysMan, ITcSmTreeItem ipClient) {
			m_ipSysMan = ipSysMan;
			this.m_ipDevice = ipClient.Parent;
			SortedDictionary<string, BACnetPropertyIdentifier> allPropList = new SortedDictionary<string, BACnetPropertyIdentifier>();
			foreach (BACnetObjectType bObjType in Enum.GetValues(typeof(BACnetObjectType))) {
				foreach (BACnetPropertyIdentifier bPropId in PropertyDescriptions.GetSupportedOnlineProps(bObjType, false)) {
					PropEntryDesc propDesc = PropertyDescriptions.GetPropDesc((uint)bPropId);
					if (propDesc.isProcessInData((ushort)bObjType, true) || propDesc.isProcessOutData((ushort)bObjType, true)) {
						if (!allPropList.ContainsKey(bPropId.ToString())) allPropList.Add(bPropId.ToString(), bPropId);
					}
				}
			}
			foreach (BACnetPropertyIdentifier bPropId in allPropList.Values) {
				propSelectionList.Items.Add(bPropId);
			}
			objSelectionView.Nodes.Add(ipClient.Name);

			InitObjects(ipClient);

			foreach (BACnetObjectType bObjType in Enum.GetValues(typeof(BACnetObjectType))) {
				TreeNode objTypeNode = null;
				uint count = 0;
				// Grouping uses the type encoded in the identifier, not objInfo.objType read from
				// XML, so a structured view object lands in its own StructuredView group.
				foreach (ProcessDataWizardOperation.ObjInfo objInfo in m_objList.Values) {
					BACnetObjectIdentifier objId = objInfo.objId;
					if (objId.GetObjType() == bObjType) {
						if (objTypeNode == null) {
							objTypeNode = new TreeNode();
							objTypeNode.Text = bObjType.ToString();
							objTypeNode.Name = bObjType.ToString();
							objTypeNode.ImageIndex = 6; // structured view icon as group node
							objTypeNode.Tag = new BACnetObjectIdentifier(BACnetObjectType.StructuredView, 0); // to prevent structured views from wizard selection with same type as some object
							objSelectionView.Nodes[0].Nodes.Add(objTypeNode);
						}
						AddObjectNode(objTypeNode, objInfo);
						count++;
					}
				}
				if (objTypeNode != null) {
					// For example, a group with one object reads "AnalogInput (1 Object)", and a
					// group with three reads "AnalogInput (3 Objects)".
					if (count == 1) objTypeNode.Text += " (1 Object)";
					if (count > 1) objTypeNode.Text += " (" + count.ToString() + " Objects)";
				}                
			}
			// Checking the root raises AfterCheck, which cascades down the whole tree and leaves
			// every object marked as selected.
			objSelectionView.Nodes[0].Checked = true;
		}

		private void objectPage_Click(object sender, EventArgs e) {

		}

		/// <summary>
		/// Copies all control states into a new operation. In server mode, the reused checkboxes
		/// map differently: "reset tick modulo" enables optional properties, "optimize" disables
		/// them, and the read-config box disables write protection.
		/// </summary>
		private void applyButton_Click(object sender, EventArgs e) {
			pdWizOp = new ProcessDataWizardOperation();
			pdWizOp.bActivateProcessData = activateProcessDataCheckBox.Checked;
			pdWizOp.bDeactivateProcessData = deactivateProcessDataCheckBox.Checked;
			pdWizOp.activateProcessDataMode = activateProcessDataCombo.SelectedItem.ToString();
			pdWizOp.deActivateProcessDataMode = deactivateProcessDataCombo.SelectedItem.ToString();
			if (m_bClientMode) {
				pdWizOp.bOptimizeTickModulo = optimizeTickModuloCheckBox.Checked;
				pdWizOp.bChangePdInCfg = changePdInCfgCheckBox.Checked;
				pdWizOp.bChangePdOutCfg = changePdOutCheckBox.Checked;
				pdWizOp.bResetTickModulo = resetTickModuloCheckBox.Checked;
			} else {
				pdWizOp.bEnableOptProp = resetTickModuloCheckBox.Checked;
				pdWizOp.bDisableOptProp = optimizeTickModuloCheckBox.Checked;
                pdWizOp.bEnableWriteProt = enablePropertyWriteProt.Checked;
                pdWizOp.bDisableWriteProt = changePdInCfgCheckBox.Checked;
			}
			pdWizOp.pdReadMode = pdReadMode.Text;
			pdWizOp.pdWriteMode = pdWriteMode.Text;
			// These Parse calls rely on the TextChanged handlers below, which keep each box's text
			// parseable.
			pdWizOp.resubscriptionTime = uint.Parse(resubscriptionTextBox.Text);
			pdWizOp.pdInCycleTime = uint.Parse(pnInCycleTimeTextBox.Text);
			pdWizOp.covInc = ParseHelper.ParseSingle(covIncrementTextBox.Text);
			pdWizOp.pdOutCycleTime = uint.Parse(pnOutCycleTimeTextBox.Text);
			pdWizOp.fixModulo = byte.Parse(fixTickModuloTextBox.Text);
			pdWizOp.bClientMode = m_bClientMode;
			// Priority is null when the user never picked one from the combo.
			if(priorityBox.SelectedItem == null) pdWizOp.selectedPriority = null; else pdWizOp.selectedPriority = priorityBox.SelectedItem.ToString();
			List<BACnetPropertyIdentifier> selectedProps = new List<BACnetPropertyIdentifier>();
			// Only checked properties are collected, in list order.
			for (int i = 0; i < propSelectionList.Items.Count; i++) {
				if (propSelectionList.GetItemChecked(i)) selectedProps.Add((BACnetPropertyIdentifier)propSelectionList.Items[i]);
			}
			pdWizOp.selectedProps = selectedProps;
			pdWizOp.objList = m_objList;
			pdWizOp.ipDevice = m_ipDevice;
			pdWizOp.ipSysMan = m_ipSysMan;
			// The progress dialog gets the operation before it starts. ShowDialog then blocks
			// until the progress dialog closes, and only after that does this dialog close.
			progressDiag = new ObjectsWizardProgressDialog();
			progressDiag.SetAsyncOperation(pdWizOp);
			pdWizOp.StartProcessDataActions();
			progressDiag.ShowDialog();
			Close();
		}

		/// <summary>
		/// Marks the result as Cancel so the caller can tell that no operation ran.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void label1_Click(object sender, EventArgs e) {

		}

		private void groupBox1_Enter(object sender, EventArgs e) {

		}

		/// <summary>
		/// Fixed tick modulo and optimized tick modulo exclude each other. Setting Checked in code
		/// does not raise Click, so the other box's handler does not run. The value box is editable
		/// only while this box is checked.
		/// </summary>
		private void resetTickModuloCheckBox_Click(object sender, EventArgs e) {
			if (resetTickModuloCheckBox.Checked) {
				fixTickModuloTextBox.Enabled = true;
				optimizeTickModuloCheckBox.Checked = false;
			} else fixTickModuloTextBox.Enabled = false;
		}

		/// <summary>
		/// Unchecking this box changes nothing else, and the fixed-modulo box keeps its state.
		/// </summary>
		private void optimizeTickModuloCheckBox_Click(object sender, EventArgs e) {
			if (optimizeTickModuloCheckBox.Checked) {
				fixTickModuloTextBox.Enabled = false;
				resetTickModuloCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Enables or disables the read-side settings together with the checkbox. In server mode
		/// these controls are not in the group box, but they are still toggled.
		/// </summary>
		private void changePdInCfgCheckBox_Click(object sender, EventArgs e) {
			if (changePdInCfgCheckBox.Checked) {
				pdReadMode.Enabled = true;
				pnInCycleTimeTextBox.Enabled = true;
				resubscriptionTextBox.Enabled = true;
				covIncrementTextBox.Enabled = true;
			} else {
				pdReadMode.Enabled = false;
				pnInCycleTimeTextBox.Enabled = false;
				resubscriptionTextBox.Enabled = false;
				covIncrementTextBox.Enabled = false;
			}
		}

		/// <summary>
		/// Enables or disables the write-side settings: write mode, output cycle time and priority.
		/// </summary>
		private void changePdOutCheckBox_Click(object sender, EventArgs e) {
			if (changePdOutCheckBox.Checked) {
				pdWriteMode.Enabled = true;
				pnOutCycleTimeTextBox.Enabled = true;
				priorityBox.Enabled = true;
			} else {
				pdWriteMode.Enabled = false;
				pnOutCycleTimeTextBox.Enabled = false;
				priorityBox.Enabled = false;
			}
		}

		/// <summary>
		/// Activating and deactivating are exclusive: checking one unchecks the other and disables
		/// its mode combo.
		/// </summary>
		private void activateProcessDataCheckBox_Click(object sender, EventArgs e) {
			if (activateProcessDataCheckBox.Checked) {
				this.activateProcessDataCombo.Enabled = true;
				this.deactivateProcessDataCheckBox.Checked = false;
				this.deactivateProcessDataCombo.Enabled = false;
			} else {
				this.activateProcessDataCombo.Enabled = false;
			}
		}

		private void deactivateProcessDataCheckBox_Click(object sender, EventArgs e) {
			if (deactivateProcessDataCheckBox.Checked) {
				this.deactivateProcessDataCombo.Enabled = true;
				this.activateProcessDataCheckBox.Checked = false;
				this.activateProcessDataCombo.Enabled = false;
			} else {
				this.deactivateProcessDataCombo.Enabled = false;
			}
		}

		private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e) {

		}

		/// <summary>
		/// True for real structured view objects and also for type group nodes, whose Tag is a
		/// StructuredView identifier. The root node has no Tag and returns false.
		/// </summary>
		private bool IsStructuredViewNode(TreeNode node) {
			if (node.Tag is BACnetObjectIdentifier)
				if (((BACnetObjectIdentifier)node.Tag).GetObjType() == BACnetObjectType.StructuredView) return true;
			return false;
		}

		/// <summary>
		/// Visits every descendant without stopping early and returns true if the node itself or
		/// any descendant is checked.
		/// </summary>
		private bool HasSelectedChilds(TreeNode t) {
			bool childsSelected = false;
			foreach (TreeNode child in t.Nodes) {
				if (HasSelectedChilds(child)) childsSelected = true;
			}
			if (t.Checked || childsSelected) return true;
			return false;
		}

		/// <summary>
		/// Shows the checked-object icon (5) when anything in the subtree is checked, and the plain
		/// object icon (2) otherwise. Nodes with a structured-view Tag keep their icons.
		/// </summary>
		private void UpdateObjectIcons(TreeNode objNode) {
			if (!IsStructuredViewNode(objNode)) {
				if (HasSelectedChilds(objNode)) {
					objNode.SelectedImageIndex = 5;
					objNode.ImageIndex = 5;
				} else {
					objNode.SelectedImageIndex = 2;
					objNode.ImageIndex = 2;
				}
			}
		}

		/// <summary>
		/// Setting child.Checked raises AfterCheck again for that child, so one check change runs
		/// down the entire subtree, and each node updates its own icon.
		/// </summary>
		private void objSelectionView_AfterCheck(object sender, TreeViewEventArgs e) {
			foreach (TreeNode child in e.Node.Nodes) {
				if (e.Node.Checked) child.Checked = true; else child.Checked = false;
			}
			// Only object nodes have entries in m_objList; the root (null Tag) and group nodes are
			// skipped, because the indexer would throw for keys it does not contain.
			if (e.Node.Tag != null && !IsStructuredViewNode(e.Node)) {
				ProcessDataWizardOperation.ObjInfo o = m_objList[(BACnetObjectIdentifier)e.Node.Tag];
				// The entry is read, changed and stored back under the same key.
				o.bIsSelected = e.Node.Checked;
				m_objList[(BACnetObjectIdentifier)e.Node.Tag] = o;
			}
			UpdateObjectIcons(e.Node);
		}

		/// <summary>
		/// Checks a whole subtree, children before the node; AfterCheck also cascades, so a node
		/// may be set more than once.
		/// </summary>
		private void SelectTreeNode(TreeNode node) {
			foreach (TreeNode child in node.Nodes) {
				SelectTreeNode(child);
			}
			node.Checked = true;

		}

		private void DeselectTreeNode(TreeNode node) {
			foreach (TreeNode child in node.Nodes) {
				DeselectTreeNode(child);
			}
			node.Checked = false;
		}

		/// <summary>
		/// The context menu is shared by the tree and the property list, so the active tab decides
		/// the target. On the property tab, only identifiers below 800 are checked; on the object
		/// tab, the whole tree is checked.
		/// </summary>
		private void toolStripMenuItem1_Click(object sender, EventArgs e) {
			if (objPropTabControl.SelectedIndex == 1) {
				for (int i = 0; i < propSelectionList.Items.Count; i++) {
					if ((uint)(BACnetPropertyIdentifier)propSelectionList.Items[i] < 800) propSelectionList.SetItemChecked(i, true);
				}
			}
			if (objPropTabControl.SelectedIndex == 0) {
				SelectTreeNode(objSelectionView.Nodes[0]);
			}
		}

		/// <summary>
		/// Unchecks every property or every tree node, depending on the active tab.
		/// </summary>
		private void toolStripMenuItem2_Click(object sender, EventArgs e) {
			if (objPropTabControl.SelectedIndex == 1) {
				for (int i = 0; i < propSelectionList.Items.Count; i++) {
					propSelectionList.SetItemChecked(i, false);
				}
			}
			if (objPropTabControl.SelectedIndex == 0) {
				DeselectTreeNode(objSelectionView.Nodes[0]);
			}
		}

		private void tabControl1_Click(object sender, EventArgs e) {

		}

        /// <summary>
        /// Tag holds the last text that parsed as a byte. Invalid text, including an empty box or a
        /// value such as "300", is replaced by that text, or by "0" if none was stored yet. Setting
        /// Text raises this handler again with valid text.
        /// </summary>
        private void fixTickModuloTextBox_TextChanged(object sender, EventArgs e) {
            byte test = 0;
            if (byte.TryParse(fixTickModuloTextBox.Text, out test)){
                fixTickModuloTextBox.Tag = fixTickModuloTextBox.Text;
            }else {
                if (fixTickModuloTextBox.Tag == null) fixTickModuloTextBox.Text = "0";
                else fixTickModuloTextBox.Text = (string)fixTickModuloTextBox.Tag;
            }
        }

        /// <summary>
        /// Same revert scheme for the input cycle time: valid uint text is stored in Tag, and
        /// anything else falls back to it or to "1000".
        /// </summary>
        private void pnInCycleTimeTextBox_TextChanged(object sender, EventArgs e) {
            uint test = 0;
            if (uint.TryParse(pnInCycleTimeTextBox.Text, out test)) {
                pnInCycleTimeTextBox.Tag = pnInCycleTimeTextBox.Text;
            } else {
                if (pnInCycleTimeTextBox.Tag == null) pnInCycleTimeTextBox.Text = "1000";
                else pnInCycleTimeTextBox.Text = (string)pnInCycleTimeTextBox.Tag;
            }
        }

        /// <summary>
        /// Same revert scheme using float.TryParse, with "0" as the fallback when no valid text was
        /// stored.
        /// </summary>
        private void covIncrementTextBox_TextChanged(object sender, EventArgs e) {
            float test = 0;
            if (float.TryParse(covIncrementTextBox.Text, out test)) {
                covIncrementTextBox.Tag = covIncrementTextBox.Text;
            } else {
                if (covIncrementTextBox.Tag == null) covIncrementTextBox.Text = "0";
                else covIncrementTextBox.Text = (string)covIncrementTextBox.Tag;
            }
        }

        /// <summary>
        /// Same revert scheme for the output cycle time, with a fallback of "1000".
        /// </summary>
        private void pnOutCycleTimeTextBox_TextChanged(object sender, EventArgs e) {
            uint test = 0;
            if (uint.TryParse(pnOutCycleTimeTextBox.Text, out test)) {
                pnOutCycleTimeTextBox.Tag = pnOutCycleTimeTextBox.Text;
            } else {
                if (pnOutCycleTimeTextBox.Tag == null) pnOutCycleTimeTextBox.Text = "1000";
                else pnOutCycleTimeTextBox.Text = (string)pnOutCycleTimeTextBox.Tag;
            }
        }

        /// <summary>
        /// Same revert scheme for the resubscription interval, with a fallback of "240", matching
        /// the designer's initial text.
        /// </summary>
        private void resubscriptionTextBox_TextChanged(object sender, EventArgs e) {
            uint test = 0;
            if (uint.TryParse(resubscriptionTextBox.Text, out test)) {
                resubscriptionTextBox.Tag = resubscriptionTextBox.Text;
            }
            else {
                if (resubscriptionTextBox.Tag == null) resubscriptionTextBox.Text = "240";
                else resubscriptionTextBox.Text = (string)resubscriptionTextBox.Tag;
            }
        }

	}
}
