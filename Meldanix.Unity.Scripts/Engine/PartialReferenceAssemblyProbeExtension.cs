/*
 * Resolves assembly names that lack a version, culture or public key token. It asks an external
 * service for matching full names, then loads the first candidate the service has data for.
 * TryResolveAssembly drives the steps in order: parse the name, keep only partial names, ask for
 * candidates (scoped to the requesting assembly when its name is known), fetch the streams, and
 * log when more than one candidate matched. Every lookup goes through ExternalService, which has
 * to be set before a resolve is attempted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using static Meldanix.Unity.Scripts.Runtime.AssemblyProbeExtensionPlug;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class PartialReferenceAssemblyProbeExtension : IAssemblyProbeExtension
    {
        /// <summary>
        /// Supplies candidate full names for a partial name, and the assembly and symbol streams
        /// for a chosen name. Each method reports success through its return value.
        /// </summary>
        public interface IExternalService
        {
            bool TryResolveAssemblyReference(AssemblyName name, out ICollection<AssemblyName> candidateNames);

            bool TryResolveRequestingAssemblyReference(AssemblyName name, AssemblyName referenceName, out ICollection<AssemblyName> candidateNames);

            bool TryGetAssemblyData(AssemblyName name, out Stream assemblyStream, out Stream symbolStoreStream);
        }

        private IExternalService _externalService;

        public IExternalService ExternalService
        {
            // Can only be set from outside; only this class reads it back.
            private get => _externalService;
            set => _externalService = value;
        }

        public bool TryResolveAssembly(string name, RequestingAssemblyInfo requester, out ResolveAssemblyResults results)
        {
            ResolveAssemblyResults resolveResults = null;

            var foundAssemblyReference = TryCreatePartialReferenceAssemblyName(name, out var assemblyName);
            ICollection<AssemblyName> referenceNames = null;

            if (foundAssemblyReference)
            {
                // A non-null requester name selects the requester-scoped lookup.
                foundAssemblyReference = TryResolvePartialAssemblyReference(assemblyName, requester.AssemblyName, out referenceNames);
            }

            AssemblyName winningName = null;
            Stream assemblyStream, symbolStoreStream;
            if (foundAssemblyReference && TryGetAssemblyData(referenceNames, out winningName, out assemblyStream, out symbolStoreStream))
            {
                resolveResults = new ResolveAssemblyResults(assemblyStream, symbolStoreStream);
            }

            // Warns only after a successful load, and only when there were two or more candidates.
            // For example, with 3 candidates the log reports 3 and names the one that was loaded.
            if (resolveResults != null && referenceNames != null && referenceNames.Count > 1)
            {
                WarnAmbiguousPartialBinding(assemblyName, winningName, referenceNames.Count);
            }

            // On failure the caller still gets a non-null, empty results object, together with
            // false.
            results = resolveResults ?? new ResolveAssemblyResults();
            return resolveResults != null;
        }

        private static bool TryCreatePartialReferenceAssemblyName(string name, out AssemblyName assemblyName)
        {
            AssemblyName referenceName = null;
            try
            {
                // The AssemblyName constructor throws on malformed display names; catching here
                // turns such a name into a plain "not resolved".
                referenceName = new AssemblyName(name);
            }
            catch
            {
                // ignore
            }

            // Names with every part present are rejected here, so this extension handles only
            // names with a missing part.
            assemblyName = referenceName != null && IsPartialAssemblyReferenceBindCandidate(referenceName) ? referenceName : null;
            return assemblyName != null;
        }

        private static void WarnAmbiguousPartialBinding(AssemblyName name, AssemblyName selectedName, int candidateCount)
        {
            UnityScriptTraceLogWriter.Write("'{0}' is an ambigous partial binding. There were {1} candidate assemblies which it could have been bound to.\nThe partial assembly name was bound to the full name '{2}'.", name.FullName, candidateCount, selectedName.FullName);
        }

        private bool TryResolvePartialAssemblyReference(AssemblyName name, AssemblyName requesterName, out ICollection<AssemblyName> candidateNames)
        {
            if (requesterName != null)
            {
                // The requester name is passed first and the partial name second, matching the
                // interface's name and referenceName order.
                return ExternalService.TryResolveRequestingAssemblyReference(requesterName, name, out candidateNames);
            }
            else
            {
                return ExternalService.TryResolveAssemblyReference(name, out candidateNames);
            }
        }

        private bool TryGetAssemblyData(ICollection<AssemblyName> names, out AssemblyName selectedName, out Stream assemblyStream, out Stream symbolStoreStream)
        {
            assemblyStream = null;
            symbolStoreStream = null;

            AssemblyName winner = null;

            // Candidates are tried in the collection's own order. The first one the service
            // returns data for wins, and the rest are not asked.
            foreach (var name in names)
            {
                if (ExternalService.TryGetAssemblyData(name, out assemblyStream, out symbolStoreStream))
                {
                    winner = name;
                    break;
                }
            }

            selectedName = winner;
            return selectedName != null;
        }

        private static bool IsPartialAssemblyReferenceBindCandidate(AssemblyName name)
        {
            bool isCandidate = false;

            // Any one missing part is enough. For example, the plain name "Foo" has no version and
            // qualifies.
            isCandidate |= name.Version == null;
            isCandidate |= name.CultureInfo == null;
            isCandidate |= name.GetPublicKeyToken() == null;

            // An empty simple name disqualifies the name even when the other parts are missing.
            isCandidate &= !string.IsNullOrEmpty(name.Name);

            if (isCandidate)
            {
                UnityScriptTraceLogWriter.Write("'{0}' is a candidate for partial name binding", name.FullName);
            }

            return isCandidate;
        }
    }
}
