using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.Scheduler;
using Meldanix.Core.SmartOnFhir;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Epic;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Workflow;

namespace Meldanix.Core.MedicalRecords
{
    public partial class Chart : CoreDataObjectContainerSessionBased<chart>, IDataIndexed,
        IDataIndexedById, Meldanix.ICoreObjectIndexedById, IDataIndexedByName, Meldanix.ICoreObjectIndexedByName,
        Meldanix.ICoreObjectIndexed, ISearchResult, IMedicalKeyset, IMedicalIdentifier, IChart, IUniqueID
    {
        /// <summary>
        /// Gets or creates virtual e form.
        /// </summary>
        /// <exception cref="MedicalRecordsException">Unable to Get virtual electronic form document ID: " +
        /// VirtualEFormDocumentID.ToString()</exception>
        /// <remarks>
        /// If we have Virtual EForm chart document ID, then the Virtual EForm document is retrieved.
        /// If we don't have Virtual EForm chart document ID, then the Virtual EForm is created.
        /// </remarks>
        /// <returns>
        /// <see cref="Meldanix.Workflow.IWorkItem"/>
        /// </returns>
        public Meldanix.Workflow.IWorkItem GetOrCreateVirtualEForm()
        {
            // Stays null only until one of the two branches below assigns it; both branches either
            // assign a document or throw.
            Meldanix.Workflow.IWorkItem eFormDocument = null;

            // Any ID of zero or below counts as "no virtual e-form yet", so a new one is created
            // instead of looked up.
            if (VirtualEFormDocumentID > 0)
            {
                // Document query security checks are switched off only for this lookup. The using
                // block restores them even if FromID throws.
                using (Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    eFormDocument = Document.FromID(Session, VirtualEFormDocumentID);
                }

                // A stored ID that no longer resolves to a document is an error. It is never
                // silently replaced with a new e-form, which would leave the chart pointing at the
                // missing one.
                if (eFormDocument == null)
                {
                    throw new MedicalRecordsException("Unable to Get virtual electronic form document ID: " +
                                                      VirtualEFormDocumentID.ToString());
                }
            }
            else
                eFormDocument = CreateChartVirtualEForm();

            return eFormDocument;
        }


        /// <summary>
        /// Gets or sets the medical record assigning authority.
        /// </summary>
        /// <value>
        /// The medical record assigning authority.
        /// </value>
        public string MedicalRecordAssigningAuthority
        {
            get { return _medicalRecordAssigningAuthority; }
            set { _medicalRecordAssigningAuthority = value; }
        }


        /// <summary>
        /// Gets or sets the master patient index assigning authority.
        /// </summary>
        /// <value>
        /// The master patient index assigning authority.
        /// </value>
        public string MasterPatientIndexAssigningAuthority
        {
            get { return _masterPatientIndexAssigningAuthority; }
            set { _masterPatientIndexAssigningAuthority = value; }
        }

        /// <summary>
        /// These static locks are shared by every Chart instance in the process, so code that locks
        /// on them is serialized across all charts, not per chart.
        /// </summary>
        private static object _workflowCodingLock = new object();
        private static object _autoAssignReanalysisLock = new object();
        private static object _autoAssignCodingLock = new object();
        private static object _autoAssignAnalysisLock = new object();

        #region DeficiencyStatComparer

        /// <summary>
        /// Sorts Deficiency Collections by Stat
        /// </summary>
        private class DeficiencyStatComparer : IComparer<IDeficiency>
        {
            /// <summary>
            /// Compares the specified x.
            /// </summary>
            /// <param name="x">The x.</param>
            /// <param name="y">The y.</param>
            /// <returns></returns>
            public int Compare(IDeficiency x, IDeficiency y)
            {
                //switch the comparison to get descending behavior
                int retval = y.Stat.ToString().CompareTo(x.Stat.ToString());

                //maintain ID order
                if (retval == 0)
                {
                    // When Stat matches, ascending ID gives a fixed order among equal stats. For
                    // example, stats B, A, B with IDs 7, 3, 2 sort as B/2, B/7, A/3.
                    retval = x.ID.CompareTo(y.ID);
                }

                return retval;
            }
        }

        #endregion

    }
}
