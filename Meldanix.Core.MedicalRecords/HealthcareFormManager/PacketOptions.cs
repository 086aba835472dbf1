/*
 * Wraps the data source's packet options row, exposing its category, packet and language labels
 * and the interface translation flag. GetPacketOptions builds a new PacketOptionsDataAccess on
 * each call and returns its result, which is never null because the data access falls back to a
 * default instance. The labels are read-only, and only IsTranslated writes back into the row.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    public class PacketOptions : CoreDataObjectContainerDataSourceBased<Schema.prfpacketoptions>
    {
        public PacketOptions() { }

        /// <summary>
        /// The given row becomes the wrapped data object, so every property below reads from it.
        /// </summary>
        public PacketOptions(prfpacketoptions dataObject)
        {
            base.dataObject = dataObject;
        }

        /// <summary>
        /// A null label in the row reads as an empty string, so callers never get null back.
        /// </summary>
        public string CategoryLabel
        {
            get
            {
                if(StringUtils.IsNotNullOrEmpty(dataObject.fpmcategorylabel))
                {
                    return dataObject.fpmcategorylabel;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the same rule as CategoryLabel: a null or empty stored label comes back as
        /// string.Empty, and so does LanguageLabel below.
        /// </summary>
        public string PacketLabel
        {
            get
            {
                if (StringUtils.IsNotNullOrEmpty(dataObject.fpmpacketlabel))
                {
                    return dataObject.fpmpacketlabel;
                }
                return string.Empty;
            }
        }

        public string LanguageLabel
        {
            get
            {
                if (StringUtils.IsNotNullOrEmpty(dataObject.fpmlanguagelabel))
                {
                    return dataObject.fpmlanguagelabel;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The flag counts as set only when it is exactly 1; any other stored value reads as false.
        /// </summary>
        public bool IsTranslated
        {
            get { return dataObject.fpminterfacetrans == 1; }
            // Writing stores 1 for true and 0 for false, so a value set here always reads back
            // unchanged.
            set { dataObject.fpminterfacetrans = value ? 1 : 0; }
        }

        public static PacketOptions GetPacketOptions(string dataSourceName)
        {
            var dataAccess = new PacketOptionsDataAccess(dataSourceName);
            return dataAccess.GetPacketOptions();
        }
    }
}
