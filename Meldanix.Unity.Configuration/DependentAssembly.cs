/*
 * Describes one version of a project that another project depends on, with text for display.
 * Description and version comments are set only through the constructor. ChildScripts is created
 * on first access, and getFullDescription builds its text once and then returns the cached string.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    public class DependentAssembly
    {
        /// <summary>
        /// Starts as true, so a new entry is marked for update unless a caller clears it.
        /// </summary>
        private bool _update = true;
        private List<DependentAssembly> _childScripts;
        private string _projectDescription = String.Empty;
        private string _versionComments = String.Empty;
        /// <summary>
        /// Null until getFullDescription first runs. The text it depends on never changes after
        /// construction, so the cached value never goes out of date.
        /// </summary>
        private string _fullDescription;

        public long ID { get; set; }
        public string ProjectName { get; set; }
        public long Version { get; set; }

        /// <summary>
        /// Used by GUI.
        /// </summary>
        public string ProjectTypeAsString
        {
            get
            {
                // Every project type other than Script is shown with the library string.
                if (ProjectType == ProjectType.Script)
                    return Common.Properties.Resources.STR_SCRIPT;
                else
                    return Common.Properties.Resources.STR_LIBRARY;
            }
        }

        public ProjectType ProjectType { get; set; }
        public DateTime DateModified { get; set; }

        public bool Update
        {
            get { return _update; }
            set { _update = value; }
        }

        public List<DependentAssembly> ChildScripts
        {
            get
            {
                // Created on first access and the same list is returned afterwards, so items
                // callers add to it are kept.
                if (_childScripts == null)
                    _childScripts = new List<DependentAssembly>();
                return _childScripts;
            }
        }

        public string ProjectDescription
        {
            get { return _projectDescription; }
        }

        public string VersionComments
        {
            get { return _versionComments; }
        }

        public DependentAssembly(long id,
                                 string projectName, 
                                 string projectDescription, 
                                 long version, 
                                 string versionComments,
                                 ProjectType projectType,
                                 DateTime dateModified)
        {
            ID = id;
            ProjectName = projectName;
            _projectDescription = projectDescription;
            Version = version;
            _versionComments = versionComments;
            ProjectType = projectType;
            DateModified = dateModified;
        }

        /// <summary>
        /// Added to concatenate both description and version comments into one string
        /// </summary>
        public string getFullDescription()
        {
            if (_fullDescription == null)
            {
                // "Project Description:" has 20 characters and is padded with 50 spaces to a width
                // of 70. Then comes a line break, the description wrapped at 70 columns, the
                // padded "Version Comments:" line, and the wrapped comments.
                StringBuilder sb = new StringBuilder("Project Description:".PadRight(70));
                sb.AppendLine().AppendLine(Utility.WordWrap(_projectDescription, 70));
                sb.AppendLine("Version Comments:".PadRight(70));
                sb.AppendLine(Utility.WordWrap(_versionComments, 70));
                _fullDescription = sb.ToString();
            }
            return _fullDescription;
        }
    }
}
