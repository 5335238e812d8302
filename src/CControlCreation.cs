/*
 * Abstract base holding a panel template and layout string; subclasses supply sizing and panel
 * retrieval.
 */
using System.Windows.Forms;
using panel_template;
using resource_handler;
using resource_handler.AbstractClasses;

namespace xul_engine
{
  public abstract class CControlCreation
  {
    public CPanelTemplate panel;
    protected string layout;

    public abstract void AdjustSize();
    public abstract CPanelTemplate GetPanel();

  }
}
