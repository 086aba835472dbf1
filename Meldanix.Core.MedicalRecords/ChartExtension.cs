using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Data.SqlClient;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Data Object Container for Chart's Type in MR
    /// </summary>
    /// <returns><see cref="ChartExtension"/></returns>
    public class ChartExtension :
        DataObjectContainer<chtextension>
    {
        /// <summary>
        /// Gets the chart number.
        /// </summary>
        public long ID
        {
            // The extension row is keyed by the chart number, which is how it is tied to its
            // chart.
            get { return dataObject.chtnum; }
            // This setter is internal so only this assembly can re-key an extension, as
            // ChartChtExtension.Save does.
            internal set { dataObject.chtnum = value; }
        }

        /// <summary>
        /// Gets Or Sets the AdmitSrc.
        /// </summary>
        /// <returns>Admit source description.</returns>
        public string AdmitSource
        {
            get { return dataObject.admitsrc; }
            set { dataObject.admitsrc = value; }
        }

        /// <summary>
        /// Gets the referring physician number.
        /// </summary>
        /// <returns>Referring physician number.</returns>
        public long ReferringPhysicianID
        {
            get { return dataObject.referphysnum; }
            set { dataObject.referphysnum = value; }
        }

        /// <summary>
        /// Gets or Sets the financial class.
        /// </summary>
        /// <returns>Financial class.</returns>
        public string FinancialClass
        {
            get { return dataObject.financialclass; }
            set { dataObject.financialclass = value; }
        }

        /// <summary>
        /// Gets or Sets the room number.
        /// </summary>
        /// <returns>Room number.</returns>
        public string PatientRoom
        {
            get { return dataObject.ptroom; }
            set { dataObject.ptroom = value; }
        }

        /// <summary>
        /// Gets or Sets the patient's disposition after discharge.
        /// </summary>
        /// <returns>Disposition for patient.</returns>
        public string PatientDisposition
        {
            get { return dataObject.chtdisposition; }
            set { dataObject.chtdisposition = value; }
        }

        /// <summary>
        /// Gets or Sets totalcharges.
        /// </summary>
        /// <returns>Total charges.</returns>
        public decimal TotalCharges
        {
            // This value is stored as decimal, so monetary amounts keep their exact value without
            // binary rounding.
            get { return dataObject.totalcharges; }
            set { dataObject.totalcharges = value; }
        }

        /// <summary>
        /// Gets or Sets primary care phys number.
        /// </summary>
        /// <returns>Primary care phys number.</returns>
        public long PrimaryCarePhysicianID
        {
            get { return dataObject.primcarephysnum; }
            set { dataObject.primcarephysnum = value; }
        }

        /// <summary>
        /// Gets or sets the service ID.
        /// </summary>
        /// <value>
        /// The service ID.
        /// </value>
        public long ServiceID
        {
            get { return dataObject.medservicenum; }
            set { dataObject.medservicenum = value; }
        }

        /// <summary>
        /// Gets or sets the payor ID.
        /// </summary>
        /// <value>
        /// The payor ID.
        /// </value>
        public long PayorID
        {
            get { return dataObject.medpayornum; }
            set { dataObject.medpayornum = value; }
        }

        /// <summary>
        /// Gets the backing data object.
        /// </summary>
        /// <value>
        /// The backing data object.
        /// </value>
        public Meldanix.Data.DataObject BackingDataObject
        {
            // This exposes the live data object, so changes made through it affect this container
            // directly.
            get { return dataObject; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartExtension"/> class.
        /// </summary>
        public ChartExtension()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartExtension"/> class.
        /// </summary>
        /// <param name="chart">The chart.</param>
        public ChartExtension(Chart chart)
            : this()
        {
            // Only the chart number is copied. All other fields keep the defaults of a new data
            // object.
            ID = chart.ID;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartExtension"/> class.
        /// </summary>
        /// <param name="cth">The CTH.</param>
        public ChartExtension(chtextension cth)
        {
            // The given data object is wrapped as is, not copied, so later changes to cth show
            // through this container.
            dataObject = cth;
        }
    }
}
