namespace Meldanix.Core.UnityForms.Translations
{
    using System;
    using Meldanix.Common;

    /// <summary>
    /// Class used to wrap around a TranslationExportProcessor object.
    /// Readers need to call "Dispose" when they're done as these objects
    /// are intended to hold a Lock on references.
    /// </summary>
    /// <remarks>
    /// This class is currently undocumented to the public. It is intended to be used with the endpoints
    /// .../TranslationsProvider/Export multiple times to get the data from different parts of the translation set. 
    /// These parts should be reconstructed on the client (to limit the size of the return types). At the end of the 
    /// export call operation this 'Dispose' method should be called to close out the reference mechanism.
    /// </remarks>
    public sealed class ExportTranslationsInstance : IDisposable
    {
        #region Private Fields

        private bool _disposed;
        private TranslationExportProcessor _exporter;
        /// <summary>
        /// Assigned once per instance; callers use it to find this export across repeated endpoint
        /// calls.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        #endregion 

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportTranslationsInstance" /> class.
        /// </summary>
        /// <param name="exporter">The exporter object this instance is wrapping.</param>
        public ExportTranslationsInstance(TranslationExportProcessor exporter)
        {
            Guard.VerifyArgumentNotNull(exporter, nameof(exporter));
            _exporter = exporter;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The internal ID used to refer to the object globally
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// The exporter object this instance is wrapping.
        /// </summary>
        public TranslationExportProcessor Exporter
        {
            get
            {
                return _exporter;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Calls the dispose method to release locks and open memory stores.
        /// </summary>
        public void Dispose()
        {
            // Safe to call more than once; the exporter is disposed only on the first call.
            // Exporter returns null after dispose.
            if (!_disposed)
            {
                if (_exporter != null)
                {
                    _exporter.Dispose();
                    _exporter = null;
                }
                _disposed = true;
            }
        }
        #endregion
    }
}
