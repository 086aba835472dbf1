using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Meldanix.Workflow;
using System;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
	/// <summary>
	/// General utilities for the Common.Workflow.Tasks library.
	/// </summary>
	public static class TasksUtils
	{
		/// <summary>
		/// Follows InnerException to the end of the chain. A null argument is not allowed, since
		/// the loop dereferences it at once.
		/// </summary>
		public static Exception GetInnermostException(Exception e)
		{
			Exception innermost = e;
			while (innermost.InnerException != null)
			{
				innermost = innermost.InnerException;
			}

			return innermost;
		}
		public static bool TestTasksEnabled
		{
			get
			{
				bool enabled;
				// A missing or unparsable setting counts as disabled.
				if (bool.TryParse(ConfigurationManager.AppSettings["TestTasksEnabled"], out enabled))
				{
					return enabled;
				}
				return false;
			}
		}

		public static bool AreMessageBrokerTasksEnabled
		{
			get
			{
				bool enabled;
				// A missing or unparsable setting counts as disabled.
				if (bool.TryParse(ConfigurationManager.AppSettings["EnableMessageBrokerConfig"], out enabled))
				{
					return enabled;
				}
				return false;
            }
		}

        /// <summary>
        /// Tests if a bit is on in the given flag.
        /// </summary>
        /// <typeparam name="T">WorkflowType</typeparam>
        /// <param name="bitField">The bit field to check</param>
        /// <param name="flag">The flag to check</param>
        /// <returns>True if bit is set, false if not</returns>
        public static bool IsFlagSet<T>(long bitField, T flag) where T : struct, IConvertible
        {
            // ToInt64 throws an OverflowException for a ulong-based value above long.MaxValue.
            return IsFlagSet(bitField, flag.ToInt64(null));
        }

        /// <summary>
        /// Tests if a bit is on in the given flag.
        /// </summary>
        /// <typeparam name="T">WorkflowType</typeparam>
        /// <param name="bitField">The bit field to check</param>
        /// <param name="flag">The flag to check</param>
        /// <returns>True if bit is set, false if not</returns>
        public static bool IsFlagSet<T>(ulong bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField, flag.ToUInt64(null));
        }

        public static bool IsFlagSet(ulong bitField, ulong flag)
        {
            // True only when every bit of flag is set in bitField. A zero flag always gives true.
            return (bitField & flag) == flag;
        }

        /// <summary>
        /// Tests if a bit is on in the given flag.
        /// </summary>
        /// <typeparam name="T">WorkflowType</typeparam>
        /// <param name="bitField">The bit field to check</param>
        /// <param name="flag">The flag to check</param>
        /// <returns>True if bit is set, false if not</returns>
        public static bool IsFlagSet<T>(T bitField, T flag) where T : struct, IConvertible
        {
            // Both values are widened to long, so unsigned values above long.MaxValue throw an
            // OverflowException during conversion.
            return IsFlagSet(bitField.ToInt64(null), flag.ToInt64(null));
        }

        /// <summary>
        /// Tests if a bit is on in the given flag.
        /// </summary>
        /// <param name="bitField">The bit field to check</param>
        /// <param name="flag">The flag to check</param>
        /// <returns>True if bit is set, false if not</returns>
        public static bool IsFlagSet(long bitField, long flag)
        {
            // All bits of flag must be present, so a multi-bit flag needs every one of its bits. A
            // zero flag always gives true.
            return (bitField & flag) == flag;
        }

        /// <summary>
        /// Sets a flag in a bit field to on or off
        /// </summary>
        /// <typeparam name="T">The type of flags to set</typeparam>
        /// <param name="bitField">The bit field to set on or off</param>
        /// <param name="flag">The flag to set on or off</param>
        /// <param name="on">True to turn on the bit, false to turn it off</param>
        /// <returns>The updated bit field</returns>
        public static long SetFlag<T>(long bitField, T flag, bool on)
            where T : struct, IConvertible
        {
            if (on)
            {
                return bitField | flag.ToInt64(null);
            }

            // Clears every bit of flag and leaves the other bits as they are.
            return bitField & ~flag.ToInt64(null);
        }

        /// <summary>
        /// Sets a flag in a bit field to on or off
        /// </summary>
        /// <typeparam name="T">The type of flags to set</typeparam>
        /// <param name="bitField">The bit field to set on or off</param>
        /// <param name="flag">The flag to set on or off</param>
        /// <param name="on">True to turn on the bit, false to turn it off</param>
        /// <returns>The updated bit field</returns>
        public static long SetFlag<T>(T bitField, T flag, bool on)
            where T : struct, IConvertible
        {
            // Returns long, not T, so callers must cast back to their enum type.
            return SetFlag<T>(bitField.ToInt64(null), flag, on);
        }

		/// <summary>
		/// Helper method to retrieve search criteria setting item
		/// </summary>
		internal static async Task<IEnumerable<ConfigReportSetting>> GetSearchCriteriaSettingItemsAsync(Repository repository,
			SearchCriteria sc, IEnumerable<KeywordValueSetting> keyValueSettings)
		{
			// Filename criteria give one summary row. Any other criteria add a keyword table built
			// from keyValueSettings.
			List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

			// if Filename
			if (sc == SearchCriteria.Filename)
			{
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SEARCH_CRITERIA"), Strings.GetString("STR_OS_ALL_RECORDS")));
			}
			else
			{
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SEARCH_CRITERIA"), Strings.GetString("STR_OS_SPECIFIC_RECORDS")));
				// Create keyword table
				ConfigReportSettingTable table = new ConfigReportSettingTable(Strings.GetString("STR_RC_KEYWORDS"),
					new string[] { Strings.GetString("STR_RC_KEYWORDTYPE"), Strings.GetString("STR_RC_CURRENCY_FORMAT"), Strings.GetString("STR_RC_WV_OUTLOOKCONSTRAINTOPERATOR"), Strings.GetString("STR_RC_SOURCE"), Strings.GetString("STR_RC_VALUE"),Strings.GetString("STR_RC_ALLOW_WILDCARDS") });


				foreach (KeywordValueSetting curKVS in keyValueSettings)
				{
					// get key type name
					KeywordType keyType = Meldanix.Configuration.Repository.Items.KeywordType.FromID(repository, new ItemID(RepositoryItemType.KeywordType, curKVS.KeyTypeID));
					// A keyword type that can't be found gives an empty name instead of an
					// exception, so the report still lists the row.
					string keyTypeName = (keyType == null) ? string.Empty : keyType.DisplayName;

					// currency format
					var currencyFormat = keyType?.DataType == KeywordDataType.SpecificCurrency ?
						await CurrencyFormat.FromIDAsync(repository, new ItemID(RepositoryItemType.CurrencyFormat, curKVS.CurrencyFormatID), CancellationToken.None) :
						null;
                    var currencyFormatName = (currencyFormat == null) ? string.Empty : currencyFormat.DisplayName;

                    // operator
                    string operatorString = string.Empty;
					switch (curKVS.Operator)
					{
						case OperatorType.Equal:
							operatorString = "=";
							break;
						case OperatorType.NotEqual:
							operatorString = "<>";
							break;
						case OperatorType.Greater:
							operatorString = ">";
							break;
						case OperatorType.GreaterEqual:
							operatorString = ">=";
							break;
						case OperatorType.Lesser:
							operatorString = "<";
							break;
						case OperatorType.LesserEqual:
							operatorString = "<=";
							break;
						// Operators without a symbol here appear as an empty cell instead of
						// failing.
						default:
							operatorString = "";
							break;
					}

					// get kvs value settings
					string source = string.Empty;
					string value = string.Empty;
					switch (curKVS.ValueSource)
					{
						// constant
						case KeyValueSource.Constant:
							source = Strings.GetString("STR_RC_CONSTANT_VALUE");
							if (keyType != null)
							{
								// The constant is shown in the keyword type's localized form. With
								// no keyword type, the raw stored constant is shown instead.
								keyType.TryGetLocalizedString(currencyFormat,curKVS.ConstantValue, out value);
							}
							else
							{
								value = curKVS.ConstantValue;
							}
							break;
						// property
						case KeyValueSource.Property:
							source = Strings.GetString("STR_RC_PROPERTY");
							value = curKVS.PropertyName;
							break;
						// keyword
						case KeyValueSource.Keyword:
							source = Strings.GetString("STR_RC_KEYWORD");
							KeywordType keywordType = Meldanix.Configuration.Repository.Items.KeywordType.FromID(repository, new ItemID(RepositoryItemType.KeywordType, curKVS.MappedKeyTypeID));
							value = (keywordType == null) ? string.Empty : keywordType.DisplayName;
							break;
						// default
						default:
							break;
					}

					string allowWildcardString = string.Empty;

					// A null AllowWildcard leaves the cell empty, so the report can tell an unset
					// value apart from No.
					if (curKVS.AllowWildcard != null)
						allowWildcardString = curKVS.AllowWildcard ?? false ?
							Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"); 

					// add row
					table.AddRow(keyTypeName, currencyFormatName, operatorString, source, value, allowWildcardString);
				}

				settings.Add(table);
			}

			return settings;
		}

		/// <summary>
		/// Helper method to retrieve the keyword mapping setting item
		/// </summary>
		internal static ConfigReportSetting GetKeywordMappingSettingItem(Repository repository,
			IEnumerable<KeywordMapping> keyMappings)
		{
			// Create keyword table
			ConfigReportSettingTable table = new ConfigReportSettingTable(Strings.GetString("STR_RC_KEYWORD_MAPPINGS"),
				new string[] { Strings.GetString("STR_RC_KEYWORDTYPE"), Strings.GetString("STR_OS_MAPPED_KEYTYPE") });

			foreach (KeywordMapping curKM in keyMappings)
			{
				// get key type name
				KeywordType keyTypeName = Meldanix.Configuration.Repository.Items.KeywordType.FromID(repository, new ItemID(RepositoryItemType.KeywordType, curKM.KeyTypeID));
				string keyTypeNameString = (keyTypeName == null) ? string.Empty : keyTypeName.DisplayName;

				// get mapped key type name
				KeywordType mappedKeyTypeName = Meldanix.Configuration.Repository.Items.KeywordType.FromID(repository, new ItemID(RepositoryItemType.KeywordType, curKM.MappedKeyTypeID));
				string mappedKeyTypeNameString = (mappedKeyTypeName == null) ? string.Empty : mappedKeyTypeName.DisplayName;

				// add row
				table.AddRow(keyTypeNameString, mappedKeyTypeNameString);
			}

			return table;
		}

		/// <summary>
		/// Helper method to retrieve modification keyword setting item
		/// </summary>
		/// <param name="repository">The repository</param>
		/// <param name="keyValueSettings">The key value settings</param>
		internal static async Task<ConfigReportSetting> GetModificationKeywordSettingItemAsync(Repository repository, IEnumerable<KeywordValueSetting> keyValueSettings)
		{
			ConfigReportSettingTable table =
				new ConfigReportSettingTable(Strings.GetString("STR_OS_KEYVALUES"),
					new string[] {
					Strings.GetString("STR_RC_KEYWORDTYPE"),
					Strings.GetString("STR_RC_SOURCE"),
					Strings.GetString("STR_RC_VALUE") });

			foreach (KeywordValueSetting curKVS in keyValueSettings)
			{
				// get key type name
				KeywordType keyType = KeywordType.FromID(repository,
					new ItemID(RepositoryItemType.KeywordType, curKVS.KeyTypeID));
				string keyTypeName = string.Empty;
				if (keyType != null)
				{
					keyTypeName = keyType.DisplayName;
				}

				CurrencyFormat currencyFormat = null;
				// As in the search criteria report, a currency format is loaded only for
				// SpecificCurrency keyword types.
				if (keyType?.DataType == KeywordDataType.SpecificCurrency)
				{
					currencyFormat = await CurrencyFormat.FromIDAsync(repository, new ItemID(RepositoryItemType.CurrencyFormat, curKVS.CurrencyFormatID), CancellationToken.None);
				}


				// get kvs value settings
				string source = string.Empty;
				string value = string.Empty;
				// A source not covered here leaves both source and value empty in the row.
				switch (curKVS.ValueSource)
				{
					// constant
					case KeyValueSource.Constant:
						source = Strings.GetString("STR_RC_CONSTANT_VALUE");
						if (keyType != null)
						{
							keyType.TryGetLocalizedString(currencyFormat,curKVS.ConstantValue, out value);
						}
						else
						{
							value = curKVS.ConstantValue;
						}
						break;
					// property
					case KeyValueSource.Property:
						source = Strings.GetString("STR_RC_PROPERTY");
						value = curKVS.PropertyName;
						break;
					// keyword
					case KeyValueSource.Keyword:
						source = Strings.GetString("STR_RC_KEYWORD");
						KeywordType keywordType = KeywordType.FromID(repository,
							new ItemID(RepositoryItemType.KeywordType, curKVS.MappedKeyTypeID));
						value = (keywordType == null) ? string.Empty : keywordType.DisplayName;
						break;
				}

				// add the row
				table.AddRow(keyTypeName, source, value);
			}

			return table;
		}

		/// <summary>
		/// Helper method to retrieve the modification keyword mapping item
		/// </summary>
		/// <param name="repository">The repository</param>
		/// <param name="keyMappings">The key mappings</param>
		internal static ConfigReportSetting GetModificationKeywordMappingSettingItem(Repository repository,
			IEnumerable<KeywordMapping> keyMappings)
		{
			// Create keyword table
			ConfigReportSettingTable table = new ConfigReportSettingTable(Strings.GetString("STR_RC_KEYWORD_MAPPINGS"),
				new string[] { Strings.GetString("STR_RC_KEYWORDTYPE"), Strings.GetString("STR_OS_MAPPED_KEYTYPE") });

			foreach (KeywordMapping curKM in keyMappings)
			{
				// get key type name
				KeywordType keyTypeName = KeywordType.FromID(repository, new ItemID(RepositoryItemType.KeywordType, curKM.KeyTypeID));
				string keyTypeNameString = (keyTypeName == null) ? string.Empty : keyTypeName.DisplayName;

				// get mapped key type name
				KeywordType mappedKeyTypeName = KeywordType.FromID(repository, new ItemID(RepositoryItemType.KeywordType, curKM.MappedKeyTypeID));
				string mappedKeyTypeNameString = (mappedKeyTypeName == null) ? string.Empty : mappedKeyTypeName.DisplayName;

				// add row
				table.AddRow(keyTypeNameString, mappedKeyTypeNameString);
			}

			return table;
		}

        #region |    Search Criteria helpers    |

        public static void Set(ITaskConfiguration task, string key, string value, long MaxLen)
        {
            // Values no longer than MaxLen are stored as a single string; longer ones are stored
            // as an array of parts, which TryGetValue joins again. MaxLen must be positive, or the
            // loop below never advances.
            if (value.Length <= MaxLen)
            {
            	task.Set(key, value);
                return;
            }

            List<string> valueSections = new List<string>();
            int offset = 0;
            while (offset < value.Length)
            {
                string valueSection;

                // Each part is MaxLen characters except the last, which takes the rest. For
                // example, a 25-character value with MaxLen 10 becomes parts of 10, 10 and 5
                // characters.
                int subStringLength = Math.Min((int) MaxLen, value.Length - offset);
                valueSection = value.Substring(offset, subStringLength);

                if (valueSection.Length > 0)
                {
                    valueSections.Add(valueSection);
                    offset += valueSection.Length;
                }
            }
            task.Set(key, valueSections.ToArray());
            return;
        }

        /// <summary>
        /// Reads a value written by Set. The array form is tried first so a split value comes back
        /// as one string; a plain string is read only when no array is stored under the key.
        /// </summary>
        public static bool TryGetValue(ITaskConfiguration task, string key, out string value)
        {
            bool result = false;
            value = string.Empty;
            string[] valueSections;
            if (task.TryGetValue(key, out valueSections))
            {
                int lengthOfSections = valueSections.Count<string>();
                StringBuilder sb = new StringBuilder();
                for (int ii = 0; ii < lengthOfSections; ii++)
                {
                    sb.Append(valueSections[ii]);
                }
                value = sb.ToString();
                result = true;
            }
            else
            {
                // When neither form is present, the result comes from the task's own lookup, and
                // value is left to whatever that call sets.
                result = task.TryGetValue(key, out value);
            }

            return result;
        }

        /// <summary>
        /// Yields property names only from property-sourced settings with a non-empty name. The sc
        /// argument does not affect the result.
        /// </summary>
        internal static IEnumerable<string> GetSearchCriteriaPropertyNames(SearchCriteria sc, IEnumerable<KeywordValueSetting> keyValueSettings)
        {
            foreach (KeywordValueSetting curKVS in keyValueSettings)
            {
                if (curKVS.ValueSource == KeyValueSource.Property
                    && !StringUtils.IsNullOrEmpty(curKVS.PropertyName))
                {
                    yield return curKVS.PropertyName;
                }
            }
        }

        /// <summary>
        /// Filename criteria need no settings. Any other criteria need at least one setting, and
        /// only the first invalid setting is reported, because the loop stops at it.
        /// </summary>
        internal static async Task ValidateSearchCriteriaAsync(IValidationResult result, Repository repository, SearchCriteria sc, IEnumerable<KeywordValueSetting> keyValueSettings)
        {
            if (sc == SearchCriteria.Filename)
            {
                // No additional validation for all files case
                return;
            }
            else if (keyValueSettings == null || keyValueSettings.Count() <= 0)
            {
                // If we use specific files as search criteria, there must be at least
                // a single keyword value setting that will be used to find the files
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_OS_NO_KEYVALUES_FOR_SEARCH_CRITERIA"),
                    ValidationIssueSeverity.Error,
                    "KeyValueSettingIssue");
                return;
            }

            // validate keyword value settings
            foreach (KeywordValueSetting curKVS in keyValueSettings)
            {
                ValidationIssueBase kvsIssue = null;
                switch (curKVS.ValueSource)
                {
                    case KeyValueSource.Constant:
                        if (StringUtils.IsNullOrEmpty(curKVS.ConstantValue))
                        {
                            kvsIssue = new ConstValueNotConfiguredIssue(ValidationIssueSeverity.Error, "KeyValueSettingIssue");
                        }
                        break;
                    case KeyValueSource.Property:
                        if (StringUtils.IsNullOrEmpty(curKVS.PropertyName))
                        {
                            kvsIssue = new PropertyNotConfiguredIssue(ValidationIssueSeverity.Error, "KeyValueSettingIssue");
                        }
                        break;
                    case KeyValueSource.Keyword:
                        // A keyword source is valid only if its mapped keyword type exists in the
                        // repository.
                        if (await KeywordType.FromIDAsync(repository, new ItemID(RepositoryItemType.KeywordType, curKVS.MappedKeyTypeID), CancellationToken.None) == null)
                        {
                            // Invalid keyword type
                            kvsIssue = new KeywordTypeNotConfiguredIssue(ValidationIssueSeverity.Error, "KeyValueSettingIssue");
                        }
                        break;
                }

                if (kvsIssue != null)
                {
                    result.AddIssue(kvsIssue);
                    // Stops after one issue, so later invalid settings are not reported until this
                    // one is corrected.
                    break;
                }
            }
        }

        internal static void ValidateKeywordMappings(IValidationResult result, IEnumerable<KeywordMapping> keyMappings)
        {
            // Ensure that there are keyword mappings
            if (keyMappings == null || keyMappings.Count() <= 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_OS_KEY_MAPPING_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error, "KeyMappingIssue");
            }
        }

        /// <summary>
        /// An empty constant is allowed here, unlike in search criteria validation. As there, only
        /// the first invalid setting is reported.
        /// </summary>
        internal static async Task ValidateModificationKeywordSettingsAsync(IValidationResult result,
		    Repository repository, IEnumerable<KeywordValueSetting> keyValueSettings)
        {
		    if (keyValueSettings == null || keyValueSettings.Count() <= 0)
		    {
			    result.AddIssue(new KeywordValueNotConfiguredIssue("ModKeyValueSettingIssue"));
		    }
		    else
		    {
			    // validate keyword value settings
			    foreach (KeywordValueSetting curKVS in keyValueSettings)
			    {
				    ValidationIssueBase kvsIssue = null;
				    switch (curKVS.ValueSource)
				    {
					    case KeyValueSource.Constant:
						    // nothing to validate
						    break;
					    case KeyValueSource.Property:
						    if (StringUtils.IsNullOrEmpty(curKVS.PropertyName))
						    {
							    kvsIssue = new PropertyNotConfiguredIssue(ValidationIssueSeverity.Error, "ModKeyValueSettingIssue");
						    }
						    break;
					    case KeyValueSource.Keyword:
                        if (await KeywordType.FromIDAsync(repository, new ItemID(RepositoryItemType.KeywordType, curKVS.MappedKeyTypeID), CancellationToken.None) == null)
                        {
                            // Invalid keyword type
						    kvsIssue = new KeywordTypeNotConfiguredIssue(ValidationIssueSeverity.Error, "ModKeyValueSettingIssue");
						    }
						    break;
					    default:
						    break;
				    }

				    if (kvsIssue != null)
				    {
					    result.AddIssue(kvsIssue);
					    break;
				    }
			    }
		    }
        }

        internal static void ValidateModificationKeywordMappings(IValidationResult result,
            IEnumerable<KeywordMapping> keyMappings)
        {
            // Ensure that there are keyword mappings
            if (keyMappings == null || keyMappings.Count() <= 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_OS_KEY_MAPPING_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error, "ModificationKeyMappingIssue");
            }
        }

        /// <summary>
        /// Collects the keyword types that keyword-sourced settings refer to, so they are exported
        /// together with the task. The HashSet keeps each ID once even when settings share a type.
        /// </summary>
        internal static IEnumerable<ItemID> GetSearchCriteriaAdditionalItemsForExport(string dataSourceName, SearchCriteria sc, IEnumerable<KeywordValueSetting> keyValueSettings)
        {
            var items = new HashSet<ItemID>();

            // Filename criteria use no keyword settings, so the set is returned empty before
            // keyValueSettings is read, and that argument may be null here.
            if (sc == SearchCriteria.Filename)
            {
                // No additional items for the Filename search criteria
                return items;
            }

            // check source is keyword and add keyword types for export
            foreach (KeywordValueSetting curKVS in keyValueSettings)
            {
                if (curKVS.ValueSource == KeyValueSource.Keyword)
                {
                    items.Add(new ItemID(RepositoryItemType.KeywordType, curKVS.MappedKeyTypeID));
                }
            }

            return items;
        }

        internal static void GetUpdatedConfigurationForSearchCriteria(string dataSourceName,
            IDictionary<ImportId, long> mappings, SearchCriteria sc, IEnumerable<KeywordValueSetting> keyValueSettings,
            ITaskConfiguration updatedConfiguration)
        {
            // The configuration is rebuilt only when a mapped ID actually changed; otherwise
            // updatedConfiguration is left untouched.
            if (TryUpdateSettings(mappings, keyValueSettings))
            {
                // Create the new configuration
                KeywordRecordActionsRulesConfigurationHelper.GenerateSearchCriteriaConfiguration(
                    updatedConfiguration, sc, keyValueSettings);
            }
        }

        #endregion

        #region |    Modification Keyword Settings helpers    |

        /// <summary>
        /// Unlike the search criteria version, this adds MappedKeyTypeID for every setting,
        /// whatever its source.
        /// </summary>
        internal static IEnumerable<ItemID> GetModificationKeywordSettingAdditionalItemsForExport(string dataSourceName,
            IEnumerable<KeywordValueSetting> keyValueSettings)
        {
            var items = new HashSet<ItemID>();

            // add keyword types for export
            foreach (KeywordValueSetting curKVS in keyValueSettings)
            {
                items.Add(new ItemID(RepositoryItemType.KeywordType, curKVS.MappedKeyTypeID));
            }

            return items;
        }

        internal static void GetUpdatedConfigurationForModificationKeywordSetting(string dataSourceName,
            IDictionary<ImportId, long> mappings, IEnumerable<KeywordValueSetting> keyValueSettings,
            ITaskConfiguration updatedConfiguration)
        {
            // As with search criteria, nothing is generated unless at least one keyword mapping
            // was applied.
            if (TryUpdateSettings(mappings, keyValueSettings))
            {
                // Create the new configuration
                KeywordRecordActionsRulesConfigurationHelper.GenerateModificationKeywordValuesConfiguration(
                    updatedConfiguration, keyValueSettings);
            }
        }

        #endregion

        /// <summary>
        /// Rewrites MappedKeyTypeID in place on each keyword-sourced setting that has an import
        /// mapping. It returns true when at least one setting changed, which tells the caller to
        /// regenerate the configuration.
        /// </summary>
        private static bool TryUpdateSettings(IDictionary<ImportId, long> mappings,
            IEnumerable<KeywordValueSetting> keyValueSettings)
        {
            bool updated = false;
            foreach (KeywordValueSetting curKVS in keyValueSettings)
            {
                if (curKVS.ValueSource == KeyValueSource.Keyword)
                {
                    ImportId keyTypeItem = new ImportId(RepositoryItemType.KeywordType, curKVS.MappedKeyTypeID);
                    // IDs with no mapping are left as they are and do not count as an update.
                    if (mappings.ContainsKey(keyTypeItem))
                    {
                        curKVS.MappedKeyTypeID = mappings[keyTypeItem];
                        updated = true;
                    }
                }
            }
            return updated;
        }

        /// <summary>
        /// Splits a path on both backslash and forward slash. Trailing separators are skipped, so
        /// "a\b\" gives lastNode "b" and parentPath "a". The parent path is always rebuilt with
        /// backslashes.
        /// </summary>
        internal static void SplitPath(string fullPath, out string parentPath, out string lastNode)
        {
            // Initialize paths
            parentPath = string.Empty;
            // If the path has no separator, lastNode stays the whole input and parentPath stays
            // empty.
            lastNode = fullPath;

            // Split the path by the \ and / characters
            char[] slashChars = { '\\', '/' };
            string[] nodes = fullPath.Split(slashChars);
            if (nodes.Length > 0)
            {
                long numNodes = nodes.Length;
                lastNode = nodes.Last<string>();
                // Steps back over empty trailing segments, but never past the first segment, so an
                // input made only of separators ends with an empty lastNode.
                while (StringUtils.IsNullOrEmpty(lastNode)
                    && numNodes > 1)
                {
                    numNodes -= 1;
                    lastNode = nodes[numNodes - 1];
                }

                // Build path
                StringBuilder sb = new StringBuilder();
                // Only segments before lastNode are joined. Empty segments from doubled or leading
                // separators are dropped, so "\\a\\b" gives parent "a".
                for (int ii = 0; ii < numNodes - 1; ii++)
                {
                    if (!StringUtils.IsNullOrEmpty(nodes[ii]))
                    {
                        sb.Append(nodes[ii]);
                        // The separator goes between segments only, so the parent path never ends
                        // with a backslash.
                        if (ii < numNodes - 2)
                        {
                            sb.Append("\\");
                        }
                    }

                }
                parentPath = sb.ToString();
            }
        }
    }
}
