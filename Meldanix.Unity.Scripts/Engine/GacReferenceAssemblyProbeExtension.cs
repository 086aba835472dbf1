/*
 * Never resolves an assembly: TryResolveAssembly always returns false with empty results. Its only
 * effect is a trace warning when the external service says the requested name is a GAC reference.
 * When the requesting assembly's name is known, the check asks whether that requester references
 * the name from the GAC; otherwise it checks the name alone. Names that fail to parse are ignored
 * without a warning.
 */
using System.Reflection;
using static Meldanix.Unity.Scripts.Runtime.AssemblyProbeExtensionPlug;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class GacReferenceAssemblyProbeExtension : IAssemblyProbeExtension
    {
        #region INTERFACES
        public interface IExternalService
        {
            bool IsGacAssemblyReference(AssemblyName name);
            bool IsGacRequestingAssemblyReference(AssemblyName name, AssemblyName referenceName);
        }
        #endregion
        private IExternalService _externalService;

        #region PROPERTIES
        public IExternalService ExternalService
        {
            private get { return _externalService; }
            set { _externalService = value; }
        }
        #endregion

        public bool TryResolveAssembly(string name, RequestingAssemblyInfo requester, out ResolveAssemblyResults results)
        {
            AssemblyName assemblyName;
            bool gacReferenceFound = TryCreateReferenceAssemblyName(name, out assemblyName);
            // The external service is only consulted for names that parsed, and it must be set
            // before such a call.
            if (gacReferenceFound) gacReferenceFound = IsGacReference(assemblyName, requester.AssemblyName);
            if (gacReferenceFound) WarnMissingGacReference(assemblyName);
            results = new ResolveAssemblyResults();
            // The result is false even after a warning, so the request is left to whatever else
            // handles unresolved assemblies.
            return false;
        }

        private static bool TryCreateReferenceAssemblyName(string name, out AssemblyName assemblyName)
        {
            AssemblyName result = null;
            try
            {
                result = new AssemblyName(name);
            }
            catch
            {
            }
            assemblyName = (result != null) ? result : null;
            return assemblyName != null;
        }
        private static void WarnMissingGacReference(AssemblyName name)
        {
            UnityScriptTraceLogWriter.Write("Failed to load assembly '{0}'. " +
                "The assembly may have been in the Global Assembly Cache on the machine which build the script, " +
                "but not on the machine running the script. " +
                "Make sure that the assembly is installed in the GAC of all machines which will execute the script"
                , name.FullName);
        }
        private bool IsGacReference(AssemblyName name, AssemblyName requesterName)
        {
            if (requesterName != null) return ExternalService.IsGacRequestingAssemblyReference(requesterName, name);
            return ExternalService.IsGacAssemblyReference(name);
        }
    }
}
