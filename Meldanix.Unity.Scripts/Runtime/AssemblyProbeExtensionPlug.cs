using System;
using System.IO;
using System.Reflection;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime
{
    /// <summary>
    /// A class used in a child appDomain to facilitate probing for the extensions assemblies of the parent.
    /// </summary>
    /// <remarks>
    /// This class stores a strong reference to an <see cref="IAssemblyProbeExtension"/> instance. Implementers
    /// are thus required to signal to the AppDomain to unbind this extension using the <see cref="AssemblyProbeExtensionPlug.ReleaseExtension"/>
    /// method when the extension is no longer intended to be used.
    /// </remarks>
    internal class AssemblyProbeExtensionPlug : ImmortalMarshalByRefObject
    {
        /// <summary>
        /// Defines a value to use as the stream length if the stream does not know its length.
        /// </summary>
        private const Int64 UnknownStreamLength = 2048;

        /// <summary>
        /// Defines the buffer size used when copying the raw stream.
        /// </summary>
        private const Int32 CopyBufferSize = 1024;


        /// <summary>
        /// Serializable so it can be passed to an extension living in another domain; the default
        /// instance carries a null AssemblyName when no requesting assembly is known.
        /// </summary>
        [Serializable]
        public struct RequestingAssemblyInfo
        {
            public RequestingAssemblyInfo(AssemblyName assemblyName)
            {
                _assemblyName = assemblyName;
            }


            public AssemblyName AssemblyName
            {
                get
                {
                    return _assemblyName;
                }
            }

            private readonly AssemblyName _assemblyName;
        }
        /// <summary>
        /// A provider structure used in the <see cref="IAssemblyProbeExtension"/> interface.
        /// </summary>
        /// <remarks>
        /// The end-user of this interface is intended to probe an <see cref="IAssemblyProbeExtension"/>
        /// for one or more raw assemblies requested by the CLR. Its up to the implementer to find the
        /// raw assemblies themselves.
        /// 
        /// Implementers must have Dispose() called none more than once when they are done with the
        /// content of the results (as it may contain file streams, etc).
        /// </remarks>
        [Serializable]
        public class ResolveAssemblyResults : IDisposable
        {
            /// <summary>
            /// Parameterless constructor leaves both streams null.
            /// </summary>
            public ResolveAssemblyResults() // Required for marshalling.
            {
            }


            public ResolveAssemblyResults(Stream assemblyStream, Stream symbolStoreStream) : this()
            {
                _assemblyStream = assemblyStream;
                _symbolStoreStream = symbolStoreStream;
            }

            public Stream AssemblyStream
            {
                get
                {
                    return _assemblyStream;
                }
            }


            public Stream SymbolStoreStream
            {
                get
                {
                    return _symbolStoreStream;
                }
            }


            private void Dispose(Boolean disposing)
            {
                // The symbol stream is disposed before the assembly stream; either may be null.
                DisposeUtility.MaybeDispose(SymbolStoreStream); // Recommended disposal order.
                DisposeUtility.MaybeDispose(AssemblyStream);
            }
            
            
            public void Dispose()
            {
                Dispose(true);

                // This object has no unmanaged resources and its base has no finalizer, therefore the call
                // below is not required. If an unmanaged resource is added to this object and a finalizer is required,
                // then it is essential that the call below be included for performance purposes. Marking the class
                // as sealed can avoid this requirement.
                GC.SuppressFinalize(this);
            }

            private readonly Stream _assemblyStream;
            private readonly Stream _symbolStoreStream;
        }


        /// <summary>
        /// A core interface to facilitate the resolution of assemblies
        /// in-full from outside the CLR's probing mechanism.
        /// </summary>
        public interface IAssemblyProbeExtension
        {
            /// <summary>
            /// Gets an assembly for the AppDomain to load.
            /// </summary>
            /// <param name="name">The name of the assembly to load (ie. as defined by <see cref="AssemblyName.FullName"/></param>
            /// <param name="requester">The <see cref="RequestingAssemblyInfo"/> that contains additional runtime information about its requestor.</param>
            /// <param name="results">The <see cref="ResolveAssemblyResults"/> instance (if successfully resolved), or null otherwise.</param>
            /// <returns>A boolean result indicating whether the resolution was successful.</returns>
            /// <remarks>The <c><paramref name="results"/></c> instance must have <see cref="IDisposable.Dispose"/> called against it.</remarks>
            Boolean TryResolveAssembly(String name, RequestingAssemblyInfo requester, out ResolveAssemblyResults results);
        }

        /// <summary>
        /// The message invoked when attempting to resolve assembly binding within this AppDomain instance.
        /// </summary>
        public IAssemblyProbeExtension Extension
        {
            get;
            private set;
        }


        /// <summary>
        /// A flag value indicating whether this instance will attempt to resolve unmanaged assembly files to managed instances.
        /// </summary>
        public Boolean Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Skipping an unchanged value keeps the handler subscribed at most once and
                // prevents an unmatched unsubscribe.
                if (_enabled == value)
                {
                    // Do NOT update state when indicating to disable when _enabled is false.
                    // (Failure to do so leads to pulling event handler hanlders from other extension instances)
                    return;
                }

                EnableAppDomainAssemblyResolveEventHandler(value);
                _enabled = value;
            }
        }


        /// <summary>
        /// Captured at construction, so the handler is attached to the domain that created the
        /// plug, not the caller's domain.
        /// </summary>
        private AppDomain AppDomain
        {
            get
            {
                return _appDomain;
            }
        }


        protected override void Dispose(Boolean disposing)
        {
            try
            {
                // Makes Dispose idempotent; base.Dispose still runs on every call because it is in
                // the finally.
                if (IsDisposed)
                {
                    return;
                }

                // Must precede releasing the extension so no resolve event can run against a null
                // Extension.
                Enabled = false; // Unsubscribe event handlers.
                ReleaseExtension();

                IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }


        private Boolean IsDisposed
        {
            get;
            set;
        }


        public void BindExtension(IAssemblyProbeExtension extension)
        {
            Extension = extension;
        }


        public void ReleaseExtension()
        {
            Extension = null;
        }


        private void EnableAppDomainAssemblyResolveEventHandler(Boolean enabled)
        {
            if (enabled)
            {
                AppDomain.AssemblyResolve += AppDomain_AssemblyResolve;
            }
            else
            {
                AppDomain.AssemblyResolve -= AppDomain_AssemblyResolve;
            }
        }


        /// <summary>
        /// Resolve path: ask the extension for streams, copy them to byte arrays, dispose the
        /// results, then load from memory.
        /// </summary>
        private Assembly AppDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            Byte[] assemblyBuffer = null, symbolStoreBuffer = null;

            // RequestingAssembly is null for some resolve requests, so a default info with a null
            // name is sent instead.
            RequestingAssemblyInfo requestingAssembly = (args.RequestingAssembly != null)
                ? CreateRequestingAssemblyInfo(args.RequestingAssembly)
                : new RequestingAssemblyInfo { };

            ResolveAssemblyResults results = null;

            try
            {
                // Throws NullReferenceException if enabled while no extension is bound; a null
                // args.Name is passed as an empty string.
                if (Extension.TryResolveAssembly(args.Name ?? String.Empty, requestingAssembly, out results))
                {
                    assemblyBuffer = CreateByteArray(results.AssemblyStream);
                    symbolStoreBuffer = (results.SymbolStoreStream != null) ? CreateByteArray(results.SymbolStoreStream) : null;
                }
            }
            finally
            {
                // The streams are disposed before the assembly is loaded, which works because
                // their contents were already copied into arrays.
                DisposeUtility.MaybeDispose(results);
            }

            if (assemblyBuffer != null)
            {
                TraceLogWriter.Write("Successfully resolved assembly name '{0}'", args.Name);

                if (symbolStoreBuffer == null)
                {
                    TraceLogWriter.Write("No PDB data found for assembly name '{0}'", args.Name);
                }
            }
            else
            {
                TraceLogWriter.Write("Unable to resolve assembly name '{0}'", args.Name);
            }

            // Returning null lets the runtime carry on with other handlers or fail the load
            // normally.
            return (assemblyBuffer != null) ? Assembly.Load(assemblyBuffer, symbolStoreBuffer) : null;
        }


        private static RequestingAssemblyInfo CreateRequestingAssemblyInfo(Assembly requestingAssembly)
        {
            return new RequestingAssemblyInfo(requestingAssembly.GetName());
        }


        /// <summary>
        /// Creates a read-only byte array from the given source stream.
        /// </summary>
        /// <param name="stream">The source <see cref="Stream"/> to be read.</param>
        /// <returns>A <c>byte[]</c> containing the raw stream data from the source stream.</returns>
        /// <remarks><para>
        /// This method tries to always copy the stream data to a buffer smaller than 2GBytes in order
        /// to increase efficiency in the resulting copy. <see cref="AssemblyProbeExtensionPlug.CopyBufferSize"/> is the atomic buffer 
        /// used when copying the stream data.
        /// 
        /// If the length of the source stream cannot be determined then <see cref="AssemblyProbeExtensionPlug.UnknownStreamLength"/>
        /// will be used in its stead.
        /// </para></remarks>
        private static Byte[] CreateByteArray(Stream stream)
        {
            Byte[] value = null;

            // Falls back to a 2048-byte starting capacity when the length cannot be read or is
            // zero, e.g. for non-seekable streams.
            if (!TryGetStreamLength(stream, out Int64 streamLength))
            {
                streamLength = UnknownStreamLength;
            }

            // The capacity is clamped to Int32.MaxValue since MemoryStream capacity is an Int32.
            using (MemoryStream memoryStream = new MemoryStream(streamLength > Int32.MaxValue ? Int32.MaxValue : (Int32) streamLength))
            {
                stream.CopyTo(memoryStream, CopyBufferSize);

                // Special case here, since if the raw memory stream's length and capacity are the same then
                // we know that GetBuffer() (which prevents a copy) will return a buffer equal to the stream
                // length.
                value = (memoryStream.Length == memoryStream.Capacity) ? memoryStream.GetBuffer() : memoryStream.ToArray();
            }

            return value;
        }


        /// <summary>
        /// Guards against the requirement that the Stream.Length property must be implemented.
        /// </summary>
        /// <param name="stream">The source Stream to evaluate.</param>
        /// <param name="length">An out-value containing the assigned stream length, or zero if not implemented.</param>
        /// <returns>True if the stream length was computed, false otherwise.</returns>
        private static Boolean TryGetStreamLength(Stream stream, out Int64 length)
        {
            Int64? computedLength = null;

            try
            {
                computedLength = stream.Length;
            }
            catch // Streams without seek support throw here.
            {
                // Intentionally omitted.
            }

            // Zero or negative lengths report 0, which the caller then replaces with the fallback
            // capacity.
            length = (computedLength.HasValue && computedLength.Value > 0) ? computedLength.Value : 0;

            // Returns true whenever Length could be read, even if it was 0.
            return computedLength != null;
        }

        private readonly AppDomain _appDomain = AppDomain.CurrentDomain;
        private Boolean _enabled;
    }
}
