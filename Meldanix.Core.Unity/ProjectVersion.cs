/*
 * Represents one stored version of a Unity project, wrapping a unityprojectver row keyed by
 * project number plus version number. StoreVersion is the write path: under a static lock it picks
 * or creates the version row, numbers modified source files and writes their parts, then the file
 * list, then the references, and finally inserts or updates the version row. Publish links a
 * compiled assembly to the version. The remaining methods hand lookups to data-access classes
 * built from the stored session.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Unity.Data;
using FenteLor;

namespace Meldanix.Core.Unity
{
    public class ProjectVersion
    {
        private readonly Session Session;

        internal FenteLor.unityprojectver DataObject;

        internal ProjectVersion()
        {
            DataObject = new unityprojectver();
        }

        public ProjectVersion(Session session)
        {
            Session = session ?? throw new ArgumentNullException(nameof(session));
            DataObject = new unityprojectver();
        }

        public ProjectVersion(Session session, unityprojectver version)
        {
            Session = session;
            DataObject = version ?? throw new ArgumentNullException(nameof(version));
        }

        public long ID
        {
            get => DataObject.unityprojectnum;
            private set => DataObject.unityprojectnum = value;
        }

        public long Version
        {
            get => DataObject.projectversionnum;
            private set => DataObject.projectversionnum = value;
        }

        public string Comments
        {
            get => DataObject.objectcomment;
            private set => DataObject.objectcomment = value;
        }

        public DateTime LastModified
        {
            get => DataObject.lastmodified;
            private set => DataObject.lastmodified = value;
        }

        public UserInfo ModifiedBy => UserInfoList.GetCachedUserInfo(Session.DataSourceName).Find(DataObject.usernum);

        /// <summary>
        /// A version counts as published once a positive assembly number is stored; StoreVersion
        /// resets it to 0 and Publish sets it.
        /// </summary>
        public bool Published => (DataObject.unityassemblynum > 0);

        public long AssemblyID { get => DataObject.unityassemblynum; private set => DataObject.unityassemblynum = value; }

        /// <summary>
        /// Shared by all instances and held for the whole of StoreVersion, so concurrent calls in
        /// this process cannot compute the same next version number.
        /// </summary>
        private static object _lock = new object();

        internal static ProjectVersion StoreVersion(Session session, Project project, string comments, IEnumerable<SourceInfo> sourceFiles, IEnumerable<AssemblyInfo> references)
        {
            lock (_lock)
            {
                var version = project.GetLatestVersion();

                // new project version instance if last version was published
                if (version != null)
                {
                    // A published version is never overwritten: the loaded object is reused with
                    // the next number and marked new so it is inserted. For example, a published
                    // latest version 3 gives version 4, while an unpublished latest 3 is updated
                    // in place.
                    if (version.Published)
                    {
                        version.AssemblyID = 0;
                        version.Version++;
                        version.DataObject.IsNew = true;
                    }
                }
                else
                {
                    // With no earlier version the project starts at version 1.
                    version = new ProjectVersion(session);
                    version.ID = project.ID;
                    version.Version = 1;
                }
                version.Comments = comments;
				version.LastModified = DateTime.Now;
                version.AssemblyID = 0;
                version.DataObject.usernum = session.User.ID;

                IList<unitysourcedata> data = new List<unitysourcedata>();
                var srcDataAccess = new SourceDataAccess(session);
                var onlyDataAccess = new ProjectVersionDataAccess(session);

                // Queried after the version number may have been incremented, so for a new version
                // it reads the row stored under the new number, not the previous one.
                unitysrcxproject currentVersionFile = onlyDataAccess.GetProjectSourceFileVersion(version);

                //Update the object's ID for the .unitysrcxproject object before the files (if they already exist)
                foreach (var file in sourceFiles)
                {
                    // Unmodified files get no new parts or version number here, though they are
                    // still passed on to the delete and file-list steps below.
                    if (file.Modified)
                    {
                        if (currentVersionFile != null)
                        {
                            file.ID = currentVersionFile.unitysourcenum;
                        }
                        // A file without an ID gets a new key and version 1. An existing file in a
                        // new project version moves to its latest stored version plus one, so 5
                        // becomes 6. Otherwise it keeps the latest number, so the unpublished
                        // version's parts are replaced.
                        if (file.ID == 0)
                        {
                            file.ID = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.unitysource);
                            file.Version = 1;
                        }
                        else if (version.DataObject.IsNew)
                        {
                            file.Version = srcDataAccess.GetLatestSourceInfoVersionNum(file.ID) + 1;
                        }
                        else
                        {
                            file.Version = srcDataAccess.GetLatestSourceInfoVersionNum(file.ID);
                        }

                        foreach (var part in srcDataAccess.CreateSourceFileParts(session.DataSourceName, file))
                        {
                            data.Add(part);
                        }
                    }
                }

                // remove existing file parts for this version
                if (!version.DataObject.IsNew)
                {
                    // Runs only for an in-place update, clearing the parts already stored under
                    // this version before the new parts are inserted; a new version skips it.
                    srcDataAccess.DeleteProjectVersionFiles(version.ID, version.Version, sourceFiles);
                }

                srcDataAccess.InsertSourceFileData(data);

                srcDataAccess.SaveProjectVersionFiles(version, sourceFiles);

                // store references
                var refDataAccess = new ProjectReferenceDataAccess(session);
                refDataAccess.SaveReferences(version, references);

                // store version
                var versionDataAccess = new ProjectVersionDataAccess(session);
                // Runs last, inserting the row when DataObject.IsNew is set and otherwise updating
                // it by project and version number.
                versionDataAccess.SaveProjectVersion(version);
                
                return version;
            }
        }

        internal IEnumerable<SourceInfo> GetSourceFiles()
        {
            var dataAccess = new SourceDataAccess(Session);
            return dataAccess.GetProjectFiles(ID, Version, true);
        }

        /// <summary>
        /// Gets a list of AssemblyInfo objects that describe the assemblies this version references,
        /// not including system assemblies.
        /// </summary>
        public IList<AssemblyInfo> GetReferences()
        {
            var dataAccess = new AssemblyInfoDataAccess(Session);
            return dataAccess.GetReferences(this);
        }

        /// <summary>
        /// Mark this version as compiled.
        /// </summary>
        /// <param name="assembly"></param>
        public void Publish(AssemblyInfo assembly)
        {
            // Storing a positive assembly ID makes Published true; the row is rewritten through
            // UpdateProjectVersion using the current ID and Version as key.
            AssemblyID = assembly.ID;
            var dataAccess = new ProjectVersionDataAccess(Session);
            dataAccess.UpdateProjectVersion(this);
        }

        public static ProjectVersion GetProjectVersion(Session session, long id, long version)
        {
            var dataAccess = new ProjectVersionDataAccess(session);
            return dataAccess.GetScriptVersion(id, version);
        }

        public static ProjectVersion GetProjectVersion(Session session, AssemblyInfo assemblyInfo)
        {
            var dataAccess = new ProjectVersionDataAccess(session);
            return dataAccess.GetScriptVersion(assemblyInfo.ID);
        }

        public Handler GetHandler()
        {
            var dataAccess = new HandlerDataAccess(Session);
            return dataAccess.GetHandlerForProjectVersion(this);
        }
    }
}
