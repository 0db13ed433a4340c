// Stand-in for the System Manager's automation interface (COM interop TCatSysManagerLib): an item
// of the System Manager's tree, kept in memory. One object is the tree item, the owner of its
// extensions and, for EtherCAT boxes, the slave, as the extensions cast it to each of these.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace TCatSysManagerLib
{
    public class TcSmTreeItem : ITcSmTreeItem, ITcSmExtensionOwner, ITcEtherCATSlave
    {
        // Elements of the produced XML that the item makes from its own state; ConsumeXml does not
        // store them (ItemName renames the item).
        private static readonly string[] identity = { "ItemName", "PathName", "ItemType", "ItemSubType", "ItemId" };

        private readonly TcSysManager sysMan;
        private TcSmTreeItem parent;
        private readonly int varGroup;   // 0 inputs, 1 outputs; -1 for an item that is no variable
        private readonly List<TcSmTreeItem> children = new List<TcSmTreeItem>();
        private readonly List<TcSmTreeItem>[] vars = { new List<TcSmTreeItem>(), new List<TcSmTreeItem>() };
        // The item's sections (TcModuleInstance, DeviceDef, TaskDef, VarDef, Xml, ...) under a TreeItem root.
        private readonly XmlDocument sections = new XmlDocument();
        internal readonly List<string> links = new List<string>();
        // False while the host still creates the item (its extensions' Init runs then): a new item
        // has no path yet, which the extensions read as "created, not pasted".
        internal bool created;

        internal TcSmTreeItem(TcSysManager sysMan, TcSmTreeItem parent, string name, int itemType, int itemSubType, int varGroup = -1)
        {
            this.sysMan = sysMan;
            this.parent = parent;
            this.varGroup = varGroup;
            Name = name;
            ItemType = itemType;
            ItemSubType = itemSubType;
            ItemId = sysMan.NextItemId();
            sections.AppendChild(sections.CreateElement("TreeItem"));
        }

        private string name;
        public string Name
        {
            get => name;
            set
            {
                name = value;
                if (created)
                    sysMan.OnTreeItemRenamed(this);
            }
        }
        public DISABLED_STATE Disabled { get; set; }
        public int ItemType { get; set; }
        public int ItemSubType { get; set; }
        public string ItemSubTypeName { get; set; } = "";
        public int ProductCode { get; set; }
        public int ItemId { get; }
        public ITcSmTreeItem Parent => parent;
        public int ChildCount => children.Count;

        public string PathName
        {
            get
            {
                if (!created)
                    return "";
                if (parent == null)
                    return Name;
                return parent.PathName + "^" + (varGroup < 0 ? "" : (varGroup == 0 ? "Inputs^" : "Outputs^")) + Name;
            }
        }

        public ITcSmTreeItem get_Child(int n) => children[n - 1];
        public ITcSmTreeItem this[int n] => get_Child(n);
        public int get_VarCount(int x) => vars[x].Count;
        public ITcSmTreeItem get_Var(int x, int n) => vars[x][n - 1];

        /// <summary>
        /// Adds a variable (x: 0 input, 1 output); its path is the item's path, "Inputs" or
        /// "Outputs", and its name. The host makes the variables of the items it holds.
        /// </summary>
        public TcSmTreeItem AddVar(int x, string name)
        {
            TcSmTreeItem v = new TcSmTreeItem(sysMan, this, name, 0, 0, x) { created = true };
            vars[x].Add(v);
            return v;
        }

        internal TcSmTreeItem Find(string name) => children.Find(c => c.Name == name);
        internal TcSmTreeItem FindVar(int x, string name) => vars[x].Find(v => v.Name == name);

        internal TcSmTreeItem FindById(int id)
        {
            if (ItemId == id)
                return this;
            foreach (TcSmTreeItem c in children.Concat(vars[0]).Concat(vars[1]))
            {
                TcSmTreeItem found = c.FindById(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The item alone (bRecursive is not followed): ItemName, PathName, ItemType, ItemSubType,
        /// ItemId, the stored sections, the path of the terminal that a device's EtherCATDeviceId
        /// names, and for a linked variable one VarDef/LinkedWith per link.
        /// </summary>
        public string ProduceXml(bool bRecursive = false)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("TreeItem");
            doc.AppendChild(root);
            string[] values = { Name, PathName, ItemType.ToString(), ItemSubType.ToString(), ItemId.ToString() };
            for (int i = 0; i < identity.Length; i++)
                root.AppendChild(doc.CreateElement(identity[i])).InnerText = values[i];
            foreach (XmlNode n in sections.DocumentElement.ChildNodes)
                root.AppendChild(doc.ImportNode(n, true));
            // A device on an EtherCAT terminal (AddressInfo/Ecat) names the terminal of its id.
            XmlNode ecat = root.SelectSingleNode("DeviceDef/AddressInfo/Ecat[EtherCATDeviceId!=0]");
            TcSmTreeItem terminal = ecat == null ? null : sysMan.FindById(int.Parse(ecat["EtherCATDeviceId"].InnerText));
            if (terminal != null)
                (ecat["EtherCATDeviceName"] ?? ecat.AppendChild(doc.CreateElement("EtherCATDeviceName"))).InnerText = terminal.PathName;
            if (links.Count > 0)
            {
                XmlNode varDef = root.SelectSingleNode("VarDef") ?? root.AppendChild(doc.CreateElement("VarDef"));
                foreach (string link in links)
                    varDef.AppendChild(doc.CreateElement("LinkedWith")).InnerText = link;
            }
            return doc.OuterXml;
        }

        /// <summary>
        /// Merges a TreeItem document into the item: ItemName renames it, the identity elements are
        /// the item's own, and every other element replaces or joins the stored one of its name
        /// (elements that repeat, such as parameter values, are replaced as a group), so sections
        /// left out of the document are kept. A ChangeParent document moves the item under the
        /// item of that ItemId; a SelectItem document asks the host to select the item and show
        /// the page of its SelectPage; ReloadDevices has the devices take the configuration.
        /// </summary>
        public void ConsumeXml(string bstrXML)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(bstrXML);
            XmlElement root = doc.DocumentElement;
            if (root.Name == "SelectItem")
            {
                int.TryParse(root.GetAttribute("SelectPage"), out int page);
                sysMan.OnItemSelected(this, page);
                return;
            }
            if (root.SelectSingleNode("DeviceGrpDef/ReloadDevices") != null)
            {
                sysMan.OnDevicesReloaded();
                return;
            }
            if (root.Name == "ChangeParent")
            {
                TcSmTreeItem newParent = sysMan.FindById(int.Parse(root.InnerText));
                if (newParent == null)
                    throw new COMException("No item with id " + root.InnerText, (int)HResultFromWin32.E_INVALIDARG);
                parent.children.Remove(this);
                newParent.children.Add(this);
                parent = newParent;
                return;
            }
            XmlNode itemName = root.SelectSingleNode("ItemName");
            if (itemName != null)
                Name = itemName.InnerText;
            foreach (XmlNode link in root.SelectNodes("VarDef/LinkedWith"))
                link.ParentNode.RemoveChild(link);
            Merge(sections.DocumentElement, root, true);
            SyncVars();
        }

        /// <summary>
        /// The symbols of the module's data areas Inputs and Outputs are the item's variables: a
        /// new symbol adds one (its VarType the symbol's type), a removed symbol drops it.
        /// </summary>
        private void SyncVars()
        {
            for (int x = 0; x < 2; x++)
            {
                XmlNode area = sections.SelectSingleNode("/TreeItem/TcModuleInstance/Module/DataAreas/DataArea[Name='" + (x == 0 ? "Inputs" : "Outputs") + "']");
                if (area == null)
                    continue;
                List<string> names = area.SelectNodes("Symbol/Name").Cast<XmlNode>().Select(n => n.InnerText).ToList();
                vars[x].RemoveAll(v => !names.Contains(v.Name));
                foreach (XmlNode symbol in area.SelectNodes("Symbol"))
                    if (FindVar(x, symbol["Name"].InnerText) == null)
                        SetVarType(AddVar(x, symbol["Name"].InnerText), symbol["BaseType"]?.InnerText);
            }
        }

        /// <summary>
        /// Gives the variable its type and, where the module declares the type (DataTypes), the
        /// type's elements as sub variables: an array's elements "Name[i]" and a structure's
        /// SubItems, each again by its type; their paths continue the variable's.
        /// </summary>
        private void SetVarType(TcSmTreeItem v, string type)
        {
            v.ConsumeXml("<TreeItem><VarDef><VarType>" + type + "</VarType></VarDef></TreeItem>");
            XmlNode dataType = sections.SelectSingleNode("/TreeItem/TcModuleInstance/Module/DataTypes/DataType[Name='" + type + "']");
            if (dataType == null)
                return;
            XmlNode array = dataType["ArrayInfo"];
            for (int i = 0; array != null && i < int.Parse(array["Elements"].InnerText); i++)
                SetVarType(v.AddSubVar(v.Name + "[" + (int.Parse(array["LBound"].InnerText) + i) + "]"), dataType["BaseType"].InnerText);
            foreach (XmlNode sub in dataType.SelectNodes("SubItem"))
                SetVarType(v.AddSubVar(sub["Name"].InnerText), sub["Type"].InnerText);
        }

        private TcSmTreeItem AddSubVar(string name)
        {
            TcSmTreeItem v = new TcSmTreeItem(sysMan, this, name, 0, 0) { created = true };
            children.Add(v);
            return v;
        }

        private static void Merge(XmlElement target, XmlElement source, bool isRoot)
        {
            List<XmlElement> elements = source.ChildNodes.OfType<XmlElement>().ToList();
            if (!isRoot)
            {
                foreach (XmlAttribute a in source.Attributes)
                    target.SetAttribute(a.Name, a.Value);
                if (elements.Count == 0)
                {
                    target.InnerXml = source.InnerXml;
                    return;
                }
            }
            foreach (string name in elements.Select(e => e.Name).Distinct())
            {
                if (isRoot && identity.Contains(name))
                    continue;
                List<XmlElement> src = elements.FindAll(e => e.Name == name);
                List<XmlElement> dst = target.ChildNodes.OfType<XmlElement>().Where(e => e.Name == name).ToList();
                if (src.Count == 1 && dst.Count == 1)
                {
                    Merge(dst[0], src[0], false);
                    continue;
                }
                XmlNode before = dst.Count > 0 ? dst[0] : null;
                foreach (XmlElement e in src)
                    target.InsertBefore(target.OwnerDocument.ImportNode(e, true), before);
                foreach (XmlElement e in dst)
                    target.RemoveChild(e);
            }
        }

        /// <summary>
        /// Children of the I/O root are devices; children of a device or box are boxes, except the
        /// items made with sub type 48 (the BACnet items), whose type is 48; elsewhere the item
        /// type is the sub type. A class id in vInfo becomes the item's module class (CTCID);
        /// children of the task root get a task definition. The system manager's TreeItemCreated
        /// runs before the item gets its path.
        /// </summary>
        public ITcSmTreeItem CreateChild(string bstrName, int nSubType = 0, string bstrBefore = "", object vInfo = null)
        {
            int itemType = nSubType;
            if (parent == null && Name == "TIID")
                itemType = (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE;
            else if ((ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_DEVICE || ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_BOX)
                     && nSubType != (int)TreeItemType.TREEITEMTYPE__BOX)
                itemType = (int)TREEITEMTYPES.TREEITEMTYPE_BOX;
            TcSmTreeItem child = new TcSmTreeItem(sysMan, this, bstrName, itemType, nSubType);
            if (string.IsNullOrEmpty(bstrName))
                child.Name = "Object" + child.ItemId;
            uint clsId = vInfo == null || vInfo is string ? 0 : unchecked((uint)Convert.ToInt64(vInfo));
            if (clsId != 0)
                child.ConsumeXml("<TreeItem><TcModuleInstance><Module><CTCID>#x" + clsId.ToString("X8") + "</CTCID></Module></TcModuleInstance></TreeItem>");
            if (parent == null && Name == "TIRT")
                child.ConsumeXml("<TreeItem><TaskDef><AmsPort>0</AmsPort><Priority>0</Priority><CycleTime>0</CycleTime><AutoStart>0</AutoStart></TaskDef></TreeItem>");
            int idx = string.IsNullOrEmpty(bstrBefore) ? -1 : children.FindIndex(c => c.Name == bstrBefore);
            children.Insert(idx < 0 ? children.Count : idx, child);
            sysMan.OnTreeItemCreated(child);
            child.created = true;
            return child;
        }

        public void DeleteChild(string bstrName)
        {
            TcSmTreeItem child = (TcSmTreeItem)LookupChild(bstrName);
            children.Remove(child);
            sysMan.OnTreeItemDeleted(child);
        }

        public ITcSmTreeItem LookupChild(string bstrName)
        {
            TcSmTreeItem child = Find(bstrName);
            if (child == null)
                throw new COMException("No child " + bstrName + " in " + PathName, (int)HResultFromWin32.E_INVALIDARG);
            return child;
        }

        /// <summary>
        /// An extension's XML is the content of the item's TcSmExtension section with the
        /// extension's class Guid, rooted at Xml.
        /// </summary>
        public string ProduceExtensionXml(ITcSmExtension ipExtension)
        {
            return "<Xml>" + (ExtensionNode(ipExtension, false)?.InnerXml ?? "") + "</Xml>";
        }

        public void ConsumeExtensionXml(ITcSmExtension ipExtension, string bstrXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(bstrXml);
            ExtensionNode(ipExtension, true).InnerXml = doc.DocumentElement.InnerXml;
        }

        private XmlElement ExtensionNode(ITcSmExtension ipExtension, bool create)
        {
            Guid guid = ipExtension.GetType().GUID;
            foreach (XmlElement e in sections.SelectNodes("/TreeItem/Xml/TcSmExtensions/TcSmExtension"))
                if (Guid.TryParse(e.GetAttribute("Guid"), out Guid g) && g == guid)
                    return e;
            if (!create)
                return null;
            XmlNode xml = sections.DocumentElement.SelectSingleNode("Xml") ?? sections.DocumentElement.AppendChild(sections.CreateElement("Xml"));
            XmlNode list = xml.SelectSingleNode("TcSmExtensions") ?? xml.AppendChild(sections.CreateElement("TcSmExtensions"));
            XmlElement node = (XmlElement)list.AppendChild(sections.CreateElement("TcSmExtension"));
            node.SetAttribute("Guid", guid.ToString("B").ToUpperInvariant());
            return node;
        }

        /// <summary>Asks nobody: the answer is neither OK nor Yes.</summary>
        public TCMESSAGEBOX_RESULT TcMessageBox(string text, TCMESSAGEBOX_TYPE type)
        {
            return default(TCMESSAGEBOX_RESULT);
        }
    }
}
