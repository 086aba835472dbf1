/*
 * Passes sequence value requests straight through to the sequence data access held by the data
 * access facade. It adds no logic of its own, and each call reads the sequence accessor from the
 * facade afresh instead of keeping its own copy.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    internal class SequenceService : ISequenceService
    {
        private readonly IDataAccessFacade _dataAccess;

        public SequenceService(IDataAccessFacade dataAccess)
        {
            // A null facade is rejected here, so the property below can dereference it without
            // checks.
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));

            _dataAccess = dataAccess;
        }

        private ISequenceDataAccess SequenceDataAccess
        {
            get
            {
                return _dataAccess.SequenceDataAccess;
            }
        }

        public long GetSequenceCurrentDBValue(string dataSourceName, ISequence sequence)
        {
            return SequenceDataAccess.GetSequenceCurrentDBValue(dataSourceName, sequence);
        }

        public long GetSequenceValueFromObject(string dataSourceName,
                                               IClass wvClass,
                                               string seqAttributeName,
                                               long seqSourceObjectID,
                                               bool doNotIncrement = false)
        {
            return SequenceDataAccess.GetSequenceValueFromObject(dataSourceName, wvClass, seqAttributeName, seqSourceObjectID, doNotIncrement);
        }
    }
}
