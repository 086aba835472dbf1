using System;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Saves the old value and restores it when disposed
    /// Allows for exception safe temporary changes to HDC
    /// in a using block.
    /// </summary>
    public sealed class SaveRestore<SavedRestoredType> : IDisposable
    {
        /// <summary>Call to change on constructor and restore on dispose</summary>
        /// <param name="hdc"></param>
        /// <param name="newValue"></param>
        public delegate SavedRestoredType Changer(IntPtr hdc, SavedRestoredType newValue);

        /// <summary>Call to cleanup old and new values on dispose</summary>
        /// <param name="toDelete"></param>
        public delegate void Deleter(SavedRestoredType toDelete);

        ///<summary>Functor that knows how to change it and how to cleanup the old value and new value</summary>
        private readonly Changer _changer;

        /// <summary>
        /// The old value is captured from the changer in the constructor and handed back to it on
        /// Dispose. The deleter, when given, receives only the new value.
        /// </summary>
        private SavedRestoredType _oldValue;
        private SavedRestoredType _newValueToDelete;
        private readonly IntPtr _hdc;
        private readonly Deleter _forDeleteObject;

        public SaveRestore(IntPtr hdc, SavedRestoredType newValue, Changer changer)
            : this(hdc, newValue, changer, null)
        {
        }

        public SaveRestore(IntPtr hdc, SavedRestoredType newValue, Changer changer, Deleter forDeleteObject)
        {
            _hdc = hdc;
            _changer = changer;
            _forDeleteObject = forDeleteObject;
            _newValueToDelete = newValue;

            // call custom setter
            _oldValue = _changer(hdc, _newValueToDelete);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        /// <summary>
        /// Nothing guards against a second call, so disposing twice runs the changer and deleter
        /// twice.
        /// </summary>
        protected void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Call custom.
                _changer(_hdc, _oldValue);
                // Dispose managed resources.
                if (_forDeleteObject != null)
                {
                    _forDeleteObject(_newValueToDelete);
                }
            }
        }
    }
}
