/*
 * Declares the calls a host makes on the engine: set up a view with XULEngineInit, then read the
 * node tree, paint a node's panel, list its field IDs, grid columns, the expert view and the view
 * version, and Close at the end. Every result comes back through a ref parameter rather than a
 * return value.
 */
namespace xul_engine
{
    /// <summary>
    /// What a host program calls on the XUL engine.
    /// </summary>
    public interface IXULEngine
    {
        void XULEngineInit(string currentView, string currentViewXML, resource_handler.CResourceHandler resource, uint handleToDatabase);
        void Close();
        void GetTreeNode(ref string tNodes);
        void PaintPanel(string currentTreeNode, ref System.Windows.Forms.Panel panel);
        void GetProgrammableIDs(string currentTreeNode, ref string[] id);
        void GetGridControls(string fieldId, ref System.Collections.ArrayList list);
        void GetExpertTreeView(ref string treenodes);
        void GetControlIDs(string currentTreeNode, ref string[] id);
        void GetViewVersion(ref int version);
        void GetExpertView(ref System.Xml.XmlDocument xml);
        void IsValidNode(string currentTreeNode, ref bool valid);
        void GetCurrentViewControlXML(ref string xmlBuffer);
    }
}
