using Meldanix.Unity.Common;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Allows OnBase Administrator to populate specific information to be saved to new scripts..
    /// </summary>
    public sealed class NewProjectInfo
    {
        private Meldanix.Unity.Common.ScriptLanguage _language;
        private Meldanix.Unity.Common.ProjectType _projectType;
        private AvailableUnityType _unityInterface;
        private SelectedWorkViewInterface _wvSelectedInterface;
        private List<ProjectReference> _projectReferences;

        /// <summary>
        /// The UnityScript name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The UnityScript description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The <see cref="Meldanix.Unity.Common.ScriptLanguage">UnityScript language</see> used by the script.
        /// </summary>
        public Meldanix.Unity.Common.ScriptLanguage Language
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// The Project type: Standard, LBX, or Batch.  See <see cref="Meldanix.Unity.Common.ProjectType"/>
        /// </summary>
        public Meldanix.Unity.Common.ProjectType ProjectType
        {
            get { return _projectType; }
            set { _projectType = value; }
        }

        /// <summary>
        /// The UnityScript interface selected to be used by the script.
        /// </summary>
        public AvailableUnityType UnityInterface
        {
            get { return _unityInterface; }
            set
            {
                _unityInterface = value;
                // Setting the interface re-derives the WorkView object type and interface type, so
                // assign UnityInterface after any manual SelectedWorkViewInterface changes or they
                // will be overwritten.
                setWorkViewInformation();
            }
        }

        /// <summary>
        /// The code stub for the selected script interface.
        /// </summary>
        public string CodeStub
        {
            get { return _codeStub; }
            set { _codeStub = value; }
        }

        /// <summary>
        /// Gets the scriptable action that was selected based on the selected interface (i.e. Event Type).
        /// </summary>
        public string ScriptableAction
        {
            get
            {
                // An interface with no resolved Type yields an empty string rather than null, so
                // callers can store or compare the result without a null check.
                if (_unityInterface == null || _unityInterface.Type == null)
                {
                    return String.Empty;
                }

                return _unityInterface.Type.AssemblyQualifiedName;
            }
        }


        private SelectedWorkViewObjectType _wvObjectType = SelectedWorkViewObjectType.Undefined;
        private List<CodeRights> _codeRights = new List<CodeRights>();
        private string _name = String.Empty;
        private string _description = String.Empty;
        private string _codeStub = String.Empty;

        /// <summary>
        /// Holds the <see cref="Meldanix.Unity.Common.CodeRights">code rights</see> that get assigned to new scripts..
        /// </summary>
        public List<CodeRights> CodeRights
        {
            get { return _codeRights; }
        }

        /// <summary>
        /// The <see cref="Meldanix.Unity.Common.SelectedWorkViewObjectType"/>
        /// </summary>
        public SelectedWorkViewObjectType WorkViewObjectType
        {
            get { return _wvObjectType; }
        }

        /// <summary>
        /// Get/Set the selected <see cref="Meldanix.Unity.Configuration.SelectedWorkViewInterface"/>
        /// </summary>
        public SelectedWorkViewInterface SelectedWorkViewInterface
        {
            get
            {
                // Created lazily with id 0 and Undefined so setWorkViewInformation and
                // ClearWorkViewSelection can assign Type without a null check. Setting this
                // property to null is undone on the next read.
                if (_wvSelectedInterface == null)
                {
                    _wvSelectedInterface = new SelectedWorkViewInterface(0, SelectedWorkViewInterfaceType.Undefined);
                }

                return _wvSelectedInterface;
            }
            set
            {
                _wvSelectedInterface = value;
            }
        }

        /// <summary>
        /// Get or Set the <see cref="TaskInfo">TaskInfo</see> used by the new script
        /// </summary>
        public TaskInfo TaskInfo { get; set; }

        /// <summary>
        /// List of additional <see cref="ProjectReference">ProjectReferences</see> this script has.
        /// </summary>
        public List<ProjectReference> ProjectReferences
        {
            get
            {
                // Created on first access so callers can add references without initialising the
                // list; there is no setter.
                if (_projectReferences == null)
                {
                    _projectReferences = new List<ProjectReference>();
                }

                return _projectReferences;
            }
        }

        /// <summary>
        /// Get or Set the source code for the project
        /// </summary>
        public CodeProject CodeProject { get; set; }

        /// <summary>
        /// The large image name. This must already be a resource on the server.
        /// </summary>
        public string LargeIconName { get; set; }

        /// <summary>
        /// The small image name. This must already be a resource on the server.
        /// </summary>
        public string SmallIconName { get; set; }

        /// <summary>
        /// Clears the current Work View information from this <see cref="NewProjectInfo"/>
        /// object
        /// </summary>
        public void ClearWorkViewSelection()
        {
            // Resets the object type and both interface fields but leaves UnityInterface as it is,
            // so ScriptableAction still reports the previous selection.
            _wvObjectType = SelectedWorkViewObjectType.Undefined;
            SelectedWorkViewInterface.Type = SelectedWorkViewInterfaceType.Undefined;
            SelectedWorkViewInterface.SelectedID = 0;
        }

        /// <summary>
        /// Maps the selected interface name to a WorkView object type. A non-null interface that
        /// matches no WorkView list leaves the previous WorkView values untouched; only a null
        /// interface resets them to Undefined.
        /// </summary>
        private void setWorkViewInformation()
        {
            if (UnityInterface != null)
            {
                if (IsSelectedInterfaceWorkViewClassLevelScript(UnityInterface.Name))
                {
                    _wvObjectType = SelectedWorkViewObjectType.SelectedClassType;
                    // Enum.Parse relies on every name in the class-level list also being a member
                    // of SelectedWorkViewInterfaceType; a name added to the list without a
                    // matching member throws ArgumentException here.
                    SelectedWorkViewInterface.Type = (SelectedWorkViewInterfaceType)Enum.Parse(typeof(SelectedWorkViewInterfaceType), UnityInterface.Name);
                }
                else if (IsSelectedInterfaceWorkViewFilterLevelScript(UnityInterface.Name))
                {
                    _wvObjectType = SelectedWorkViewObjectType.Filter;
                    SelectedWorkViewInterface.Type = (SelectedWorkViewInterfaceType)Enum.Parse(typeof(SelectedWorkViewInterfaceType), UnityInterface.Name);
                }
                else if (IsSelectedInterfaceWorkViewApplicationLevelScript(UnityInterface.Name))
                {
                    _wvObjectType = SelectedWorkViewObjectType.Application;
                    SelectedWorkViewInterface.Type = (SelectedWorkViewInterfaceType)Enum.Parse(typeof(SelectedWorkViewInterfaceType), UnityInterface.Name);
                }
                else if (IsSelectedInterfaceWorkViewActionButtonScript(UnityInterface.Name))
                {
                    _wvObjectType = SelectedWorkViewObjectType.ActionButton;
                    SelectedWorkViewInterface.Type = (SelectedWorkViewInterfaceType)Enum.Parse(typeof(SelectedWorkViewInterfaceType), UnityInterface.Name);
                }
                //else no work view interface is selected.
            }
            else
            {
                _wvObjectType = SelectedWorkViewObjectType.Undefined;
                SelectedWorkViewInterface.Type = SelectedWorkViewInterfaceType.Undefined;
            }
        }

        /// <summary>
        /// Comparisons are ordinal-culture, case-sensitive and exact; a differently cased interface
        /// name is treated as a non-WorkView script.
        /// </summary>
        private bool IsSelectedInterfaceWorkViewClassLevelScript(string unityTypeName)
        {
            return (string.Compare(unityTypeName, "IWorkViewBeforeDeleteObjectScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewCreateObjectScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewBeforeSaveObjectScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewBeforeOpenObjectScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewPopulateDocumentFolderScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewGetExternalClassDataScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewGetExtendOnCreateClassesScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewGetTransformClassesScript") == 0);
        }

        private bool IsSelectedInterfaceWorkViewFilterLevelScript(string unityTypeName)
        {
            return (string.Compare(unityTypeName, "IWorkViewBeforeExecuteFilterScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewAfterExecuteFilterScript") == 0);
        }

        private bool IsSelectedInterfaceWorkViewApplicationLevelScript(string unityTypeName)
        {
            return (string.Compare(unityTypeName, "IWorkViewLoadApplicationGlobalScript") == 0 ||
                string.Compare(unityTypeName, "IWorkViewLoadApplicationSessionScript") == 0);
        }

        private bool IsSelectedInterfaceWorkViewActionButtonScript(string unityTypeName)
        {
            return (string.Compare(unityTypeName, "IWorkViewExecuteActionButtonScript") == 0);
        }
    }
}
