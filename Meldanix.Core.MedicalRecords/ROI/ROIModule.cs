/*
 * Checks the ROI licence once, when the module is constructed, and then serves twelve sub-modules
 * through internal properties. Each property is backed by a Lazy<T> whose factory builds its
 * module from this same Session. A module is not constructed until its property is first read. Any
 * privilege check in a module's constructor, such as FulfillModule's, therefore runs at that first
 * read rather than here. After the first read, the built module is reused for the life of this
 * ROIModule.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Entry point for the ROI service. Each sub-module is created lazily on first access and
    /// shares this session.
    /// </summary>
    public class ROIModule : ROIPermissionsModuleBase
    {
        /// <summary>
        /// These fields are assigned only in the constructor. Each one holds a factory until its
        /// Value is read, then keeps the built module.
        /// </summary>
        private Lazy<PatientModule> _patientModule;
        private Lazy<ROIRequestModule> _roiRequestModule;
        private Lazy<SaveToFileModule> _saveToFileModule;
        private Lazy<ROIConfigurationModule> _configModule;
        private Lazy<ROIAddAttachmentsWizardModule> _addAttachmentsWizardModule;
        private Lazy<ApproveModule> _approveModule;
        private Lazy<AssignModule> _assignModule;
        private Lazy<CancelModule> _cancelModule;
        private Lazy<CommonROIModule> _commonModule;
        private Lazy<CreateModule> _createModule;
        private Lazy<CreateOrFulfillModule> _createOrFulfillModule;
        private Lazy<FulfillModule> _fulfillModule;

        /// <summary>
        /// Refuses a system not licensed for ROI; the sub-modules are built on first use.
        /// </summary>
        internal ROIModule( Session session )
            : base( session )
        {
            // The licence check comes before any Lazy is created, so an unlicensed system throws
            // and no sub-module can ever be reached.
            CheckROILicense();
            // With only a factory given, Lazy<T> uses its thread-safe default mode, so concurrent
            // first reads still build a single module.
            _patientModule = new Lazy<PatientModule>( InitializePatientModule );
            _roiRequestModule = new Lazy<ROIRequestModule>( InitializeROIRequestModule );
            _saveToFileModule = new Lazy<SaveToFileModule>( InitializeSaveToFile );
            _configModule = new Lazy<ROIConfigurationModule>( InitializeConfiguration );
            _addAttachmentsWizardModule = new Lazy<ROIAddAttachmentsWizardModule>( InitializeAddAttachmentsWizard );
            _approveModule = new Lazy<ApproveModule>( InitializeApproveModule );
            _assignModule = new Lazy<AssignModule>( InitializeAssignModule );
            _cancelModule = new Lazy<CancelModule>( InitializeCancelModule );
            _commonModule = new Lazy<CommonROIModule>( InitializeCommonROIModule );
            _createModule = new Lazy<CreateModule>( InitializeCreateModule );
            _createOrFulfillModule = new Lazy<CreateOrFulfillModule>( InitializeCreateOrFulfillModule );
            _fulfillModule = new Lazy<FulfillModule>( InitializeFulfillModule );
        }

        /// <summary>
        /// Throws unless the session's system is licensed for ROI.
        /// </summary>
        private void CheckROILicense()
        {
            // The licence is judged for the system this session belongs to.
            if( !ReleaseOfInformationUtility.IsROILicensed( this.Session ) )
            {
                throw new MedicalRecordsException( "System is not licensed for ROI" );
            }
        }

        #region Public Properties

        /// <summary>
        /// Each property builds its module on first read. If the module's constructor checks
        /// privileges, that check runs at that point.
        /// </summary>
        internal PatientModule Patient { get { return _patientModule.Value; } }
        /// <summary>
        /// Reading a property after its first read returns the same cached instance without running
        /// the factory again.
        /// </summary>
        internal ROIRequestModule Request { get { return _roiRequestModule.Value; } }
        internal SaveToFileModule SaveToFile { get { return _saveToFileModule.Value; } }
        internal ROIConfigurationModule Configuration { get { return _configModule.Value; } }
        internal ROIAddAttachmentsWizardModule AddAttachmentsWizard { get { return _addAttachmentsWizardModule.Value; } }
        internal ApproveModule Approve { get { return _approveModule.Value; } }
        internal AssignModule Assign { get { return _assignModule.Value; } }
        internal CancelModule Cancel { get { return _cancelModule.Value; } }
        internal CommonROIModule CommonROI { get { return _commonModule.Value; } }
        internal CreateModule Create { get { return _createModule.Value; } }
        internal CreateOrFulfillModule CreateOrFulfill { get { return _createOrFulfillModule.Value; } }
        internal FulfillModule Fulfill { get { return _fulfillModule.Value; } }
        #endregion

        #region Initialization

        /// <summary>
        /// Every factory passes this.Session, so all sub-modules act under the same user, data
        /// source and privileges as this module.
        /// </summary>
        private PatientModule InitializePatientModule()
        {
            return new PatientModule( this.Session );
        }
        private ROIRequestModule InitializeROIRequestModule()
        {
            return new ROIRequestModule( this.Session );
        }

        private SaveToFileModule InitializeSaveToFile()
        {
            return new SaveToFileModule( this.Session );
        }

        private ROIConfigurationModule InitializeConfiguration()
        {
            return new ROIConfigurationModule( this.Session );
        }

        private ROIAddAttachmentsWizardModule InitializeAddAttachmentsWizard()
        {
            return new ROIAddAttachmentsWizardModule( this.Session );
        }

        private ApproveModule InitializeApproveModule()
        {
            return new ApproveModule( this.Session );
        }

        private AssignModule InitializeAssignModule()
        {
            return new AssignModule( this.Session );
        }

        private CancelModule InitializeCancelModule()
        {
            return new CancelModule( this.Session );
        }

        private CommonROIModule InitializeCommonROIModule()
        {
            return new CommonROIModule( this.Session );
        }

        private CreateModule InitializeCreateModule()
        {
            return new CreateModule( this.Session );
        }

        private CreateOrFulfillModule InitializeCreateOrFulfillModule()
        {
            return new CreateOrFulfillModule( this.Session );
        }

        /// <summary>
        /// Constructing FulfillModule checks the FulfillROI privilege, so this can throw.
        /// </summary>
        private FulfillModule InitializeFulfillModule()
        {
            // With the default Lazy mode, an exception thrown here, for example when FulfillROI is
            // missing, is cached. Every later read of Fulfill on this ROIModule then rethrows it,
            // even if privileges change.
            return new FulfillModule( this.Session );
        }
        #endregion
    }
}
