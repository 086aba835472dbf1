using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.AppEnabler
{
    /// <summary>
    /// AE Config File
    /// </summary>
    public class AEConfigFile : DataObjectContainer<aeconfigfile>
    {
        /// <summary>
        /// Identifier of this AE configuration file
        /// </summary>
        public long AEConfigNum
        {
            // Wrapper exposing one configuration file row. Each property reads and writes the
            // underlying row fields directly, with no validation.
            get { return this.dataObject.aeconfignum; }
            set { this.dataObject.aeconfignum = value; }
        }

        /// <summary>
        /// Name of this AE configuration file
        /// </summary>
        public string AEConfigName
        {
            get { return this.dataObject.aeconfigname; }
            set { this.dataObject.aeconfigname = value; }
        }

        /// <summary>
        /// Date/Time when this file was last modified
        /// </summary>
        public DateTime LastModified
        {
            get { return this.dataObject.lastmodified; }
            set { this.dataObject.lastmodified = value; }
        }

        /// <summary>
        /// Flags that can extended this object without changing schema
        /// </summary>
        public long Flags
        {
            // Extra bits for this file. No bit meanings are defined in this class.
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }
    }

    /// <summary>
    /// List of AEConfigFiles
    /// </summary>
    public class AEConfigFileList : DataObjectList<AEConfigFile>
    {
    }
}
