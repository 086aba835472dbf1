using System;
using System.Collections.Generic;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// Represents a mapping
    /// </summary>
    public class FieldApplicationMapping
    {
        /// <summary>
        /// Type of mapping represented
        /// </summary>
        public enum FieldApplicationMappingType
        {
            /// <summary>
            /// Undefined
            /// </summary>
            Undefined = 0,

            /// <summary>
            /// Keyword Type
            /// </summary>
            KeywordType = 1
        }

        /// <summary>
        /// Gets or Sets Field App ID
        /// </summary>
        public long FieldAppID { get; set; }

        /// <summary>
        /// Gets or Sets Mapping Type
        /// </summary>
        public FieldApplicationMappingType MappingType { get; set; }

        /// <summary>
        /// Gets or Sets External Name
        /// </summary>
        public string ExternalName { get; set; }

        /// <summary>
        /// Gets or Sets Internal ID
        /// </summary>
        public long InternalID { get; set; }
    }

    /// <summary>
    /// Represents a List of Mappings
    /// </summary>
    public class FieldApplicationMappingList : List<FieldApplicationMapping>
    {
        
    }
}
