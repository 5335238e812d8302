// The library's example host: builds the basic view of an install folder (by default
// example/install) and shows the navigation tree beside the selected node's panel.
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using xul_engine;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        // The install folder is the first argument when one is given, else example/install, made
        // absolute against the working folder so every file path below is built from the same full
        // path.
        string install = Path.GetFullPath(args.Length > 0 ? args[0] : "example/install");
        resource_handler.CResourceHandler resources = new resource_handler.CResourceHandler(Path.Combine(install, "resources.resx"));
        Controller.CController controller = new Controller.CController(Path.Combine(install, "controller.xml"));
        CMainXULEngine engine = new CMainXULEngine(controller, resources, install, "", "");
        // The view is set up with XULEngineInit before the tree or any panel is asked for; the
        // resources object goes both to the constructor and to this call.
        engine.XULEngineInit("Basic_View", Path.Combine(install, "basic_view.lmx"), resources, 0);

        string tree = string.Empty;
        // GetTreeNode hands back XML text through the ref string; each child of its root element
        // is one node with NodeID and NodeParent elements.
        engine.GetTreeNode(ref tree);
        XmlDocument treeDoc = new XmlDocument();
        treeDoc.LoadXml(tree);

        // Entries come children first, so every node is made before any is placed under its parent.
        TreeView treeView = new TreeView();
        treeView.Dock = DockStyle.Left;
        treeView.Width = 180;
        Hashtable nodes = new Hashtable();
        foreach (XmlNode entry in treeDoc.DocumentElement.ChildNodes)
        {
            string id = entry["NodeID"].InnerText;
            // The caption falls back to the bare ID when the resources have no string for it, and
            // Name keeps the ID so AfterSelect can pass it to PaintPanel.
            nodes[id] = new TreeNode(resources.GetString(id) ?? id);
            ((TreeNode)nodes[id]).Name = id;
        }
        foreach (XmlNode entry in treeDoc.DocumentElement.ChildNodes)
        {
            // A Hashtable returns null for a missing key, so an entry with an empty or unknown
            // parent is placed at the top level of the tree.
            TreeNode parent = (TreeNode)nodes[entry["NodeParent"].InnerText];
            TreeNodeCollection into = parent == null ? treeView.Nodes : parent.Nodes;
            into.Add((TreeNode)nodes[entry["NodeID"].InnerText]);
        }
        treeView.ExpandAll();

        Form form = new Form();
        form.Text = "XUL engine example";
        form.Width = 760;
        form.Height = 640;
        treeView.AfterSelect += delegate(object sender, TreeViewEventArgs e)
        {
            Panel panel = new Panel();
            engine.PaintPanel(e.Node.Name, ref panel);
            // Clear removes the tree view too, so it is added back after the new panel.
            form.Controls.Clear();
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            form.Controls.Add(treeView);
        };
        form.Controls.Add(treeView);
        // Selecting the first root once the form is shown raises AfterSelect, so a panel is
        // painted at start without a click.
        form.Shown += delegate { treeView.SelectedNode = treeView.Nodes[0]; };
        form.FormClosed += delegate { engine.Close(); };
        Application.Run(form);
    }
}
