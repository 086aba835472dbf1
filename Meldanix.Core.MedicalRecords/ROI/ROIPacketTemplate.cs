using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using System.CodeDom;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary> Class Description </summary>
    public class ROIPacketTemplate : CoreDataObjectContainerDataSourceBased<roipackettemplate>, IDataIndexedById
    {
        #region Type Properties

        /// <summary> ID of the packet template. </summary>
        public long ID
        {
            // The same number is used as ROIFacility.PacketTemplateID.
            get { return dataObject.roipackettmpltnum; }
            set { dataObject.roipackettmpltnum = value; }
        }

        /// <summary> Friendly Name of the template. </summary>
        public string Name
        {
            get { return dataObject.templatename; }
            set { dataObject.templatename = value; }
        }

        /// <summary> Default print format to use for the packet. </summary>
        public long PrintFormatID
        {
            get { return dataObject.printformatnum; }
            set { dataObject.printformatnum = value; }
        }

        /// <summary> Flags that determine facility behavior. </summary>
        private long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary> All overlays for the template, in the order in which they should be applied. </summary>
        public IEnumerable<ROITextOverlay> Overlays { get; private set; }
        #endregion

        #region Construction

        public ROIPacketTemplate()
            : base()
        { }

        public ROIPacketTemplate(roipackettemplate dataObj, IEnumerable<ROITextOverlay> overlays)
        {
            dataObject = dataObj;
            // ToList copies the overlays once, so Overlays does not re-run a lazy sequence and
            // does not change if the source changes. A null value for overlays throws here.
            Overlays = overlays.ToList();
        }
        #endregion


        internal static ROIPacketTemplateList GetTemplates(string datasourceName)
        {
            // Every template for the data source is cached under a single key; FromID searches
            // this cached list.
            return CoreUtility.GetDatasourceCollection(datasourceName,
                d =>
                {
                    ROIPacketTemplateDataAccess da = new ROIPacketTemplateDataAccess(d);
                    return da.GetTemplates();
                },
                CacheKey.ROIPacketTemplateAll);
        }

        internal static ROIPacketTemplate FromID(string datasourceName, long id)
        {
            return GetTemplates(datasourceName).Find(id);
        }
    }
}
