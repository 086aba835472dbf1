using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Diagnostics;
using Meldanix.Logging;
using Meldanix.Security;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Xml;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Meldanix.Workflow.Shared;

namespace Meldanix.Core.Registration
{
    /// <summary>Class to handle the scanning of the OnBase Assemblies for proper territory alignment.</summary>
    /// <remarks>This class will utilize a caching mechanism to improve performance,
    /// and to reduce the amount of assemblies being scanned on repeated startup calls.</remarks>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    internal class AssemblyRegistration
    {
        /// <summary>The path and file name of the cache file</summary>
        private static readonly string _file = Path.Combine(TempFileStorage.TempDirectory, CalculateCacheFilename());
        /// <summary>The list of all interfaces to scan the assemblies for</summary>
        private Dictionary<string, ITypeIdentifier> _identifiers = new Dictionary<string, ITypeIdentifier>();
        /// <summary>Calculates the Cache filename.</summary>
        /// <returns>The cache file name.</returns>
        internal static string CalculateCacheFilename()
        {
            // The name hashes the application name, base directory and ASPNETCORE_APPL_PATH, so
            // each deployment gets its own cache file in the shared temp directory and two sites
            // never read each other's scan results.
            string combinedString = String.Empty;
            combinedString += AppDomain.CurrentDomain.SetupInformation.ApplicationName ?? string.Empty;
            combinedString += AppDomain.CurrentDomain.BaseDirectory ?? string.Empty;
            combinedString += Environment.GetEnvironmentVariable("ASPNETCORE_APPL_PATH") ?? string.Empty;
            // The SHA-256 digest is 32 bytes, which BitConverter renders as 64 hex digits once the
            // dashes are stripped, giving a name of the form "<64 hex>-meldanix.cache".
            using(SHA256 sha256 = new SHA256Cng())
                return BitConverter.ToString(sha256.ComputeHash(Encoding.UTF8.GetBytes(combinedString))).Replace("-", String.Empty) + "-meldanix.cache";
        }
        /// <summary>Initializes a new instance of the AssemblyRegistration class.</summary>
        /// <remarks>The constructor "org.constructor" is the start of the OnBase initialization process. This constructor</remarks>
        ///  is responsible for registering all implementations of the classes provided.
        /// <param name="typeFinders">The list of all ITypeIdentifiers to scan for.</param>
        internal AssemblyRegistration(IEnumerable<ITypeIdentifier> typeFinders)
        {
            Mutex mutex = null;
            // The mutex name comes from the cache path, so processes that share one cache file
            // serialize their checks and rewrites of it. String.GetHashCode is only stable within
            // one runtime build, so differently built processes may not share this lock.
            string mutexName = _file.GetHashCode().ToString();
            try
            {
                TraceLogWriter.Write("*** Begin AssemblyRegistration Cache '{0}'", _file);
                foreach(ITypeIdentifier ident in typeFinders)
                {
                    if(ident != null)
                        _identifiers.Add(ident.GetType().FullName, ident);
                }
	            // The mutex is created unowned and taken on the next line. ReleaseMutex in the
	            // finally block runs even when WaitOne was never reached, and then throws.
	            mutex = new Mutex(false, mutexName);
                mutex.WaitOne();
                // Important: Because there is a singleton reference to this class, no reference to this class may be
                // made prior to the "Startup" call.  
                if (!TryLoadFromCache())
                {
                    // A stale or unreadable cache is removed before rescanning. SaveToFile opens
                    // with OpenOrCreate, so without this delete a shorter new file would leave the
                    // tail of the old content in place.
                    if (File.Exists(_file))
                        File.Delete(_file);
                    ScanAssemblies();
                }
                TraceLogWriter.Write("*** End AssemblyRegistration");
            }
            catch(UnauthorizedAccessException uax)
            {
                ErrorViewerWriter.WriteMessage("{0}{1}The file: [{2}] could not be accessed for creation/removal, and initialization cannot continue.  Please manually delete this file and try again.", uax.Message, Environment.NewLine, _file);
                // Don't continue on if we couldn't access the file.  There will likely be downstream issues.
                throw uax;
            }
            catch(Exception ex)
            {
                ErrorViewerWriter.WriteMessage(ex.Message);
                throw ex;
            }
            finally
            {
                if (mutex != null)
                    mutex.ReleaseMutex();
            }
        }
        /// <summary>Scans the assembly files.</summary>
        /// <remarks>This function is called when cache file functionality either is turned off, or it finds one or more assembly</remarks>
        ///  files that it hasn't yet scanned.
        private void ScanAssemblies()
        {
            // Each call to GetDlls builds a fresh HashSet, so removing entries from it in
            // TryLoadFromCache never affects another caller.
            IEnumerable<string> allDlls = GetDlls();
            TraceLogWriter.Write("*** Begin ScanAssemblies {0}", allDlls.Count());

            var modules = new List<AssemblySaveInfo>();
            foreach (var dllName in allDlls)
            {
                TraceLogWriter.Write("Current dll: '{0}'", dllName);

                // Every DLL gets an entry, even an excluded one or one that fails to load, so the
                // cache lists the full file set. Without that, the next start would treat the file
                // as new and rescan every time.
                var moduleInfo = new AssemblySaveInfo(dllName);
                modules.Add(moduleInfo);

                Assembly assembly;
                try
                {
                    if (Meldanix.Services.ExcludedAssemblies.IsExcludedAssembly(dllName))
                        continue;

                    var asm = AssemblyName.GetAssemblyName(dllName);
                    assembly = Assembly.Load(asm);

                    TraceLogWriter.Write("Load Assembly '{0}' '{1}'", dllName, assembly.FullName);

                    foreach(var ident in _identifiers)
                    {
                        // Each identifier first decides whether an assembly is worth enumerating.
                        // GetTypes runs only when it accepts, and the cache records the type
                        // together with the key of the identifier that accepted it.
                        if (ident.Value.ScanAssembly(assembly))
                        {
                            foreach(var type in assembly.GetLoadableTypes())
                            {
                                if (ident.Value.ScanType(type))
                                    moduleInfo.TypeInfos.Add(new TypeSaveInfo(type, ident.Key));
                            }
                        }
                    }
                }
                catch(ReflectionTypeLoadException ex)
                {
                    ErrorViewerWriter.Write(0, $"ReflectionTypeLoadException: Assembly [{dllName}][{ex.Message}]", LogLevel.Error);
                    // When ReflectionTypeLoadException arrives without loader exceptions, only the
                    // exception itself is logged. In every case the entry stays in modules, and
                    // the types it collected before the failure are still saved.
                    if((ex.LoaderExceptions == null) || (ex.LoaderExceptions.Count() <= 0))
                    {
                        ErrorViewerWriter.Write(0, "ReflectionTypeLoadException: No LoaderExceptions", LogLevel.Error);
                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                        continue;
                    }
                    ErrorViewerWriter.Write(0, "ReflectionTypeLoadException: Got [" + ex.LoaderExceptions.Count().ToString() + "] LoaderExceptions", LogLevel.Error);
                    foreach(var loadEx in ex.LoaderExceptions)
                    {
                        ErrorViewerWriter.Write(0, "LoaderException: Type [" + loadEx.GetType()?.ToString() + "] Message [" + loadEx.Message + "]", LogLevel.Error);
                    }
                }
                catch(FileLoadException ex)
                {
                    ErrorViewerWriter.Write(0, $"FileLoadException: Assembly [{dllName}] Message [{ex.Message}]", LogLevel.Error);
                    continue;
                }
                catch(Exception ex)
                {
                    ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                    continue;
                }
            }

            try
            {
                // A failed save is rethrown, so startup fails instead of leaving a partly written
                // cache behind.
                SaveToFile(modules);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                throw ex;
            }

            TraceLogWriter.Write("*** End ScanAssemblies");
        }
        /// <summary>Try to load the cached file, and determine if the cached data should be used.</summary>
        /// <remarks>When this runs, it will check the supplied assembly file for comparison against the cached file.  If all</remarks>
        ///  of the assembly files from the cached file are accounted for in the bin directory, then hasn't changed, and there
        /// are no new assembly files, this will attempt to load the types from the cache file.  If all of that succeeds,
        /// then this will return true.  Otherwise, this will return false, and the assemblies will need to be scanned again.
        private bool TryLoadFromCache()
        {
            TraceLogWriter.Write("TryLoadFromCache '{0}'", _file);
            if (!File.Exists(_file))
            {
                TraceLogWriter.Write("TryLoadFromCache: Cache File '{0}' not found", _file);
                return false;
            }

            try
            {
                // Open a stream to the specified assembly file.
                List<AssemblyLoadInfo> modules;
                // FileShare.ReadWrite allows another process to hold the file open while this one
                // reads it.
                using (FileStream fileStream = File.Open(_file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (!ReadAssemblyXml(fileStream, out modules))
                        return false; // We cannot use the cached data
                }

                // Check the existing files against the cached file.
                var allDlls = GetDlls();
                foreach (var assemblyInfo in modules)
                {
                    // Every cached path must still be found on disk. The entries that match are
                    // removed, so anything left in allDlls afterwards is a file the cache has
                    // never seen.
                    if (!allDlls.Remove(assemblyInfo.AssemblyPath))
                    {
                        TraceLogWriter.Write("Assembly removed.  Rescanning Assemblies.");
                        return false;
                    }
                }

                // At this point, those files that DO exist still are the same as the cache file.
                // Any other dlls must not have been scanned, so do that now
                if (allDlls.Count > 0)
                {
                    TraceLogWriter.Write("New Assembly found.  Rescanning Assemblies.");
                    return false;
                }

                // At this point, all files still exist, and none are new.  So go ahead and load the
                // module information from the cached file.
                foreach (var assemblyInfo in modules)
                {
                    // Excluded assemblies, and those that failed to load, carry a null Assembly,
                    // so their cached types are skipped.
                    if (assemblyInfo.Assembly == null) // Not necessarily an error, but there is nothing to scan
                        continue; 

                    try
                    {
                        foreach(var typeInfo in assemblyInfo.TypeInfos)
                        {
                            // Only types whose identifier still accepts the assembly are handed to
                            // ScanType, which mirrors the order used during a full scan.
                            if (typeInfo.TypeIdentifier.ScanAssembly(assemblyInfo.Assembly))
                            {
                                var type = assemblyInfo.Assembly.GetType(typeInfo.Type);
                                if (type == null)
                                {
                                    TraceLogWriter.Write("Type not found: " + typeInfo.Type + " .  Rescanning Assemblies.");
                                    // A cached type that no longer resolves means the cache is out
                                    // of date, so the whole load is abandoned for a rescan. Types
                                    // already passed to ScanType in this loop are not withdrawn.
                                    return false;
                                }
                                typeInfo.TypeIdentifier.ScanType(type);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // If there was an issue with a type or some assembly in this file, output the error and continue with
                        // the other files.  Since we likely can't access this type by enumerating the assembly, forcing a complete
                        // rescan from files is not going to help anything.
                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                    }
                }

                return true;
            }
            catch(Exception ex)
            {
                // Don't consider this a critical error; just force a rescan - no need to delete the file here since this is a temp directory. 
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                return false;
            }
        }

        /// <summary>Read the cached file and get module information from the file.</summary>
        /// <param name="stream">The file stream</param>
        /// <param name="loadInfos">The module information read from the cached file.</param>
        /// <returns>True if the cached data can be used; otherwise false.</returns>
        private bool ReadAssemblyXml(Stream stream, out List<AssemblyLoadInfo> loadInfos)
        {
            loadInfos = new List<AssemblyLoadInfo>();
            using (XmlTextReader reader = new XmlTextReader(stream))
            {
                // DTDs are ignored, so a DOCTYPE in the cache file is neither processed nor
                // treated as an error.
                reader.DtdProcessing = DtdProcessing.Ignore;
                AssemblyLoadInfo assembly = null;
                TypeLoadInfo type = null;
                // ReadElementString already moves the reader to the next node. This flag skips the
                // following Read, which would otherwise jump past a sibling element such as
                // LastWrite right after Path.
                bool lastItemIsToBeSkippedByRead = false;

                while (lastItemIsToBeSkippedByRead || reader.Read())
                {
                    lastItemIsToBeSkippedByRead = false; //Reset the previous run's settings on each loop run.

                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }

                    if (string.Compare(reader.Name, "BaseDirectory", StringComparison.Ordinal) == 0)
                    {
                        lastItemIsToBeSkippedByRead = true;
                        string cachedBasePath = reader.ReadElementString();
                        
                        // The base directory is compared ordinally, so a difference in case or a
                        // trailing slash alone is enough to force a rescan.
                        if(string.Compare(cachedBasePath, AppDomain.CurrentDomain.BaseDirectory, StringComparison.Ordinal) != 0)
                        {
                            TraceLogWriter.Write("Detected Base Directory Change.  Rescanning Assemblies.");
                            return false;
                        }
                    }
                    else if (string.Compare(reader.Name, "Path", StringComparison.Ordinal) == 0)
                    {
                        var path = reader.ReadElementString();
                        if(!File.Exists(path))
                        {
                            TraceLogWriter.Write("Detected missing Assembly: " + path + ".  Rescanning Assemblies.");
                            return false;
                        }
                        // An excluded assembly is recorded with a null Assembly but is still
                        // counted as present, which keeps the file lists in step with the scan.
                        lastItemIsToBeSkippedByRead = true;
                        Assembly asm = null;
                        try
                        {
                            if (!Meldanix.Services.ExcludedAssemblies.IsExcludedAssembly(path))
                            {
                                var aName = AssemblyName.GetAssemblyName(path);
                                asm = Assembly.Load(aName);
                            }
                        }
                        catch(FileLoadException ex)
                        {
                            ErrorViewerWriter.Write(0, $"FileLoadException: File [{path}] Message [{ex.Message}]", LogLevel.Error);
                        }
                        catch(Exception ex)
                        {
                            ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                        }
                        // Ticks holds the file's current write time, which LastWrite compares
                        // against the time that was saved.
                        assembly = new AssemblyLoadInfo(File.GetLastWriteTimeUtc(path).Ticks, asm, path);
                        loadInfos.Add(assembly);
                    }
                    else if (string.Compare(reader.Name, "LastWrite", StringComparison.Ordinal) == 0)
                    {
                        string writeTicks = reader.ReadElementString();
                        lastItemIsToBeSkippedByRead = true;
                        // This depends on Path coming before LastWrite within each Assembly
                        // element, which SaveToFile writes in that order. A non-numeric value
                        // throws here and falls through to a rescan.
                        if(assembly.Ticks != Convert.ToInt64(writeTicks))
                        {
                            TraceLogWriter.Write("Detected changed Assembly: " + assembly?.Assembly?.FullName + ".  Rescanning Assemblies.");
                            return false;
                        }
                    }
                    else if (string.Compare(reader.Name, "TypeInfo", StringComparison.Ordinal) == 0)
                    {
                        type = new TypeLoadInfo();
                    }
                    else if (string.Compare(reader.Name, "Type", StringComparison.Ordinal) == 0)
                    {
                        string typeName = reader.ReadElementString();
                        lastItemIsToBeSkippedByRead = true;
                        // A new TypeLoadInfo is created at Type and added to the current assembly,
                        // so the one made at TypeInfo is replaced. TypeIdentifier must come after
                        // Type in the file.
                        type = new TypeLoadInfo();
                        type.Type = typeName;
                        assembly.TypeInfos.Add(type);
                    }
                    else if (string.Compare(reader.Name, "TypeIdentifier", StringComparison.Ordinal) == 0)
                    {
                        //This if-else block does not currently handle EventListeners or PackageDataSources. Currently, we
                        //are not caching those types because EventListeners get AssemblyRegistration.GetTypes if not cached

                        var identClassName = reader.ReadElementString();
                        lastItemIsToBeSkippedByRead = true;
                        ITypeIdentifier typeId;
                        if (!_identifiers.TryGetValue(identClassName, out typeId))
                        {
                            TraceLogWriter.Write("Could not find TypeIdentifier: " + identClassName + ".  Rescanning Assemblies.");
                            return false;
                        }
                        // This will let us index directly into the identifier, so we don't have to look it up later on.
                        type.TypeIdentifier = typeId; 
                    }
                }
            }
            return true;
        }
        /// <summary>Save information about all of the current types to a file.</summary>
        /// <param name="savedTypes">The registration types contained in the assembly to save to a file.</param>
        private static void SaveToFile(List<AssemblySaveInfo> savedTypes)
        {
            //This if-else block does not currently handle EventListeners or PackageDataSources. Currently, we
            //are not caching those types because EventListeners get AssemblyRegistration.GetTypes if not cached

            using (FileStream fileStream = File.Open(_file, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
            {
                using (XmlTextWriter writer = new XmlTextWriter(fileStream, Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Cache");
                    // This value is compared ordinally with the runtime base directory on the next
                    // load.
                    writer.WriteElementString("BaseDirectory", AppDomain.CurrentDomain.BaseDirectory);
                    writer.WriteStartElement("AllDlls");
                    foreach (AssemblySaveInfo module in savedTypes)
                    {
                        //Always write an item with a Path att, for ease of reading on the read attempt.
                        writer.WriteStartElement("Assembly");
                        writer.WriteElementString("Path", module.AssemblyPath);
                        // The write time is read again at save time, not at scan time, so a file
                        // replaced during the scan is recorded with its new time.
                        writer.WriteElementString("LastWrite", File.GetLastWriteTimeUtc(module.AssemblyPath).Ticks.ToString());
                        foreach (var savedType in module.TypeInfos)
                        {
                            writer.WriteStartElement("TypeInfo");
                            writer.WriteElementString("Type", savedType.Type.FullName);
                            writer.WriteElementString("TypeIdentifier", savedType.TypeIdentifier);
                            writer.WriteEndElement();
                        }
                        

                        writer.WriteEndElement(); //End of Assembly.
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
        }
        /// <summary>Returns a set of DLLs to be scanned.</summary>
        /// <returns>A collection of DLL file paths</returns>
        private static HashSet<string> GetDlls()
        {
            // The code is being very specific and tiny here in order to be as light of a solution as possible to help the HIM team meet a timeline

            //ApplicationTier/Modules location (core dlls)
            string baseDirPath = AppDomain.CurrentDomain.BaseDirectory;
            HashSet<string> allDlls = new HashSet<string>();

            // HashSet removes duplicate paths when a probing directory resolves to the base
            // directory.
            allDlls.AddRange(Directory.GetFiles(baseDirPath, "*.dll", SearchOption.TopDirectoryOnly));

            var relativeSearchPath = AppDomain.CurrentDomain.RelativeSearchPath;
            if(!String.IsNullOrEmpty(relativeSearchPath))
            {
                // RelativeSearchPath is a semicolon-separated list of directories relative to the
                // base directory. For example, "bin;plugins" adds the top-level DLLs of both
                // folders.
                var directories = relativeSearchPath.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach(var dir in directories)
                {
                    var path = Path.Combine(baseDirPath, dir);
                    allDlls.AddRange(Directory.GetFiles(path, "*.dll", SearchOption.TopDirectoryOnly));
                }
            }

            return allDlls;
        }
        /// <summary>Save module data used to be saved to a file.</summary>
        private class AssemblySaveInfo
        {
            internal string AssemblyPath { get; private set; }

            public AssemblySaveInfo(string path)
            {
                AssemblyPath = path;
            }

            internal readonly List<TypeSaveInfo> TypeInfos = new List<TypeSaveInfo>();
        }

        /// <summary>Save type data to be saved to a file.</summary>
        private class TypeSaveInfo
        {
            internal Type Type;
            internal string TypeIdentifier;
            internal TypeSaveInfo()
            {
            }
            internal TypeSaveInfo(Type type, string typeId)
            {
                Type = type;
                TypeIdentifier = typeId;
            }
        }

        private class AssemblyLoadInfo
        {
            public long Ticks { get; private set; }
            public Assembly Assembly { get; private set; }
            public string AssemblyPath { get; private set; }

            public AssemblyLoadInfo(long ticks, Assembly asm, string path)
            {
                Ticks = ticks;
                Assembly = asm;
                AssemblyPath = path;
            }
            internal readonly List<TypeLoadInfo> TypeInfos = new List<TypeLoadInfo>();
        }

        private class TypeLoadInfo
        {
            public string Type;
            public ITypeIdentifier TypeIdentifier;
        }

        internal static bool CreateTypeFromTypeString(string typeString, out Type type)
        {
            string typeName = null;
            string assembly = null;

            if (ParseClassString(typeString, Meldanix.FailureOptions.None, out typeName, out assembly))
            {
                Assembly asm = null;
                if (!getAssembly(assembly, out asm))
                {
                    type = null;
                    return false;
                }
                return AssemblyRegistration.getType(asm, typeName, out type);
            }

            type = null;
            return false;
        }

        private static bool getAssembly(string asm, out Assembly assembly)
        {
            var aName = new AssemblyName(asm);
            try
            {
                assembly = Assembly.Load(aName);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                assembly = null;
                return false;
            }

            return true;
        }
        private static bool getType(Assembly asm, string typeName, out Type type)
        {
            try
            {
                // The lookup ignores case and returns null rather than throwing when the type is
                // missing.
                type = asm.GetType(typeName, false, true);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                type = null;
                return false;
            }

            if (type == null)
                return false;

            return true;
        }

        internal static bool ParseClassString(string listenerClassAsm, Meldanix.FailureOptions options, out string type, out string assembly)
        {
            type = null;
            assembly = null;

            // Only the first comma separates type from assembly, so everything after it is the
            // assembly name. For example, "A.B, C, Version=1" gives type "A.B" and assembly "C,
            // Version=1". A comma at the start also fails.
            int comma = listenerClassAsm.IndexOf(",");
            if (comma <= 0)
            {
                // Whether this throws depends on options. With FailureOptions.None the method
                // returns false instead.
                CommonCoreGuard.ThrowOptionalApplicationException("listenerClassAsm must include both the assembly and type separated by a comma", options);
                return false;
            }

            type = listenerClassAsm.Substring(0, comma).Trim();
            assembly = listenerClassAsm.Substring(comma + 1).Trim();

            return true;
        }
    }
}
