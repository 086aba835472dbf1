/*
 * Wraps an ihesubmissionset row together with its attribute and code rows, and builds a new
 * submission set from a parsed registry object list. CreateSubmissionSet first checks that exactly
 * one registry object has the SubmissionSet context. It then loads the community's submission set
 * rules, creates a row with a fresh legacy key, and fills it through the IHEDataObject population
 * steps, all of which share one ValidationProvider. After ValidateAll and the unique ID check, the
 * child rows get the new ID and are wrapped, and the availability status is set to Approved.
 * FromID and Delete go straight to the data-access root.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.Data;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using FenteLor;
using Meldanix.Types;
using Guard = Meldanix.Data.Guard;

#endregion

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// The properties read and write the wrapped row directly, so setting one changes the row that
    /// will be stored; the row reference itself is fixed at construction.
    /// </summary>
    public class IHESubmissionSet : ICodeContainer< IHESubmissionSetXCode,
                                                    ihesubmissionsetxcode >,
                                    IAttributeContainer< IHESubmissionSetXAttribute,
                                                         ihesubmissionsetxattr >,
                                    IEntryUUIDContainer,
                                    IUniqueId,
                                    IAvailabilityStatus,
                                    ILimitedMetadata
    {
        public String EntryUUID
        {
            get => SubmissionSet.iheentryuuid;
            set => SubmissionSet.iheentryuuid = value;
        }

        internal ihesubmissionset SubmissionSet
        {
            get;
        }

        public Int64 ID => SubmissionSet.iheregistryobjnum;
        public Int64 CommunityID => SubmissionSet.ihecommunitynum;

        /// <summary>
        /// EntryUUID, UniqueId, AvailabilityStatus and LimitedMetadataType can be set publicly,
        /// while PatientId, SourceID, CreationDate, ContentTypeCodeID and Flags can only be set
        /// inside this assembly.
        /// </summary>
        public String UniqueId
        {
            get => SubmissionSet.iheuniqueid;
            set => SubmissionSet.iheuniqueid = value;
        }

        public String PatientId
        {
            get => SubmissionSet.ihepatientid;
            internal set => SubmissionSet.ihepatientid = value;
        }

        public String SourceID
        {
            get => SubmissionSet.ihesourceid;
            internal set => SubmissionSet.ihesourceid = value;
        }

        public DateTime CreationDate
        {
            get => SubmissionSet.creationdate;
            internal set => SubmissionSet.creationdate = value;
        }

        public AvailabilityStatusType AvailabilityStatus
        {
            // The stored integer is cast to the enum without a range check, so an unknown number
            // comes back as an unnamed AvailabilityStatusType value; LimitedMetadataType behaves
            // the same way.
            get => (AvailabilityStatusType)SubmissionSet.iheavailabilitystatus;
            set => SubmissionSet.iheavailabilitystatus = (Int64)value;
        }

        public IHEMetadataType LimitedMetadataType
        {
            get => (IHEMetadataType)SubmissionSet.ihelimitedmetadata;
            set => SubmissionSet.ihelimitedmetadata = (Int64)value;
        }

        public Int64 ContentTypeCodeID
        {
            get => SubmissionSet.ihecontenttypecodenum;
            internal set => SubmissionSet.ihecontenttypecodenum = value;
        }

        public Int64 Flags
        {
            get => SubmissionSet.flags;
            internal set => SubmissionSet.flags = value;
        }

        /// <summary>
        /// Only CreateSubmissionSet assigns Attributes and Codes; an instance built from the
        /// constructor alone leaves both null.
        /// </summary>
        public IEnumerable< IHESubmissionSetXAttribute > Attributes
        {
            get;
            private set;
        }

        public IEnumerable< IHESubmissionSetXCode > Codes
        {
            get;
            private set;
        }

        public IHESubmissionSet( ihesubmissionset submissionSet )
        {
            SubmissionSet = submissionSet;
        }

        /// <summary>
        /// Requires exactly one registry object. For example, zero objects give "No SubmissionSet
        /// found." and two give the "More than one" message; both are thrown as a
        /// RepositoryException carrying the content-profile rule status.
        /// </summary>
        private static void validateRegistryObjects( IEnumerable< IRegistryObject > submissionSetRegistryObjects )
        {
            // The argument is a deferred Where query, so Count and Any each enumerate the registry
            // objects again.
            if( submissionSetRegistryObjects.Count() == 1 )
            {
                return;
            }

            String exceptionMessage;
            if( !submissionSetRegistryObjects.Any() )
            {
                exceptionMessage = "No SubmissionSet found.";
            }
            else
            {
                exceptionMessage = "More than one Classification Node identifying the SubmissionSet.";
            }

            throw new RepositoryException( 
                exceptionMessage,
                IHEStatusType.Rule_SubmissionSetConformsToContentProfile_20 );
        }

        private static ihesubmissionset createNewSubmissionSet( IDataAccessRoot root,
                                                                Int64 communityID )
        {
            var submissionSet = new ihesubmissionset
            {
                iheregistryobjnum = root.CoreWrapper.GenerateLegacyKey( LegacyKeys.ihe_submissionset ),
                ihecommunitynum = communityID
            };

            return submissionSet;
        }

        public static IHESubmissionSet CreateSubmissionSet( TransactionRoot root,
                                                            IRegistryObjectParser parser,
                                                            IRegistryObjectList registryObjectList,
                                                            ICommunity community )
        {
            Guard.VerifyArgumentNotNull( community,
                                         nameof(community) );
            Guard.VerifyArgumentNotNull( registryObjectList,
                                         nameof(registryObjectList) );

                /// This validation was originally done in the ValidateSubmissionSetConformsToCommendedContentProfileRule
                /// as a required rule, the rule was seen as out of scope for the version of IHE that we supported and 
                /// subsequently removed. We decided to leave the standard validation in place but to move it to the Core
                /// since the rule is removed.
            var submissionSetRegistryObjects = registryObjectList.RegistryObjects.Where( r => r.Context == AttributeContextType.SubmissionSet );
            validateRegistryObjects( submissionSetRegistryObjects );

            // Rules are built for this community, and the resulting set supplies every group used
            // below: standalone, direct, patient ID, limited metadata, code, system and home
            // community rules.
            var ruleset = IHERule.CreateSubmissionSetRules( root.DataAccessRoot,
                                                            community );

            // When the rule set has no direct rules this collection stays empty, so the Concat
            // below still receives a non-null sequence.
            var directAddressRules = new Collection< IRule >() as ICollection< IRule >;
            if( ruleset.DirectRules != null )
            {
                directAddressRules.AddRange( ruleset.DirectRules.GetRules() );
            }

            // This one provider reaches every population step through the data object properties
            // and also the home community check, and it is validated once at the end.
            var ruleViolationProvider = new ValidationProvider( root.DataAccessRoot,
                                                           ruleset.AllStandaloneRules.Concat( directAddressRules ),
                                                           ruleset.AllRuleSets,
                                                           new RegistryTransactionFailure( root ) );

            // After the check above, this is the single SubmissionSet registry object.
            var submissionSetRegistryObject = submissionSetRegistryObjects.FirstOrDefault();

            var dataObjectProperties = new IHEDataObject.Properties
            {
                TransactionRoot = root,
                Community = community,
                RegistryObject = submissionSetRegistryObject,
                ValidationProvider = ruleViolationProvider,
                PatientIdProvider = new PatientIdProvider( root ),
                RegistryObjectParser = parser
            };

            // At this point the new row holds only its key and community number; the populate
            // calls below fill in the rest.
            var submissionSet = createNewSubmissionSet( root.DataAccessRoot,
                                                        community.ID );

            var ruleAttributes = IHEDataObject.PopulateRuleSetAttributes<ihesubmissionset,
                                                                         ihesubmissionsetxattr>( submissionSet,
                                                                                                 dataObjectProperties,
                                                                                                 ruleset.OtherRuleSets );

            // These are read right after the rule-set attributes are populated, so the audit event
            // gets whatever that step wrote into the unique ID and source ID columns.
            root.Transaction.ATNAEvent.SubmissionSetUniqueId = submissionSet.iheuniqueid;
            root.Transaction.ATNAEvent.AuditSourceId = submissionSet.ihesourceid;

            IHEDataObject.PopulatePatientId( submissionSet,
                                             dataObjectProperties,
                                             ruleset.PatientIdRuleSet );

            IHEDataObject.PopulateLimitedMetadata( submissionSet,
                                                   dataObjectProperties,
                                                   ruleset.LimitedMetadataRuleSet );

            var allCodes = IHEDataObject.PopulateAllCodes< ihesubmissionset,
                                                           ihesubmissionsetxcode >( submissionSet,
                                                                                    dataObjectProperties,
                                                                                    ruleset.CodeRuleSets );

            var standaloneRuleAttributes =
                IHEDataObject.PopulateStandaloneRuleAttributes< ihesubmissionset,
                                                                ihesubmissionsetxattr >( submissionSet,
                                                                                         dataObjectProperties,
                                                                                         ruleset.SystemRules );

            var directAttributes = IHEDataObject.GetDirectAddressValues( registryObjectList,
                                                                         dataObjectProperties,
                                                                         ruleset.DirectRules );

            // Attribute rows from the rule sets, the standalone system rules and the direct
            // address values are merged into one collection, in that order.
            ICollection< ihesubmissionsetxattr > attributes =
                new Collection< ihesubmissionsetxattr >();

            attributes.AddRange( ruleAttributes );
            attributes.AddRange( standaloneRuleAttributes );
            attributes.AddRange( directAttributes );

            /// This validation was originally done in the ValidateSubmissionSetHasHomeCommunityIdRule
            /// through a standalone rules and was set as a required rule, since we remove this rule from the
            /// required validation we need to adjust for this by adding the rule out of the normal standalone rules.
            IHEDataObject.ValidateHomeCommunityId( 
                            root.DataAccessRoot, 
                            parser,
                            submissionSetRegistryObject,
                            ruleViolationProvider,
                            ruleset.HomeCommunityIdRule,
                            community );

            // Runs after every population step and the home community check, and before the result
            // is wrapped and its child rows receive IDs.
            ruleViolationProvider.ValidateAll();

            var result = new IHESubmissionSet( submissionSet );

            // The unique ID format is checked on the wrapped result only after rule validation has
            // run.
            result.ValidateUniqueIdFormat();

            // Both child collections receive result.ID, which is the legacy key generated for the
            // new row.
            IHEDataObject.SetIDs< ihesubmissionsetxcode >( allCodes,
                                                           result.ID );
            IHEDataObject.SetIDs< ihesubmissionsetxattr >( attributes,
                                                           result.ID );

            // These Select queries are deferred, so each enumeration of Attributes or Codes
            // creates new wrappers around the same underlying rows.
            result.Attributes = attributes.Select( da => new IHESubmissionSetXAttribute( da ) );
            result.Codes = allCodes.Select( dc => new IHESubmissionSetXCode( dc ) );
            
            // Runs last, so the status and limited metadata it sets come after every population
            // step.
            result.setDefaultValues( root );

            return result;
        }

        public static IHESubmissionSet FromID( IDataAccessRoot root,
                                               Int64 ID )
        {
            return root.SubmissionSetDataAccess.FromID( ID );
        }

        public static void Delete( IDataAccessRoot root,
                                   Int64 ID )
        {
            // Removes the submission set row, then its attribute rows, then its code rows, each by
            // the same ID; no transaction is opened here.
            root.SubmissionSetDataAccess.Delete( ID );
            root.SubmissionSetXAttributeDataAccess.Delete( ID );
            root.SubmissionSetXCodeDataAccess.Delete( ID );
        }

        private void setDefaultValues( TransactionRoot root )
        {
            // Deprecated is the only status that gets logged; the event is recorded before the
            // status is changed.
            if( AvailabilityStatus == AvailabilityStatusType.Deprecated )
            {
                /// This is the description from the release notes for the IHEMS feature:
                ///
                /// "Where IHEMS has to set the status to Approved when updating with existing SS and the existing ss status has become 
                /// deprecated due to fetching the desired metadata from the current version of the metadata. Also log the event TC 217 the status of 
                /// Approved is not accepted..."

                var exceptionMessage =
                    FormattableString.Invariant( $"Availability Status for submissionSetID: [{this.ID}] in Community: [{this.CommunityID}] was Deprecated. Availability set to Approved." );
                // These overwrite the transaction's error type and message before LogIHEEvent is
                // called with the same root.
                root.Transaction.ErrorType = IHEStatusType.Repository_ExceptionTriggered_35;
                root.Transaction.ErrorMessage = exceptionMessage;
                IHEEventLog.LogIHEEvent( root );
            }

            // Approved is set whatever the previous status was; a Deprecated status only adds the
            // log entry above.
            this.SetAvailabilityStatusToApproved();
            this.UpdateLimitedMetadata();
        }
    }
}
