using System;
using System.Reflection;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Object that represents an assembly in the OnBase system that is stored in the database.
    /// </summary>
    public class ReplaceableAssembly
    {
        private AssemblyName _assemblyName;

        /// <summary>
        /// UnityAssembly ID for this specific assembly.
        /// </summary>
        public long AssemblyID { get; private set; }
        
        /// <summary>
        /// Assembly display name
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Name of the assembly.  May or may not contain as assembly qualifier.  However, a class may
        /// have the assembly ID associated with it which will help locate the exactly assembly in question.
        /// For now a class must supply one of the following:
        ///     assembly name or type qualifier for the class.  type qualifier will include the assembly ID
        /// </summary>
        public string AssemblyName
        {
            get
            {
                // The parsed AssemblyName is created on first use from FullName and reused; an
                // invalid FullName throws on first access.
                var temp = assemblyName;
                return temp.Name;
            }
        }

        /// <summary>
        /// Version of the assembly, prefixed with "v".
        /// </summary>
        public string AssemblyVersion
        {
            get
            {
                var temp = assemblyName;
                return "v" + temp.Version.ToString(4);
            }
        }

        /// <summary>
        /// Assembly description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Date the assembly was imported.
        /// </summary>
        public System.DateTime DateImported { get; private set; }

        /// <summary>
        /// FullName of the assembly.
        /// </summary>
        public string FullName { get; private set; }
        
        private AssemblyName assemblyName
        {
            get
            {
                if(_assemblyName == null)
                {
                    _assemblyName = new AssemblyName(FullName);
                }

                return _assemblyName;
            }
        }

        /// <summary>
        /// Creates a new instance of the replaceable assembly.
        /// </summary>
        public ReplaceableAssembly(long assemblyID, string displayName, string fullName,
            DateTime dateImported, string description)
        {
            AssemblyID = assemblyID;
            DisplayName = displayName;
            FullName = fullName;
            DateImported = dateImported;
            // The description is stored already wrapped at 70 characters, so the original line
            // breaks are not kept.
            Description = Utility.WordWrap(description, 70);
        }
    }
}
