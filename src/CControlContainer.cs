/*
 * Pairs a panel with a tree-node string and ties the panel's lifetime to the pair. An explicit
 * Dispose disposes the panel once, while finalization only marks the container as disposed.
 */
using System;
using System.Windows.Forms;
using panel_template;
using resource_handler;
using Controller;
using CustomDataGrid;
using CustomListBox;
using CustomNumericUpDown;
using CustomTextBox;
using CustomRxTxUpdown;
using IPAddressControlLib;
using SliderSpinEdit;
using System.Data.SqlClient;

namespace xul_engine
{
    public class CControlContainer : IDisposable
    {
        public CPanelTemplate controlContainerPanel;
        public string controlContainerTreenode;
        private bool isDisposed = false;
        
        public CControlContainer(CPanelTemplate panel, string treenode)
        {
            controlContainerPanel = panel;
            controlContainerTreenode = treenode;    
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeat calls do nothing. The panel must be non-null when disposing is
        /// true, or a NullReferenceException follows.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!(this.isDisposed))
            {
                if (disposing)
                {
                    this.controlContainerPanel.Dispose();
                }
            }
            this.isDisposed = true;
        }
        /// <summary>
        /// This runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~CControlContainer()
        {
            this.Dispose(false);
        }
    }
}
