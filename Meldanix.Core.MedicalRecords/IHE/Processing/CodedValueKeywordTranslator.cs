/*
 * Turns coded-value rule sets into keyword data. Only sets flagged as mapped are used, and each
 * one produces a single keyword. For each set it loads the keyword mappings configured for the
 * community and the set's default rule, then finds stored coded values that match the set's code,
 * coding scheme and display name. It returns the mapped value of the first mapping that points at
 * one of those coded values. Every lookup step throws a RepositoryException when it finds nothing,
 * so one unresolved set fails the whole call.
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
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
	public sealed class CodedValueKeywordTranslator
	{
		private readonly ICommunity _community;
		private readonly IDataAccessRoot _dataAccessRoot;

		/// <summary>
		/// Both arguments are checked for null at construction, so later lookups can use the data
		/// root and the community without checking them again.
		/// </summary>
		public CodedValueKeywordTranslator(IDataAccessRoot root, ICommunity community)
		{
			Guard.VerifyArgumentNotNull(root, "root");
			Guard.VerifyArgumentNotNull(community, "community");

			_dataAccessRoot = root;
			_community = community;
		}

		/// <summary>
		/// Sets that are not mapped are skipped, so the result has one entry per mapped set, in
		/// input order. An empty input or a set with no mapped entries gives an empty collection.
		/// The KeywordTypeID comes from the set's default rule, and the Value comes from
		/// getMappedValues.
		/// </summary>
		public IEnumerable<IKeywordData> GetKeywordValues(IEnumerable<ICodeRuleValueSet> codeSets)
		{
			IEnumerable<ICodeRuleValueSet> mappedKeywordRuleSets = codeSets.Where(c => c.IsMappedCodedValueRuleSet);

			ICollection<IKeywordData> keywordDataCollection = new Collection<IKeywordData>();

			foreach(ICodeRuleValueSet mapCode in mappedKeywordRuleSets)
			{
				string mappedValue = getMappedValues(mapCode);

				keywordDataCollection.Add(new KeywordData() 
				{ 
					KeywordTypeID = mapCode.CoreRuleSet.DefaultRule.KeywordTypeID, 
					Value = mappedValue 
				});
			}

			return keywordDataCollection;
		}

		/// <summary>
		/// There are three failure points. No mappings for the rule in this community gives
		/// ApplicationError. No coded value matching code, scheme and display name gives
		/// XDSRegistryMetadataError. Coded values that exist but none of which is mapped gives
		/// ApplicationError.
		/// </summary>
		private string getMappedValues(ICodeRuleValueSet mapCode)
		{
			IHEWriter.WriteDebug($"Loading Coded value to Keyword mappings for rule: [{mapCode.CoreRuleSet.DefaultRule.ID}] in community: [{_community.CommunityName}]");

			IEnumerable<ICodedValueMap> mappings = IHECodedValueMap.GetCodedValueMaps(_dataAccessRoot, _community.ID, mapCode.CoreRuleSet.DefaultRule.ID);
			if(!mappings.Any())
			{
				throw new RepositoryException(String.Format("No keyword mappings configured for rule with ID: [{0}] in community: [{1}].", 
					mapCode.CoreRuleSet.DefaultRule.ID, _community.CommunityName), IHEStatusType.ApplicationError);
			}

			IEnumerable<ICodedValue> codedValues = IHECodedValue.MatchCodedValues(_dataAccessRoot, mapCode.Code.Value, 
				mapCode.CodingScheme.Value, mapCode.DisplayName.Value);
			if (!codedValues.Any())
			{
				throw new RepositoryException(String.Format("No coded values found with code: [{0}], codingScheme: [{1}] and display name: [{2}] using rule with ID: [{3}] in community: [{4}].",
					mapCode.Code.Value, mapCode.CodingScheme.Value, mapCode.DisplayName.Value, mapCode.CoreRuleSet.DefaultRule.ID, _community.CommunityName), IHEStatusType.XDSRegistryMetadataError);
			}

			// Example: if the matched coded values have IDs 5 and 9 and the mappings list
			// CodedValueID 9 before 5, the mapping for 9 wins, because the search follows mapping
			// order rather than coded-value order.
			IEnumerable<long> codedValueIDs = codedValues.Select(c => c.ID);
			ICodedValueMap mappedCode = mappings.FirstOrDefault(m => codedValueIDs.Contains(m.CodedValueID));

			if(mappedCode == null)
			{
				throw new RepositoryException(String.Format("Found coded values using rule with ID: [{0}], but none matched the configured mappings in community: [{1}].",
					mapCode.CoreRuleSet.DefaultRule.ID, _community.CommunityName), IHEStatusType.ApplicationError);
			}

			IHEWriter.WriteDebug($"Using Mapped Keyword value: [{mappedCode.MappedValue}] to represent coded value with ID: [{mappedCode.CodedValueID}] for rule: [{mapCode.CoreRuleSet.DefaultRule.ID}] in community: [{_community.CommunityName}]");

			return mappedCode.MappedValue;
		}
	}
}
