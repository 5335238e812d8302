/*
 * Wraps one Control so that disposing the wrapper disposes the control. It uses the same
 * dispose-once flag and finalizer pattern as the other containers.
 */
using System;
using System.Windows.Forms;

namespace xul_engine
{
    public class CCtrlContainer : IDisposable
    {
        public Control ctrlContainerControl;
        private bool isDisposed = false;

        public CCtrlContainer(Control control)
        {
            ctrlContainerControl = control;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose reaches the control. The finalizer path passes false and only
        /// sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!(this.isDisposed))
            {
                if (disposing)
                {
                    this.ctrlContainerControl.Dispose();
                }
            }
            this.isDisposed = true;
        }
        ~CCtrlContainer()
        {
            this.Dispose(false);
        }
    }
}
