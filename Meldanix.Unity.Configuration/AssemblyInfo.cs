using System;
using Meldanix.Unity.Common;
using Utility = Meldanix.Unity.Common.Utility;
using System.Reflection;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Represents an assembly.  Unlike other classes, if you need persistence you need
    /// to save.  Reloads are automatic upon refetch.
    /// </summary>
    public class AssemblyInfo
    {
        private string _fullName;
        private string _name;
        private string _version;
        private string _locale;
        private string _publicKeyToken;
        private string _processorArchitecture;
        private string _runtimeVersion;
        private string _path;
        private string _hash;

        public AssemblyInfo(string fullName)
        {
            _fullName = fullName;
            string[] parts = fullName.Split(',');

            _name = parts[0];
            _version = parts[1].Substring(parts[1].IndexOf('=') + 1);
            _locale = parts[2].Substring(parts[2].IndexOf('=') + 1);
            _publicKeyToken = parts[3].Substring(parts[3].IndexOf('=') + 1);

            // The full name may also include the processor architecture.
            if (parts.Length == 5)
            {
                _processorArchitecture = parts[4].Substring(parts[4].IndexOf('=') + 1);
            }
            else 
            { 
                _processorArchitecture = string.Empty; 
            }

            _runtimeVersion = null;
            _hash = null;
        }

        /// <summary>
        /// Assembly's reference name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Assembly version.
        /// </summary>
        public string Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Locale of the assembly (not used).
        /// </summary>
        public string Locale
        {
            get
            {
                return _locale;
            }
        }

        /// <summary>
        /// Public key token portion of the GAC.
        /// </summary>
        public string PublicKeyToken
        {
            get
            {
                return _publicKeyToken;
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                return _processorArchitecture;
            }
        }

        /// <summary>
        /// Entire fusion identifier.
        /// </summary>
        public string FullName
        {
            get
            {
                return _fullName;
            }
        }

        /// <summary>
        /// The version of .NET in which this assembly was built
        /// </summary>
        public string RuntimeVersion
        {
            get 
            {
                return _runtimeVersion;
            }
        }

        /// <summary>
        /// The current location of the assembly
        /// </summary>
        public string Path 
        {
            get 
            {
                return _path;
            }
            set 
            {
                _path = value;
            }
        }

        /// <summary>
        /// Calculates a hash value intended for comparing items 
        /// instead of storing a full byte array.  If path exists, this is
        /// likely to give the fastest result and not use as much memory.
        /// </summary>
        public string Hash
        {
            get
            {
                if (_hash == null)
                {
                    if (!string.IsNullOrEmpty(_path))
                    {
                        _hash = Meldanix.Unity.Common.Utility.Hash(_path);
                    }
                    else
                    {
                        //if there is not already a hash and no path, load the assembly.
                        var assembly = Assembly.ReflectionOnlyLoad(_fullName);
                        _hash = Meldanix.Unity.Common.Utility.Hash(assembly.Location);
                    }
                }

                return _hash;
            }
        }

        public override string ToString()
        {
            return this._name;
        }

        /// <summary>
        /// Will load the ImageRuntimeVersion from the backing assembly
        /// </summary>
        public void LoadRuntimeVersion(AssemblyCache assemblyCache)
        {
            if (_runtimeVersion == null)
            {
                // Not thread safe, but who cares
                var asm = assemblyCache.GetGacAssembly(FullName);
                _runtimeVersion = asm.ImageRuntimeVersion;
            }
        }
    }
}
