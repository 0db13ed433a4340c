// Stand-in for the System Manager's automation interface (COM interop TCatSysManagerLib): the
// System Manager itself, holding an in-memory tree with the roots the code looks up (TIID I/O
// devices, TIRT tasks, TIPC PLC, TIRR route settings), the variable links and the target net id.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace TCatSysManagerLib
{
    public class TcSysManager : ITcSysManager2
    {
        private readonly List<TcSmTreeItem> roots = new List<TcSmTreeItem>();
        private string targetNetId = "127.0.0.1.1.1";
        private int lastItemId;

        public TcSysManager()
        {
            foreach (string name in new[] { "TIID", "TIRT", "TIPC", "TIRR" })
                roots.Add(new TcSmTreeItem(this, null, name, 0, 0) { created = true });
            SetTargetNetId(targetNetId);
        }

        /// <summary>
        /// Raised by CreateChild for each new item, while the item still has no path: the host
        /// creates the item's extensions here.
        /// </summary>
        public event Action<ITcSmTreeItem> TreeItemCreated;

        /// <summary>Raised by DeleteChild for each item deleted (its children go with it).</summary>
        public event Action<ITcSmTreeItem> TreeItemDeleted;

        /// <summary>
        /// Raised for an item's &lt;SelectItem&gt; (ConsumeXml) with the index of its attribute
        /// SelectPage (0 without it): the host selects the item and shows that page.
        /// </summary>
        public event Action<ITcSmTreeItem, int> ItemSelected;

        /// <summary>Raised when an item in the tree is renamed: the host shows the new name.</summary>
        public event Action<ITcSmTreeItem> TreeItemRenamed;

        /// <summary>
        /// Raised for &lt;DeviceGrpDef&gt;&lt;ReloadDevices&gt; (ConsumeXml): the devices take the
        /// configuration of the tree.
        /// </summary>
        public event Action DevicesReloaded;

        internal int NextItemId() => ++lastItemId;

        internal void OnTreeItemCreated(TcSmTreeItem item) => TreeItemCreated?.Invoke(item);

        internal void OnTreeItemDeleted(TcSmTreeItem item) => TreeItemDeleted?.Invoke(item);

        internal void OnItemSelected(TcSmTreeItem item, int page) => ItemSelected?.Invoke(item, page);

        internal void OnTreeItemRenamed(TcSmTreeItem item) => TreeItemRenamed?.Invoke(item);

        internal void OnDevicesReloaded() => DevicesReloaded?.Invoke();

        internal TcSmTreeItem FindById(int id)
        {
            foreach (TcSmTreeItem root in roots)
            {
                TcSmTreeItem found = root.FindById(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Resolves "ROOT^child^...^child"; "Inputs^name" and "Outputs^name" after an item name
        /// its variable; a first part such as "TIVA(17)" or "TITO(42)" is the item of that ItemId.
        /// Returns null when a part is missing.
        /// </summary>
        private TcSmTreeItem Find(string path)
        {
            string[] parts = path.Split('^');
            Match byId = Regex.Match(parts[0], @"^TI\w\w\((\d+)\)$");
            TcSmTreeItem item = byId.Success ? FindById(int.Parse(byId.Groups[1].Value)) : roots.Find(r => r.Name == parts[0]);
            for (int i = 1; item != null && i < parts.Length; i++)
            {
                int x = parts[i] == "Inputs" ? 0 : (parts[i] == "Outputs" ? 1 : -1);
                TcSmTreeItem child = item.Find(parts[i]);
                item = child ?? (x >= 0 && i + 1 < parts.Length ? item.FindVar(x, parts[++i]) : null);
            }
            return item;
        }

        public ITcSmTreeItem LookupTreeItem(string bstrName)
        {
            TcSmTreeItem item = Find(bstrName);
            if (item == null)
                throw new COMException("No tree item " + bstrName, (int)HResultFromWin32.E_INVALIDARG);
            return item;
        }

        /// <summary>
        /// Records the link on both variables; each then shows the other's path as LinkedWith.
        /// </summary>
        public void LinkVariables(string bstrV1, string bstrV2, int offs1 = 0, int offs2 = 0, int size = 0)
        {
            TcSmTreeItem v1 = (TcSmTreeItem)LookupTreeItem(bstrV1);
            TcSmTreeItem v2 = (TcSmTreeItem)LookupTreeItem(bstrV2);
            if (!v1.links.Contains(v2.PathName))
                v1.links.Add(v2.PathName);
            if (!v2.links.Contains(v1.PathName))
                v2.links.Add(v1.PathName);
        }

        /// <summary>Removes the link between the two variables, or all links of the first when the second is empty.</summary>
        public void UnlinkVariables(string bstrV1, string bstrV2 = "")
        {
            TcSmTreeItem v1 = (TcSmTreeItem)LookupTreeItem(bstrV1);
            foreach (string other in string.IsNullOrEmpty(bstrV2) ? v1.links.ToArray() : new[] { LookupTreeItem(bstrV2).PathName })
            {
                v1.links.Remove(other);
                Find(other)?.links.Remove(v1.PathName);
            }
        }

        public string GetTargetNetId() => targetNetId;

        /// <summary>The route settings (TIRR) name the target too.</summary>
        public void SetTargetNetId(string netId)
        {
            targetNetId = netId;
            roots[3].ConsumeXml("<TreeItem><RoutePrj><Target>" + netId + "</Target></RoutePrj></TreeItem>");
        }
    }
}
