/*
 * Read-only wrapper over a vnaseries row, exposing its own key, its series UID and the key of the
 * study that owns it.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DICOM
{
    public class VNASeries : CoreDataObjectContainerDataSourceBased<vnaseries>
    {
        /// <summary>
        /// Obsolete with error set to true, so only reflection-based creation can call it.
        /// </summary>
        [Obsolete("Do not use", true)]
        public VNASeries() : base() { }  // For serialization

        public VNASeries(vnaseries series)
            : base(series) { }

        #region Properties
        public long ID
        {
            get { return this.dataObject.vnaseriesnum; }
        }

        public string SeriesUID
        {
            get { return this.dataObject.studyseriesuid; }
        }

        public long StudyID
        {
            get { return this.dataObject.vnastudynum; }
        }
        #endregion Properties
    }
}
