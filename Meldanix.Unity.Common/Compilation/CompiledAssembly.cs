using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Meldanix.Unity.Common.Compilation
{
    /// <summary>
    /// An assembly on disk that Unity scripts compile to or against: its name, the paths of its
    /// .dll, .pdb and .xml doc files, and the handlers RemoteCompiler found in it. Serializable so
    /// it can cross the remoting boundary out of the compilation AppDomain.
    /// </summary>
    [Serializable]
    public class CompiledAssembly
    {
        private readonly List<UnityHandler> _handlers = new List<UnityHandler>();
        private readonly List<CompiledAssembly> _references = new List<CompiledAssembly>();

        /// <summary>
        /// Creates a CompiledAssembly.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly.</param>
        /// <param name="dllPath">Path of the .dll file.</param>
        /// <param name="pdbPath">Path of the .pdb file.</param>
        /// <param name="runtimeVersion">The image runtime version of the assembly.</param>
        /// <param name="isLocal"><c>true</c> for an assembly installed with the product (such as
        /// Meldanix.Unity), <c>false</c> for one compiled from a script.</param>
        public CompiledAssembly(AssemblyName assemblyName, string dllPath, string pdbPath, string runtimeVersion, bool isLocal)
        {
            Name = assemblyName.Name;
            FullName = assemblyName.FullName;
            DllPath = dllPath;
            PdbPath = pdbPath;
            // The .xml doc file is written next to the .dll and shares its base name.
            XmlDocPath = Path.ChangeExtension(dllPath, ".xml");
            RuntimeVersion = runtimeVersion;
            IsLocal = isLocal;
        }

        public string Name { get; }

        public string FullName { get; }

        /// <summary>
        /// The file name of the .dll, without its folder.
        /// </summary>
        public string FileName
        {
            get { return Path.GetFileName(DllPath); }
        }

        public string DllPath { get; }

        public string PdbPath { get; }

        public string XmlDocPath { get; }

        public string RuntimeVersion { get; }

        public bool IsLocal { get; }

        /// <summary>
        /// The Unity event handlers the assembly holds.
        /// </summary>
        public List<UnityHandler> Handlers
        {
            get { return _handlers; }
        }

        /// <summary>
        /// The compiled assemblies this assembly references.
        /// </summary>
        public List<CompiledAssembly> References
        {
            get { return _references; }
        }

        /// <summary>
        /// The hash of the .dll file, as Utility.Hash makes it.
        /// </summary>
        public string GetDllHash()
        {
            return Utility.Hash(DllPath);
        }

        public byte[] GetDllBytes()
        {
            return File.ReadAllBytes(DllPath);
        }

        /// <summary>
        /// The bytes of the .pdb file, or null when there is none.
        /// </summary>
        public byte[] GetPdbBytes()
        {
            return readOptionalFile(PdbPath);
        }

        /// <summary>
        /// The bytes of the .xml doc file, or null when there is none.
        /// </summary>
        public byte[] GetXmlDocBytes()
        {
            return readOptionalFile(XmlDocPath);
        }

        private static byte[] readOptionalFile(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
    }
}
