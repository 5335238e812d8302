/*
 * xUnit tests drive CMainXULEngine against the example install and against small temporary
 * installs written by Layout, Node and ControlElement. Build joins the engine the way the example
 * host does, Paint and Find pull controls out of a painted panel, and Parents turns tree XML into
 * an ID-to-parent map. Error tests use Code to read the numeric code from the thrown exception's
 * Source and compare it with errorCodes values, so they check which code is raised rather than the
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using xul_engine;
using Xunit;

// The engine's font settings are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    /// <summary>
    /// The path climbs four folders above the test assembly's folder to reach example/install.
    /// </summary>
    static readonly string Install = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/install"));

    // Joins the engine as a host does: resources, controller, engine, then the basic view.
    static CMainXULEngine Build(string install, string viewName = "Basic_View", string viewFile = "basic_view.lmx")
    {
        // Resources and controller always come from the example install, even when install is a
        // temporary folder from Layout; only the controls and view files change between tests.
        resource_handler.CResourceHandler resources = new resource_handler.CResourceHandler(Path.Combine(Install, "resources.resx"));
        Controller.CController controller = new Controller.CController(Path.Combine(Install, "controller.xml"));
        // The two empty strings leave the files unencrypted; ConstructionErrors shows that a
        // non-empty key and IV make the constructor try to decrypt and fail.
        CMainXULEngine engine = new CMainXULEngine(controller, resources, install, "", "");
        // viewName and viewFile default to the basic view; MissingOrNewerViewsAreRefused passes
        // other names and files to reach the view errors.
        engine.XULEngineInit(viewName, Path.Combine(install, viewFile), resources, 0);
        return engine;
    }

    // Writes a controls file holding the given tree nodes, and a basic view showing the given fields,
    // to a new folder. Field IDs are those of the example's resources.
    static string Layout(string nodes, string shownFields)
    {
        // A random name under the temp folder gives every call its own folder, so layouts from
        // different tests never overwrite each other.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        // The nodes text is placed inside TREE_NODE_TYPES; MalformedLayoutsAreRefused shows that a
        // controls file without that element is refused.
        File.WriteAllText(Path.Combine(dir, "controls.lmx"), "<CONTROLS TEMPLATEVERSION='1'>\n<TREE_NODE_TYPES>\n" + nodes + "\n</TREE_NODE_TYPES>\n</CONTROLS>\n");
        // Each space-separated field becomes an empty element, e.g. "DEVICE_NAME PORT" gives <VIEW
        // TEMPLATEVERSION='1'><DEVICE_NAME/><PORT/></VIEW>, matching the controls file's version
        // 1.
        File.WriteAllText(Path.Combine(dir, "basic_view.lmx"), "<VIEW TEMPLATEVERSION='1'>" + string.Concat(shownFields.Split(' ').Select(f => "<" + f + "/>")) + "</VIEW>");
        return dir;
    }

    static string Node(string name, string parent, string box, params string[] body)
    {
        // Only the layout box is closed here; callers append the node's own end tag, so child
        // nodes can be written inside it first, as NodesShowingOnlyAHeadingAreDropped does with
        // NETWORK and SERVICE under DEVICE.
        return "<" + name + " PARENT_NODE='" + parent + "' LAYOUT='" + box + "' TREE_NODE='Y'>\n<" + box + " BORDER='NONE'>\n"
            + string.Join("\n", body) + "\n</" + box + ">\n";
    }

    static string ControlElement(string id, string kind, string attributes = "HEADER='NONE' APPLICABLE='ALWAYS' TYPE='STRING'")
    {
        // Passing attributes replaces all three defaults, so callers that set HEADER or TYPE must
        // also give APPLICABLE themselves.
        return "<CONTROL FIELD_ID='" + id + "' LABEL='N' SRC='RSC' " + attributes + ">" + kind + "</CONTROL>";
    }

    static Control Find(Control panel, string name)
    {
        // Controls.Find searches nested children, and Assert.Single fails the test both when the
        // name is missing and when it appears more than once.
        return Assert.Single(panel.Controls.Find(name, true));
    }

    static Panel Paint(CMainXULEngine engine, string node)
    {
        Panel panel = new Panel();
        // The engine may swap the panel through the ref parameter; InitBuildsEveryControlKind
        // expects a CPanelTemplate back, not the plain Panel passed in.
        engine.PaintPanel(node, ref panel);
        return panel;
    }

    // Each tree entry's NodeID with its NodeParent.
    static Dictionary<string, string> Parents(string tree)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tree);
        // ToDictionary throws on a repeated NodeID, so a node listed twice in the tree fails the
        // test.
        return doc.DocumentElement.ChildNodes.Cast<XmlNode>().ToDictionary(n => n["NodeID"].InnerText, n => n["NodeParent"].InnerText);
    }

    // The error code an action fails with: the number before "|" in the exception's Source.
    static uint Code(Action action)
    {
        // For a Source of "12|engine", Split gives "12" and the result is 12; a Source with no
        // leading number makes the conversion throw, which also fails the test.
        return Convert.ToUInt32(Assert.ThrowsAny<Exception>(action).Source.Split('|')[0]);
    }

    [Fact]
    public void ConstructorReadsTheControlsFileForControlIDs()
    {
        // The three-argument constructor already answers GetControlIDs from the controls file,
        // with no XULEngineInit call.
        CMainXULEngine engine = new CMainXULEngine(Install, "", "");
        string[] ids = null;
        engine.GetControlIDs("NETWORK", ref ids);
        Assert.Equal(new[] { "PORT", "DHCP", "CONNECT_BTN" }, ids);
        // Every field of the node, whatever the view; no headings, icons or nested nodes.
        engine.GetControlIDs("DEVICE", ref ids);
        Assert.Contains("SERIAL_NUMBER", ids);
        Assert.Contains("CH_NAME", ids);
        Assert.Empty(ids.Intersect(new[] { "GENERAL_TOPIC", "LOGO", "NETWORK" }));
        // Without an install path the controls file is read from the working folder.
        string working = Environment.CurrentDirectory;
        try
        {
            Environment.CurrentDirectory = Install;
            // The parameterless constructor is tried with the working folder set to the install;
            // the finally block restores it so later tests see the usual folder.
            new CMainXULEngine().GetControlIDs("NETWORK", ref ids);
        }
        finally
        {
            Environment.CurrentDirectory = working;
        }
        Assert.Equal(new[] { "PORT", "DHCP", "CONNECT_BTN" }, ids);
    }

    [Fact]
    public void InitBuildsEveryControlKindWithItsCaptionAndSize()
    {
        CMainXULEngine engine = Build(Install);
        // DEVICE is the example's root node; the map below pairs each of its field names with the
        // control type expected for it.
        Panel root = Paint(engine, "DEVICE");
        Assert.IsType<panel_template.CPanelTemplate>(root);
        Dictionary<string, Type> kinds = new Dictionary<string, Type> {
            { "LBL_DEVICE_TITLE", typeof(Label) }, { "LBL_GENERAL_TOPIC", typeof(Label) }, { "LBL_DEVICE_INFO", typeof(Label) },
            { "LOGO", typeof(PictureBox) }, { "DEVICE_NAME", typeof(CustomTextBox.CCustomTextBox) },
            { "RX_FREQUENCY", typeof(CustomRxTxUpdown.CustomRxTxUpdown) }, { "CHANNEL", typeof(CustomNumericUpDown.CustomNumericUpDown) },
            { "MODES", typeof(CustomListBox.CCustomListBox) }, { "ENABLED", typeof(CheckBox) }, { "BAND", typeof(ComboBox) },
            { "HOST_ADDRESS", typeof(IPAddressControlLib.CIPAddressControl) }, { "VOLUME", typeof(SliderSpinEdit.SliderSpinEdit) },
            { "EVENT_LOG", typeof(CustomDataGrid.CustomDataGrid) }, { "APPLY_BTN", typeof(Button) }, { "CHANNEL_GRID", typeof(CustomDataGrid.CustomDataGrid) } };
        Assert.All(kinds, kind => Assert.IsType(kind.Value, Find(root, kind.Key)));
        // A field's label is named LBL_ plus its field ID, with the caption and sizes taken from
        // the resources.
        Assert.Equal("Device name", Find(root, "LBL_DEVICE_NAME").Text);
        Assert.Equal(new Size(120, 20), Find(root, "LBL_DEVICE_NAME").Size);
        Assert.Equal(new Size(150, 20), Find(root, "DEVICE_NAME").Size);
        Assert.Equal("&Apply", Find(root, "APPLY_BTN").Text);
        Assert.Equal(new[] { "HOST_IP1", "HOST_IP2", "HOST_IP3", "HOST_IP4" }, Find(root, "HOST_ADDRESS").Controls.Cast<Control>().Select(c => c.Name));
        // START_DELAY sits in an inner container whose own parent is the group box.
        Assert.IsType<GroupBox>(Find(root, "START_DELAY").Parent.Parent);
        // SERIAL_NUMBER is not painted, although GetControlIDs and GetProgrammableIDs for DEVICE
        // both list it.
        Assert.Empty(root.Controls.Find("SERIAL_NUMBER", true));
        // The image of a SRC="CP" picture is the resource that the controller names.
        Assert.Equal(new Size(64, 32), ((PictureBox)Find(Paint(engine, "ANLGCONV_INPUT"), "INPUT_DIAGRAM_ICON")).Image.Size);
        // A title shows its caption.
        string titled = Layout(Node("DEVICE", "", "XULVBOX", ControlElement("DEVICE_INFO", "Label", "HEADER='TITLE' APPLICABLE='ALWAYS'"), ControlElement("DEVICE_NAME", "EditBox")) + "</DEVICE>", "DEVICE_NAME");
        // Only DEVICE_NAME is shown in this view, yet the TITLE label is still painted with its
        // caption.
        Assert.Equal("Settings of the device", Find(Paint(Build(titled), "DEVICE"), "LBL_DEVICE_INFO").Text);
    }

    [Fact]
    public void TreeListsTheKeptNodesUnderTheirParents()
    {
        CMainXULEngine engine = Build(Install);
        string tree = null;
        engine.GetTreeNode(ref tree);
        // SERVICE, which GetExpertTreeView lists, is missing from the basic view's tree, and the
        // root DEVICE has an empty parent.
        Assert.Equal(new Dictionary<string, string> { { "NETWORK", "DEVICE" }, { "ANLGCONV_INPUT", "DEVICE" }, { "DEVICE", "" } }, Parents(tree));
        bool networkValid = false, serviceValid = true;
        engine.IsValidNode("NETWORK", ref networkValid);
        engine.IsValidNode("SERVICE", ref serviceValid);
        Assert.True(networkValid);
        Assert.False(serviceValid);
        Assert.Single(Paint(engine, "NETWORK").Controls.Find("PORT", true));
        Panel plain = new Panel();
        // A node left out of the view cannot be painted and fails with PANEL_NOT_FOUND.
        Assert.Equal((uint)errorCodes.xulENGINE_PANEL_NOT_FOUND, Code(() => engine.PaintPanel("SERVICE", ref plain)));
    }

    [Fact]
    public void ProgrammableIDsAreTheApplicableFieldsOfANode()
    {
        CMainXULEngine engine = Build(Install);
        string[] ids = null;
        engine.GetProgrammableIDs("ANLGCONV_INPUT", ref ids);
        // Of the ANLGCONV_INPUT fields only INPUT_GAIN is programmable in the example.
        Assert.Equal(new[] { "INPUT_GAIN" }, ids);
        engine.GetProgrammableIDs("DEVICE", ref ids);
        Assert.Contains("SERIAL_NUMBER", ids);
        // Buttons, topic headings and images are not programmable, while an unshown field such as
        // SERIAL_NUMBER is.
        Assert.Empty(ids.Intersect(new[] { "APPLY_BTN", "GENERAL_TOPIC", "LOGO" }));
    }

    [Fact]
    public void GridControlsAreTheColumnsOfTheGrid()
    {
        CMainXULEngine engine = Build(Install);
        ArrayList columns = new ArrayList();
        engine.GetGridControls("CHANNEL_GRID", ref columns);
        Assert.Equal(new[] { typeof(CustomTextBox.CCustomTextBox), typeof(CheckBox), typeof(CustomNumericUpDown.CustomNumericUpDown), typeof(ComboBox) },
            columns.Cast<Control>().Select(c => c.GetType()));
        // The first column keeps its own width of 100, one of the four widths the header sum below
        // adds up.
        Assert.Equal(100, ((Control)columns[0]).Width);
        // The header spans the columns (100 + 60 + 70 + 90) and 50 more.
        Assert.Equal(370, Find(Paint(engine, "DEVICE"), "CHANNEL_GRID").Width);
    }

    [Fact]
    public void ExpertViewListsEveryNodeAndField()
    {
        // The expert tree needs no view set up and lists every node of the controls file, SERVICE
        // included.
        CMainXULEngine engine = new CMainXULEngine(Install, "", "");
        string tree = null;
        engine.GetExpertTreeView(ref tree);
        Assert.Equal(new Dictionary<string, string> { { "DEVICE", "" }, { "NETWORK", "DEVICE" }, { "SERVICE", "DEVICE" }, { "ANLGCONV_INPUT", "DEVICE" } }, Parents(tree));
        XmlDocument expert = new XmlDocument();
        engine.GetExpertView(ref expert);
        Assert.NotNull(expert.DocumentElement["SERIAL_NUMBER"]);
        int version = 0;
        engine.GetViewVersion(ref version);
        Assert.Equal(1, version);
    }

    [Fact]
    public void FontPropertiesApplyToLaterBuildsAndFallBackToDefaults()
    {
        try
        {
            // The third size is set but not checked; edit boxes take the first size and topic
            // labels the second.
            CMainXULEngine.SetFontProperties("DejaVu Sans", 11, 14, 18);
            Panel root = Paint(Build(Install), "DEVICE");
            Assert.Equal(11, Find(root, "DEVICE_NAME").Font.Size);
            Assert.Equal(14, Find(root, "LBL_GENERAL_TOPIC").Font.Size);
        }
        finally
        {
            // Resetting inside finally restores the defaults even when an assertion above fails,
            // so later builds are not left with these fonts.
            CMainXULEngine.SetFontProperties("", 0, 0, 0);
        }
        Panel fallback = Paint(Build(Install), "DEVICE");
        // After the reset, edit boxes fall back to size 8 and topic labels to 12.
        Assert.Equal(8, Find(fallback, "DEVICE_NAME").Font.Size);
        Assert.Equal(12, Find(fallback, "LBL_GENERAL_TOPIC").Font.Size);
    }

    [Fact]
    public void CloseDisposesThePanels()
    {
        CMainXULEngine engine = Build(Install);
        Panel root = Paint(engine, "DEVICE");
        engine.Close();
        // Close disposes the panel that PaintPanel handed out, not only the engine's own state.
        Assert.True(root.IsDisposed);
    }

    [Fact]
    public void ConstructionErrors()
    {
        string empty = Layout("", "DEVICE_NAME");
        File.Delete(Path.Combine(empty, "controls.lmx"));
        // An empty install path is refused before any file is looked for.
        Assert.Equal((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, Code(() => new CMainXULEngine("", "", "")));
        // A folder without controls.lmx fails with CONTROL_FILE_NOT_FOUND.
        Assert.Equal((uint)errorCodes.xulENGINE_CONTROL_FILE_NOT_FOUND, Code(() => new CMainXULEngine(empty, "", "")));
        // Encrypted files are not read: the secure stand-in refuses.
        Assert.Equal((uint)errorCodes.xulENGINE_INVALID_XML_FILE, Code(() => new CMainXULEngine(Install, "0123456789abcdef", "fedcba9876543210")));
    }

    [Fact]
    public void MissingOrNewerViewsAreRefused()
    {
        // A missing file for the basic view gives CONTROL_FILE_NOT_FOUND, while a missing file for
        // any other view name gives CUSTOM_FILE_NOT_FOUND.
        Assert.Equal((uint)errorCodes.xulENGINE_CONTROL_FILE_NOT_FOUND, Code(() => Build(Install, "Basic_View", "missing.lmx")));
        Assert.Equal((uint)errorCodes.xulENGINE_CUSTOM_FILE_NOT_FOUND, Code(() => Build(Install, "My_View", "missing.lmx")));
        string newer = Layout(Node("DEVICE", "", "XULVBOX", ControlElement("DEVICE_NAME", "EditBox")) + "</DEVICE>", "DEVICE_NAME");
        // The view file claims version 2 while the controls file is version 1, which the engine
        // refuses with VIEW_INVALID.
        File.WriteAllText(Path.Combine(newer, "basic_view.lmx"), "<VIEW TEMPLATEVERSION='2'><DEVICE_NAME/></VIEW>");
        Assert.Equal((uint)errorCodes.xulENGINE_VIEW_INVALID, Code(() => Build(newer)));
    }

    [Fact]
    public void MalformedLayoutsAreRefused()
    {
        // codeOf wraps one control in a root DEVICE node, shows the given fields and returns the
        // code Build fails with.
        Func<string, string, uint> codeOf = (control, shown) => Code(() => Build(Layout(Node("DEVICE", "", "XULVBOX", control) + "</DEVICE>", shown)));
        // A field ID that resources.resx does not know has no caption to load.
        Assert.Equal((uint)errorCodes.xulENGINE_RESOURCETEXT_NOT_FOUND, codeOf(ControlElement("UNKNOWN_FIELD", "EditBox"), "UNKNOWN_FIELD"));
        // TYPE='FLOAT' fails with XML_PROCESSING_FAILED, not with the control factory's code that
        // TYPE='COLOR' gives below.
        Assert.Equal((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, codeOf(ControlElement("DEVICE_NAME", "EditBox", "HEADER='NONE' APPLICABLE='ALWAYS' TYPE='FLOAT'"), "DEVICE_NAME"));
        // An element text naming no known control kind fails control creation.
        Assert.Equal((uint)errorCodes.xulENGINE_XML_CONTROL_CREATION_FAILED, codeOf(ControlElement("DEVICE_NAME", "Dial"), "DEVICE_NAME"));
        // An unknown edit box TYPE fails with the control factory's own code.
        Assert.Equal(0x817u, codeOf(ControlElement("DEVICE_NAME", "EditBox", "HEADER='NONE' APPLICABLE='ALWAYS' TYPE='COLOR'"), "DEVICE_NAME"));

        // This node has no PARENT_NODE attribute, unlike those Node writes.
        string noParent = Layout("<DEVICE LAYOUT='XULVBOX' TREE_NODE='Y'>\n<XULVBOX BORDER='NONE'>\n" + ControlElement("DEVICE_NAME", "EditBox") + "\n</XULVBOX>\n</DEVICE>", "DEVICE_NAME");
        Assert.Equal((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, Code(() => Build(noParent)));
        string noNodeTypes = Layout("", "DEVICE_NAME");
        // Node types under NODES instead of TREE_NODE_TYPES fail with XML_PROCESSING_FAILED.
        File.WriteAllText(Path.Combine(noNodeTypes, "controls.lmx"), "<CONTROLS TEMPLATEVERSION='1'>\n<NODES>\n</NODES>\n</CONTROLS>");
        Assert.Equal((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, Code(() => Build(noNodeTypes)));

        // A CP field needs the controller, which the three-argument constructor does not take.
        string cp = Layout(Node("ANLGCONV_INPUT", "", "XULVBOX", ControlElement("INPUT_GAIN", "EditBox", "HEADER='NONE' APPLICABLE='CP' TYPE='INT'")) + "</ANLGCONV_INPUT>", "INPUT_GAIN");
        // Build cannot be used here because it always passes the controller, so the resources are
        // loaded by hand for XULEngineInit.
        resource_handler.CResourceHandler resources = new resource_handler.CResourceHandler(Path.Combine(Install, "resources.resx"));
        Assert.Equal((uint)errorCodes.xulENGINE_AVAILABILITY_NOT_FOUND,
            Code(() => new CMainXULEngine(cp, "", "").XULEngineInit("Basic_View", Path.Combine(cp, "basic_view.lmx"), resources, 0)));
    }

    [Fact]
    public void BoxesNestInEachOtherAndRowsGoOn()
    {
        // CH_ACTIVE is marked APPLICABLE='NEVER' and should be missing from the grid's columns.
        string grid = string.Join("\n", "<XULGRID>", ControlElement("CHANNEL_GRID", "Grid", "HEADER='GRID' APPLICABLE='ALWAYS' TYPE='STRING'"), ControlElement("CH_NAME", "EditBox"),
            ControlElement("CH_ACTIVE", "CheckBox", "HEADER='NONE' APPLICABLE='NEVER' TYPE='STRING'"), ControlElement("CH_POWER", "SpinEdit"), "</XULGRID>");
        // DEVICE mixes nested boxes (one with OFFSET), a row holding a grid, a group box and a
        // button, a second grid, and a final field after all of them, to check that each box
        // closes at its own end tag.
        string install = Layout(Node("DEVICE", "", "XULVBOX",
            ControlElement("DEVICE_NAME", "EditBox"),
            "<XULVBOX>", ControlElement("PORT", "EditBox"), "</XULVBOX>",
            "<XULVBOX OFFSET='300'>", ControlElement("CHANNEL", "EditBox"), "</XULVBOX>",
            "<XULHBOX>", grid, "<GROUPBOX>", ControlElement("ENABLED", "CheckBox"), "</GROUPBOX>", ControlElement("APPLY_BTN", "Button"), "</XULHBOX>",
            "<XULVBOX>", ControlElement("MODES", "ListBox"), "</XULVBOX>",
            "<XULGRID>", ControlElement("EVENT_LOG", "Grid", "HEADER='GRID' APPLICABLE='ALWAYS' TYPE='STRING'"), ControlElement("CH_BAND", "DropList"), "</XULGRID>",
            "<XULVBOX>", ControlElement("VOLUME", "EditBox"), "</XULVBOX>",
            ControlElement("BAND", "DropList")) + "</DEVICE>",
            "DEVICE_NAME PORT CHANNEL CH_NAME CH_ACTIVE CH_POWER ENABLED APPLY_BTN MODES CH_BAND VOLUME BAND");
        CMainXULEngine engine = Build(install);
        Panel root = Paint(engine, "DEVICE");

        // A nested box closes at its own end tag; the boxes after a nested box, row or grid are boxes too.
        Assert.Same(root, Find(root, "BAND").Parent);
        Assert.All(new[] { "PORT", "CHANNEL", "MODES", "VOLUME" }, field => Assert.NotSame(root, Find(root, field).Parent));
        // A row goes on after a grid and after a group box; a column that never applies is left out.
        Control row = Find(root, "APPLY_BTN").Parent;
        // The grid and the button share the same row, so the row is not closed by the grid.
        Assert.Same(row, Find(root, "CHANNEL_GRID").Parent);
        Assert.IsType<GroupBox>(Find(root, "ENABLED").Parent.Parent);
        Assert.Same(row, Find(root, "ENABLED").Parent.Parent.Parent);
        ArrayList columns = new ArrayList();
        engine.GetGridControls("CHANNEL_GRID", ref columns);
        // Only the two applicable columns remain, in file order.
        Assert.Equal(new[] { "CH_NAME", "CH_POWER" }, columns.Cast<Control>().Select(c => c.Name));
    }

    [Fact]
    public void NodesShowingOnlyAHeadingAreDropped()
    {
        // The view shows only DEVICE_NAME, so NETWORK and SERVICE each keep just their TOPIC
        // heading, since PORT and SERVICE_CODE are not shown.
        string install = Layout(Node("DEVICE", "", "XULVBOX", ControlElement("DEVICE_NAME", "EditBox"))
            + Node("NETWORK", "DEVICE", "XULHBOX", ControlElement("NETWORK_TOPIC", "Label", "HEADER='TOPIC' APPLICABLE='ALWAYS'"), ControlElement("PORT", "EditBox")) + "</NETWORK>"
            + Node("SERVICE", "DEVICE", "XULVBOX", ControlElement("SERVICE_TOPIC", "Label", "HEADER='TOPIC' APPLICABLE='ALWAYS'"), ControlElement("SERVICE_CODE", "EditBox")) + "</SERVICE>"
            + "</DEVICE>", "DEVICE_NAME");
        CMainXULEngine engine = Build(install);
        bool networkValid = true, serviceValid = true;
        engine.IsValidNode("NETWORK", ref networkValid);
        engine.IsValidNode("SERVICE", ref serviceValid);
        Assert.False(networkValid);
        // Both nodes are dropped, whatever their box kind, XULHBOX or XULVBOX.
        Assert.False(serviceValid);
        string index = null;
        engine.GetCurrentViewControlXML(ref index);
        // The heading of a dropped node is not written to the search index either.
        Assert.DoesNotContain("SERVICE_TOPIC", index);
    }

    [Fact]
    public void EditBoxesFollowReadOnlyAndKeepTheirTypeUnderCP()
    {
        // DEVICE_NAME uses READONLY='Y' and PORT uses EDITABLE='Y'; the two CP fields differ only
        // in their field ID, so the controller decides per field.
        string install = Layout(Node("ANLGCONV_INPUT", "", "XULVBOX",
            ControlElement("DEVICE_NAME", "EditBox", "HEADER='NONE' APPLICABLE='ALWAYS' TYPE='STRING' READONLY='Y'"),
            ControlElement("PORT", "EditBox", "HEADER='NONE' APPLICABLE='ALWAYS' TYPE='STRING' EDITABLE='Y'"),
            ControlElement("INPUT_GAIN", "EditBox", "HEADER='NONE' APPLICABLE='CP' TYPE='INT'"),
            ControlElement("INPUT_FILTER", "EditBox", "HEADER='NONE' APPLICABLE='CP' TYPE='INT'")) + "</ANLGCONV_INPUT>",
            "DEVICE_NAME PORT INPUT_GAIN INPUT_FILTER");
        Panel panel = Paint(Build(install), "ANLGCONV_INPUT");
        Assert.True(((TextBox)Find(panel, "DEVICE_NAME")).ReadOnly);
        Assert.False(((TextBox)Find(panel, "PORT")).ReadOnly);
        // INPUT_GAIN keeps its INT value type when it is painted through CP.
        Assert.Equal(CustomTextBox.CCustomTextBox.valueTypes._INT, ((CustomTextBox.CCustomTextBox)Find(panel, "INPUT_GAIN")).ValueType);
        // INPUT_FILTER is left out, so the controller gives no availability for that field.
        Assert.Empty(panel.Controls.Find("INPUT_FILTER", true));
    }

    [Fact]
    public void SearchIndexNamesEachFieldsNodeAndParent()
    {
        string index = null;
        Build(Install).GetCurrentViewControlXML(ref index);
        System.Xml.XmlDocument search = new System.Xml.XmlDocument();
        search.LoadXml(index);
        // The index holds one SEARCH_XML element per shown field, with TREE_NODE, PARENT_NODE and
        // FIELD_NAME attributes.
        System.Xml.XmlElement port = (System.Xml.XmlElement)search.SelectSingleNode("//SEARCH_XML[@FIELD_ID='PORT']");
        Assert.Equal("NETWORK", port.GetAttribute("TREE_NODE"));
        Assert.Equal("DEVICE", port.GetAttribute("PARENT_NODE"));
        Assert.Equal("Port", port.GetAttribute("FIELD_NAME"));
        // SERIAL_NUMBER is not shown in the basic view, so it is not indexed.
        Assert.Null(search.SelectSingleNode("//SEARCH_XML[@FIELD_ID='SERIAL_NUMBER']"));
        // A caption with an ampersand is indexed as written.
        Build(Layout(Node("DEVICE", "", "XULVBOX", ControlElement("APPLY_BTN", "EditBox")) + "</DEVICE>", "APPLY_BTN")).GetCurrentViewControlXML(ref index);
        search.LoadXml(index);
        // The expected text, "&APPLY", differs from the "&Apply" that the painted button in
        // InitBuildsEveryControlKind shows.
        Assert.Equal("&APPLY", search.SelectSingleNode("//SEARCH_XML[@FIELD_ID='APPLY_BTN']").InnerText);
    }
}
