using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
	/// <summary>
	/// Provides access to collection of keywords to use when creating form.
	/// </summary>
	public class CreateFormWithKeywordCollection : MultiValueCollection<CreateFormKeywordInfo>
	{
		/// <summary>
		/// Property for storing the keyword count to create.
		/// </summary>
		public const string PROP_DOC_ADDKEYWORDCOUNT = "AddKeywordCount";
		/// <summary>
		/// Older single-keyword settings; still read and written so configurations saved in that
		/// form keep loading.
		/// </summary>
		private const string PROP_LEGACY_KEYWORDTYPEID = "UnityFormKeytypeID";
		private const string PROP_LEGACY_KEYWORDVALUE = "UnityFormKWValue";

		/// <summary>
		/// Intializes a new instance of the <see cref="CreateFormWithKeywordCollection"/> class.
		/// </summary>
		/// <param name="configuration">Configuration containing CreateFormWithKeywordCollection</param>
		public CreateFormWithKeywordCollection(ITaskConfiguration configuration) :
			base(configuration, PROP_DOC_ADDKEYWORDCOUNT)
		{
		}

		/// <summary>
		/// Write the configuration to the repository.
		/// </summary>
		/// <param name="writer"></param>
		public void Write(ITaskTypeConfigurationWriter writer)
		{
			IItemID keywordTypeID;
			if (configuration.TryGetValue(PROP_LEGACY_KEYWORDTYPEID, out keywordTypeID))
			{
				writer.Set(PROP_LEGACY_KEYWORDTYPEID, keywordTypeID);
			}

			string keywordValue;
			if (configuration.TryGetValue(PROP_LEGACY_KEYWORDVALUE, out keywordValue))
			{
				writer.Set(PROP_LEGACY_KEYWORDVALUE, keywordValue);
			}

			long count;
			if (configuration.TryGetValue(PROP_DOC_ADDKEYWORDCOUNT, out count))
			{
				writer.Set(PROP_DOC_ADDKEYWORDCOUNT, count);

				// Each keyword i is stored as three indexed properties, for example index 2 gives
				// "AddKeywordTypeID$2", "KeywordValueSource$2" and "AddKeywordValue$2". A missing
				// one is skipped rather than written empty.
				for (int i = 0; i < count; i++)
				{
					string propertyName = string.Format("{0}${1}", "AddKeywordTypeID", i);
					IItemID keywordTypePropertyValue;
					if (configuration.TryGetValue(propertyName, out keywordTypePropertyValue))
					{
						writer.Set(propertyName, keywordTypePropertyValue);
					}

					propertyName = string.Format("{0}${1}", "KeywordValueSource", i);
					long keywordValuePropertyValue;
					if (configuration.TryGetValue(propertyName, out keywordValuePropertyValue))
					{
						writer.Set(propertyName, keywordValuePropertyValue);
					}

					propertyName = string.Format("{0}${1}", "AddKeywordValue", i);
					string addKeywordValuePropertyValue;
					if (configuration.TryGetValue(propertyName, out addKeywordValuePropertyValue))
					{
						writer.Set(propertyName, addKeywordValuePropertyValue);
					}
				}
			}
		}

		/// <inheritdoc cref="MultiValueCollection{T}" />
		protected override bool AddImpl(CreateFormKeywordInfo item)
		{
			if (configuration == null) { return false; }

			// this is done here because of legacy info, also we don"t
			// delete out previous info to support back-tracking
			if (item.ValueSource == KeywordValueSource.Constant)
			{
				// Only constant-valued keywords are mirrored into the legacy properties, and each
				// constant add overwrites the previous one, so they hold the last constant keyword
				// added.
				configuration[PROP_LEGACY_KEYWORDTYPEID] = item.KeywordTypeID;
				configuration[PROP_LEGACY_KEYWORDVALUE] = item.KeywordValue;
			}

			long count;
			if (!configuration.TryGetValue(PropertyKey, out count)) { count = 0; }

			// When exactly one value is cached but nothing is stored yet, that cached value is
			// most likely the one loadValues built from the legacy properties, so it is persisted
			// first to give it an index.
			if (Count == 1 && count == 0)
			{
				bool success = base.AddImpl(valuesCache[0]);

				// flush out if we are ok to do so
				if (valuesCache[0].Equals(item)) { return success; }
			}

			return base.AddImpl(item);
		}

		/// <inheritdoc cref="MultiValueCollection{T}" />
		protected override bool ClearImpl()
		{
			if (configuration != null)
			{
				// Clearing also drops the legacy pair; otherwise loadValues would bring the old
				// keyword back on the next load.
				configuration.Remove(PROP_LEGACY_KEYWORDTYPEID);
				configuration.Remove(PROP_LEGACY_KEYWORDVALUE);
			}

			return base.ClearImpl();
		}

		/// <inheritdoc cref="MultiValueCollection{T}" />
		protected override List<CreateFormKeywordInfo> loadValues()
		{
			List<CreateFormKeywordInfo> result = base.loadValues();

			// we still need to deal with legacy information
			// so, we see if we have it
			if (configuration.ContainsKey(PROP_LEGACY_KEYWORDTYPEID))
			{
				// The legacy value is always treated as a constant because only constant keywords
				// are written to these properties.
				CreateFormKeywordInfo newLegacyValue = new CreateFormKeywordInfo
				{
					KeywordTypeID = (ItemID)configuration[PROP_LEGACY_KEYWORDTYPEID],
					KeywordValue = (string)configuration[PROP_LEGACY_KEYWORDVALUE],
					ValueSource = KeywordValueSource.Constant
				};

				// sanity check to make sure isn't null or none
				// if so, that means there is a configuration issue
				// however, we are going to fail safe and skip out
				// if not, we check to see if this value exists
				// and if so we ignore because it could have already been added to the list
				if (newLegacyValue.KeywordTypeID != ItemID.None &&
					!result.Any(o => o.Equals(newLegacyValue)))
				{
					result.Add(newLegacyValue);
				}
			}

			return result;
		}
	}
}
