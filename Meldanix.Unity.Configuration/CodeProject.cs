/*
 * Holds one code project's metadata, its code files and its project references, and loads the rest
 * of its data from the server on request. Language and Type are fixed when the object is built,
 * either directly or from a new-project wizard result that also supplies the first code file. The
 * Status setter keeps StatusAsString in step with the status, and Modified is worked out from the
 * files each time it is read. The loadDetailsFromServer overloads all call
 * ServiceAccess.GetProjectData on this object and share the _loadedFromServer flag, which the
 * guarded overloads check so they fetch only once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Represents a .Net code project.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Meldanix SDK is frozen to this name. Ref SDK-214")]
    public class CodeProject
    {
        private long _id;
        private long _version;
        private string _name = String.Empty;
        private string _description = String.Empty;
        private DateTime _lastModified;
        private ScriptLanguage _language;
        private ProjectType _type;
        /// <summary>
        /// Created here so Files and Modified can be used even on a project that holds no files.
        /// </summary>
        private CodeFileCollection _files = new CodeFileCollection();
        private List<ProjectReference> _references = new List<ProjectReference>();
        private string _createdBy = String.Empty;
        private UserInfo _owner;
        private long _assemblyID;
        /// <summary>
        /// Set only after GetProjectData returns, so if that call throws, the flag stays false and
        /// the next guarded load tries again.
        /// </summary>
        private bool _loadedFromServer;
        private ProjectVersionStatus _status;
        /// <summary>
        /// Stays empty until Status is first set, and the Status setter is the only code that
        /// changes it.
        /// </summary>
        private string _statusAsString = String.Empty;
        private long? _taskID;

        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }
        
        public long Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public DateTime LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }

        /// <summary>
        /// Has no setter, so only the constructors decide the language.
        /// </summary>
        public ScriptLanguage Language
        {
            get { return _language; }
        }

        public ProjectType Type
        {
            get { return _type; }
        }

        public CodeFileCollection Files
        {
            get { return _files; }
        }

        public List<ProjectReference> AllReferences
        {
            get { return _references; }
        }

        public ProjectVersionStatus Status
        {
            get { return _status; }
            // Maps each of the four listed statuses to its resource string. Any other value
            // changes _status but leaves the text from the previous status in place.
            internal set
            {
                _status = value;
                switch (_status)
                {
                    case ProjectVersionStatus.Active:
                        _statusAsString = Meldanix.Unity.Common.Properties.Resources.STR_ACTIVE;
                        break;
                    case ProjectVersionStatus.Unpublished:
                        _statusAsString = Meldanix.Unity.Common.Properties.Resources.STR_UNPUBLISHED;
                        break;
                    case ProjectVersionStatus.Published:
                        _statusAsString = Meldanix.Unity.Common.Properties.Resources.STR_PUBLISHED;
                        break;
                    case ProjectVersionStatus.Deleted:
                        _statusAsString = Meldanix.Unity.Common.Properties.Resources.STR_DELETED;
                        break;
                    default:
                        break;
                }
            }
        }

        public string StatusAsString
        {
            get { return _statusAsString; }
        }

        public long? TaskID
        {
            get { return _taskID; }
            set { _taskID = value; }
        }
        
        public bool CanModify { get; set; }
        public bool CanView { get; set; }

        /// <summary>
        /// Stops at the first changed file. An empty file collection gives false.
        /// </summary>
        public bool Modified
        {
            get
            {
                foreach (CodeFile f in Files)
                {
                    if (f.Modified)
                        return true;
                }
                return false;
            }
        }

        public UserInfo Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public long AssemblyID
        {
            get { return _assemblyID; }
            set { _assemblyID = value; }
        }

        public string CreatedBy
        {
            get { return _createdBy; }
            set { _createdBy = value; }
        }

        public CodeProject(ScriptLanguage language, ProjectType type)
        {
            _language = language;
            _type = type;
        }

        /// <summary>
        /// Stores the wizard's reference list object itself rather than a copy. The stub code then
        /// becomes the project's single starting file, in the project's own language.
        /// </summary>
        internal CodeProject(NewProjectInfo wizardResult)
        {
            _language = wizardResult.Language;
            _type = wizardResult.ProjectType;
            _name = wizardResult.Name;
            _description = wizardResult.Description;
            _references = wizardResult.ProjectReferences;

            CodeFile f = new CodeFile(_language, wizardResult.CodeStub);
            _files.Add(f);
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Uses the ServiceAccess of the global configuration instance and stops on reference
        /// errors.
        /// </summary>
        public void loadDetailsFromServer()
        {
            loadDetailsFromServer(UnityConfiguration.ConfigurationInstance.ServiceAccess);
        }

        internal void loadDetailsFromServer(ServiceAccess sa)
        {
            loadDetailsFromServer(sa, false);
        }

        /// <summary>
        /// Only the first call reaches the server and later calls do nothing. The reference error
        /// text from the server is dropped here.
        /// </summary>
        internal void loadDetailsFromServer(ServiceAccess sa, bool continueOnReferenceError)
        {
            if (!_loadedFromServer)
            {
                string referenceErrors;
                sa.GetProjectData(this, continueOnReferenceError, out referenceErrors);
                _loadedFromServer = true;
            }
        }

        /// <summary>
        /// Skips the flag check and queries the server on every call, so the caller always gets
        /// fresh reference errors. It then sets the flag so the guarded overloads will not fetch
        /// again.
        /// </summary>
        public void loadDetailsFromServer(bool continueOnReferenceError, out string referenceErrors)
        {
            UnityConfiguration.ConfigurationInstance.ServiceAccess.GetProjectData(this, continueOnReferenceError, out referenceErrors);
            _loadedFromServer = true;
        }
    }
}
