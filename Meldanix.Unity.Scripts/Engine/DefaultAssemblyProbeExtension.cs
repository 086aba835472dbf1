/*
 * Resolves assembly names for scripts by chaining three strategy objects, each wired at
 * construction to an adapter that answers its questions from the handler registry, the assembly
 * record service and the assembly data service held here. A resolve request flows from
 * TryResolveAssembly into the full-name strategy, then the partial-name strategy, then the GAC
 * strategy. The adapters look up records by name, walk dependency graphs through reflection-only
 * loads with the records as a fallback, and open assembly and symbol streams. The constructor
 * wires everything; TryResolveAssembly is usable only after it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using static Meldanix.Unity.Scripts.Runtime.AssemblyProbeExtensionPlug;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    /// <summary>
    /// Tries, in order, full-name, partial-name and then GAC resolution. Each strategy reaches the
    /// registries through an adapter that holds this object.
    /// </summary>
    internal class DefaultAssemblyProbeExtension
        : ImmortalMarshalByRefObject, IAssemblyProbeExtension
    {
        #region READ-ONLY FIELDS
        /// <summary>
        /// Each adapter keeps a reference back to this instance and reads the services through it
        /// at call time, not at construction.
        /// </summary>
        private readonly FullReferenceAssemblyProbeExtensionAdapter _fullReferenceExtensionAdapter;
        private readonly PartialReferenceAssemblyProbeExtensionAdapter _partialReferenceExtensionAdapter;
        private readonly GacReferenceAssemblyProbeExtensionAdapter _gacReferenceExtensionAdapter;
        /// <summary>
        /// Field initializers run before the constructor body, so these strategy objects already
        /// exist when the constructor sets their ExternalService.
        /// </summary>
        private readonly FullReferenceAssemblyProbeExtension _fullReferenceExtension = new FullReferenceAssemblyProbeExtension();
        private readonly PartialReferenceAssemblyProbeExtension _partialReferenceExtension = new PartialReferenceAssemblyProbeExtension();
        private readonly GacReferenceAssemblyProbeExtension _gacReferenceExtension = new GacReferenceAssemblyProbeExtension();
        #endregion
        /// <summary>
        /// Set only in the constructor. The adapters read these through the owner, so they must be
        /// assigned before any resolve call.
        /// </summary>
        private HandlerExecutionRegistry _handlerExecutionRegistry;
        private AssemblyRecordService _assemblyRecordService;
        private AssemblyDataService _assemblyDataService;

        #region PROPERTIES
        /// <summary>
        /// The ExternalService setters are public, so code holding one of these strategies can
        /// replace the adapter wired in the constructor.
        /// </summary>
        public FullReferenceAssemblyProbeExtension FullReferenceExtension { get { return _fullReferenceExtension; } }
        public PartialReferenceAssemblyProbeExtension PartialReferenceExtension { get { return _partialReferenceExtension; } }
        public GacReferenceAssemblyProbeExtension GacReferenceExtension { get { return _gacReferenceExtension; } }
        internal FullReferenceAssemblyProbeExtensionAdapter FullReferenceExtensionAdapter { get { return _fullReferenceExtensionAdapter; } }
        internal PartialReferenceAssemblyProbeExtensionAdapter PartialReferenceExtensionAdapter { get { return _partialReferenceExtensionAdapter; } }
        internal GacReferenceAssemblyProbeExtensionAdapter GacReferenceExtensionAdapter { get { return _gacReferenceExtensionAdapter; } }
        /// <summary>
        /// The private setters mean only the constructor assigns the services.
        /// </summary>
        internal HandlerExecutionRegistry HandlerExecutionRegistry { get { return _handlerExecutionRegistry; } private set { _handlerExecutionRegistry = value; } }
        internal AssemblyRecordService AssemblyRecordService { get { return _assemblyRecordService; } private set { _assemblyRecordService = value; } }
        internal AssemblyDataService AssemblyDataService { get { return _assemblyDataService; } private set { _assemblyDataService = value; } }
        #endregion

        public DefaultAssemblyProbeExtension(
            HandlerExecutionRegistry handlerExecutionRegistry,
            AssemblyRecordService assemblyRecordService,
            AssemblyDataService assemblyDataService)
        {
            // The adapters capture "this" before the service fields below are assigned. They must
            // not be used until the constructor finishes.
            _partialReferenceExtensionAdapter = new PartialReferenceAssemblyProbeExtensionAdapter(this);
            // The adapter constructors only store the reference, so the order in which they are
            // created does not matter.
            _fullReferenceExtensionAdapter = new FullReferenceAssemblyProbeExtensionAdapter(this);
            _gacReferenceExtensionAdapter = new GacReferenceAssemblyProbeExtensionAdapter(this);
            // Without this wiring, each strategy's ExternalService stays null and its first call
            // through it throws.
            FullReferenceExtension.ExternalService = FullReferenceExtensionAdapter;
            PartialReferenceExtension.ExternalService = PartialReferenceExtensionAdapter;
            GacReferenceExtension.ExternalService = GacReferenceExtensionAdapter;
            // The services are not checked for null here. A null one only fails when an adapter
            // first calls it.
            HandlerExecutionRegistry = handlerExecutionRegistry;
            AssemblyRecordService = assemblyRecordService;
            AssemblyDataService = assemblyDataService;
        }

        public bool TryResolveAssembly(string name, RequestingAssemblyInfo requester, out ResolveAssemblyResults results)
        {
            // A missing requester name is logged as "null". The strategies below treat it as "no
            // requester" and skip the dependency check.
            UnityScriptTraceLogWriter.Write("Trying to resolve assembly name '{0}'. Requesting assembly: '{1}'",
                name, requester.AssemblyName == null ? "null" : requester.AssemblyName.FullName);
            // Short-circuits: the first strategy that succeeds supplies the results. The GAC step
            // only logs a warning and always returns false.
            return FullReferenceExtension.TryResolveAssembly(name, requester, out results)
                   || PartialReferenceExtension.TryResolveAssembly(name, requester, out results)
                   || GacReferenceExtension.TryResolveAssembly(name, requester, out results);
        }

        /// <summary>
        /// Answers the full-name strategy's questions: whether the requester depends on the target,
        /// and where the target's bytes come from.
        /// </summary>
        internal class FullReferenceAssemblyProbeExtensionAdapter : FullReferenceAssemblyProbeExtension.IExternalService
        {
            #region READ-ONLY FIELDS
            private DefaultAssemblyProbeExtension _extension;
            #endregion

            public FullReferenceAssemblyProbeExtensionAdapter(DefaultAssemblyProbeExtension extension)
            {
                _extension = extension;
            }

            bool FullReferenceAssemblyProbeExtension.IExternalService.IsAssemblyReference(AssemblyName name, AssemblyName referenceName)
            {
                // Here name is the requester and referenceName the target. A requester with no
                // record yields false, even if it does reference the target.
                AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(name);
                // A fresh visited set for each query keeps the walk from looping on cyclic
                // dependency graphs.
                return (assemblyRecord != null) && isAssemblyReference(assemblyRecord.Dependencies, referenceName, new HashSet<string>());
            }
            bool FullReferenceAssemblyProbeExtension.IExternalService.TryGetAssemblyData(AssemblyName name, out Stream assemblyStream, out Stream symbolStoreStream)
            {
                assemblyStream = null;
                symbolStoreStream = null;
                // An unrecorded assembly fails at once, without touching the data service.
                AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(name);
                if (assemblyRecord == null)
                {
                    UnityScriptTraceLogWriter.Write("Couldn't get assembly data for '{0}'. Failed to find an AssemblyRecord matching the full name."
                        , name.FullName);
                    return false;
                }
                try
                {
                    UnityScriptTraceLogWriter.Write("Getting assembly data for '{0}'", name.FullName);
                    // If this call succeeds and the symbol call throws, the catch below still
                    // disposes the opened assembly stream.
                    assemblyStream = _extension.AssemblyDataService.GetAssemblyStream(assemblyRecord);
                    symbolStoreStream = _extension.AssemblyDataService.GetSymbolStoreStream(assemblyRecord);
                }
                catch (Exception e)
                {
                    UnityScriptTraceLogWriter.Write("An error occured getting assembly data for '{0}'.\n{1}"
                        , name.FullName, e.ToString());
                    // Releases any stream that opened before the failure, so neither a half-opened
                    // pair nor an exception leaks to the caller.
                    DisposeUtility.MaybeDispose(assemblyStream);
                    assemblyStream = null;
                    DisposeUtility.MaybeDispose(symbolStoreStream);
                    symbolStoreStream = null;
                }
                // Success depends on the assembly stream alone. The symbol stream may be null.
                return assemblyStream != null;
            }

            /// <summary>
            /// Depth-first search for referenceName through the transitive dependencies. Each full
            /// name is visited at most once.
            /// </summary>
            private bool isAssemblyReference(IEnumerable<AssemblyName> dependencies, AssemblyName referenceName, HashSet<string> alreadyLookedAtAssemblies)
            {
                // Accumulates across dependencies, and the loop stops as soon as any branch finds
                // the target.
                bool isReference = false;
                foreach (AssemblyName dependency in dependencies)
                {
                    // Visited entries are keyed by full name string, so two AssemblyName objects
                    // with the same full name count as one node.
                    if (!alreadyLookedAtAssemblies.Contains(dependency.FullName))
                    {
                        alreadyLookedAtAssemblies.Add(dependency.FullName);
                        // A direct match returns before any load is attempted for that dependency.
                        if (areFullNamesEqual(dependency, referenceName))
                        {
                            return true;
                        }
                        // Only IOException is caught, so other failures from the reflection-only
                        // load propagate out of the whole search.
                        IEnumerable<AssemblyName> assemblies;
                        try
                        {
                            // Prefers the loader's view of an assembly's references. If the file
                            // cannot be loaded, it falls back to the stored record's dependency
                            // list, or to none.
                            assemblies = Assembly.ReflectionOnlyLoad(dependency.FullName).GetReferencedAssemblies();
                        }
                        catch (IOException)
                        {
                            AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(dependency);
                            assemblies = (assemblyRecord == null) ? Enumerable.Empty<AssemblyName>() : assemblyRecord.Dependencies;
                        }
                        // The visited set is shared down the recursion. For A referencing B and C,
                        // and B referencing C, C is searched only once.
                        isReference |= isAssemblyReference(assemblies, referenceName, alreadyLookedAtAssemblies);
                        if (isReference)
                        {
                            break;
                        }
                    }
                }
                return isReference;
            }
            /// <summary>
            /// The invariant-culture comparison of full names means that any difference in version,
            /// culture or token gives no match.
            /// </summary>
            private bool areFullNamesEqual(AssemblyName name, AssemblyName other)
            {
                // A single null argument means the names do not match. When both are null, the
                // next line throws.
                if ((name == null) ^ (other == null)) return false;
                return String.Equals(name.FullName, other.FullName, StringComparison.InvariantCulture);
            }
        }

        /// <summary>
        /// Answers the partial-name strategy's questions from the currently executing handlers and
        /// their recorded dependencies.
        /// </summary>
        internal class PartialReferenceAssemblyProbeExtensionAdapter : PartialReferenceAssemblyProbeExtension.IExternalService
        {
            #region READ-ONLY FIELDS
            private DefaultAssemblyProbeExtension _extension;
            #endregion

            public PartialReferenceAssemblyProbeExtensionAdapter(DefaultAssemblyProbeExtension extension)
            {
                _extension = extension;
            }

            /// <summary>
            /// Collects every executing handler assembly, or any of its transitive dependencies,
            /// that matches the partial name. The result has set semantics by assembly name.
            /// </summary>
            bool PartialReferenceAssemblyProbeExtension.IExternalService.TryResolveAssemblyReference(AssemblyName name, out ICollection<AssemblyName> candidateNames)
            {
                // Names that the comparer finds equal are stored once, even when found through
                // different handlers.
                candidateNames = new HashSet<AssemblyName>(new AssemblyNameEqualityComparer());
                UnityScriptTraceLogWriter.Write("Attempting to resolve partial assembly reference name {0}", name.FullName);
                foreach (HandlerRecord executingHandler in _extension.HandlerExecutionRegistry.ExecutingHandlers)
                {
                    // A handler that is already a candidate, or that does not match, has its
                    // dependencies searched instead.
                    if (!candidateNames.Contains(executingHandler.AssemblyName) && partialNameMatches(name, executingHandler.AssemblyName))
                    {
                        UnityScriptTraceLogWriter.Write("Found match with {0}", executingHandler.AssemblyName.FullName);
                        candidateNames.Add(executingHandler.AssemblyName);
                    }
                    else
                    {
                        // Each handler gets its own visited set, so a dependency shared by two
                        // handlers is walked again for the second.
                        AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(executingHandler.AssemblyName);
                        if (assemblyRecord != null) getReferenceCandidateNames(assemblyRecord.Dependencies, name, candidateNames, new HashSet<string>());
                    }
                }
                // True when at least one candidate was found. Several candidates can be returned.
                return candidateNames.Count > 0;
            }
            /// <summary>
            /// Only handlers whose name matches the requester are checked. Only their direct
            /// dependencies are searched, and at most one match is taken per handler.
            /// </summary>
            bool PartialReferenceAssemblyProbeExtension.IExternalService.TryResolveRequestingAssemblyReference(AssemblyName name, AssemblyName referenceName, out ICollection<AssemblyName> candidateNames)
            {
                candidateNames = new HashSet<AssemblyName>(new AssemblyNameEqualityComparer());
                UnityScriptTraceLogWriter.Write("Attemting to resolve partial requesting assembly reference name {0}", referenceName.FullName);
                foreach (HandlerRecord executingHandler in _extension.HandlerExecutionRegistry.ExecutingHandlers)
                {
                    // Here name is the requesting assembly, matched by partial name against each
                    // executing handler.
                    if (!partialNameMatches(name, executingHandler.AssemblyName)) continue;
                    AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(executingHandler.AssemblyName);
                    if (assemblyRecord == null) continue;
                    // Dependencies are taken in record order, so the first matching one wins for
                    // this handler.
                    foreach (AssemblyName dependency in assemblyRecord.Dependencies)
                    {
                        if (!candidateNames.Contains(dependency) && partialNameMatches(referenceName, dependency))
                        {
                            UnityScriptTraceLogWriter.Write("Found match with {0}", dependency.FullName);
                            candidateNames.Add(dependency);
                            break;
                        }
                    }
                }
                return candidateNames.Count > 0;
            }
            bool PartialReferenceAssemblyProbeExtension.IExternalService.TryGetAssemblyData(AssemblyName name, out Stream assemblyStream, out Stream symbolStoreStream)
            {
                assemblyStream = null;
                symbolStoreStream = null;
                // With no record, the assembly is loaded from the local machine. Records marked as
                // GAC are also read from disk rather than from the data service, and no symbols
                // are returned for them.
                AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(name);
                // With no record, the assembly is located by reflection-only load and its file
                // opened. Any exception there means failure.
                if (assemblyRecord == null)
                {
                    try
                    {
                        // The opened file stream goes to the caller, who becomes responsible for
                        // disposing it.
                        assemblyStream = File.OpenRead(Assembly.ReflectionOnlyLoad(name.FullName).Location);
                    }
                    catch
                    {
                        UnityScriptTraceLogWriter.Write("Couldn't get assembly data for '{0}'. Failed to find an AssemblyRecord matching the full name."
                            , name.FullName);
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // A GAC record never reaches the data service, so symbolStoreStream stays
                        // null on this path.
                        if (assemblyRecord.IsGacAssembly)
                        {
                            assemblyStream = File.OpenRead(Assembly.ReflectionOnlyLoad(name.FullName).Location);
                        }
                        else
                        {
                            UnityScriptTraceLogWriter.Write("Getting assembly data for '{0}'", name.FullName);
                            assemblyStream = _extension.AssemblyDataService.GetAssemblyStream(assemblyRecord);
                            symbolStoreStream = _extension.AssemblyDataService.GetSymbolStoreStream(assemblyRecord);
                        }
                    }
                    catch (Exception e)
                    {
                        UnityScriptTraceLogWriter.Write("An error occured getting assembly data for '{0}'.\n{1}"
                            , name.FullName, e.ToString());
                        DisposeUtility.MaybeDispose(assemblyStream);
                        assemblyStream = null;
                        DisposeUtility.MaybeDispose(symbolStoreStream);
                        symbolStoreStream = null;
                    }
                }
                // As in the full adapter, only the assembly stream decides success.
                return assemblyStream != null;
            }

            /// <summary>
            /// Unlike the full-reference search, this one does not stop at the first match. It
            /// collects every matching name in the dependency graph.
            /// </summary>
            private void getReferenceCandidateNames(IEnumerable<AssemblyName> dependencies, AssemblyName name, ICollection<AssemblyName> candidateNames, HashSet<string> alreadyLookedAtAssemblies)
            {
                // Same walk as the full-reference search, including the IOException-only fallback,
                // but with no early exit.
                foreach (AssemblyName dependency in dependencies)
                {
                    if (!alreadyLookedAtAssemblies.Contains(dependency.FullName))
                    {
                        alreadyLookedAtAssemblies.Add(dependency.FullName);
                        // A matching dependency is still descended into, so deeper matches are
                        // collected as well.
                        if (!candidateNames.Contains(dependency) && partialNameMatches(name, dependency))
                        {
                            UnityScriptTraceLogWriter.Write("Found match with {0}", dependency.FullName);
                            candidateNames.Add(dependency);
                        }
                        IEnumerable<AssemblyName> assemblies;
                        try
                        {
                            assemblies = Assembly.ReflectionOnlyLoad(dependency.FullName).GetReferencedAssemblies();
                        }
                        catch (IOException)
                        {
                            AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(dependency);
                            assemblies = (assemblyRecord == null) ? Enumerable.Empty<AssemblyName>() : assemblyRecord.Dependencies;
                        }
                        getReferenceCandidateNames(assemblies, name, candidateNames, alreadyLookedAtAssemblies);
                    }
                }
            }
            private static bool partialNameMatches(AssemblyName name, AssemblyName other)
            {
                // A single null argument gives no match. When both are null, the next line throws.
                if ((name == null) ^ (other == null)) return false;
                // If a property in name is not defined, then it's wildcarded and we need to compare it against other.
                if (!String.Equals(name.Name, other.Name, StringComparison.InvariantCulture)) return false;
                if (name.Version != null)
                {
                    if (other.Version == null) return false;
                    if (!name.Version.Equals(other.Version)) return false;
                }
                // A null token means name did not specify one, so any token in other is accepted.
                byte[] publicKeyToken = name.GetPublicKeyToken();
                if (publicKeyToken != null)
                {
                    byte[] otherPublicKeyToken = other.GetPublicKeyToken();
                    if (otherPublicKeyToken == null) return false;
                    // An empty token in name only matches an empty token, because the lengths must
                    // agree.
                    if (publicKeyToken.Length != otherPublicKeyToken.Length) return false;
                    // Compares byte by byte, so tokens of equal length must agree at every
                    // position.
                    for (int i = 0; i < publicKeyToken.Length; ++i)
                    {
                        if (publicKeyToken[i] != otherPublicKeyToken[i]) return false;
                    }
                }
                // Culture is compared only when name specifies one, just as version and token are.
                if (name.CultureInfo != null)
                {
                    if (other.CultureInfo == null) return false;
                    if (!name.CultureInfo.Equals(other.CultureInfo)) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Tells the GAC strategy whether a name, or a requester, is recorded as a GAC assembly.
        /// </summary>
        internal class GacReferenceAssemblyProbeExtensionAdapter : GacReferenceAssemblyProbeExtension.IExternalService
        {
            #region READ-ONLY FIELDS
            private DefaultAssemblyProbeExtension _extension;
            #endregion

            public GacReferenceAssemblyProbeExtensionAdapter(DefaultAssemblyProbeExtension extension)
            {
                _extension = extension;
            }

            bool GacReferenceAssemblyProbeExtension.IExternalService.IsGacAssemblyReference(AssemblyName name)
            {
                // An unrecorded name is logged and treated as not GAC.
                AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(name);
                if (assemblyRecord == null)
                {
                    UnityScriptTraceLogWriter.Write("Failed to find assembly record for {0}", name.FullName);
                    return false;
                }
                return assemblyRecord.IsGacAssembly;
            }
            /// <summary>
            /// referenceName is not used. The answer depends only on whether the requesting
            /// assembly's record is a GAC one.
            /// </summary>
            bool GacReferenceAssemblyProbeExtension.IExternalService.IsGacRequestingAssemblyReference(AssemblyName name, AssemblyName referenceName)
            {
                // Here name is the requester. Its record alone decides the answer.
                AssemblyRecord assemblyRecord = _extension.AssemblyRecordService.GetRecord(name);
                if (assemblyRecord == null)
                {
                    UnityScriptTraceLogWriter.Write("Failed to find assembly record for {0}", name.FullName);
                    return false;
                }
                return assemblyRecord.IsGacAssembly;
            }
        }
    }
}
