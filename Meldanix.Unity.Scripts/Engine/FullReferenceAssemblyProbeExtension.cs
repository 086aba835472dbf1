/*
 * Resolves an assembly request only when the requested name is a full reference, meaning it states
 * a name, version, culture and public key token. The bytes are loaded through an externally
 * supplied service. TryResolveAssembly parses the name and checks it is a candidate. When a
 * requesting assembly is known, it asks the service whether that requester references the name,
 * and then fetches the assembly and symbol streams. A failure at any step yields an empty
 * ResolveAssemblyResults and false. ExternalService is used without a null check once a name
 * passes the candidate check, so it must be set before then.
 */
using System;
using System.IO;
using System.Reflection;
using static Meldanix.Unity.Scripts.Runtime.AssemblyProbeExtensionPlug;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class FullReferenceAssemblyProbeExtension : IAssemblyProbeExtension
    {
        #region INTERFACES
        public interface IExternalService
        {
            bool IsAssemblyReference(AssemblyName name, AssemblyName referenceName);
            bool TryGetAssemblyData(AssemblyName name, out Stream assemblyStream, out Stream symbolStoreStream);
        }
        #endregion

        private IExternalService _externalyService;

        #region PROPERTIES
        /// <summary>
        /// The getter is private, so outside code can only supply the service.
        /// </summary>
        public IExternalService ExternalService
        {
            private get { return _externalyService; }
            set { _externalyService = value; }
        }
        #endregion

        public bool TryResolveAssembly(string name, RequestingAssemblyInfo requester, out ResolveAssemblyResults results)
        {
            ResolveAssemblyResults assemblyResults = null;
            AssemblyName resolveName;
            bool nameResolved = TryCreateFullReferenceAssemblyName(name, out resolveName);
            if (nameResolved)
            {
                // With no requester name the parsed name is accepted as is; otherwise the external
                // service must confirm the requester references it.
                nameResolved = TryResolvePartialAssemblyReference(resolveName, requester.AssemblyName, out resolveName);
            }
            Stream assemblyStream, symbolStoreStream;
            if (nameResolved && ExternalService.TryGetAssemblyData(resolveName, out assemblyStream, out symbolStoreStream))
            {
                assemblyResults = new ResolveAssemblyResults(assemblyStream, symbolStoreStream);
            }
            // results is never null; callers get an empty instance on failure.
            results = assemblyResults ?? new ResolveAssemblyResults();
            return assemblyResults != null;
        }

        private static bool TryCreateFullReferenceAssemblyName(string name, out AssemblyName assemblyName)
        {
            AssemblyName result = null;
            try
            {
                // Parse errors are swallowed, so a malformed name makes the method return false
                // instead of throwing.
                result = new AssemblyName(name);
            }
            catch
            {
            }
            assemblyName = (result != null) && IsFullAssemblyReferenceBindCandidate(result) ? result : null;
            return assemblyName != null;
        }
        private bool TryResolvePartialAssemblyReference(AssemblyName targetName, AssemblyName requesterName, out AssemblyName candidateName)
        {
            candidateName = (requesterName == null) ? targetName : (ExternalService.IsAssemblyReference(requesterName, targetName) ? targetName : null);
            return candidateName != null;
        }
        /// <summary>
        /// All four parts must be present for binding by full name; a simple name such as one with
        /// only a version fails the check.
        /// </summary>
        private static bool IsFullAssemblyReferenceBindCandidate(AssemblyName name)
        {
            bool isCandidate = true;
            isCandidate &= !String.IsNullOrEmpty(name.Name);
            isCandidate &= name.Version != null;
            isCandidate &= name.CultureInfo != null;
            isCandidate &= name.GetPublicKeyToken() != null;
            if (isCandidate) UnityScriptTraceLogWriter.Write("'{0}' is a candidate for full name binding", name.FullName);
            return isCandidate;
        }
    }
}
