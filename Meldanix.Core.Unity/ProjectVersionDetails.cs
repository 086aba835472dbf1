/*
 * Presents one project version together with its parent project's descriptive fields, reading and
 * writing straight through to two data objects handed in at construction. Version facts (ID,
 * version number, comments, assembly, modification time) come from the version row. Name, type and
 * description come from the project row, and those project-side properties are read-only.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Unity.Common;

namespace Meldanix.Core.Unity
{
    internal class ProjectVersionDetails
    {
        /// <summary>
        /// Version row that every version-side property reads and writes directly, so any change
        /// made through this class lands on the passed-in object.
        /// </summary>
        private readonly unityprojectver VersionDataObject;
        private readonly unityprojectinfo ProjectDataObject;

        public long ID
        {
            get
            {
                return VersionDataObject.unityprojectnum;
            }
            private set
            {
                VersionDataObject.unityprojectnum = value;
            }
        }

        public long Version
        {
            get
            {
                return VersionDataObject.projectversionnum;
            }
            private set
            {
                VersionDataObject.projectversionnum = value;
            }
        }

        public string VersionComments
        {
            get
            {
                return VersionDataObject.objectcomment;
            }
            private set
            {
                VersionDataObject.objectcomment = value;
            }
        }

        /// <summary>
        /// Published is derived, not stored: a version counts as published when its assembly number
        /// is positive. For example, 0 gives false and 17 gives true, and a negative number also
        /// gives false.
        /// </summary>
        public bool Published
        {
            get
            {
                return VersionDataObject.unityassemblynum > 0;
            }
        }

        public long AssemblyID
        {
            get
            {
                return VersionDataObject.unityassemblynum;
            }
            private set
            {
                VersionDataObject.unityassemblynum = value;
            }
        }

        public DateTime LastModified
        {
            get
            {
                return VersionDataObject.lastmodified;
            }
            private set
            {
                VersionDataObject.lastmodified = value;
            }
        }

        public string ProjectName
        {
            get
            {
                return ProjectDataObject.unityprojectname;
            }
        }

        /// <summary>
        /// Casts the stored number straight to the enum, so a number with no named member comes
        /// back as that bare value instead of failing.
        /// </summary>
        public ProjectType ProjectType
        {
            get
            {
                return (ProjectType)ProjectDataObject.unityprojecttype;
            }
        }

        public string ProjectDescription
        {
            get
            {
                return ProjectDataObject.unityprojectdesc;
            }
        }

        /// <summary>
        /// Both objects are required, and a null for either throws ArgumentNullException naming
        /// that parameter. This is why the properties never check for null.
        /// </summary>
        public ProjectVersionDetails(unityprojectver version, unityprojectinfo project)
        {
            VersionDataObject = version ?? throw new ArgumentNullException("version");
            ProjectDataObject = project ?? throw new ArgumentNullException("project");
        }
    }
}
