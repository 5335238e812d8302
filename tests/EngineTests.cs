using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using xul_engine;
using Xunit;

// The engine's font settings are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    static readonly string Install = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/install"));

    // Joins the engine as a host does: resources, controller, engine, then the basic view.
    static CMainXULEngine Build(string install, string view = "basic_view.lmx")
    {
        resource_handler.CResourceHandler resources = new resource_handler.CResourceHandler(Path.Combine(Install, "resources.resx"));
        Controller.CController controller = new Controller.CController(Path.Combine(Install, "controller.xml"));
        CMainXULEngine engine = new CMainXULEngine(controller, resources, install, "", "");
        engine.XULEngineInit("Basic_View", Path.Combine(install, view), resources, 0);
        return engine;
    }

    // Writes a controls file holding the given tree nodes, and a basic view showing the given fields,
    // to a new folder. Field IDs are those of the example's resources.
    static string Layout(string nodes, string shownFields)
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "controls.lmx"), "<CONTROLS TEMPLATEVERSION='1'>\n<TREE_NODE_TYPES>\n" + nodes + "\n</TREE_NODE_TYPES>\n</CONTROLS>\n");
        File.WriteAllText(Path.Combine(dir, "basic_view.lmx"), "<VIEW TEMPLATEVERSION='1'>" + string.Concat(shownFields.Split(' ').Select(f => "<" + f + "/>")) + "</VIEW>");
        return dir;
    }

    static string Node(string name, string parent, string box, params string[] body)
    {
        return "<" + name + " PARENT_NODE='" + parent + "' LAYOUT='" + box + "' TREE_NODE='Y'>\n<" + box + " BORDER='NONE'>\n"
            + string.Join("\n", body) + "\n</" + box + ">\n";
    }

    static string C(string id, string kind, string attributes = "HEADER='NONE' APPLICABLE='ALWAYS' TYPE='STRING'")
    {
        return "<CONTROL FIELD_ID='" + id + "' LABEL='N' SRC='RSC' " + attributes + ">" + kind + "</CONTROL>";
    }

    static Control Find(Control panel, string name)
    {
        return Assert.Single(panel.Controls.Find(name, true));
    }

    static Panel Paint(CMainXULEngine engine, string node)
    {
        Panel panel = new Panel();
        engine.PaintPanel(node, ref panel);
        return panel;
    }

    [Fact]
    public void RootPanelHoldsTheViewsFieldsOnly()
    {
        Panel root = Paint(Build(Install), "DEVICE");
        Assert.IsType<CustomTextBox.CCustomTextBox>(Assert.Single(root.Controls.Find("DEVICE_NAME", true)));
        Assert.Empty(root.Controls.Find("SERIAL_NUMBER", true));
    }

    [Fact]
    public void BoxesNestInEachOtherAndRowsGoOn()
    {
        string grid = string.Join("\n", "<XULGRID>", C("CHANNEL_GRID", "Grid", "HEADER='GRID' APPLICABLE='ALWAYS' TYPE='STRING'"), C("CH_NAME", "EditBox"),
            C("CH_ACTIVE", "CheckBox", "HEADER='NONE' APPLICABLE='NEVER' TYPE='STRING'"), C("CH_POWER", "SpinEdit"), "</XULGRID>");
        string install = Layout(Node("DEVICE", "", "XULVBOX",
            C("DEVICE_NAME", "EditBox"),
            "<XULVBOX>", C("PORT", "EditBox"), "</XULVBOX>",
            "<XULVBOX OFFSET='300'>", C("CHANNEL", "EditBox"), "</XULVBOX>",
            "<XULHBOX>", grid, "<GROUPBOX>", C("ENABLED", "CheckBox"), "</GROUPBOX>", C("APPLY_BTN", "Button"), "</XULHBOX>",
            "<XULVBOX>", C("MODES", "ListBox"), "</XULVBOX>",
            "<XULGRID>", C("EVENT_LOG", "Grid", "HEADER='GRID' APPLICABLE='ALWAYS' TYPE='STRING'"), C("CH_BAND", "DropList"), "</XULGRID>",
            "<XULVBOX>", C("VOLUME", "EditBox"), "</XULVBOX>",
            C("BAND", "DropList")) + "</DEVICE>",
            "DEVICE_NAME PORT CHANNEL CH_NAME CH_ACTIVE CH_POWER ENABLED APPLY_BTN MODES CH_BAND VOLUME BAND");
        CMainXULEngine engine = Build(install);
        Panel root = Paint(engine, "DEVICE");

        // A nested box closes at its own end tag; the boxes after a nested box, row or grid are boxes too.
        Assert.Same(root, Find(root, "BAND").Parent);
        Assert.All(new[] { "PORT", "CHANNEL", "MODES", "VOLUME" }, field => Assert.NotSame(root, Find(root, field).Parent));
        // A row goes on after a grid and after a group box; a column that never applies is left out.
        Control row = Find(root, "APPLY_BTN").Parent;
        Assert.Same(row, Find(root, "CHANNEL_GRID").Parent);
        Assert.IsType<GroupBox>(Find(root, "ENABLED").Parent.Parent);
        Assert.Same(row, Find(root, "ENABLED").Parent.Parent.Parent);
        ArrayList columns = new ArrayList();
        engine.GetGridControls("CHANNEL_GRID", ref columns);
        Assert.Equal(new[] { "CH_NAME", "CH_POWER" }, columns.Cast<Control>().Select(c => c.Name));
    }

    [Fact]
    public void NodesShowingOnlyAHeadingAreDropped()
    {
        string install = Layout(Node("DEVICE", "", "XULVBOX", C("DEVICE_NAME", "EditBox"))
            + Node("NETWORK", "DEVICE", "XULHBOX", C("NETWORK_TOPIC", "Label", "HEADER='TOPIC' APPLICABLE='ALWAYS'"), C("PORT", "EditBox")) + "</NETWORK>"
            + Node("SERVICE", "DEVICE", "XULVBOX", C("SERVICE_TOPIC", "Label", "HEADER='TOPIC' APPLICABLE='ALWAYS'"), C("SERVICE_CODE", "EditBox")) + "</SERVICE>"
            + "</DEVICE>", "DEVICE_NAME");
        CMainXULEngine engine = Build(install);
        bool networkValid = true, serviceValid = true;
        engine.IsValidNode("NETWORK", ref networkValid);
        engine.IsValidNode("SERVICE", ref serviceValid);
        Assert.False(networkValid);
        Assert.False(serviceValid);
        string index = null;
        engine.GetCurrentViewControlXML(ref index);
        Assert.DoesNotContain("SERVICE_TOPIC", index);
    }

    [Fact]
    public void EditBoxesFollowReadOnlyAndKeepTheirTypeUnderCP()
    {
        string install = Layout(Node("ANLGCONV_INPUT", "", "XULVBOX",
            C("DEVICE_NAME", "EditBox", "HEADER='NONE' APPLICABLE='ALWAYS' TYPE='STRING' READONLY='Y'"),
            C("PORT", "EditBox", "HEADER='NONE' APPLICABLE='ALWAYS' TYPE='STRING' EDITABLE='Y'"),
            C("INPUT_GAIN", "EditBox", "HEADER='NONE' APPLICABLE='CP' TYPE='INT'"),
            C("INPUT_FILTER", "EditBox", "HEADER='NONE' APPLICABLE='CP' TYPE='INT'")) + "</ANLGCONV_INPUT>",
            "DEVICE_NAME PORT INPUT_GAIN INPUT_FILTER");
        Panel panel = Paint(Build(install), "ANLGCONV_INPUT");
        Assert.True(((TextBox)Find(panel, "DEVICE_NAME")).ReadOnly);
        Assert.False(((TextBox)Find(panel, "PORT")).ReadOnly);
        Assert.Equal(CustomTextBox.CCustomTextBox.valueTypes._INT, ((CustomTextBox.CCustomTextBox)Find(panel, "INPUT_GAIN")).ValueType);
        Assert.Empty(panel.Controls.Find("INPUT_FILTER", true));
    }

    [Fact]
    public void SearchIndexNamesEachFieldsNodeAndParent()
    {
        string index = null;
        Build(Install).GetCurrentViewControlXML(ref index);
        System.Xml.XmlDocument search = new System.Xml.XmlDocument();
        search.LoadXml(index);
        System.Xml.XmlElement port = (System.Xml.XmlElement)search.SelectSingleNode("//SEARCH_XML[@FIELD_ID='PORT']");
        Assert.Equal("NETWORK", port.GetAttribute("TREE_NODE"));
        Assert.Equal("DEVICE", port.GetAttribute("PARENT_NODE"));
        Assert.Equal("Port", port.GetAttribute("FIELD_NAME"));
        Assert.Null(search.SelectSingleNode("//SEARCH_XML[@FIELD_ID='SERIAL_NUMBER']"));
    }
}
