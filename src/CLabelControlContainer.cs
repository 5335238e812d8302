/*
 * Keeps a label and its paired control together so that one call disposes both. A second call or
 * the finalizer disposes nothing.
 */
using System;
using System.Windows.Forms;

namespace xul_engine
{
    public class CLabelControlContainer : IDisposable
    {
        public Control labelControlContainerLabel;
        public Control labelControlContainerControl;
        private bool isDisposed = false;
        
        public CLabelControlContainer(Control label, Control control)
        {
            labelControlContainerLabel = label;
            labelControlContainerControl = control;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The label is disposed before the control. If the label's Dispose throws, the control
        /// stays undisposed and isDisposed is not set, so a later call tries both again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!(this.isDisposed))
            {
                if (disposing)
                {
                    this.labelControlContainerLabel.Dispose();
                    this.labelControlContainerControl.Dispose();
                }
            }
            this.isDisposed = true;
        }
        ~CLabelControlContainer()
        {
            this.Dispose(false);
        }
    }
}
