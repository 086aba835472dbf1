using System;
using Meldanix.Logging;
using Teigha.Core;
using Teigha.TD;

namespace Meldanix.Core.Teigha
{
    using Globals = global::Teigha.Core.Globals;

    /// <summary>
    ///  Singleton pattern for a class that handles Teigha Initialization and Un-initialization logic
    /// </summary>
    sealed internal class TeighaControls
    {
        /// <summary>
        /// Created once per process by the static initializer, so any failure during setup is only
        /// logged and leaves IsInitialized false for the whole process.
        /// </summary>
        static readonly TeighaControls _instance = new TeighaControls();
        ExHostAppServices _appServices;
        RxSystemServicesImpl _sysServices;
        OdRxModule _pdfModule;
        PdfExportModule _pdfExport;
        bool _isInitialized = false;
        MemoryManager memManager;

        /// <summary>
        /// Constructor Checks for the existence of the ODA Cad Controls DLLs
        /// Instantiates a new Teigha instance
        /// </summary>
        TeighaControls()
        {
            //Checks for the existence of the ODA Cad Viewer DLLs and creates the Teigha Instance
            try
            {
                // Activation has to happen before any other Teigha call.
                Globals.odActivate("YOUR_ODA_VENDOR_STRING", "YOUR_ODA_PRODUCT_KEY");
                memManager = MemoryManager.GetMemoryManager();

                _appServices = new ExHostAppServices();
                // set our custom RxSystemServices impl
                _sysServices = new RxSystemServicesImpl();
                // The database layer and the graphics system are initialized before the module
                // linker, and the finalizer tears them down in the reverse order.
                TD_Db.odInitialize(_sysServices);
                Globals.odgsInitialize();

                Globals.odrxInitialize(_sysServices);

                // Returns null if the PDF export module cannot be loaded; the check that follows
                // turns that into a logged failure.
                _pdfModule = Globals.odrxDynamicLinker().loadApp("TD_PdfExport");

                if (_pdfModule != null)
                {
                    _pdfExport = new PdfExportModule(OdRxModule.getCPtr(_pdfModule).Handle, false);
                }
                // Also catches the case where the module loaded but could not be wrapped, so
                // IsInitialized is only true when PDF export is usable.
                if (_pdfExport == null)
                {
                    throw new ApplicationException("Teigha Controls Not Initialized");
                }
                _isInitialized = true;
            }
            catch (TypeInitializationException ex)
            {
                ErrorViewerWriter.WriteMessage("Teigha Controls Not found " + ex.Message);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage(ex.Message);
            }
        }

        ~TeighaControls()
        {
            //Checks for the existence of the ODA Cad Viewer DLLs and un-initializes Teigha classes
            try
            {
                if (memManager != null)
                {
                    // Stops any outstanding memory transactions before Teigha is uninitialized.
                    memManager.StopAll();
                }
                Globals.odrxUninitialize();
                Globals.odgsUninitialize();
                TD_Db.odUninitialize();
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage(e.Message);
            }
        }

        internal ExHostAppServices AppServices
        {
            get { return _appServices; }
        }

        internal PdfExportModule PdfExport
        {
            get { return _pdfExport; }
        }

        internal MemoryManager MemoryManager
        {
            get { return memManager; }
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
        }

        public static TeighaControls Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
