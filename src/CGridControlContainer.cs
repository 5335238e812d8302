/*
 * Holds a named DisposableArrayList and hands it to its ClearAndDispose call when the container is
 * explicitly disposed.
 */
using System;

namespace xul_engine
{
    public class CGridControlContainer : IDisposable
    {
        public DisposableArrayList storage;
        public string gridName;
        private bool isDisposed = false;
        
        public CGridControlContainer(DisposableArrayList list, string name)
        {
            storage = list;
            gridName = name;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeat calls skip ClearAndDispose because the flag is checked first. The finalizer
        /// passes false, so the list is never touched during finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!(this.isDisposed))
            {
                if (disposing)
                {
                    this.storage.ClearAndDispose();
                }
            }
            this.isDisposed = true;
        }
        ~CGridControlContainer()
        {
            this.Dispose(false);
        }
    }
}
