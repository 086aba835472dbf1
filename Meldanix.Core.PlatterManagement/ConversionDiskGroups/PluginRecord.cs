/*
 * Presents a tpcfplugin data row as an IConversionPluginRecord. Every property reads and writes
 * the matching field of DataObject directly, so a change made through the record is a change to
 * the row, with no copy and no validation in between. The parameterless constructor starts from a
 * new, empty row.
 */
using FenteLor;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class PluginRecord : IConversionPluginRecord
    {
        /// <summary>
        /// DataObject can be replaced after construction; from then on every property works on the
        /// new row.
        /// </summary>
        internal tpcfplugin DataObject { get; set; }

        internal PluginRecord(tpcfplugin dataObject)
        {
            DataObject = dataObject;
        }

        internal PluginRecord() : this(new tpcfplugin())
        {
        }

        public long PluginNum
        {
            get
            {
                return DataObject.tpcfpluginnum;
            }
            set
            {
                DataObject.tpcfpluginnum = value;
            }
        }

        public long DiskGroupNum
        {
            get
            {
                return DataObject.diskgroupnum;
            }
            set
            {
                DataObject.diskgroupnum = value;
            }
        }

        public string PluginFilePath
        {
            get
            {
                return DataObject.plugin;
            }
            set
            {
                DataObject.plugin = value;
            }
        }

        public long Flags
        {
            get
            {
                return DataObject.flags;
            }
            set
            {
                DataObject.flags = value;
            }
        }

        public string Version
        {
            get
            {
                return DataObject.pluginversion;
            }
            set
            {
                DataObject.pluginversion = value;
            }
        }

        public string Checksum
        {
            get
            {
                return DataObject.pluginchecksum;
            }
            set
            {
                DataObject.pluginchecksum = value;
            }
        }

        public long FileSize
        {
            get
            {
                return DataObject.filesize;
            }
            set
            {
                DataObject.filesize = value;
            }
        }

        /// <summary>
        /// Converts between the stored long and PluginType by plain casts. A stored number that
        /// matches no PluginType member still reads back as that numeric enum value instead of
        /// failing, and any PluginType value is written as its underlying number.
        /// </summary>
        public PluginType Type
        {
            get
            {
                return (PluginType)DataObject.plugintype;
            }
            set
            {
                DataObject.plugintype = (long)value;
            }
        }
    }
}
