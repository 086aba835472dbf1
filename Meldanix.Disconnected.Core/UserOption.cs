/*
 * Maps one user's named preference to a LINQ to SQL row and keeps a static table of built-in
 * default values for most of the named preferences in the nested OptionTypes enum. Each option is
 * identified by its OptionName text. That text is the primary key, and it is parsed
 * case-insensitively back into the enum whenever the option kind is needed. The static constructor
 * fills the defaults dictionary once, and GetOption and Options only read from it afterwards.
 * DataType decides which of IntOption, DateOption or CharOption the Value property reads.
 * ToUserOptionModel flattens an option, with its free-form Properties bag, into a UserOptionModel.
 */
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// The Table attribute has no Name, so LINQ to SQL maps the class to a table named after the
	/// type. Only members marked Column are read and written, so IsDefault, Option and Value never
	/// reach the database. The TypeConverter attribute makes TypeDescriptor-based consumers, such
	/// as property grids, use UserOptionConverter for this type.
	/// </summary>
	[Table]
	[DisplayName("User Option")]
	[TypeConverter(typeof(UserOptionConverter))]
	public class UserOption : GenericDisconnectedObject<UserOption>
	{
		/// <summary>
		/// The member name, not its number, is what identifies an option. Each default sets
		/// OptionName from the member's ToString(), and Option and GetOption parse that name back.
		/// Renaming a member therefore stops rows stored under the old name from parsing. Values
		/// count up implicitly from HomeLayout = 1 to WFStartupView = 32. Because Enum.Parse also
		/// accepts digit strings, a numeric OptionName maps through these numbers.
		/// </summary>
		internal enum OptionTypes : long
		{
			HomeLayout = 1L,
			ConfirmExit,
			ShowDocAfterUpload,
			RetrievalDate,
			HideNotes,
			HideThumbs,
			PromptCheckout,
			PromptCheckin,
			EmbedResultsViewer,
			ClearKeysAfterUpload,
			SaveWindowSize,
			DefaultImageView,
			CheckForNewMail,
			AutoDisplayKeywords,
			OpenSingleDocResult,
			AutoSaveTransforms,
			AutoSaveEform,
			ChartTabsPosition,
			RAC_ChartFilterCode,
			WFAllowMultInstance,
			WFOpenInNewWindow,
			PrintHtmlViaBrowser,
			ChartDocumentsStyle,
			ShowAfterUploadTrue,
			EndOfDocListPrompt,
			EnableFileAutPreview,
			WFPersistInboxFilter,
			WFRemInboxCtxFilter,
			WFRemRelateCtxFilter,
			AutoSaveZoomArea,
			WVShowLkpFltrWindow,
			WFStartupView,
			/// <summary>
			/// The explicit 34 leaves 33 unassigned, and every later member is numbered from here:
			/// EnableAnimations is 35, WVObjectViewerDebug 36, and so on. Inserting a member below
			/// this line shifts the numbers of all members after it. Inserting one above it shifts
			/// only the members up to WFStartupView.
			/// </summary>
			AutoDisplayTaskPane = 34L,
			EnableAnimations,
			WVObjectViewerDebug,
			UseOBAToDisplayOLE,
			DocSplitThumbZoomOn,
			GroupCaseSensitive,
			DeleteAfterUpload,
			ExpandOptionsPanel,
			PromptWithSignature,
			AFRMPromptTransition,
			AFRMPrmptTransClose,
			AFRMPromptException,
			AFRMDfltProcessGroup,
			AFRMDefaultPeriod,
			WFInboxAutoFeedNotif,
			WFAutoEnableAutoWork,
			WFTaskExecSuccNotif,
			WFConfirmLayoutClose,
			ROIDefaultView,
			WFAutoQSelFirstItem,
			ROIPrmptDocTypeDel,
			ROIVPDThumbnailSize,
			ROIVPDDThumbZoomOn,
			ROIAutoStartBatch,
			ROIReleaseOnPayment,
			ROIGetExtDocPrompt,
			ROIPrintBillRequest,
			RSDashboardLayout,
			DocSplitDisplayMode,
			DocSplitThumbWidth,
			DocSplitThumbHeight,
			IndexReviewWarning,
			BatchSplitSaveWarn,
			BatchSplitRouteBatch,
			WFEnableLCFindBox,
			WVPrptBfrClsChldObjs,
			WVClsChldOnParCls,
			MRMStartPage,
			ROIPrmptVPDDocDel,
			DocSplitZoomDelay,
			/// <summary>
			/// This member and DocSplitCustomThumbW get no entry in the defaults table. GetOption
			/// therefore throws KeyNotFoundException for either name, and Options does not list
			/// them.
			/// </summary>
			DocSplitCustomThumbH,
			DocSplitCustomThumbW,
			GroupFormsByDtg,
			GroupTemplatesByDtg,
			ROIFileSaveDir,
			ROIFileSaveType,
			ROIDefaultFacility,
			MRMShowTxHeader,
			CentSearchBy,
			CentSearchMethod,
			CentSearchLocation,
			CentSearchActiveOnly,
			CentSearchValue,
			CentSaveSettings,
			HideBlankPages,
			AFRMPromptSaveLayout,
			AFRMPromptRvrtLayout,
			AFRMDefaultPeriodIDs,
			WVRespMenuStyle,
			WFDispInboxToolbar,
			WFShowAssignToColumn,
			AFRMEmImpAttachFiles,
			WFLaunchWorkflow,
			AFRMImageRenderPDFs,
			/// <summary>
			/// The defaults table has no entry for RCMHomeLayout, so GetOption("RCMHomeLayout")
			/// parses but then fails the dictionary lookup with KeyNotFoundException.
			/// </summary>
			RCMHomeLayout,
			WFShowHiddenQueues,
			WFAutoSelectFirstRel,
			BatchSplitDispMode,
			HideAnnotations,
			DisableGoogleViewer,
			CloseMSGStandalone,
			TileThumbnailSize,
			WVRemLkpFltrPos,
			PRVLine,
			PRVArrow,
			PRVDoubleArrow,
			PRVPenHL,
			PRVPen,
			PRVPolyline,
			PRVRectangle,
			PRVCloud,
			PRVEllipse,
			PRVRectangleHL,
			PRVText,
			PRVLeaderLine,
			PRVImage,
			PRVMeasure,
			PRVComparison,
			PRVLineMeasure,
			PRVPolyShape,
			PRVPolyCloud,
			PRVAreaMeasure,
			OpenEmailAsImage,
			/// <summary>
			/// SavedPrinterSettings also has no default entry and is absent from Options. Its name
			/// parses in Option and GetOption, but the lookup in GetOption throws.
			/// </summary>
			SavedPrinterSettings,
			EnableSweepPreview,
			PreviewImagesPerMin,
			DisableDocReview,
			AdvDocReview,
			/// <summary>
			/// WVLastUsedFTCat has no default entry either, so only Option, not GetOption, can be
			/// used with a row carrying this name.
			/// </summary>
			WVLastUsedFTCat,
			ResetImageScale,
			CheckDefaultDir,
			EnablePopups,
			DefaultPrintRange,
			DisableAFKSWarning,
			PRVRenderLineColor,
			PRVRenderBkgColor,
			AutoLoadNextBatch,
			DisableBatchCounts,
			HideSubStatusQueues,
			HideDocumentCounts,
			DisplayBatchLocks,
			ClearKeywordLocks,
			WVOpenInSameWindow,
			WFRecountCurQueOnly,
			DefaultMouseWheel,
			EnableUseAnnotFaces,
			DisableContScrolling,
			OpenPDFExternally,
			SaveTNCacheSettings,
			CQCloseTabsPrompt,
			ROICompletePrompt,
			AFRMDfltMyFilter
		}
		/// <summary>
		/// This dictionary is keyed by enum value and filled only inside the static constructor.
		/// Each value is a single shared UserOption instance, which GetOption hands out directly
		/// rather than copying.
		/// </summary>
		private static readonly Dictionary<OptionTypes, UserOption> _defaults;
		/// <summary>
		/// This read-only view is built once from the dictionary's values at the end of the static
		/// constructor. Options returns it, so callers can enumerate the defaults but cannot add or
		/// remove entries through it.
		/// </summary>
		private static readonly ReadOnlyCollection<UserOption> _defaultsAsReadonlyCollection;
		/// <summary>
		/// This is a plain field, kept outside the base class's keyed value store and not mapped as
		/// a column, so it is not persisted. It starts false. Defaults that never set it, such as
		/// HomeLayout, ConfirmExit and ROIFileSaveDir, keep false.
		/// </summary>
		private bool _isDefault;
		/// <summary>
		/// The flag is set per entry in the defaults table and is not computed by comparing values.
		/// WVShowLkpFltrWindow, for example, has IntOption 0 with IsDefault false, while HideNotes
		/// has IntOption 0 with IsDefault true. ToUserOptionModel copies the flag into the model.
		/// </summary>
		[Category("User Option Information")]
		internal bool IsDefault
		{
			get
			{
				return this._isDefault;
			}
			set
			{
				this._isDefault = value;
			}
		}
		/// <summary>
		/// The result is recomputed on every read by parsing OptionName case-insensitively, so
		/// "hidenotes" yields HideNotes. A null OptionName throws ArgumentNullException, and a name
		/// that matches no member throws ArgumentException. A digit string such as "33" parses
		/// without error to a value that names no member.
		/// </summary>
		[Category("User Option Information")]
		internal UserOption.OptionTypes Option
		{
			get
			{
				return (UserOption.OptionTypes)Enum.Parse(typeof(UserOption.OptionTypes), this.OptionName, true);
			}
		}
		/// <summary>
		/// Like every mapped property here, UserNum reads and writes the base class's keyed value
		/// store under its own property name. It is not part of the primary key, which is
		/// OptionName alone. None of the default entries set it.
		/// </summary>
		[Column, Category("User Option Information")]
		public long UserNum
		{
			get
			{
				return base.GetValue<long>("UserNum");
			}
			set
			{
				base.SetValue<long>("UserNum", value);
			}
		}
		/// <summary>
		/// This is the only IsPrimaryKey column, stored as nvarchar(64) NOT NULL. LINQ to SQL
		/// identity tracking inside one DataContext therefore treats two objects with the same
		/// OptionName as the same row. The text must parse as an OptionTypes name, or as a number,
		/// for Option and GetOption to work.
		/// </summary>
		[Column(DbType = "nvarchar(64) NOT NULL", IsPrimaryKey = true), Category("User Option Information")]
		public string OptionName
		{
			get
			{
				return base.GetValue<string>("OptionName");
			}
			set
			{
				base.SetValue<string>("OptionName", value);
			}
		}
		/// <summary>
		/// Value checks this first. Int and Boolean both read IntOption, DateTime reads DateOption,
		/// Char reads CharOption, and any other kind yields an empty string.
		/// </summary>
		[Column, Category("User Option Information")]
		public CanvasUserOptionDataTypes DataType
		{
			get
			{
				return base.GetValue<CanvasUserOptionDataTypes>("DataType");
			}
			set
			{
				base.SetValue<CanvasUserOptionDataTypes>("DataType", value);
			}
		}
		/// <summary>
		/// IntOption holds both Int and Boolean settings. Every Boolean default in the table uses 0
		/// or 1 here.
		/// </summary>
		[Column, Category("User Option Information")]
		public long IntOption
		{
			get
			{
				return base.GetValue<long>("IntOption");
			}
			set
			{
				base.SetValue<long>("IntOption", value);
			}
		}
		/// <summary>
		/// Value reads this only when DataType is DateTime. No entry in the defaults table assigns
		/// it.
		/// </summary>
		[Column, Category("User Option Information")]
		public DateTime DateOption
		{
			get
			{
				return base.GetValue<DateTime>("DateOption");
			}
			set
			{
				base.SetValue<DateTime>("DateOption", value);
			}
		}
		/// <summary>
		/// Value reads this only for Char options. Most Char defaults set it to string.Empty, so
		/// their Value is an empty string rather than null.
		/// </summary>
		[Column, Category("User Option Information")]
		public string CharOption
		{
			get
			{
				return base.GetValue<string>("CharOption");
			}
			set
			{
				base.SetValue<string>("CharOption", value);
			}
		}
		/// <summary>
		/// The value is rendered as text from whichever typed slot DataType selects.
		/// AutoDisplayKeywords (Int, IntOption 3) gives "3". ConfirmExit (Boolean, 0) gives "0",
		/// not "False". HomeLayout (Char) gives its CharOption string. PRVRenderLineColor is
		/// declared Char, so its Value comes from CharOption and not from the IntOption 0 set in
		/// its default.
		/// </summary>
		[Category("User Option Information")]
		public string Value
		{
			get
			{
				CanvasUserOptionDataTypes dataType = this.DataType;
				// Int and Boolean skip the switch and reach the IntOption branch at the end. Every
				// other kind is handled inside the switch.
				if (dataType != CanvasUserOptionDataTypes.Int && dataType != CanvasUserOptionDataTypes.Boolean)
				{
					switch (dataType)
					{
					case CanvasUserOptionDataTypes.DateTime:
						// DateTime.ToString() uses the current culture's format, so the same
						// stored date can produce different text on machines with different
						// regional settings.
						return this.DateOption.ToString();
					case CanvasUserOptionDataTypes.Char:
						return this.CharOption;
					}
					// Any DataType that is not Int, Boolean, DateTime or Char lands here and
					// produces an empty string rather than an exception.
					return string.Empty;
				}
				// IntOption is rendered with long.ToString(), so 200 becomes "200" and -1 becomes
				// "-1".
				return this.IntOption.ToString();
			}
		}
		/// <summary>
		/// Options returns the same collection on every call. Its order is the dictionary's
		/// enumeration order of values, which the Dictionary type does not guarantee to match
		/// insertion order.
		/// </summary>
		[Category("User Option Information")]
		public static IEnumerable<UserOption> Options
		{
			get
			{
				return UserOption._defaultsAsReadonlyCollection;
			}
		}
		/// <summary>
		/// This maps a server-generated rowversion column. IsVersion with UpdateCheck.Always makes
		/// LINQ to SQL use it to detect concurrent changes when updating or deleting, where a
		/// mismatch raises a change conflict. AutoSync.Always reloads the new value after each
		/// insert and update. Browsable(false) hides it from property grids.
		/// </summary>
		[Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always), Browsable(false)]
		protected override Binary Timestamp
		{
			get
			{
				return base.GetTimestamp();
			}
			set
			{
				base.SetTimestamp(value);
			}
		}
		/// <summary>
		/// The static constructor runs once, before the first static member access or instance
		/// creation. If any step throws, for example an Add with a key that is already present,
		/// every later use of UserOption fails with TypeInitializationException. Entries use two
		/// insertion styles: indexer assignment silently replaces an existing key, while Add throws
		/// on a duplicate. Each entry sets OptionName from the same enum member it is keyed by.
		/// </summary>
		static UserOption()
		{
			UserOption._defaults = new Dictionary<UserOption.OptionTypes, UserOption>();
			// The HomeLayout default is a Char option holding a fixed brace-wrapped GUID string.
			// It does not set IsDefault, so the flag stays false.
			UserOption._defaults[UserOption.OptionTypes.HomeLayout] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.HomeLayout.ToString(),
				CharOption = "{D982B4C3-EE3C-4701-8638-0E0ED24E289D}"
			};
			// ConfirmExit is a Boolean with value 0. Unlike most neighbouring entries, it leaves
			// IsDefault false.
			UserOption._defaults[UserOption.OptionTypes.ConfirmExit] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ConfirmExit.ToString(),
				IntOption = 0L
			};
			UserOption._defaults[UserOption.OptionTypes.ShowDocAfterUpload] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ShowDocAfterUpload.ToString(),
				IntOption = 1L,
				IsDefault = true
			};
			// ShowAfterUploadTrue is inserted with Add directly after ShowDocAfterUpload, although
			// the enum lists it much later. The dictionary's key order does not follow enum order.
			// Both entries default to 1.
			UserOption._defaults.Add(UserOption.OptionTypes.ShowAfterUploadTrue, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ShowAfterUploadTrue.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			// RetrievalDate is declared Int, not DateTime, so Value returns its IntOption text
			// "0", and DateOption is never read for it.
			UserOption._defaults[UserOption.OptionTypes.RetrievalDate] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.RetrievalDate.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.HideNotes] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.HideNotes.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.HideThumbs] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.HideThumbs.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.PromptCheckout] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.PromptCheckout.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.PromptCheckin] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.PromptCheckin.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.EmbedResultsViewer] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.EmbedResultsViewer.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			// OpenSingleDocResult is an Int rather than a Boolean, so any whole number can be
			// stored. Its default 0 renders as "0".
			UserOption._defaults[UserOption.OptionTypes.OpenSingleDocResult] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.OpenSingleDocResult.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.ClearKeysAfterUpload] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ClearKeysAfterUpload.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.SaveWindowSize] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.SaveWindowSize.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.DefaultImageView] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.DefaultImageView.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			// AutoDisplayKeywords is an Int with value 3, so Value returns "3" for the untouched
			// default.
			UserOption._defaults[UserOption.OptionTypes.AutoDisplayKeywords] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.AutoDisplayKeywords.ToString(),
				IntOption = 3L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.CheckForNewMail] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.CheckForNewMail.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.AutoSaveTransforms] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AutoSaveTransforms.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.AutoSaveEform] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AutoSaveEform.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			// ChartTabsPosition is an Int defaulting to 2, so Value renders "2".
			UserOption._defaults[UserOption.OptionTypes.ChartTabsPosition] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.ChartTabsPosition.ToString(),
				IntOption = 2L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.ChartDocumentsStyle] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.ChartDocumentsStyle.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.EndOfDocListPrompt] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.EndOfDocListPrompt.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults[UserOption.OptionTypes.RAC_ChartFilterCode] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.RAC_ChartFilterCode.ToString(),
				IntOption = 1L,
				IsDefault = true
			};
			// From here the entries mostly switch from indexer assignment to Add. A second Add for
			// any of these keys would make the static constructor throw ArgumentException instead
			// of overwriting.
			UserOption._defaults.Add(UserOption.OptionTypes.WFAllowMultInstance, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFAllowMultInstance.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFOpenInNewWindow, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFOpenInNewWindow.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PrintHtmlViaBrowser, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.PrintHtmlViaBrowser.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.EnableFileAutPreview, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.EnableFileAutPreview.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFPersistInboxFilter, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFPersistInboxFilter.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// WFRemInboxCtxFilter is typed Int, while its neighbour WFRemRelateCtxFilter is typed
			// Boolean. Value renders both through IntOption, so each shows as digits.
			UserOption._defaults.Add(UserOption.OptionTypes.WFRemInboxCtxFilter, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.WFRemInboxCtxFilter.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFRemRelateCtxFilter, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFRemRelateCtxFilter.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AutoSaveZoomArea, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AutoSaveZoomArea.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// This entry sets IsDefault to false explicitly. For an entry built this way, the flag
			// ends up the same as when IsDefault is omitted.
			UserOption._defaults.Add(UserOption.OptionTypes.WVShowLkpFltrWindow, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WVShowLkpFltrWindow.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			// WFStartupView is an Int with value 1 and IsDefault false. The flag does not depend
			// on the value held.
			UserOption._defaults.Add(UserOption.OptionTypes.WFStartupView, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.WFStartupView.ToString(),
				IntOption = 1L,
				IsDefault = false
			});
			// AutoDisplayTaskPane, the member with the explicit enum number 34, is an ordinary Int
			// entry with value 0.
			UserOption._defaults.Add(UserOption.OptionTypes.AutoDisplayTaskPane, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.AutoDisplayTaskPane.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.EnableAnimations, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.EnableAnimations.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WVObjectViewerDebug, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WVObjectViewerDebug.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.UseOBAToDisplayOLE, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.UseOBAToDisplayOLE.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DocSplitThumbZoomOn, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.DocSplitThumbZoomOn.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.GroupCaseSensitive, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.GroupCaseSensitive.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DeleteAfterUpload, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.DeleteAfterUpload.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ExpandOptionsPanel, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ExpandOptionsPanel.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PromptWithSignature, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.PromptWithSignature.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMPromptTransition, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AFRMPromptTransition.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			// AFRMPrmptTransClose is one of the Boolean defaults that carry IsDefault false. Its
			// sibling AFRMPromptTransition carries IsDefault true.
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMPrmptTransClose, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AFRMPrmptTransClose.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMPromptException, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AFRMPromptException.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMDfltProcessGroup, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.AFRMDfltProcessGroup.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMDefaultPeriod, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.AFRMDefaultPeriod.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFTaskExecSuccNotif, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFTaskExecSuccNotif.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFAutoEnableAutoWork, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFAutoEnableAutoWork.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFInboxAutoFeedNotif, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFInboxAutoFeedNotif.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFConfirmLayoutClose, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFConfirmLayoutClose.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIDefaultView, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.ROIDefaultView.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFAutoQSelFirstItem, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFAutoQSelFirstItem.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIPrmptDocTypeDel, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ROIPrmptDocTypeDel.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIVPDThumbnailSize, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.ROIVPDThumbnailSize.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIVPDDThumbZoomOn, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ROIVPDDThumbZoomOn.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIAutoStartBatch, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.ROIAutoStartBatch.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIReleaseOnPayment, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ROIReleaseOnPayment.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIGetExtDocPrompt, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ROIGetExtDocPrompt.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIPrintBillRequest, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ROIPrintBillRequest.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.RSDashboardLayout, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.RSDashboardLayout.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DocSplitDisplayMode, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.DocSplitDisplayMode.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// DocSplitThumbWidth and the DocSplitThumbHeight entry after it both default to the
			// Int value 200, so Value renders "200" for each.
			UserOption._defaults.Add(UserOption.OptionTypes.DocSplitThumbWidth, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.DocSplitThumbWidth.ToString(),
				IntOption = 200L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DocSplitThumbHeight, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.DocSplitThumbHeight.ToString(),
				IntOption = 200L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.IndexReviewWarning, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.IndexReviewWarning.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.BatchSplitSaveWarn, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.BatchSplitSaveWarn.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.BatchSplitRouteBatch, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.BatchSplitRouteBatch.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFEnableLCFindBox, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFEnableLCFindBox.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WVPrptBfrClsChldObjs, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WVPrptBfrClsChldObjs.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WVClsChldOnParCls, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WVClsChldOnParCls.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.MRMStartPage, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.MRMStartPage.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIPrmptVPDDocDel, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ROIPrmptVPDDocDel.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			// DocSplitZoomDelay is an Int defaulting to 2. Its Value text is "2".
			UserOption._defaults.Add(UserOption.OptionTypes.DocSplitZoomDelay, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.DocSplitZoomDelay.ToString(),
				IntOption = 2L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.GroupFormsByDtg, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.GroupFormsByDtg.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.GroupTemplatesByDtg, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.GroupTemplatesByDtg.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// ROIFileSaveDir sets only DataType and OptionName. IsDefault stays false, and
			// CharOption is never assigned here, unlike the other Char entries, which set
			// string.Empty.
			UserOption._defaults.Add(UserOption.OptionTypes.ROIFileSaveDir, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.ROIFileSaveDir.ToString()
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ROIFileSaveType, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.ROIFileSaveType.ToString(),
				IntOption = 2L,
				IsDefault = true
			});
			// ROIDefaultFacility is an Int with value -1, which Value renders as "-1".
			UserOption._defaults.Add(UserOption.OptionTypes.ROIDefaultFacility, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.ROIDefaultFacility.ToString(),
				IntOption = -1L,
				IsDefault = true
			});
			// ROICompletePrompt is added here, well before its position near the end of the enum.
			// Placement in this constructor has no effect on the enum numbering.
			UserOption._defaults.Add(UserOption.OptionTypes.ROICompletePrompt, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ROICompletePrompt.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			// MRMShowTxHeader is written with the indexer, so it would silently replace an earlier
			// entry with the same key rather than throw.
			UserOption._defaults[UserOption.OptionTypes.MRMShowTxHeader] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.MRMShowTxHeader.ToString(),
				IntOption = 1L,
				IsDefault = true
			};
			UserOption._defaults.Add(UserOption.OptionTypes.CentSearchBy, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.CentSearchBy.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.CentSearchMethod, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.CentSearchMethod.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// CentSearchLocation is a Char option whose default is an empty string, so Value
			// returns "".
			UserOption._defaults.Add(UserOption.OptionTypes.CentSearchLocation, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.CentSearchLocation.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.CentSearchActiveOnly, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.CentSearchActiveOnly.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.CentSearchValue, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.CentSearchValue.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.CentSaveSettings, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.CentSaveSettings.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.HideBlankPages, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.HideBlankPages.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMPromptSaveLayout, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AFRMPromptSaveLayout.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMPromptRvrtLayout, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AFRMPromptRvrtLayout.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			// AFRMDefaultPeriodIDs is stored as Char text rather than Int. Its default Value is
			// therefore "", not "0".
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMDefaultPeriodIDs, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.AFRMDefaultPeriodIDs.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WVRespMenuStyle, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WVRespMenuStyle.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFDispInboxToolbar, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFDispInboxToolbar.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFShowAssignToColumn, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFShowAssignToColumn.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFShowHiddenQueues, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFShowHiddenQueues.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMEmImpAttachFiles, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AFRMEmImpAttachFiles.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFLaunchWorkflow, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFLaunchWorkflow.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMImageRenderPDFs, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AFRMImageRenderPDFs.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WFAutoSelectFirstRel, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFAutoSelectFirstRel.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.BatchSplitDispMode, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.BatchSplitDispMode.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// HideAnnotations again uses indexer assignment between entries added with Add.
			UserOption._defaults[UserOption.OptionTypes.HideAnnotations] = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.HideAnnotations.ToString(),
				IntOption = 0L,
				IsDefault = true
			};
			UserOption._defaults.Add(UserOption.OptionTypes.DisableGoogleViewer, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.DisableGoogleViewer.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// The nineteen PRV drawing-tool entries that follow are all Char options with empty
			// text and IsDefault true. They are added in a different order from the enum. Each
			// must use a distinct key, because Add throws on a repeat.
			UserOption._defaults.Add(UserOption.OptionTypes.PRVArrow, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVArrow.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVCloud, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVCloud.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVDoubleArrow, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVDoubleArrow.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVEllipse, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVEllipse.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVPen, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVPen.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVImage, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVImage.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVLeaderLine, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVLeaderLine.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVLine, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVLine.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVPenHL, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVPenHL.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVRectangle, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVRectangle.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVPolyline, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVPolyline.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVRectangleHL, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVRectangleHL.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVText, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVText.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVMeasure, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVMeasure.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVComparison, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVComparison.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVLineMeasure, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVLineMeasure.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVPolyShape, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVPolyShape.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVPolyCloud, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVPolyCloud.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.PRVAreaMeasure, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVAreaMeasure.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.CloseMSGStandalone, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.CloseMSGStandalone.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.OpenEmailAsImage, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.OpenEmailAsImage.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			// TileThumbnailSize is built in a local variable first so that its Properties bag can
			// be filled before the object is inserted into the table.
			UserOption tileThumbnailSize = new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.TileThumbnailSize.ToString(),
				CharOption = string.Empty,
				IsDefault = true
			};
			// These four entries carry the sizes, while CharOption stays empty. Value therefore
			// returns "" for this option, and ToUserOptionModel turns the boxed integers into the
			// property strings "300" and "500".
			tileThumbnailSize.Properties["Width"] = 300;
			tileThumbnailSize.Properties["Height"] = 300;
			tileThumbnailSize.Properties["CustomW"] = 500;
			tileThumbnailSize.Properties["CustomH"] = 500;
			// The option is added only after all four Properties entries are set, so every reader
			// of the table sees it complete.
			UserOption._defaults.Add(UserOption.OptionTypes.TileThumbnailSize, tileThumbnailSize);
			UserOption._defaults.Add(UserOption.OptionTypes.WVRemLkpFltrPos, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WVRemLkpFltrPos.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.EnableSweepPreview, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.EnableSweepPreview.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// PreviewImagesPerMin is an Int defaulting to 240, which Value shows as "240".
			UserOption._defaults.Add(UserOption.OptionTypes.PreviewImagesPerMin, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.PreviewImagesPerMin.ToString(),
				IntOption = 240L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DisableDocReview, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.DisableDocReview.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AdvDocReview, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AdvDocReview.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ResetImageScale, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ResetImageScale.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.CheckDefaultDir, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.CheckDefaultDir.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.EnablePopups, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.EnablePopups.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			// DefaultPrintRange is an Int defaulting to 2, so Value renders "2".
			UserOption._defaults.Add(UserOption.OptionTypes.DefaultPrintRange, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.DefaultPrintRange.ToString(),
				IntOption = 2L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DisableAFKSWarning, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.DisableAFKSWarning.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// PRVRenderLineColor is declared Char but is given IntOption 0. Value follows DataType
			// and reads CharOption, which this entry never sets, so the 0 does not appear in
			// Value.
			UserOption._defaults.Add(UserOption.OptionTypes.PRVRenderLineColor, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVRenderLineColor.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// PRVRenderBkgColor has the same layout as PRVRenderLineColor: Char type, IntOption 0,
			// and no CharOption assigned.
			UserOption._defaults.Add(UserOption.OptionTypes.PRVRenderBkgColor, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Char,
				OptionName = UserOption.OptionTypes.PRVRenderBkgColor.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.AutoLoadNextBatch, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.AutoLoadNextBatch.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DisableBatchCounts, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.DisableBatchCounts.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.HideSubStatusQueues, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.HideSubStatusQueues.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.HideDocumentCounts, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.HideDocumentCounts.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DisplayBatchLocks, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.DisplayBatchLocks.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.ClearKeywordLocks, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.ClearKeywordLocks.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.WVOpenInSameWindow, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WVOpenInSameWindow.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// WFRecountCurQueOnly is a Boolean with value 0 and IsDefault false, like the other
			// entries that set the flag false explicitly.
			UserOption._defaults.Add(UserOption.OptionTypes.WFRecountCurQueOnly, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.WFRecountCurQueOnly.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DefaultMouseWheel, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.DefaultMouseWheel.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.EnableUseAnnotFaces, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.EnableUseAnnotFaces.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.DisableContScrolling, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.DisableContScrolling.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.OpenPDFExternally, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.OpenPDFExternally.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			UserOption._defaults.Add(UserOption.OptionTypes.SaveTNCacheSettings, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.SaveTNCacheSettings.ToString(),
				IntOption = 1L,
				IsDefault = true
			});
			UserOption._defaults.Add(UserOption.OptionTypes.CQCloseTabsPrompt, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Boolean,
				OptionName = UserOption.OptionTypes.CQCloseTabsPrompt.ToString(),
				IntOption = 0L,
				IsDefault = false
			});
			// AFRMDfltMyFilter is the last entry added. The read-only snapshot is built
			// immediately after it.
			UserOption._defaults.Add(UserOption.OptionTypes.AFRMDfltMyFilter, new UserOption
			{
				DataType = CanvasUserOptionDataTypes.Int,
				OptionName = UserOption.OptionTypes.AFRMDfltMyFilter.ToString(),
				IntOption = 0L,
				IsDefault = true
			});
			// This runs after the last insertion so that Options sees the complete table.
			UserOption._defaultsAsReadonlyCollection = EnumerableUtils.ToReadOnlyCollection<UserOption>(UserOption._defaults.Values);
		}
		/// <summary>
		/// The name is parsed case-insensitively, and the matching entry from the shared defaults
		/// table is returned. The object is not copied, so changing its fields alters the default
		/// that every later caller of GetOption sees. For example, "confirmexit" yields the
		/// ConfirmExit entry, a Boolean with value 0.
		/// </summary>
		public static UserOption GetOption(string optionName)
		{
			// A null name throws ArgumentNullException, and a name that matches no member throws
			// ArgumentException. A digit string such as "34" parses by number, here to
			// AutoDisplayTaskPane.
			UserOption.OptionTypes optionTypes = (UserOption.OptionTypes)Enum.Parse(typeof(UserOption.OptionTypes), optionName, true);
			// A parsed value with no dictionary entry throws KeyNotFoundException. This covers
			// "33", which parses but names no member, and names such as DocSplitCustomThumbW that
			// the table leaves out.
			return UserOption._defaults[optionTypes];
		}
		/// <summary>
		/// The six scalar fields are copied into a new model, including IsDefault, which is not
		/// persisted. UserNum and Timestamp are not carried over. Properties entries are then
		/// appended as separate property models.
		/// </summary>
		public UserOptionModel ToUserOptionModel()
		{
			UserOptionModel userOptionModel = new UserOptionModel
			{
				Name = this.OptionName,
				DataType = this.DataType,
				IntOption = this.IntOption,
				DateOption = this.DateOption,
				CharOption = this.CharOption,
				IsDefault = this.IsDefault
			};
			// When Properties is null, no property entries are added to the model.
			if (this.Properties != null)
			{
				// The bag is read as DictionaryEntry items. Each becomes a property model that
				// repeats OptionName, so it stays tied to its option after flattening. Keys and
				// values are converted with ToString(), so TileThumbnailSize's Width 300 becomes
				// "300". A null value in the bag would throw NullReferenceException during this
				// step.
				IEnumerable<UserOptionPropertyModel> items = from entry in this.Properties.Cast<DictionaryEntry>()
				select new UserOptionPropertyModel
				{
					OptionName = this.OptionName,
					PropertyName = entry.Key.ToString(),
					PropertyValue = entry.Value.ToString()
				};
				// The query is deferred, so AddRange is where it actually runs. It enumerates the
				// Properties bag once at this point.
				userOptionModel.Properties.AddRange(items);
			}
			return userOptionModel;
		}
	}
}
