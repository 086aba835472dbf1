/*
 * Exposes the options of a generic StatusStep as typed properties for rescan, verification and
 * waiting steps, all read from and written to the step's Settings. Boolean options map to numeric
 * codes in Settings.ActionSettings: a getter reports whether its code is present, and a setter
 * passes SetDataObjectProperty the current value, the requested value and a lambda that calls
 * SetSetting with that code. Counts and IDs live under string keys in Settings.MiscSettings. Some
 * properties are derived from others or cascade into partner properties, so one assignment can
 * rewrite several stored settings.
 */
using System.Linq;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Rescan options, stored as codes 1 and 2 in ActionSettings; each subclass reads these numbers
	/// with its own meaning, so code 2 here is unrelated to code 2 in VerificationStatusStep or
	/// WaitingStatusStep.
	/// </summary>
	internal class RescanStatusStep : StatusStep
	{
		/// <summary>
		/// After the base constructor receives the generic step, that step's SpecificStep is
		/// pointed back at this instance, so code holding the generic step can reach the typed
		/// wrapper; every subclass in this file does the same.
		/// </summary>
		public RescanStatusStep(StatusStep baseStep) : base(baseStep)
		{
			baseStep.SpecificStep = this;
		}

		public bool IsReVerifyRescannedImagesSet
		{
			get => Settings.ActionSettings.Contains(2);
			set => SetDataObjectProperty(IsReVerifyRescannedImagesSet, value, (v) => SetSetting(v, Settings.ActionSettings, 2));
		}

		public bool IsRestrictQARescanSet
		{
			get => Settings.ActionSettings.Contains(1);
			set => SetDataObjectProperty(IsRestrictQARescanSet, value, (v) => SetSetting(v, Settings.ActionSettings, 1));
		}
	}

	/// <summary>
	/// Verification options; most are independent flags, but the Normal and Numeric key groups each
	/// pair a derived "no action" property with two stored Enter flags.
	/// </summary>
	internal class VerificationStatusStep : StatusStep
	{
		public VerificationStatusStep(StatusStep baseStep) : base(baseStep)
		{
			baseStep.SpecificStep = this;
		}

		public bool IsVerifyFocusKeywordLockedSet
		{
			get => Settings.ActionSettings.Contains(2);
			set => SetDataObjectProperty(IsVerifyFocusKeywordLockedSet, value, (v) => SetSetting(v, Settings.ActionSettings, 2));
		}

		public bool IsVerifyDefaultIndexFocusKeywordSet
		{
			get => Settings.ActionSettings.Contains(5);
			set => SetDataObjectProperty(IsVerifyDefaultIndexFocusKeywordSet, value, (v) => SetSetting(v, Settings.ActionSettings, 5));
		}

		public bool IsVerifyDefaultIndexFocusDocDateSet
		{
			get => Settings.ActionSettings.Contains(6);
			set => SetDataObjectProperty(IsVerifyDefaultIndexFocusDocDateSet, value, (v) => SetSetting(v, Settings.ActionSettings, 6));
		}

		public bool IsVerifyDefaultIndexFocusDocTypeSet
		{
			get => Settings.ActionSettings.Contains(7);
			set => SetDataObjectProperty(IsVerifyDefaultIndexFocusDocTypeSet, value, (v) => SetSetting(v, Settings.ActionSettings, 7));
		}

		public bool IsVerifyTabCycleSuspectKeysSet
		{
			get => Settings.ActionSettings.Contains(35);
			set => SetDataObjectProperty(IsVerifyTabCycleSuspectKeysSet, value, (v) => SetSetting(v, Settings.ActionSettings, 35));
		}

		/// <summary>
		/// Has no code of its own: it is true exactly when neither code 11 nor code 12 is present.
		/// </summary>
		public bool IsVerifyNormalNoActionSet
		{
			get => IsVerifyNormalEnterIndexSet == false && IsVerifyNormalEnterTabSet == false;
			// The old value is given as the opposite of the requested one, so the two arguments
			// always differ whatever the current state, and the lambda always runs.
			set => SetDataObjectProperty(!value, value, (v) =>
			{
				// Only true has an effect, clearing both Enter flags; false is ignored because it
				// does not say which Enter flag to turn on. Example: with 11 present and 12
				// absent, setting this true removes 11 and the getter then returns true.
				if (v)
				{
					IsVerifyNormalEnterIndexSet = false;
					IsVerifyNormalEnterTabSet = false;
				}
			});
		}

		public bool IsVerifyNormalEnterIndexSet
		{
			get => Settings.ActionSettings.Contains(11);
			set => SetDataObjectProperty(IsVerifyNormalEnterIndexSet, value, (v) =>
			{
				SetSetting(v, Settings.ActionSettings, 11);
				// The derived no-action property has no storage, so its change notice must be
				// raised here whenever one of its inputs changes.
				OnPropertyChanged(nameof(IsVerifyNormalNoActionSet));
			});
		}

		public bool IsVerifyNormalEnterTabSet
		{
			get => Settings.ActionSettings.Contains(12);
			set => SetDataObjectProperty(IsVerifyNormalEnterTabSet, value, (v) =>
			{
				SetSetting(v, Settings.ActionSettings, 12);
				OnPropertyChanged(nameof(IsVerifyNormalNoActionSet));
			});
		}

		/// <summary>
		/// Same scheme as the Normal group, built from codes 9 and 10 instead of 11 and 12.
		/// </summary>
		public bool IsVerifyNumericNoActionSet
		{
			get => IsVerifyNumericEnterIndexSet == false && IsVerifyNumericEnterTabSet == false;
			set => SetDataObjectProperty(!value, value, (v) =>
			{
				if (v)
				{
					IsVerifyNumericEnterIndexSet = false;
					IsVerifyNumericEnterTabSet = false;
				}
			});
		}

		public bool IsVerifyNumericEnterIndexSet
		{
			get => Settings.ActionSettings.Contains(9);
			set => SetDataObjectProperty(IsVerifyNumericEnterIndexSet, value, (v) =>
			{
				SetSetting(v, Settings.ActionSettings, 9);
				OnPropertyChanged(nameof(IsVerifyNumericNoActionSet));
			});
		}

		public bool IsVerifyNumericEnterTabSet
		{
			get => Settings.ActionSettings.Contains(10);
			set => SetDataObjectProperty(IsVerifyNumericEnterTabSet, value, (v) =>
			{
				SetSetting(v, Settings.ActionSettings, 10);
				OnPropertyChanged(nameof(IsVerifyNumericNoActionSet));
			});
		}

		public bool IsVerifyInteractiveDataCaptureQueueSet
		{
			get => Settings.ActionSettings.Contains(27);
			set => SetDataObjectProperty(IsVerifyInteractiveDataCaptureQueueSet, value, (v) => SetSetting(v, Settings.ActionSettings, 27));
		}

		public bool IsVerifyIdcOcrIndexedDocsSet
		{
			get => Settings.ActionSettings.Contains(28);
			set => SetDataObjectProperty(IsVerifyIdcOcrIndexedDocsSet, value, (v) => SetSetting(v, Settings.ActionSettings, 28));
		}

		public bool IsVerifyIdcDisableOcrTextPopupSet
		{
			get => Settings.ActionSettings.Contains(29);
			set => SetDataObjectProperty(IsVerifyIdcDisableOcrTextPopupSet, value, (v) => SetSetting(v, Settings.ActionSettings, 29));
		}

		public bool IsVerifyIdcEnableDoubleBlindIndexingSet
		{
			get => Settings.ActionSettings.Contains(30);
			set => SetDataObjectProperty(IsVerifyIdcEnableDoubleBlindIndexingSet, value, (v) => SetSetting(v, Settings.ActionSettings, 30));
		}

		public bool IsVerifyIdcRenderPdfAsImageSet
		{
			get => Settings.ActionSettings.Contains(31);
			set => SetDataObjectProperty(IsVerifyIdcRenderPdfAsImageSet, value, (v) => SetSetting(v, Settings.ActionSettings, 31));
		}

		public bool IsVerifyDisableAddPageSet
		{
			get => Settings.ActionSettings.Contains(3);
			set => SetDataObjectProperty(IsVerifyDisableAddPageSet, value, (v) => SetSetting(v, Settings.ActionSettings, 3));
		}

		public bool IsVerifyDisableClearKeywordsSet
		{
			get => Settings.ActionSettings.Contains(4);
			set => SetDataObjectProperty(IsVerifyDisableClearKeywordsSet, value, (v) => SetSetting(v, Settings.ActionSettings, 4));
		}

		public bool IsVerifySetKeywordsReadOnlySet
		{
			get => Settings.ActionSettings.Contains(36);
			set => SetDataObjectProperty(IsVerifySetKeywordsReadOnlySet, value, (v) => SetSetting(v, Settings.ActionSettings, 36));
		}

		public bool IsVerifyHideKeywordLocksSet
		{
			get => Settings.ActionSettings.Contains(8);
			set => SetDataObjectProperty(IsVerifyHideKeywordLocksSet, value, (v) => SetSetting(v, Settings.ActionSettings, 8));
		}

		public bool IsVerifyAllowDuplicateKeysSet
		{
			get => Settings.ActionSettings.Contains(1);
			set => SetDataObjectProperty(IsVerifyAllowDuplicateKeysSet, value, (v) => SetSetting(v, Settings.ActionSettings, 1));
		}

		public bool IsVerifyConfirmAppendSet
		{
			get => Settings.ActionSettings.Contains(13);
			set => SetDataObjectProperty(IsVerifyConfirmAppendSet, value, (v) => SetSetting(v, Settings.ActionSettings, 13));
		}

		public bool IsVerifyNoFloatingIndexSnippetSet
		{
			get => Settings.ActionSettings.Contains(14);
			set => SetDataObjectProperty(IsVerifyNoFloatingIndexSnippetSet, value, (v) => SetSetting(v, Settings.ActionSettings, 14));
		}

		public bool IsVerifyNoAutoZoomAutoIndexFieldsSet
		{
			get => Settings.ActionSettings.Contains(15);
			set => SetDataObjectProperty(IsVerifyNoAutoZoomAutoIndexFieldsSet, value, (v) => SetSetting(v, Settings.ActionSettings, 15));
		}

		public bool IsVerifyKeepZoomRegionSet
		{
			get => Settings.ActionSettings.Contains(16);
			set => SetDataObjectProperty(IsVerifyKeepZoomRegionSet, value, (v) => SetSetting(v, Settings.ActionSettings, 16));
		}

		public bool IsVerifyImageControlKeyStrokesSet
		{
			get => Settings.ActionSettings.Contains(24);
			set => SetDataObjectProperty(IsVerifyImageControlKeyStrokesSet, value, (v) => SetSetting(v, Settings.ActionSettings, 24));
		}

		public bool IsVerifyAdvancedCreateDocumentSet
		{
			get => Settings.ActionSettings.Contains(17);
			set => SetDataObjectProperty(IsVerifyAdvancedCreateDocumentSet, value, (v) => SetSetting(v, Settings.ActionSettings, 17));
		}

		public bool IsVerifyAllowScanMoreFromDiskSet
		{
			get => Settings.ActionSettings.Contains(23);
			set => SetDataObjectProperty(IsVerifyAllowScanMoreFromDiskSet, value, (v) => SetSetting(v, Settings.ActionSettings, 23));
		}

		public bool IsVerifyPreventKeywordAppendSet
		{
			get => Settings.ActionSettings.Contains(26);
			set => SetDataObjectProperty(IsVerifyPreventKeywordAppendSet, value, (v) => SetSetting(v, Settings.ActionSettings, 26));
		}

		public bool IsVerifyNoMaintainQAReviewPositionSet
		{
			get => Settings.ActionSettings.Contains(32);
			set => SetDataObjectProperty(IsVerifyNoMaintainQAReviewPositionSet, value, (v) => SetSetting(v, Settings.ActionSettings, 32));
		}

		public bool IsVerifyDoNotAllowIndexerToPerformQAReviewSet
		{
			get => Settings.ActionSettings.Contains(33);
			set => SetDataObjectProperty(IsVerifyDoNotAllowIndexerToPerformQAReviewSet, value, (v) => SetSetting(v, Settings.ActionSettings, 33));
		}

		public bool IsVerifyQADisableAutomaticScrollingSet
		{
			get => Settings.ActionSettings.Contains(34);
			set => SetDataObjectProperty(IsVerifyQADisableAutomaticScrollingSet, value, (v) => SetSetting(v, Settings.ActionSettings, 34));
		}

		public bool IsVerifyQACoinTossSet
		{
			get => Settings.ActionSettings.Contains(38);
			set => SetDataObjectProperty(IsVerifyQACoinTossSet, value, (v) => SetSetting(v, Settings.ActionSettings, 38));
		}

		public bool IsPreventVerifyUndoSet
		{
			get => Settings.ActionSettings.Contains(39);
			set => SetDataObjectProperty(IsPreventVerifyUndoSet, value, (v) => SetSetting(v, Settings.ActionSettings, 39));
		}

		public bool IsIClassVerificationSet
		{
			get => Settings.ActionSettings.Contains(40);
			set => SetDataObjectProperty(IsIClassVerificationSet, value, (v) => SetSetting(v, Settings.ActionSettings, 40));
		}

		public bool IsVerifyKeepKeywordsOnDocTypeChangeSet
		{
			get => Settings.ActionSettings.Contains(41);
			set => SetDataObjectProperty(IsVerifyKeepKeywordsOnDocTypeChangeSet, value, (v) => SetSetting(v, Settings.ActionSettings, 41));
		}

		public bool IsEpicPhysicianAcknowledgementSet
		{
			get => Settings.ActionSettings.Contains(42);
			set => SetDataObjectProperty(IsEpicPhysicianAcknowledgementSet, value, (v) => SetSetting(v, Settings.ActionSettings, 42));
		}

		/// <summary>
		/// Read-only and unstored; it asks the repository whether the product named in ProductType
		/// is licensed.
		/// </summary>
		public bool IsEpicLicensed => Repository.IsProductLicensed(ProductType.EpicViewer);

		public bool IsPreventDefaultDocTypeSet
		{
			get => Settings.ActionSettings.Contains(43);
			set => SetDataObjectProperty(IsPreventDefaultDocTypeSet, value, (v) => SetSetting(v, Settings.ActionSettings, 43));
		}

		/// <summary>
		/// Getter and setter use different sources: reading returns
		/// ScanProcess.SelectedDocumentType, while writing stores only the type's database ID under
		/// PreIndexDocumentTypeID in MiscSettings.
		/// </summary>
		public DocumentType DefaultDocumentType
		{
			get => ScanProcess.SelectedDocumentType;
			set
			{
				// A null document type is stored as ID 0.
				long newVal = value?.DatabaseID ?? 0;
				// A missing key counts as 0; a present value is unboxed as long.
				var oldVal = Settings.MiscSettings.ContainsKey("PreIndexDocumentTypeID")
							? (long)Settings.MiscSettings["PreIndexDocumentTypeID"]
							: 0;
				// The name DefaultDocumentType is passed explicitly because the compared values
				// are IDs rather than this property's own values.
				SetDataObjectProperty(
					oldVal,
					newVal,
					(v) => Settings.MiscSettings["PreIndexDocumentTypeID"] = v,
					nameof(DefaultDocumentType));
			}
		}
	}

	/// <summary>
	/// Waiting options: two ActionSettings flags plus optional minimum batch and document counts,
	/// each with an enabled flag held only in memory.
	/// </summary>
	internal class WaitingStatusStep : StatusStep
	{
		public WaitingStatusStep(StatusStep baseStep) : base(baseStep)
		{
			baseStep.SpecificStep = this;
			// The enabled flags are not stored, so they are rebuilt from whether a minimum is
			// stored; going through the setters means a present minimum is kept as is and an
			// absent one is written back as null.
			BatchCountThresholdEnabled = MinimumBatchCount.HasValue;
			DocumentCountThresholdEnabled = MinimumDocumentCount.HasValue;
		}

		public override void OnCreated()
		{
			// Runs the base handling first, then turns on WaitForNewImports, so a step going
			// through OnCreated starts with code 2 present.
			base.OnCreated();
			WaitForNewImports = true;
		}

		public bool WaitForNewImports
		{
			get => Settings.ActionSettings.Contains(2);
			set => SetDataObjectProperty(WaitForNewImports, value, (v) => SetSetting(v, Settings.ActionSettings, 2));
		}

		public bool CombineBatches
		{
			get => Settings.ActionSettings.Contains(1);
			set => SetDataObjectProperty(
				CombineBatches,
				value,
				(v) =>
				{
					SetSetting(v, Settings.ActionSettings, 1);
					// Turning off batch combining also disables the batch threshold, which in turn
					// writes null for MinimumBatchCount; turning it on leaves the threshold
					// untouched.
					if (!v)
					{
						BatchCountThresholdEnabled = false;
					}
				});
		}

		private bool _batchCountThresholdEnabled;
		public bool BatchCountThresholdEnabled
		{
			get => _batchCountThresholdEnabled;
			set => SetDataObjectProperty(
				BatchCountThresholdEnabled,
				value,
				(v) =>
				{
					_batchCountThresholdEnabled = v;
					// Enabling keeps an existing minimum or falls back to 1. Example: a stored 5
					// stays 5, while no stored value becomes 1.
					if (v == true)
					{
						uint? min = MinimumBatchCount;
						MinimumBatchCount = (uint)(min ?? 1);
					}
					else
					{
						// Disabling writes null under the key rather than removing it; the getter
						// then returns null because null is not a uint.
						MinimumBatchCount = null;
					}
				});
		}

		public uint? MinimumBatchCount
		{
			get
			{
				// The initial 0 is replaced by the out argument of TryGetValue, so a missing key
				// leaves null or a default here.
				object min = 0;
				Settings.MiscSettings.TryGetValue(nameof(MinimumBatchCount), out min);
				// Only a boxed uint counts as a minimum; a missing key, a null or a value of any
				// other type, such as a boxed int, yields null.
				if (min is uint val)
				{
					return val;
				}

				return null;
			}

			set => SetDataObjectProperty(
				MinimumBatchCount,
				value,
				(v) => Settings.MiscSettings[nameof(MinimumBatchCount)] = v);
		}

		/// <summary>
		/// Mirrors the batch threshold pair, but nothing else in this class disables it
		/// automatically.
		/// </summary>
		private bool _documentCountThresholdEnabled;
		public bool DocumentCountThresholdEnabled
		{
			get => _documentCountThresholdEnabled;
			set => SetDataObjectProperty(
				DocumentCountThresholdEnabled,
				value,
				(v) =>
				{
					_documentCountThresholdEnabled = v;
					if (v == true)
					{
						uint? min = MinimumDocumentCount;
						MinimumDocumentCount = (uint)(min ?? 1);
					}
					else
					{
						MinimumDocumentCount = null;
					}
				});
		}

		public uint? MinimumDocumentCount
		{
			get
			{
				object min = 0;
				Settings.MiscSettings.TryGetValue(nameof(MinimumDocumentCount), out min);
				if (min is uint val)
				{
					return val;
				}

				return null;
			}

			// Null is stored as is, which the getter reports as no minimum.
			set => SetDataObjectProperty(
				MinimumDocumentCount,
				value,
				(v) => Settings.MiscSettings[nameof(MinimumDocumentCount)] = v);
		}
	}
}
