using System.Collections.Generic;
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
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using ICodedValue = Meldanix.Common.Core.MedicalRecords.IHE.Interfaces.ICodedValue;
using ICommunityData = Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces.ICommunityData;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// Class that models a keyword that will be mapped to a source.
    /// </summary>
    internal sealed class SourceMappedKeyword
    {
        private readonly IResolverProperties _properties;
        private readonly IRule _parentRule;

        public SourceMappedKeyword(IResolverProperties resolverProperties, IRule parent )
        {
            Guard.VerifyArgumentNotNull(resolverProperties, nameof(resolverProperties));
            Guard.VerifyArgumentNotNull(parent, nameof(parent));

            _properties = resolverProperties;
            _parentRule = parent;
        }

        /// <summary>
        /// Gets the coded value object for the keyword value specified on this rule and the coded value type on
        /// this rule.
        /// </summary>
        /// <returns>The coded value model representing the mapped source</returns>
        public ICodedValue GetKeywordTypeCodedValue()
        {
            var dAccess = _properties.TransactionRoot.DataAccessRoot;

            // this checks cardinality and returns the right keyword values
            var values = _properties.RuleValueValidation.ValidateValues(_properties.Document.GetKeywordValues(dAccess, _parentRule.KeywordTypeID), _parentRule);
            var keywordVal = values.FirstOrDefault();

            // get the list of mapped sources for this community
            var mappingModel = IHECodedValueMap.GetCodedValueMaps(dAccess, ((ICommunityData)_properties.Community).ID, _parentRule.ID)
                                               .FirstOrDefault(m => string.Equals(m.MappedValue, keywordVal, System.StringComparison.OrdinalIgnoreCase));

            // if it's null, we failed
            if (mappingModel == null)
            {
                // A missing mapping is reported to the failure handler and then raised, so callers
                // never receive a null coded value.
                var errorMessage = FormattableString.Invariant($"Coded Value Mapping for rule: [{_parentRule.ID}] with keyword value: '[{keywordVal}]' was not found in community: [{((ICommunityData)_properties.Community).ID}].");
                _properties.FailedValidation.OnError( errorMessage, IHEStatusType.SegmentEroneous );
                throw new RepositoryException( errorMessage, IHEStatusType.SegmentEroneous );
            }

            // from the mapping we get back the coded value ID for the mapping, fetch it
            var codedValueID = mappingModel.CodedValueID;
            // A map can point to a coded value ID that no longer resolves; this is reported and
            // raised the same way as a missing map.
            var codedValue = IHECodedValue.FromID(dAccess, codedValueID);

            // if it's null, the coded value could not be found
            if (codedValue == null)
            {
                var errorMessage = FormattableString.Invariant($"Coded value for Keyword Type: [{_parentRule.KeywordTypeID}] with coded value ID: [{codedValueID}] was not found in community: [{((ICommunityData)_properties.Community).ID}].");
                _properties.FailedValidation.OnError(errorMessage, IHEStatusType.SegmentEroneous);
                throw new RepositoryException(errorMessage, IHEStatusType.SegmentEroneous);
            }

            return codedValue;
        }
    }
}
