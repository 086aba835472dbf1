using Meldanix.Unity.Common;
using Utility = Meldanix.Unity.Common.Utility;
using Meldanix.Unity.Common.Compilation;

using System;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Represents the pointer to a particular assembly used by a UnityScript project
    /// that may also be managed in the gac.
    /// </summary>
    public class ProjectReference
    {
        private long _assemblyID;
        private string _displayName;
        private string _fullName;
        private string _description;
        private AssemblyType _type;
        private string _hash;
        private string _runtimeVersion;
        private string _path;
        private Assembly _reflectionOnlyAssembly;

        private AssemblyInfo _gacAssembly = null;

        private long _scriptID;
        private long _scriptVersion;

        private DateTime _importDate;
        private AssemblyStatus? _status = null;
        private string _fileName;

        /// <summary>
        /// Unique identifier of this assembly if it is a managed assembly.
        /// </summary>
        public long AssemblyID
        {
            get { return _assemblyID; }
        }

        /// <summary>
        /// The user-friendly name of this assembly.
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// The full name indicating name, version, culture, and public key token.
        /// </summary>
        public string FullName
        {
            get { return _fullName; }
        }

        /// <summary>
        /// User specifed comments associated with this assembly.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// The assembly type.
        /// </summary>
        public AssemblyType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// The hexadecimal hash.
        /// </summary>
        public string Hash
        {
            get { return _hash; }
        }

        /// <summary>
        /// The .NET framework version.
        /// </summary>
        public string RuntimeVersion
        {
            get { return _runtimeVersion; }
        }

        /// <summary>
        /// String representation of this object
        /// </summary>
        /// <returns>
        /// String representation of this object
        /// </returns>
        public override string ToString()
        {
            return _displayName;
        }

        /// <summary>
        /// Date and time of when this assembly was imported into the database.
        /// </summary>
        public DateTime DateImported
        {
            get { return _importDate; }
        }

        /// <summary>
        /// The id of the UnityScript project.
        /// </summary>
        public long ScriptID
        {
            get { return _scriptID; }
        }

        /// <summary>
        /// The version of the UnityScript project.
        /// </summary>
        public long ScriptVersion
        {
            get { return _scriptVersion; }
        }

        /// <summary>
        /// The current status of an imported assembly.
        /// </summary>
        public AssemblyStatus? Status
        {
            get { return _status; }
            internal set { _status = value; }
        }

        /// <summary>
        /// The file name of the imported assembly.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// The error that occurs when trying to load this assembly.
        /// </summary>
        public string LoadError { get; private set; }

        private ProjectReference()
        { }

        /// <summary>
        /// Constructs a ProjectReference
        /// </summary>
        /// <param name="displayName">The user friendly name of the assembly.</param>
        /// <param name="fullName">The fully qualified name of the assembly.</param>
        /// <param name="hash">Hash.</param>
        /// <param name="runtimeVersion">The version of the framework used to compile this assembly.</param>
        /// <param name="description">An optional description of the assembly.</param>
        /// <param name="fileName">The name of the assembly file.</param>
        /// <param name="importDate">The date that the assembly was imported to the database.</param>
        public ProjectReference(long unityAssemblyID, string fullName, string displayName, string description,
            AssemblyType assemblyType, string hash, string runtimeVersion, string fileName, DateTime importDate, long projectID,
            long projectVersion)
        {
            _assemblyID = unityAssemblyID;
            _fullName = fullName;
            
            // A missing display name falls back to the simple name parsed from fullName; fullName
            // must then be a valid assembly name or AssemblyName throws.
            if(string.IsNullOrEmpty(displayName))
            {
                var tempName = new AssemblyName(fullName);
                _displayName = tempName.Name;
            }
            else
            {
                _displayName = displayName;
            }

            _description = description;
            _type = assemblyType;
            _hash = hash;
            _runtimeVersion = runtimeVersion;
            _scriptID = projectID;
            _scriptVersion = projectVersion;
            _fileName = fileName;
            _importDate = importDate;
            
            // Local references are loaded reflection-only at construction to find their file
            // location; a load failure throws out of the constructor.
            if(assemblyType == AssemblyType.Local)
            {
                _reflectionOnlyAssembly = Meldanix.Unity.Common.Utility.ReflectionOnlyLoadAssemblyWithPolicy(_fullName);
                _path = _reflectionOnlyAssembly.Location;
            }
        }

        /// <summary>
        /// Constructs a ProjectReference object that has an error when loading.
        /// </summary>
        /// <returns>A ProjectReference object.</returns>
        internal static ProjectReference FromErrorLoadedReference(long unityAssemblyID, string fullName, string displayName, string description,
            AssemblyType assemblyType, string hash, string runtimeVersion, string fileName, DateTime importDate, long projectID,
            long projectVersion, string loadError)
        {
            // A load error is required here; this factory exists only for references that failed
            // to load.
            if(string.IsNullOrEmpty(loadError))
            {
                throw new ArgumentNullException("loadError");
            }

            // Unlike the public constructor this path never loads the assembly, so _path stays
            // null and GetPath resolves it later.
            var projectRef = new ProjectReference();
            projectRef._assemblyID = unityAssemblyID;
            projectRef._fullName = fullName;
            
            if(string.IsNullOrEmpty(displayName))
            {
                var tempName = new AssemblyName(fullName);
                projectRef._displayName = tempName.Name;
            }
            else
            {
                projectRef._displayName = displayName;
            }

            projectRef._description = description;
            projectRef._type = assemblyType;
            projectRef._hash = hash;
            projectRef._runtimeVersion = runtimeVersion;
            projectRef._scriptID = projectID;
            projectRef._scriptVersion = projectVersion;
            projectRef._fileName = fileName;
            projectRef._importDate = importDate;

            projectRef.LoadError = loadError;

            return projectRef;
        }

        /// <summary>
        /// Constructs a ProjectReference object from a completely imported
        /// database object.
        /// </summary>
        /// <returns>A ProjectReference object.</returns>
        public static ProjectReference FromImportedReference(long unityAssemblyID, string fullName,
            AssemblyType assemblyType, string hash, string runtimeVersion)
        {
            // Only identity, type, hash and runtime version are set; names, dates, script ids and
            // status keep their defaults.
            return new ProjectReference()
            {
                _assemblyID = unityAssemblyID,
                _fullName = fullName,
                _type = assemblyType,
                _hash = hash,
                _runtimeVersion = runtimeVersion
            };
        }

        /// <summary>
        /// Creates a <see ref cref="ProjectReference"/> from a GAC assembly.
        /// </summary>
        /// <param name="assemblyFullName">Fully qualified name of GAC assembly.</param>
        /// <returns>A <see ref="ProjectReference"/> object.</returns>
        public static ProjectReference FromLocalAssembly(string assemblyFullName)
        {
            return FromLocalAssembly(GacHelper.GetGacAssembly(assemblyFullName));
        }

        /// <summary>
        /// Creates a <see ref="ProjectReference"/> from a GAC assembly.
        /// </summary>
        /// <param name="gacAssembly">A <see ref="AssemblyInfo"/> gac representation.</param>
        /// <returns>A <see ref="ProjectReference"/> object.</returns>
        public static ProjectReference FromLocalAssembly(AssemblyInfo gacAssembly)
        {
            // The GAC entry is kept so GetPath can fall back to its Path; AssemblyID 0 marks a
            // reference with no database record.
            return new ProjectReference()
            {
                _gacAssembly = gacAssembly,
                _assemblyID = 0,
                _displayName = gacAssembly.Name,
                _fullName = gacAssembly.FullName,
                _description = string.Empty,
                _type = AssemblyType.Local,
                _hash = gacAssembly.Hash,
                _path = gacAssembly.Path,
                _runtimeVersion = gacAssembly.RuntimeVersion
            };
        }

        /// <summary>
        /// Creates a <see ref="ProjectReference"/> from a script library.
        /// </summary>
        /// <param name="unityAssemblyID">The id of the assembly record.</param>
        /// <param name="name">The unique name of the script library, also used as display name.</param>
        /// <param name="description">The description of the script library.</param>
        /// <param name="scriptID">The id of the script library.</param>
        /// <param name="scriptVersion">The version of the script library.</param>
        /// <param name="importDate">The import date of the script library.</param>
        /// <returns>A <see ref="ProjectReference"/> object.</returns>
        public static ProjectReference FromLibrary(long unityAssemblyID, string name, string description,
            long scriptID, long scriptVersion, DateTime importDate)
        {
            // Libraries have no file of their own here, so path, hash and runtime version are
            // empty and GetPath resolves them by AssemblyID.
            return new ProjectReference()
            {
                _assemblyID = unityAssemblyID,
                _fullName = name,
                _displayName = name,
                _description = description,
                _type = AssemblyType.Library,
                _scriptID = scriptID,
                _scriptVersion = scriptVersion,
                _importDate = importDate,
                _gacAssembly = null,
                _reflectionOnlyAssembly = null,
                _path = string.Empty,
                _hash = string.Empty,
                _runtimeVersion = string.Empty
            };
        }

        /// <summary>
        /// Creates a <see ref="ProjectReference"/> from an imported assembly.
        /// </summary>
        /// <param name="fullName">The unique identifier or fully qualified name.</param>
        /// <param name="displayName">The user friendly name of the imported assembly.</param>
        /// <param name="description">The user friendly description of the assembly.</param>
        /// <param name="status">The <see ref="AssemblyStatus"/> of this assembly.</param>
        /// <param name="fileName">The file name of the assembly.</param>
        /// <param name="importDate">The import date of the assembly.</param>
        /// <param name="runtimeVersion">The framework version used to compile the assembly.</param>
        /// <returns>A <see ref="ProjectReference"/> object.</returns>
        public static ProjectReference FromImportedAssembly(long unityAssemblyID, string fullName, string displayName, string description,
            string fileName, DateTime importDate, string runtimeVersion, AssemblyStatus status)
        {
            // External assemblies start with an empty path so GetPath fetches the DLL from the
            // assembly cache by AssemblyID.
            return new ProjectReference()
            {
                _assemblyID = unityAssemblyID,
                _fullName = fullName,
                _displayName = displayName,
                _description = description,
                _fileName = fileName,
                _type = AssemblyType.External,
                _importDate = importDate,
                _runtimeVersion = runtimeVersion,
                _status = status,
                _gacAssembly = null,
                _reflectionOnlyAssembly = null,
                _path = string.Empty,
                _hash = string.Empty
            };
        }

        /// <summary>
        /// Gets a special instance of the ProjectReference that represents the OnBase embedded assembly
        /// hosted in the database.
        /// </summary>
        /// <param name="description">A description to be associated with the assembly.</param>
        /// <returns></returns>
        public static ProjectReference GetMeldanixUnityReference(string description)
        {
            var assemblyHash = Meldanix.Unity.Common.Utility.Hash(MeldanixUnityAssembly.Instance.DllPath);
            return new ProjectReference(0, MeldanixUnityAssembly.Instance.FullName, "Meldanix.Unity",
                description, AssemblyType.Local, assemblyHash, MeldanixUnityAssembly.Instance.RuntimeVersion,
                string.Empty, DateTime.Now, 0, 0);
        }

        /// <summary>
        /// Gets a special instance of the ProjectReference that represents the Meldanix.Unity.Automation
        /// assembly hosted in the database
        /// </summary>
        /// <param name="description">A descriptions to be associated with the assembly.</param>
        /// <returns></returns>
        public static ProjectReference GetMeldanixUnityAutomationReference(string description)
        {
            // Loaded reflection-only by simple name, so the assembly must be resolvable from the
            // probing path or GAC; otherwise this throws.
            var assembly = Assembly.ReflectionOnlyLoad("Meldanix.Unity.Automation");
            var assemblyHash = Meldanix.Unity.Common.Utility.Hash(assembly.Location);
            return new ProjectReference(0, assembly.FullName, "Meldanix.Unity.Automation",
                description, AssemblyType.Local, assemblyHash, assembly.ImageRuntimeVersion,
                string.Empty, DateTime.Now, 0, 0);
        }

        /// <summary>
        /// Gets the path to this specific assembly either from the database
        /// or from the gac
        /// </summary>
        public string GetPath(AssemblyCache assemblyCache)
        {
            // The resolved path is cached in _path, so the lookup runs only once per instance when
            // it yields a value.
            if (string.IsNullOrEmpty(_path))
            {
                // A Local reference without a GAC entry resolves to null here. Non-local
                // references with AssemblyID 0 or less also stay unresolved.
                if (Type == AssemblyType.Local)
                {
                    _path = (_gacAssembly != null ? _gacAssembly.Path : null);
                }
                else if (AssemblyID > 0)
                {
                    _path = assemblyCache.GetDllPath(AssemblyID);
                }
            }

            return _path;
        }
    }

    /// <summary>
    /// Predicate class to help with common predication searches.
    /// </summary>
    public sealed class ProjectReferencePredicate
    {
        private ProjectReference _pr;

        /// <summary>
        /// Creates a ProjectReferencePredicate.
        /// </summary>
        /// <param name="pr"></param>
        public ProjectReferencePredicate(ProjectReference pr)
        {
            _pr = pr;
        }

        /// <summary>
        /// Matches assembly names instead of fully qualified names.
        /// </summary>
        /// <param name="pr"></param>
        /// <returns></returns>
        public bool MatchAssemblyName(ProjectReference pr)
        {
            // Only the simple names are compared, so different versions or public key tokens of
            // the same assembly match.
            AssemblyName name = new AssemblyName(pr.FullName);
            AssemblyName predName = new AssemblyName(_pr.FullName);

            return string.Compare(name.Name, predName.Name) == 0;
        }
    }

    /// <summary>
    /// Represents the <see ref="ProjectReference"/> predicate that matches display names.
    /// </summary>
    public sealed class ProjectReferenceNamePredicate
    {
        private string _name;

        /// <summary>
        /// Initializes a <see ref="ProjectReferenceNamePredicate"/>.
        /// </summary>
        /// <param name="name">The display name to look for.</param>
        public ProjectReferenceNamePredicate(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Called to validate if a pr matches the textual name.
        /// </summary>
        /// <param name="pr"></param>
        /// <returns></returns>
        public bool MatchName(ProjectReference pr)
        {
            // Exact, case-sensitive comparison against DisplayName.
            return string.Compare(_name, pr.DisplayName) == 0;
        }
    }
}
