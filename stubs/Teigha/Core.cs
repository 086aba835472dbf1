// Stand-in for Teigha.Core (a CAD system, not rebuilt): the system services, module linker,
// memory manager and stream types the drawing-to-PDF export names. No module ever loads.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Teigha.Core
{
    public enum FileAccessMode { kFileWrite = 2 }

    public enum FileShareMode { kShareDenyNo = 3 }

    public enum FileCreationDisposition { kCreateAlways = 2 }

    public class OdRxObject : IDisposable
    {
        public virtual void Dispose() { }
    }

    public class OdStreamBuf : OdRxObject { }

    public class OdRxModule : OdRxObject
    {
        public static HandleRef getCPtr(OdRxModule module)
        {
            return new HandleRef(module, IntPtr.Zero);
        }
    }

    /// <summary>Loads no application module: there is no CAD engine here.</summary>
    public class OdRxDynamicLinker
    {
        public OdRxModule loadApp(string applicationName)
        {
            return null;
        }
    }

    public class RxSystemServicesImpl
    {
        /// <summary>The drawing engine's files are not available here.</summary>
        public OdStreamBuf createFile(string fileName, FileAccessMode accessMode, FileShareMode shareMode, FileCreationDisposition creationDisposition)
        {
            throw new NotSupportedException("The CAD libraries are not part of this build.");
        }
    }

    public static class Globals
    {
        private static readonly OdRxDynamicLinker _linker = new OdRxDynamicLinker();
        private static RxSystemServicesImpl _systemServices;

        /// <summary>Records nothing: no product is activated by this stand-in.</summary>
        public static void odActivate(string vendor, string key) { }

        public static void odgsInitialize() { }

        public static void odgsUninitialize() { }

        public static void odrxInitialize(RxSystemServicesImpl systemServices)
        {
            _systemServices = systemServices;
        }

        public static void odrxUninitialize()
        {
            _systemServices = null;
        }

        public static RxSystemServicesImpl odrxSystemServices()
        {
            return _systemServices;
        }

        public static OdRxDynamicLinker odrxDynamicLinker()
        {
            return _linker;
        }
    }

    public class MemoryTransaction { }

    /// <summary>Keeps the open transactions in the order they were started.</summary>
    public class MemoryManager
    {
        private static readonly MemoryManager _instance = new MemoryManager();
        private readonly List<MemoryTransaction> _transactions = new List<MemoryTransaction>();

        public static MemoryManager GetMemoryManager()
        {
            return _instance;
        }

        public MemoryTransaction StartTransaction()
        {
            var transaction = new MemoryTransaction();
            lock (_transactions) { _transactions.Add(transaction); }
            return transaction;
        }

        public void StopTransaction(MemoryTransaction transaction)
        {
            lock (_transactions) { _transactions.Remove(transaction); }
        }

        public void StopAll()
        {
            lock (_transactions) { _transactions.Clear(); }
        }
    }

    public class OdStringArray : List<string>, IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>A page's paper size and margins; no engine reads them here.</summary>
    public class OdGsPageParams
    {
        public void set(double paperWidth, double paperHeight, double leftMargin, double rightMargin, double topMargin, double bottomMargin) { }
    }

    public class OdGsPageParamsArray : List<OdGsPageParams>, IDisposable
    {
        public void Dispose() { }
    }
}
