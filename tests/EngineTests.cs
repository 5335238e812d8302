using System;
using System.IO;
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
}
