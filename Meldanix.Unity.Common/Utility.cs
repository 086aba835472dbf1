using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Unity.Common
{
    /// <summary>
    /// A utility class for Unity utility functions.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Gets the FullName without the version, RC, build, or Public Key information.
        ///
        /// Example Input: "Meldanix.Unity, Version=8.0.420.4238, Culture=neutral, PublicKeyToken=b77a5c561934e089"
        /// Output: "Meldanix.Unity, Version=8.0, Culture=neutral"
        /// </summary>
        /// <param name="asm">The Assembly to parse the FullName info from.</param>
        /// <returns>Frozen version of Assembly Name (Major.Minor version) with no RC or Build</returns>
        public static string AssemblyNameSansMinorVersionAndBuild(Assembly asm)
        {
            // Returns an AssemblyName with the gar-bage removed
            return AssemblyNameSansMinorVersionAndBuild(asm.FullName);
        }

        /// <summary>
        /// Gets the FullName without the version, RC, build, or Public Key information.
        ///
        /// Example Input: "Meldanix.Unity, Version=8.0.420.4238, Culture=neutral, PublicKeyToken=b77a5c561934e089"
        /// Output: "Meldanix.Unity, Version=8.0, Culture=neutral"
        /// </summary>
        /// <param name="asmFullname">The FullName (e.g. Assembly.FullName) to parse the FullName info from.</param>
        /// <returns>Frozen version of Assembly Name (Major.Minor version) with no RC or Build</returns>
        public static string AssemblyNameSansMinorVersionAndBuild(string asmFullname)
        {
            // Parses a display name such as "Meldanix.Unity, Version=8.0.420.4238,
            // Culture=neutral". A null string throws ArgumentNullException and a malformed one
            // throws rather than returning a partial name.
            AssemblyName asmName = new AssemblyName(asmFullname);
            // A Version built from major and minor only leaves Build and Revision undefined, so
            // 8.0.420.4238 is written as "Version=8.0". The input must carry a Version component;
            // without one, asmName.Version is null and this line throws NullReferenceException.
            // Only the version is replaced; the other parsed fields are written back as parsed.
            asmName.Version = new System.Version(asmName.Version.Major, asmName.Version.Minor);

            return asmName.ToString();
        }

        /// <summary>
        /// Returns the Hash of the specified File
        /// </summary>
        /// <param name="filePath">Path of the file</param>
        /// <returns>Hash as a String</returns>
        public static string Hash(string filePath)
        {
            // Reads the whole file into memory before hashing; a missing or locked file throws
            // instead of returning a hash.
            return Hash(File.ReadAllBytes(filePath));
        }

        /// <summary>
        /// Hashes the Assembly Bytes and generates a unique Hash of the selected Assembly
        /// </summary>
        /// <param name="bytes">The Assembly Bytes to Hash</param>
        /// <returns>A Hashed String of the bytes passed in</returns>
        public static string Hash(byte[] bytes)
        {
            // SHA-512 yields 64 bytes, which Base64 encodes as 88 characters ending in "==". Equal
            // input bytes always give an equal string, so results can be compared directly.
            return Convert.ToBase64String(HashStringToSHA512(bytes));
        }

        private static byte[] HashStringToSHA512(byte[] data)
        {
            // A new instance per call, disposed on return, so no hash object is shared between
            // callers.
            using (SHA512 hash = new System.Security.Cryptography.SHA512Cng())
            {
                // data must not be null. A zero-length array still returns a 64-byte hash.
                return hash.ComputeHash(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Deletes the Directory and all files contained in a Directory
        /// </summary>
        /// <param name="path">The path used to delete the specified Directory</param>
        /// <returns>True indicates the deletion was successful and False indicates unsuccessful</returns>
        public static bool DeleteDirectory(string path)
        {
            // Null, empty or whitespace paths count as nothing to delete and report success.
            if (string.IsNullOrWhiteSpace(path))
            {
                return true;
            }
            try
            {
                // A directory that is already gone also counts as success, so repeated calls keep
                // returning true.
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                return true;
            }
            catch
            {
                // Any exception, such as a locked file or denied access, is swallowed and reported
                // as false. A recursive delete that fails part way may already have removed some
                // files.
                return false;
            }
        }

        /// <summary>
        /// Determines if a string representing the public key of an assembly is one of the public keys used to sign the Microsoft framework
        /// </summary>
        /// <param name="publicKey">The public key as a string</param>
        /// <returns>Returns true if it is one of those Microsoft public keys and false otherwise</returns>
        public static bool IsSystemPublicKey(string publicKey)
        {
            // Case-insensitive comparison, so upper-case token text still matches. A null argument
            // compares unequal to all three and falls through to false.
            if (String.Compare(publicKey, Constants.SYS_PUBLIC_SIGS1, true) == 0) { return true; }
            if (String.Compare(publicKey, Constants.SYS_PUBLIC_SIGS2, true) == 0) { return true; }
            if (String.Compare(publicKey, Constants.SYS_PUBLIC_SIGS3, true) == 0) { return true; }
            return false;
        }

        /// <summary>
        /// Attempts to load the given assemblyName. On failure, attempts to load the given assemblyName using the currently in-place policy.
        /// </summary>
        /// <param name="assemblyName">The assemblyName to load. This string contains the name returned by the AssemblyName.ToString() method.</param>
        /// <returns>
        /// The loaded assembly.
        /// </returns>
        public static Assembly ReflectionOnlyLoadAssemblyWithPolicy(string assemblyName)
        {
            try
            {
                return Assembly.ReflectionOnlyLoad(assemblyName);
            }
            catch (Exception e)
            {
                // Only binding failures retry with the name after binding policy is applied; other
                // exceptions propagate.
                if (e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException)
                {
                    // If the policy-applied name also fails to load, that exception propagates
                    // with no further retry.
                    return Assembly.ReflectionOnlyLoad(AppDomain.CurrentDomain.ApplyPolicy(assemblyName));
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified compiled assembly is a script assembly with all of it being null safe.
        /// </summary>
        /// <param name="assembly">The compiled assembly.</param>
        /// <param name="assemblyName">Returns the name of the assembly, itself or one of its references, that matches the pattern.</param>
        /// <returns>
        /// <c>true</c> if the specified compiled assembly is a script assembly with all of it being null safe; otherwise, <c>false</c>.
        /// </returns>
        public static bool AssemblyNameMatchesScriptPattern(Common.Compilation.CompiledAssembly assembly, out string? assemblyName)
        {
            // A fresh visited set for each top-level call, so nothing carries over between calls.
            return assemblyNameMatchesScriptPatternInternal(assembly, new System.Collections.Generic.HashSet<string>(), out assemblyName);
        }

        /// <summary>
        /// Internal method that should only be called by <see cref="AssemblyNameMatchesScriptPattern(Common.Compilation.CompiledAssembly, out string)"/> to properly implement checking for circular references.
        /// </summary>
        private static bool assemblyNameMatchesScriptPatternInternal(Common.Compilation.CompiledAssembly assembly, System.Collections.Generic.HashSet<string> alreadyLookedAt, out string? assemblyName)
        {
            Guard.VerifyArgumentNotNull(assembly, nameof(assembly));

            assemblyName = null;
            // Recorded before recursing, so a cycle back to this assembly stops instead of
            // recursing until the stack overflows. The set is shared across branches, so an
            // assembly reachable by two paths is checked once; its default comparison is ordinal
            // and case-sensitive.
            alreadyLookedAt.Add(assembly.FullName);

            // The assembly's own name is tested before its references. The search is depth-first
            // and returns the first match, which may be a reference rather than this assembly.
            if (AssemblyNameMatchesScriptPattern(new AssemblyName(assembly.FullName)))
            {
                assemblyName = assembly.FullName;
                return true;
            }

            IEnumerable<Common.Compilation.CompiledAssembly>? refs = assembly.References;
            // A null References collection is treated as empty.
            foreach (Common.Compilation.CompiledAssembly item in refs ?? System.Linq.Enumerable.Empty<Common.Compilation.CompiledAssembly>())
            {
                // It should not be possible to create an AssemblyDependency that references its own Assembly,
                // but if it exists, recursing down the chain will result in a stack overflow exception.
                // Keep track of the types that we have already recursed into and only recurse into those types we have not seen before.
                if (!alreadyLookedAt.Contains(item.FullName))
                {
                    // Prevents recursively requesting for the parent assemblies.
                    if (assemblyNameMatchesScriptPatternInternal(item, alreadyLookedAt, out assemblyName))
                    {
                        // assemblyName carries the matching name up from the recursive call; when
                        // nothing matches it stays null.
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified assembly name is a script assembly with all of it being null safe.
        /// </summary>
        /// <param name="assemblyName">assembly name to check.</param>
        /// <returns>
        /// <c>true</c> if the specified assembly name is a script assembly with all of it being null safe; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException">Thrown in invalid situations.</exception>
        public static bool AssemblyNameMatchesScriptPattern(AssemblyName assemblyName)
        {
            Guard.VerifyArgumentNotNull(assemblyName, nameof(assemblyName));

            if (assemblyName.Name == null)
            {
                // Throws rather than returning false, so a nameless assembly surfaces as an error
                // to the caller.
                throw new InvalidOperationException($"Invalid assembly name. Name is null: '{assemblyName.FullName}'");
            }

            // Prefix match on the simple name only, ignoring case, version and key:
            // "unityscript-id42" matches just as "UnityScript-Id" does.
            return assemblyName.Name.StartsWith(Common.Constants.SCRIPT_ASSEMBLY_NAME_PATTERN, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Does the initial loading of the required assembly.
        /// This in third party plugins cause an OutOfMemory exception when it gets accessed by the executor
        /// Loaded them up here first on a sandboxed domain and then we load them up.
        /// This then ensures that we have everything set properly prior to having the executor get created by loading up dynamic pdbs with the
        /// app domain. This should be called when dynamically creating the PDBs in the importing assembly callback.
        /// Because of these dlls being loaded in here, they need to be loaded into the app domain prior to loading any pdb data that relies on them.
        /// </summary>
        /// <param name="appDomain">The app domain to load the assemblies and their references into</param>
        /// <param name="name">The name of the top level assembly.</param>
        internal static void LoadAssemblyAndDependencies(AppDomain appDomain, string name)
        {
            TraceLogWriter.Write("Loading the required assembly '" + name + "' to set up importing assembly app domain.");
            // Metadata-only load into the current domain, used to read the name and reference list
            // without running any code.
            Assembly sysRequiredInitialLoader = Assembly.ReflectionOnlyLoad(name);
            TraceLogWriter.Write("Loading the required assembly '" + sysRequiredInitialLoader.FullName + "' into app domain '" + appDomain.FriendlyName + "'.");
            // The top-level assembly goes into the target domain before any of its references.
            appDomain.Load(sysRequiredInitialLoader.GetName());
            AssemblyName[] sysRequiredInitialLoaderRefs = sysRequiredInitialLoader.GetReferencedAssemblies();
            // Only direct references are processed; references of references are not loaded here.
            foreach (AssemblyName reference in sysRequiredInitialLoaderRefs)
            {
                // References whose simple name starts with this prefix are skipped. The ! assumes
                // every referenced name has a Name.
                if (!reference.Name!.StartsWith("PreEmptive", StringComparison.InvariantCultureIgnoreCase))
                {
                    TraceLogWriter.Write("Loading referenced assembly '" + reference.FullName + "' for the required assembly '" + sysRequiredInitialLoader.FullName + "' to set up importing assembly app domain.");
                    Assembly requiredRef = Common.Utility.ReflectionOnlyLoadAssemblyWithPolicy(reference.FullName);
                    // Assemblies from the global assembly cache are not loaded explicitly; only
                    // non-GAC references are loaded into the target domain.
                    if (!requiredRef.GlobalAssemblyCache)
                    {
                        TraceLogWriter.Write("Loading the required non-Gac assembly '" + reference.FullName + "' into app domain '" + appDomain.FriendlyName + "'.");
                        appDomain.Load(requiredRef.GetName());
                        TraceLogWriter.Write("Loaded the required non-Gac assembly '" + reference.FullName + "' into app domain '" + appDomain.FriendlyName + "'.");
                    }
                }
            }
            TraceLogWriter.Write("Loaded the required assembly '" + sysRequiredInitialLoader.FullName + "' into app domain '" + appDomain.FriendlyName + "'.");
        }
    }
}
