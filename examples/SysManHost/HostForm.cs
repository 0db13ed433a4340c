/*
 * Shows a tree of System Manager items beside tabbed property pages, with menus that add items and
 * run item commands. Item events from the System Manager are merged into one posted tree rebuild.
 * A selection change first goes through LeavePage, which stores and deactivates the current page,
 * then through ShowPages, which disposes the old tabs and creates one per page ProgId of the newly
 * selected item. The shownItem field links these steps: it stays null while tabs are rebuilt, so
 * tab events in that window call no page methods. Failures of menu actions and page calls are
 * caught and printed to the console and the log list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TCatSysManagerLib;
using TwinCAT.BACnet.BACnetDefinitions;

namespace SysManHost
{
    /// <summary>
    /// The System Manager's window: the tree, the property pages of the selected item in tabs, the
    /// items to add, the item commands, and a log of what failed.
    /// </summary>
    public class HostForm : Form
    {
        private readonly ExtensionHost host;
        /// <summary>
        /// HideSelection false keeps the selected node highlighted while the focus is in the pages
        /// or the menus.
        /// </summary>
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly TabControl pages = new TabControl { Dock = DockStyle.Fill };
        private readonly ListBox log = new ListBox { Dock = DockStyle.Bottom, Height = 90 };
        private readonly ToolStripMenuItem scan = new ToolStripMenuItem("Scan");
        /// <summary>
        /// True from the moment PostRefresh queues a rebuild until RefreshTree runs, so a burst of
        /// item events yields a single rebuild.
        /// </summary>
        private bool refreshPosted;
        // The item whose pages the tabs show.
        private ITcSmTreeItem shownItem;

        public HostForm(ExtensionHost host)
        {
            this.host = host;
            Text = "System Manager (stand-in) - " + host.SysMan.GetTargetNetId();
            Size = new Size(1200, 820);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem add = new ToolStripMenuItem("Add");
            // Each add action passes the new item to RefreshTree so that it ends up selected; Run
            // prints any exception the host throws instead of letting it escape the menu handler.
            add.DropDownItems.Add("BACnet/IP device", null, (s, e) => Run(() => RefreshTree(host.AddBACnetDevice(false))));
            add.DropDownItems.Add("BACnet MS/TP device", null, (s, e) => Run(() => RefreshTree(host.AddBACnetDevice(true))));
            add.DropDownItems.Add("AS-i master (EL6201)", null, (s, e) => Run(() => RefreshTree(host.AddAsiMaster())));
            ToolStripMenuItem bacnetObject = new ToolStripMenuItem("BACnet object");
            // The object types of the selected server's or client's revision.
            bacnetObject.DropDownItems.Add("");
            // The blank entry added above makes this a submenu that can open and raise this event;
            // its entries are rebuilt from the current selection each time it opens.
            bacnetObject.DropDownOpening += (s, e) =>
            {
                bacnetObject.DropDownItems.Clear();
                foreach (BACnetObjectType type in ExtensionHost.ObjectTypes(SelectedItem))
                    bacnetObject.DropDownItems.Add(type.ToString(), null, (s2, e2) => Run(() => RefreshTree(host.AddBACnetObject(SelectedItem, type))));
                // When ObjectTypes yields nothing for the selection, a disabled hint keeps the
                // submenu from opening empty.
                if (bacnetObject.DropDownItems.Count == 0)
                    bacnetObject.DropDownItems.Add("(select a BACnet server or client)").Enabled = false;
            };
            add.DropDownItems.Add(bacnetObject);
            add.DropDownItems.Add("PLC project (TPY file)...", null, (s, e) => Run(() =>
            {
                // The dialog starts in the application's directory; cancelling adds nothing and
                // leaves the tree untouched.
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = "PLC project (*.tpy)|*.tpy", InitialDirectory = AppDomain.CurrentDomain.BaseDirectory })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        RefreshTree(host.AddPlcProject(dialog.FileName));
            }));
            add.DropDownItems.Add("EtherCAT I/O (EK1100, EL1002, EL2002, EL3102, EL4102)", null, (s, e) => Run(() => RefreshTree(host.AddEtherCATIo())));
            add.DropDownItems.Add("MS/TP terminal (EL6861)", null, (s, e) => Run(() => RefreshTree(host.AddMsTpTerminal())));
            ToolStripMenuItem item = new ToolStripMenuItem("Item");
            // The reload flag is discarded, because Command rebuilds the tree and the pages after
            // every command.
            scan.Click += (s, e) => Command(x => { x.ScanDevices(false, false, out bool reload); return "scanned"; });
            item.DropDownItems.Add(scan);
            item.DropDownItems.Add("Check configuration", null, (s, e) => Command(x => "CheckConfig " + x.CheckConfig()));
            item.DropDownItems.Add("Recalc", null, (s, e) => Command(x => { x.Recalc(out bool update); return "recalculated"; }));
            item.DropDownItems.Add("Freshup", null, (s, e) => Command(x => { x.Freshup(); return "freshed up"; }));
            // Scan is enabled only when the selected item has a tree-item extension that reports
            // scanning as available.
            item.DropDownOpening += (s, e) => scan.Enabled = TreeExtension() != null && TreeExtension().IsScanDevicesAvailable();
            menu.Items.Add(add);
            menu.Items.Add(item);

            // FixedPanel.Panel1 keeps the tree's width when the window resizes, so only the pages
            // side changes.
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            split.Panel1.Controls.Add(tree);
            split.Panel2.Controls.Add(pages);
            // Docking lays out the last added control first: the menu takes the top, the log takes
            // the bottom, and the split fills the rest.
            Controls.Add(split);
            split.SplitterDistance = 360;
            Controls.Add(log);
            Controls.Add(menu);
            MainMenuStrip = menu;

            // BeforeSelect leaves the page while its tab is still shown, so UpdateData stores into
            // the item being left.
            tree.BeforeSelect += (s, e) => { if (e.Node.Tag != shownItem) LeavePage(); };
            // Comparing with shownItem skips rebuilding the pages when RefreshTree reselects the
            // item already shown.
            tree.AfterSelect += (s, e) => { if (SelectedItem != shownItem) ShowPages(); };
            pages.Deselecting += (s, e) => LeavePage();
            // This is skipped while ShowPages is clearing and refilling the tabs, because
            // shownItem is null then.
            pages.Selected += (s, e) => { if (shownItem != null) Activate(pages.SelectedTab, true); };
            host.Log += Print;
            // Extensions and pages add, delete and rename items while they run: the tree is rebuilt afterwards.
            host.SysMan.TreeItemCreated += x => PostRefresh();
            host.SysMan.TreeItemDeleted += x => PostRefresh();
            host.SysMan.TreeItemRenamed += x => PostRefresh();
            // BeginInvoke defers the selection until the extension's call has returned.
            host.SysMan.ItemSelected += (x, page) => BeginInvoke((Action)(() => SelectItem(x, page)));
            RefreshTree();
        }

        private void Print(string text)
        {
            Console.WriteLine(text);
            // Items.Add returns the new index; making it TopIndex scrolls the log to the newest
            // line.
            log.TopIndex = log.Items.Add(text);
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Print(ex.GetType().Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// This is null when no node is selected or the node's Tag is not a tree item.
        /// </summary>
        private ITcSmTreeItem SelectedItem => tree.SelectedNode?.Tag as ITcSmTreeItem;

        private ITcSmTreeItemExtension TreeExtension() =>
            SelectedItem == null ? null : host.Extension(SelectedItem) as ITcSmTreeItemExtension;

        /// <summary>Runs an item command of the selected item's extension, where it has them.</summary>
        private void Command(Func<ITcSmTreeItemExtension, string> command)
        {
            ITcSmTreeItemExtension extension = TreeExtension();
            if (extension == null)
            {
                Print((SelectedItem?.Name ?? "No item") + ": no item commands");
                return;
            }
            // The page is stored before the command runs, so the command sees its edits.
            LeavePage();
            Run(() => Print(SelectedItem.Name + ": " + command(extension)));
            // The command may have changed items, so the tree and the pages are rebuilt even when
            // it fails.
            RefreshTree();
            ShowPages();
        }

        private void PostRefresh()
        {
            // BeginInvoke needs a window handle; events raised before the handle exists are
            // covered by the constructor's own RefreshTree.
            if (refreshPosted || !IsHandleCreated)
                return;
            refreshPosted = true;
            BeginInvoke((Action)(() => RefreshTree()));
        }

        /// <summary>Rebuilds the tree from the System Manager's items and selects the given or the selected item.</summary>
        private void RefreshTree(ITcSmTreeItem select = null)
        {
            // It is cleared first, so item events raised after this rebuild has begun post another
            // one.
            refreshPosted = false;
            ITcSmTreeItem selected = select ?? SelectedItem;
            tree.BeginUpdate();
            tree.Nodes.Clear();
            foreach (string root in new[] { "TIID", "TIRT", "TIPC", "TIRR" })
                tree.Nodes.Add(Node(host.SysMan.LookupTreeItem(root)));
            tree.ExpandAll();
            tree.EndUpdate();
            // Setting SelectedNode raises AfterSelect, which builds the pages. If the item is
            // gone, the selection becomes null.
            tree.SelectedNode = selected == null ? null : Find(tree.Nodes, selected);
            // With nothing selected but pages still shown, ShowPages empties the tabs.
            if (tree.SelectedNode == null && shownItem != null)
                ShowPages();
        }

        /// <summary>
        /// Selects an item that an extension or page selects (Goto Object), if it is still there,
        /// and shows its page of the index given.
        /// </summary>
        private void SelectItem(ITcSmTreeItem item, int page)
        {
            RefreshTree();
            // If the item is not in the rebuilt tree, the selection that RefreshTree restored
            // stays.
            tree.SelectedNode = Find(tree.Nodes, item) ?? tree.SelectedNode;
            // AfterSelect has already rebuilt the tabs at this point; an index past the last tab
            // leaves the current tab selected.
            if (SelectedItem == item && page < pages.TabCount)
                pages.SelectedIndex = page;
        }

        private static TreeNode Node(ITcSmTreeItem item)
        {
            TreeNode node = new TreeNode(item.Name) { Tag = item };
            // Child indices are 1-based, running from 1 through ChildCount.
            for (int i = 1; i <= item.ChildCount; i++)
                node.Nodes.Add(Node(item.get_Child(i)));
            return node;
        }

        private static TreeNode Find(TreeNodeCollection nodes, ITcSmTreeItem item)
        {
            // The search is depth-first and matches by reference on Tag; the first match wins.
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == item)
                    return node;
                TreeNode found = Find(node.Nodes, item);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Asks the item's extension for its pages and shows each in a tab; a page whose ProgId no
        /// part registers yet shows a tab naming it.
        /// </summary>
        private void ShowPages()
        {
            // Clearing it first keeps the tab events raised while the tabs are removed from
            // calling page methods.
            shownItem = null;
            List<TabPage> old = pages.TabPages.Cast<TabPage>().ToList();
            // Mono's TabControl fails to remove a tab that holds the focus: the tabs are emptied first.
            foreach (TabPage tab in old)
                tab.Controls.Clear();
            pages.TabPages.Clear();
            foreach (TabPage tab in old)
                tab.Dispose();
            ITcSmTreeItem item = SelectedItem;
            // With no item selected, the tabs stay empty and shownItem stays null.
            if (item == null)
                return;
            foreach (string progId in host.PageProgIds(item))
            {
                TabPage tab = new TabPage(progId);
                try
                {
                    Control page = host.CreatePage(item, progId);
                    // A page laid out wider than the tab area widens the window to its width.
                    Width += Math.Max(0, page.Width - pages.DisplayRectangle.Width);
                    page.Dock = DockStyle.Fill;
                    // The cast throws if the control is not a page; the catch then shows that
                    // exception's message in the tab.
                    tab.Text = ((ITcSmExtensionPP)page).Caption;
                    ForwardComboClicks(page);
                    tab.Controls.Add(page);
                }
                catch (Exception ex)
                {
                    // A missing ProgId only gets a label; any other failure is also printed to the
                    // log.
                    bool missing = ExtensionHost.IsMissing(ex);
                    tab.Controls.Add(new Label
                    {
                        Dock = DockStyle.Fill,
                        Text = missing ? progId + " is not there yet (no part registers it)." : progId + ": " + ex.Message
                    });
                    if (!missing)
                        Print(item.Name + ": " + progId + ": " + ex.Message);
                }
                pages.TabPages.Add(tab);
            }
            // shownItem is set only once every tab exists, and then the selected tab is activated.
            shownItem = item;
            Activate(pages.SelectedTab, true);
        }

        /// <summary>
        /// Mono's ComboBox raises Click but not MouseClick, which the System Manager's runtime raises
        /// for a click on it: a page's combo boxes get their MouseClick from Click.
        /// </summary>
        private static void ForwardComboClicks(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is ComboBox combo)
                    combo.Click += (s, e) => typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(combo, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                // The recursion reaches combo boxes inside nested containers.
                ForwardComboClicks(child);
            }
        }

        private static ITcSmExtensionPP Page(TabPage tab) =>
            tab != null && tab.Controls.Count > 0 ? tab.Controls[0] as ITcSmExtensionPP : null;

        private void Activate(TabPage tab, bool active)
        {
            // Only pages that implement ITcSmExtensionPP3 receive SetActivate; other pages are
            // left alone.
            if (Page(tab) is ITcSmExtensionPP3 page)
                Run(() => page.SetActivate(active));
        }

        /// <summary>Leaving a page stores what it shows (UpdateData(true)) and deactivates it.</summary>
        private void LeavePage()
        {
            ITcSmExtensionPP page = Page(pages.SelectedTab);
            if (page == null || shownItem == null)
                return;
            // The data is stored before deactivation, and Run keeps a failing page from stopping
            // the deactivation.
            Run(() => page.UpdateData(true));
            Activate(pages.SelectedTab, false);
        }
    }
}
