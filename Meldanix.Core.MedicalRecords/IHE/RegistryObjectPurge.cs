using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using System;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// This class is responsible for deleting registry objects from a community.
    /// </summary>
    public sealed class RegistryObjectPurge : IRegistryObjectPurge
    {
        /// <summary>
        /// Deletes one registry object per call, choosing the delete method by the record type.
        /// </summary>
        private readonly IDataAccessRoot _dataAccessRoot;
        private readonly long _communityID;
        /// <summary>
        /// Key: <see cref="IHERecordType" /> Value: purge action
        /// Contains the names of private methods within this class, which will be invoked once.
        /// For example, key <see cref="IHERecordType.DocumentEntry" /> will contain value: "deleteDocumentEntry".
        /// </summary>
        private readonly IDictionary<IHERecordType, string> _purgeActions = new Dictionary<IHERecordType, string>();

        /// <summary>
        /// Initializes a new instances of <see cref="RegistryObjectPurge"/>.
        /// It will also populate and initialize the action map against the passed
        /// in <paramref name="root"/>.
        /// </summary>
        public RegistryObjectPurge(IDataAccessRoot root, long communityID)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            // The community ID must be greater than zero; it is only used in log messages here.
            Guard.VerifyArgumentGreaterThanZero(communityID, nameof(communityID));

            _dataAccessRoot = root;
            _communityID = communityID;

            initialize(_purgeActions);
        }

        private void initialize(IDictionary<IHERecordType, string> purgeActions)
        {
            // nameof keeps these names in step if the methods are renamed.
            purgeActions.Add(IHERecordType.DocumentEntry, nameof(deleteDocumentEntry));
            purgeActions.Add(IHERecordType.Association, nameof(deleteAssociation));
            purgeActions.Add(IHERecordType.SubmissionSet, nameof(deleteSubmissionSet));
        }

        /// <summary>
        /// <see cref="IRegistryObjectPurge.Purge(ITransactionRecord)"/>
        /// </summary>
        public void Purge(ITransactionRecord record)
        {
            // A null record or an unmapped type only logs a warning; neither throws.
            if (record == null)
            {
                IHEWriter.WriteWarning(FormattableString.Invariant($"Unable to delete registry object with unknown ID and record type for community with ID: {_communityID}."));
                return;
            }

            if (!_purgeActions.ContainsKey(record.RecordType))
            {
                IHEWriter.WriteWarning(FormattableString.Invariant($"Tried to delete registry object with ID: {record.ID} but could not resolve record type: {record.RecordType} in community with ID: {_communityID}."));
                return;
            }

            // Types not registered in initialize were already rejected above, so this lookup
            // cannot miss.
            string actionName = _purgeActions[record.RecordType];
            // Get the method invocation by name out of this object
            // BindingFlags determines 'how' it can be accessed
            // parameter types must match the declared method type handles
            GetType()
                .GetMethod(actionName,
                           System.Reflection.BindingFlags.Instance |
                           System.Reflection.BindingFlags.NonPublic,
                           null,
                           new Type[] { typeof(long) },
                           null)
                .Invoke(this,
                        new object[] { record.ID });
        }


        /// <summary>
        /// A hard delete, whereas the document listener only soft-deletes entries.
        /// </summary>
        private void deleteDocumentEntry(long ID)
        {
            IHEDocumentEntry.HardDelete(_dataAccessRoot, ID);
            IHEWriter.WriteInfo($"Successfully deleted document entry with ID: {ID} in community with ID: {_communityID}");
        }

        private void deleteAssociation(long ID)
        {
            IHEAssociation.Delete(_dataAccessRoot, ID);
            IHEWriter.WriteInfo($"Successfully deleted association with ID: {ID} in community with ID: {_communityID}");
        }

        private void deleteSubmissionSet(long ID)
        {
            IHESubmissionSet.Delete(_dataAccessRoot, ID);
            IHEWriter.WriteInfo($"Successfully deleted submission set with ID: {ID} in community with ID: {_communityID}");
        }
    }
}
