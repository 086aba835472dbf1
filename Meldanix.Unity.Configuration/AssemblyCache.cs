using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Unity.Common;
using System.IO;
using System.Linq;
using Resources = Meldanix.Unity.Common.Properties.Resources;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Caches reflection-only loads of script libraries by ID and of reference assemblies by full
    /// name, and tracks the temporary files and folders that Clear deletes.
    /// </summary>
    public class AssemblyCache
    {
        #region Inner Classes
        private class AssemblyCacheItem
        {
            /// <summary>
            /// Stays null until first read, so the file at Path is only loaded when the Assembly is
            /// asked for.
            /// </summary>
            private Assembly _assembly;

            public string Path;
            /// <summary>
            /// True only for libraries this class wrote to the temp folder; assemblies resolved by
            /// name are never deleted.
            /// </summary>
            public bool Cleanup;

            public Assembly Assembly
            {
                get
                {
                    if (_assembly == null)
                    {
                        LoadAssembly();
                    }

                    return _assembly;
                }

                set
                {
                    _assembly = value;
                }
            }
            
            /// <summary>
            /// This should always be protected or serial access because it
            /// messes with the _assembly variable and we don't want double loads
            /// to happen.
            /// </summary>
            internal void LoadAssembly()
            {
                // Replaces any assembly already held, so calling this again reloads from Path.
                _assembly = Assembly.ReflectionOnlyLoadFrom(Path);
            }
        }
        #endregion

        private ServiceAccess _serviceAccess;
        private readonly Dictionary<long, AssemblyCacheItem> _unityDllCache = new Dictionary<long, AssemblyCacheItem>();
        private readonly Dictionary<string, AssemblyCacheItem> _gacDllCache = new Dictionary<string, AssemblyCacheItem>();

        /// <summary>
        /// HashSets keep a path added twice from being deleted twice or reported twice as a
        /// failure.
        /// </summary>
        private readonly HashSet<string> _cleanupFilePaths = new HashSet<string>();
        private readonly HashSet<string> _cleanupDirectories = new HashSet<string>();

        internal AssemblyCache(ServiceAccess serviceAccess)
        {
            _serviceAccess = serviceAccess;
        }

        internal void ChangeServiceAccess(ServiceAccess serviceAccess)
        {
            _serviceAccess = serviceAccess;
        }

        /// <summary>
        /// Will retrieve a previously loaded assembly from the cache. If the assembly has not been
        /// loaded, it will be loaded and added to the cache.
        /// </summary>
        /// <param name="assemblyID"></param>
        /// <param name="loadDependencies">when true, will attempt to load all the dependencies of the assembly.</param>
        /// <returns></returns>
        public Assembly GetAssembly(long assemblyID, bool loadDependencies = false)
        {
            // a lot of our stuff isn't thread safe anyway, so since we don't use
            // this concurrently, we can share the result.  this ensures that the
            // assembly will only be reflection-only-loaded once, which is important
            return getCachedItem(assemblyID, loadDependencies).Assembly;
        }

        /// <summary>
        /// Will retrieve a previously loaded assembly from the cache. If the assembly has not been
        /// loaded, it will be loaded and added to the cache.
        /// </summary>
        /// <param name="scriptRef"></param>
        /// <param name="loadDependencies"></param>
        /// <returns></returns>
        public Assembly GetAssembly(ProjectReference scriptRef, bool loadDependencies = false)
        {
            Assembly result;
            switch (scriptRef.Type)
            {
                case AssemblyType.AppServer:
                case AssemblyType.DWS:
                case AssemblyType.WorkflowAssembly:
                    // Script libraries are found by their database ID; reference assemblies are
                    // resolved by full name instead.
                    result = GetAssembly(scriptRef.AssemblyID, loadDependencies);
                    break;
                case AssemblyType.ReferenceAssembly:
                    result = GetGacAssembly(scriptRef.FullName);
                    break;
                default:
                    // Any new AssemblyType value has to be added to this switch, or lookups for it
                    // throw.
                    throw new ApplicationException("Invalid assembly type.");
            }

            return result;
        }

        internal Assembly GetGacAssembly(string fullName)
        {
            AssemblyCacheItem item;
            // majorly not thread safe (but who cares?)
            if (!_gacDllCache.TryGetValue(fullName, out item))
            {
                item = new AssemblyCacheItem();
                try
                {
                    item.Assembly = Assembly.ReflectionOnlyLoad(fullName);
                }
                catch(Exception e)
                {
                    // When the exact name cannot be loaded, retry with the name after binding policy is applied.
                    if(e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException)
                    {
                        // ApplyPolicy maps the requested identity through binding redirects and
                        // publisher policy, so a requested version that is not installed can still
                        // resolve to the redirected one. A second failure propagates to the
                        // caller.
                        item.Assembly = Assembly.ReflectionOnlyLoad(AppDomain.CurrentDomain.ApplyPolicy(fullName));
                    }
                    else
                    {
                        throw;
                    }
                }

                // Recorded so GetDllPath and cleanup share one shape of entry; Cleanup stays false
                // so these files are never deleted.
                item.Path = item.Assembly.Location;

                item.Cleanup = false;
                // The key is the requested name, not the name after policy, so a later lookup with
                // the same string hits the cache.
                _gacDllCache.Add(fullName, item);
            }

            return item.Assembly;
        }

        /// <summary>
        /// Gets the path to an already loaded unity assembly from the cache.
        /// </summary>
        /// <param name="assemblyID">ID of the Unity assembly</param>
        /// <returns>Path to the Unity assembly on disk</returns>
        public string GetDllPath(long assemblyID)
        {
            // Unlike the comment above suggests, a miss here downloads and writes the library, so
            // this call can reach the service and never returns null.
            var item = getCachedItem(assemblyID, false);

            if (item != null)
            {
                return item.Path;
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds a path to the list of paths that will be deleted upon Clearing. Also handles cases
        /// where the path is an assembly and it will add the PDB and XML to the cleanup as well.
        /// </summary>
        /// <param name="path"></param>
        public void AddCleanupPath(string path)
        {
            _cleanupFilePaths.Add(path);

            // if it is an assembly outside of the cache, it may have a matching pdb/xml file we want to cleanup.
            if (String.Compare(Path.GetExtension(path), ".dll", true) == 0)
            {
                string pdbPath, xmlPath;
                getPdbAndXmlPathsFromDllPath(path, out pdbPath, out xmlPath);
                _cleanupFilePaths.Add(pdbPath);
                _cleanupFilePaths.Add(xmlPath);
            }
        }

        /// <summary>
        /// Adds a path to the list of directories that will be deleted (and all their contents) upon Clearing.
        /// </summary>
        /// <param name="path"></param>
        public void AddCleanupDirectory(string path)
        {
            _cleanupDirectories.Add(path);
        }

        /// <summary>
        /// Will attempt to delete all paths which were marked for cleanup (paths from GetDllPath
        /// or those manually added using the AddCleanupPath method), clear itself
        /// from cache afterward and return all of the paths which could not be deleted.
        /// </summary>
        /// <returns>List of strings representing paths which could not be deleted during cleanup.</returns>
        public List<string> Clear()
        {
            var failPaths = new List<string>();

            // Only the main dll path is stored for each entry, so the matching pdb and xml paths
            // are rebuilt from it.
            foreach (var item in _unityDllCache)
            {
                if (item.Value.Cleanup)
                {
                    var dllPath = item.Value.Path;
                    string pdbPath, xmlPath;
                    getPdbAndXmlPathsFromDllPath(dllPath, out pdbPath, out xmlPath);

                    tryDeleteAddToListOnFailure(dllPath, failPaths);
                    tryDeleteAddToListOnFailure(pdbPath, failPaths);
                    tryDeleteAddToListOnFailure(xmlPath, failPaths);
                }
            }
                // Clearing the ID cache means the next GetAssembly downloads and rewrites the
                // file. The GAC cache and the cleanup sets are left in place, so a later Clear
                // tries those paths again.
                _unityDllCache.Clear();

            // delete individual file paths
            foreach (var path in _cleanupFilePaths)
            {
                tryDeleteAddToListOnFailure(path, failPaths);
            }

            // delete directories
            foreach (var path in _cleanupDirectories)
            {
                tryDeleteDirectoryAddToListOnFailure(path, failPaths);
            }

            return failPaths;
        }

        /// <summary>
        /// Attempt to Delete a file
        /// </summary>
        /// <param name="path">Path to the file you want to delete</param>
        /// <returns>true if successful or false if an exception was caught</returns>
        public static bool TryDeleteFile(string path)
        {
            try
            {
                // A file that is already gone counts as success, so running Clear again does not
                // report it.
                if(File.Exists(path))
                {
                    File.Delete(path);
                }
                
                return true; // Return true if file got deleted or was already gone
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the designer host assembly to a desired path.  Will add the file
        /// to the cleanup list.
        /// </summary>
        /// <param name="destinationFolder">Folder to which the config and its references should be copied</param>
        /// <param name="failedCopies"></param>
        /// <returns></returns>
        public bool TryCopyConfigAssembly(string destinationFolder, out List<string> failedCopies)
        {
            failedCopies = new List<string>();
            try
            {
                // Copies the assembly running this code together with the non-GAC references it
                // uses.
                Assembly config = Assembly.GetExecutingAssembly();
                return tryCopyAssembly(config, destinationFolder, failedCopies);
            }
            catch (Exception e)
            {
                ErrorReporter.WriteToEventLog(Unity.Common.Properties.Resources.STR_FAILED_TO_COPY_CONFIG, e);
                return false;
            }
        }

        private AssemblyCacheItem getCachedItem(long assemblyID, bool loadDependencies = false)
        {
            AssemblyCacheItem item;
            // majorly not thread safe (but who cares?)
            if (!_unityDllCache.TryGetValue(assemblyID, out item))
            {
                // Empty arrays stand in until the service call fills the out parameters; either
                // the symbols or the doc bytes may come back null or empty.
                var assemblyBytes = new byte[] { };
                var debugSymbols = new byte[] { };
                var xmlDocBytes = new byte[] { };
                var references = new List<ProjectReference>();
                _serviceAccess.GetAssemblyBytes(assemblyID, out assemblyBytes, out debugSymbols, out xmlDocBytes, out references);

                // References are resolved before this library's entry is added. Two libraries that
                // reference each other would therefore recurse until the stack runs out.
                loadReferences(references, loadDependencies);

                item = new AssemblyCacheItem();

                // Scripts should only exist in a temporary location.
                var assemblyName = "UnityAssembly" + assemblyID;
                item.Path = Path.Combine(Path.GetTempPath(), assemblyName + ".dll");
                File.WriteAllBytes(item.Path, assemblyBytes);

                // The pdb and xml are only written when bytes arrive, but Clear still tries to
                // delete them, which succeeds because a missing file counts as deleted.
                if (debugSymbols != null && debugSymbols.Length > 0)
                {
                    var pdbPath = Path.Combine(Path.GetTempPath(), assemblyName + ".pdb");
                    File.WriteAllBytes(pdbPath, debugSymbols);
                }

                if (xmlDocBytes != null && xmlDocBytes.Length > 0)
                {
                    var xmlPath = Path.Combine(Path.GetTempPath(), assemblyName + ".xml");
                    File.WriteAllBytes(xmlPath, xmlDocBytes);
                }

                item.Cleanup = true;

                // Added after the files are written, so if a write throws, no entry is cached and
                // the next call tries again.
                _unityDllCache.Add(assemblyID, item);
            }

            if (loadDependencies)
            {
                // Runs even when the entry was cached, reloading the assembly from Path on every
                // call that asks for dependencies.
                item.LoadAssembly();
            }
            
            return item;
        }

        private void loadReferences(List<ProjectReference> references, bool loadDependencies = false)
        {
            foreach (ProjectReference scriptReference in references)
            {
                if (scriptReference.Type == AssemblyType.ReferenceAssembly)
                {
                    // Calling the public overload fills the GAC cache by full name; the result
                    // itself is not needed here.
                    GetAssembly(scriptReference);
                }
                else
                {
                    getCachedItem(scriptReference.AssemblyID, loadDependencies);
                }
            }
        }

        private static void getPdbAndXmlPathsFromDllPath(string dllPath, out string pdbPath, out string xmlDocPath)
        {
            // Assumes that the dll path follows standard naming
            // convention.
            var fileNameWithoutExt = Path.GetFileNameWithoutExtension(dllPath);
            var directory = Path.GetDirectoryName(dllPath);

            // For example C:\t\UnityAssembly42.dll gives C:\t\UnityAssembly42.pdb and
            // C:\t\UnityAssembly42.xml.
            pdbPath = Path.Combine(directory, fileNameWithoutExt + ".pdb");
            xmlDocPath = Path.Combine(directory, fileNameWithoutExt + ".xml");
        }

        private static void tryDeleteAddToListOnFailure(string path, List<string> failedList)
        {
            if (!TryDeleteFile(path))
            {
                failedList.Add(path);
            }
        }

        private static void tryDeleteDirectoryAddToListOnFailure(string path, List<string> failedList)
        {
            // The shared helper reports failure by returning false, which adds the folder to the
            // returned list.
            if(!Meldanix.Unity.Common.Utility.DeleteDirectory(path)) 
            {
                failedList.Add(path);
            }
        }

        /// <summary>
        /// Copies the designer host assembly and it's references locally
        /// </summary>
        /// <param name="assembly">Assembly to be copied to the specified folder</param>
        /// <param name="destinationFolder">Folder to which the assembly and its references should be copied</param>
        /// <param name="failedCopies">Files that failed to copy to the specified folder</param>
        /// <returns></returns>
        private bool tryCopyAssembly(Assembly assembly, string destinationFolder, List<string> failedCopies)
        {
            string assemblyLocation = assembly.Location;
            // A failed copy is recorded but does not stop the references from being copied; the
            // return value is the AND of every copy.
            bool result = tryCopyFile(assemblyLocation, destinationFolder, failedCopies);

            AssemblyName[] references = assembly.GetReferencedAssemblies();
            foreach (AssemblyName reference in references)
            {
                // References whose full name contains this text are skipped and never copied.
                if (reference.FullName.Contains("PreEmptive"))
                {
                    continue;
                }

                // Embedded Assemblies are always named AssemblyName.EmbeddedAssemblyName.dll
                // Embedded Assemblies should be ignored
                var resourceName = assembly.GetName().Name + "." + reference.Name + ".dll";
                if (assembly.GetManifestResourceNames().Contains(resourceName))
                {
                    continue;
                }

                // Assembly.Load loads the reference for execution, not reflection-only. References
                // that cannot be resolved are skipped without being counted as failures.
                Assembly loadedReference = tryLoadAssembly(reference);
                // GAC assemblies are already present on the target machine, so only private
                // dependencies are copied, recursively.
                if (null != loadedReference && !loadedReference.GlobalAssemblyCache)
                {
                    result &= tryCopyAssembly(loadedReference, destinationFolder, failedCopies);
                }
            }
            return result;
        }

        /// <summary>
        /// Copies file to a desired location at sourcePath to destinationPath.
        /// </summary>
        /// <param name="sourcePath">Path to source assembly</param>
        /// <param name="destinationFolder">Folder to which the source file should be copied</param>
        /// <param name="failedCopies">any files (there should only be 1) that failed to copy to the specified folder</param>
        /// <returns></returns>
        private bool tryCopyFile(string sourcePath, string destinationFolder, List<string> failedCopies)
        {
            try
            {
                string destFileName = Path.Combine(destinationFolder, Path.GetFileName(sourcePath));
                // Overwrites an existing file of the same name; each copy is added to cleanup so
                // Clear deletes it.
                File.Copy(sourcePath, destFileName, true);
                AddCleanupPath(destFileName);

                return true;
            }
            catch
            {
                failedCopies.Add(sourcePath);
                return false;
            }
        }
        
        /// <summary>
        /// Load an assembly, returning null in the event of an error.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly to be loaded</param>
        /// <returns>Assembly instance</returns>
        private Assembly tryLoadAssembly(AssemblyName assemblyName)
        {
            try
            {
                return Assembly.Load(assemblyName);
            }
            catch
            {
                return null;
            }
        }
    }
}
