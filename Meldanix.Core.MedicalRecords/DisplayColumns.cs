/*
 * Supplies the column layouts that grids use to show medical-records search results and dialog
 * lists, each as a DisplayColumnList whose entries name the bound field, a header taken from a
 * localized string or from per-datasource chart metadata, and sizing, wrapping and formatting
 * flags. Fixed layouts are built once by the static constructor and handed out through internal
 * properties, so every caller of a property shares the same list object. Most public Get methods
 * build a fresh list on every call, reading the datasource's ChartMetaData so chart-field headers
 * follow that datasource's configured labels. GetMetaDataDisplayColumns hands a factory to
 * CoreUtility.GetDatasourceCollection; the factory reads the column settings for a UI context,
 * GetChartDisplayColumns turns each setting into a column, and formatColumn applies the per-field
 * styling.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using DisplayColumn = Meldanix.Common.Canvas.DisplayColumn;
using HorizontalAlignment = Meldanix.WorkView.CoreAbstractions.Meldanix.Common.Canvas.CoreAbsHorizontalAlignment;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Class containing display column objects used during desktop client searches to return and
	/// group data. Instantiated on client-side only.
	/// </summary>
	public static class DisplayColumns
	{
		#region Fields

		/// <summary>
		/// Each of these fields is assigned exactly once, in the static constructor, and is
		/// returned unchanged by the matching internal property; nothing in this class reassigns
		/// them later. A caller that edits a returned list, or a column inside it, therefore edits
		/// the object that every other caller of that property receives.
		/// </summary>
		private static DisplayColumnList _deficiencyTransactionLog;
		private static DisplayColumnList _medRecDocumentSelectedDocumentsView;
		/// <summary>
		/// _medRecDocument and _medRecDocumentSelectedDocumentsView are filled from the same
		/// MedRecDocumentColumns fields; the only difference is the Row column that _medRecDocument
		/// places first.
		/// </summary>
		private static DisplayColumnList _medRecDocument;
		/// <summary>
		/// Unlike the two lists above, this one is built from new DisplayColumn objects, because
		/// its DocumentTypeName column needs grouping and hiding settings that the shared
		/// MedRecDocumentColumns field does not have.
		/// </summary>
		private static DisplayColumnList _medRecDocumentTreeView;
		private static DisplayColumnList _chartlessDocuments;
		private static DisplayColumnList _chartQueueHistory;
		private static DisplayColumnList _chartCodeHist;
		private static DisplayColumnList _physicianAdmin;
		private static DisplayColumnList _physicianLookup;
		private static DisplayColumnList _physicianHold;
		private static DisplayColumnList _carbonCopyPhysician;
		private static DisplayColumnList _systemNotification;
		private static DisplayColumnList _deficiencyFailureReason;

		#endregion

		#region Constructor

		/// <summary>
		/// Runs once, before any member of DisplayColumns is first used, and resolves every header
		/// through Strings.GetString at that moment. The fixed lists keep the header text that was
		/// returned then; later calls to the properties do not look the strings up again. If any
		/// call here throws, the type initializer fails and every later access to DisplayColumns
		/// raises a TypeInitializationException.
		/// </summary>
		static DisplayColumns()
		{
			// Transaction log layout: every column wraps and auto-sizes, and only LogDate is
			// flagged IsDateTime. The three ExtraInfo headers share the resource key
			// STR_RC_EXTRA_INFO_1 and differ only in the extra argument passed to GetString (1, 2
			// and 3), so changing that key changes all three headers at once.
			_deficiencyTransactionLog = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("LogDate", Strings.GetString("STR_RC_LOGDATE"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true,
					IsDateTime = true
				})
				.AddDisplayColumn(new DisplayColumn("UserName", Strings.GetString("STR_RC_USER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Action", Strings.GetString("STR_RC_ACTION"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("MessageText", Strings.GetString("STR_RC_MESSAGE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("DocumentID", Strings.GetString("STR_RC_DOCUMENTID"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("DeficiencyID", Strings.GetString("STR_RC_DEFICIENCY_ID"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("ExtraInfo1", Strings.GetString("STR_RC_EXTRA_INFO_1", 1))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("ExtraInfo2", Strings.GetString("STR_RC_EXTRA_INFO_1", 2))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("ExtraInfo3", Strings.GetString("STR_RC_EXTRA_INFO_1", 3))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});

			// Selected-documents layout: status icon, icon, name, type and date. The column
			// objects are the static MedRecDocumentColumns fields themselves, not new instances,
			// so their settings are defined in one place for both document lists.
			_medRecDocumentSelectedDocumentsView = new DisplayColumnList()
				.AddDisplayColumn(MedRecDocumentColumns.DocumentStatus)
				.AddDisplayColumn(MedRecDocumentColumns.Icon)
				.AddDisplayColumn(MedRecDocumentColumns.Name)
				.AddDisplayColumn(MedRecDocumentColumns.DocumentTypeName)
				.AddDisplayColumn(MedRecDocumentColumns.DocumentDate);

			// Full document layout: Row, status icon, icon, name, type and date, added in that
			// order. Row is the only column here that does not also appear in the
			// selected-documents list.
			_medRecDocument = new DisplayColumnList()
				.AddDisplayColumn(MedRecDocumentColumns.Row)
				.AddDisplayColumn(MedRecDocumentColumns.DocumentStatus)
				.AddDisplayColumn(MedRecDocumentColumns.Icon)
				.AddDisplayColumn(MedRecDocumentColumns.Name)
				.AddDisplayColumn(MedRecDocumentColumns.DocumentTypeName)
				.AddDisplayColumn(MedRecDocumentColumns.DocumentDate);

			// Tree layout: the status column renders through the resource key
			// MRMDocumentStatusIcon, Name is the scroll-tip field, and DocumentTypeName is hidden
			// (IsVisible false) but carries GroupIndex 0. Removing GroupIndex while leaving
			// IsVisible false would leave a column that neither shows nor groups.
			_medRecDocumentTreeView = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("DocumentStatus", Strings.GetString("STR_RC_STATUS"))
				{
					IsResource = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					ResourceKey = "MRMDocumentStatusIcon"
				})
				.AddDisplayColumn(new DisplayColumn("Name", Strings.GetString("STR_RC_NAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_TYPE"))
				{
					GroupIndex = 0,
					IsVisible = false
				});

			// Chartless documents: the Icon column takes 40 as a third constructor argument
			// instead of a Size setting and has filtering disabled; Name and DocumentTypeName wrap
			// and auto-size, with Name as the scroll-tip field.
			_chartlessDocuments = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("Icon", Strings.GetString("STR_RC_ICON"), 40)
				{
					DisableFiltering = true
				})
				.AddDisplayColumn(new DisplayColumn("Name", Strings.GetString("STR_RC_NAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_TYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});

			// Queue history: EntryTime and ExitTime are flagged IsDateTime and are not set to
			// wrap, while the three text columns wrap; all five auto-size.
			_chartQueueHistory = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("EntryTime", Strings.GetString("STR_RC_ENTRYTIME"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				})
				.AddDisplayColumn(new DisplayColumn("ExitTime", Strings.GetString("STR_RC_EXITTIME"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				})
				.AddDisplayColumn(new DisplayColumn("QueueName", Strings.GetString("STR_RC_QUEUE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("UserName", Strings.GetString("STR_RC_USER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Status", Strings.GetString("STR_RC_STATUS"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});

			// Code history reuses the STR_RC_ENTRYTIME and STR_RC_EXITTIME headers of the queue
			// history layout but binds them to EntryDate and FinishDate, so the rows shown here
			// must expose those member names rather than EntryTime and ExitTime. Duration is a
			// plain wrapped text column with no date or number flag.
			_chartCodeHist = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("QueueName", Strings.GetString("STR_RC_QUEUE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("UserName", Strings.GetString("STR_RC_USER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("EntryDate", Strings.GetString("STR_RC_ENTRYTIME"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				})
				.AddDisplayColumn(new DisplayColumn("FinishDate", Strings.GetString("STR_RC_EXITTIME"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				})
				.AddDisplayColumn(new DisplayColumn("Duration", Strings.GetString("STR_RC_DURATION"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Status", Strings.GetString("STR_RC_STATUS"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});

			// Physician administration: nine wrapped, auto-sized columns. The boolean-looking
			// IsSecondarySigner and IsDeactivated fields get no resource template, so they appear
			// with the same plain settings as the text columns.
			_physicianAdmin = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("FullName", Strings.GetString("STR_RC_PHYSICIAN_NAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("UserName", Strings.GetString("STR_RC_USERNAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("PhysicianID", Strings.GetString("STR_RC_PHYSICIAN_NUMBER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("SpecialtyName", Strings.GetString("STR_RC_PHYSICIAN_SPECIALTY"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("SignatureName", Strings.GetString("STR_RC_PHYSICIAN_SIGNATURE_TEXT"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("IsSecondarySigner", Strings.GetString("STR_RC_SECONDARY_SIGNER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("IsDeactivated", Strings.GetString("STR_RC_PHYSICIAN_DEACTIVATED"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("UserEMail", Strings.GetString("STR_UC_EMAILADDRESS"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("FaxNumber", Strings.GetString("STR_RC_FAX_NUMBER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});

			// Physician lookup: the UPINN field is shown under the STR_RC_NPI header. Field name
			// and header key differ, so a change to either has to be matched on the other side by
			// hand.
			_physicianLookup = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("LastName", Strings.GetString("STR_RC_PHYSICIAN_LASTNAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("MiddleName", Strings.GetString("STR_RC_PHYSICIAN_MIDDLENAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("FirstName", Strings.GetString("STR_RC_PHYSICIAN_FIRSTNAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("PhysicianID", Strings.GetString("STR_RC_PHYSICIAN_NUMBER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("StateLicenseNumber", Strings.GetString("STR_RC_PHYSICIAN_STATELICENSENUMBER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("UPINN", Strings.GetString("STR_RC_NPI"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("SpecialtyName", Strings.GetString("STR_RC_PHYSICIAN_SPECIALTY"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});

			// Physician hold: LicenseNumber is bound under the state-license header used for
			// StateLicenseNumber in the lookup layout. StartDate and EndDate are flagged IsDate,
			// not IsDateTime, unlike the date columns in the history layouts.
			_physicianHold = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("LicenseNumber", Strings.GetString("STR_RC_PHYSICIAN_STATELICENSENUMBER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Name", Strings.GetString("STR_RC_NAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("StartDate", Strings.GetString("STR_RC_STARTDATE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				})
				.AddDisplayColumn(new DisplayColumn("EndDate", Strings.GetString("STR_RC_ENDDATE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				})
				.AddDisplayColumn(new DisplayColumn("Reason", Strings.GetString("STR_RC_REASON"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});

			// Carbon-copy list: a single DisplayName column that is star-sized with the arguments
			// 1 and 350 instead of auto-sized, and is also the scroll-tip field.
			_carbonCopyPhysician = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("DisplayName", Strings.GetString("STR_RC_NAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.StarSizedColumn(1, 350),
					IsScrollTipField = true
				});

			// System notifications: creator, start date, end date and text; only the two dates
			// carry IsDate, and CreatorName is the scroll-tip field.
			_systemNotification = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("CreatorName", Strings.GetString("STR_RC_CREATEDBY"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("StartDate", Strings.GetString("STR_RC_STARTDATE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				})
				.AddDisplayColumn(new DisplayColumn("EndDate", Strings.GetString("STR_RC_ENDDATE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				})
				.AddDisplayColumn(new DisplayColumn("NotificationText", Strings.GetString("STR_RC_MESSAGE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});

			// Deficiency failure reasons: four auto-sized columns followed by Reason, the only one
			// that is star-sized (StarSizedColumn(1)). The headers come only from localized
			// strings, not from chart metadata.
			_deficiencyFailureReason = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("PhysicianAssigned", Strings.GetString("STR_RC_IDEFICIENCY_ASSIGNED_PHYSICIAN"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_DOCUMENTTYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("TypeDisplayName", Strings.GetString("STR_RC_IDEFICIENCY_TYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("StatusAbbreviation", Strings.GetString("STR_RC_IDEFICIENCY_STATUS"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Reason", Strings.GetString("STR_RC_UNASSIGN_CHARTS_REASON"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.StarSizedColumn(1)
				});
		}

		#endregion

		#region Properties

		/// <summary>
		/// Like every property below, this returns the stored list itself, not a copy; two calls
		/// give the same object.
		/// </summary>
		internal static DisplayColumnList MedRecDocument
		{
			get
			{
				return _medRecDocument;
			}
		}

		internal static DisplayColumnList MedRecDocumentSelectedDocumentsView
		{
			get
			{
				return _medRecDocumentSelectedDocumentsView;
			}
		}

		internal static DisplayColumnList MedRecDocumentTreeView
		{
			get
			{
				return _medRecDocumentTreeView;
			}
		}

		internal static DisplayColumnList ChartQueueHistory
		{
			get
			{
				return _chartQueueHistory;
			}
		}

		internal static DisplayColumnList ChartCodeHist
		{
			get
			{
				return _chartCodeHist;
			}
		}

		internal static DisplayColumnList DeficiencyTransactionLog
		{
			get
			{
				return _deficiencyTransactionLog;
			}
		}

		internal static DisplayColumnList ChartlessDocuments
		{
			get
			{
				return _chartlessDocuments;
			}
		}

		internal static DisplayColumnList PhysicianAdmin
		{
			get
			{
				return _physicianAdmin;
			}
		}

		internal static DisplayColumnList PhysicianLookup
		{
			get
			{
				return _physicianLookup;
			}
		}

		internal static DisplayColumnList PhysicianHold
		{
			get
			{
				return _physicianHold;
			}
		}

		internal static DisplayColumnList CarbonCopyPhysician
		{
			get
			{
				return _carbonCopyPhysician;
			}
		}

		internal static DisplayColumnList SystemNotification
		{
			get
			{
				return _systemNotification;
			}
		}

		internal static DisplayColumnList DeficiencyFailureReason
		{
			get
			{
				return _deficiencyFailureReason;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Display columns for correction task.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetCorrectionTaskColumns(string datasource)
		{
			// The metadata list for this datasource supplies the headers of the chart fields
			// (chart number, facility, admit date, discharge date, MRN), while the task-specific
			// headers come from localized strings, so headers follow each datasource's own labels.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// A new list with new column objects is built on every call, so a caller may change
			// this result without affecting any other caller.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("StatusName", Strings.GetString("STR_RC_CORRECTION_TASK_STATUS"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true
				})

				.AddDisplayColumn(new DisplayColumn("DateCreated", Strings.GetString("STR_RC_CORRECTION_TASK_REQUEST_DATE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				})

				.AddDisplayColumn(new DisplayColumn("ChartNumber", metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					// Find is given the enum value cast to long, and the DisplayName of the
					// returned entry becomes the header. The result is dereferenced directly, so
					// this line relies on Find returning an entry for ChartNumber in this
					// datasource.
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn("RequestTypeName", Strings.GetString("STR_RC_CORRECTION_TASK_REQUEST_TYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_DOCUMENTTYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn("FacilityName", metaData.Find((long)ChartMetaDataType.FacilityName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn("AdmitDate", metaData.Find((long)ChartMetaDataType.AdmitDate).DisplayName)
				{
					// AdmitDate and DischargeDate are flagged IsDate here, whereas formatColumn
					// flags the same fields IsDateTime when they come from configured column
					// settings.
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				})

				.AddDisplayColumn(new DisplayColumn("DischargeDate", metaData.Find((long)ChartMetaDataType.DischargeDate).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				})

				.AddDisplayColumn(new DisplayColumn("MRN", metaData.Find((long)ChartMetaDataType.MedicalRecordNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for combined view.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetCombinedViewColumns(string datasource)
		{
			// Only the chart number header comes from metadata; the other five headers are
			// localized strings.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// The status and icon columns repeat the settings of
			// MedRecDocumentColumns.DocumentStatus and Icon but are new objects, so changing the
			// shared fields does not change this layout.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("DocumentStatus", Strings.GetString("STR_RC_STATUS"))
				{
					IsResource = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					ResourceKey = "MRMDocumentStatusIcon"
				})
				.AddDisplayColumn(new DisplayColumn("Icon", Strings.GetString("STR_RC_ICON"), 40)
				{
					DisableFiltering = true
				})
				.AddDisplayColumn(new DisplayColumn("ChartNumber", metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Name", Strings.GetString("STR_RC_NAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("DocumentDate", Strings.GetString("STR_RC_DATE"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				})
				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_TYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				});
		}

		/// <summary>
		/// Display columns for consulting physician requests.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetConsultingPhysicianRequestColumns(string datasource)
		{
			// Used for the chart number, consulting physician and facility headers; the request
			// date and importance headers are localized.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// The chart number and facility fields are named through DataConstants.Chart
			// constants, while ConsultingPhysician, RequestDate and Importance are string
			// literals.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.ChartNumber, metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("ConsultingPhysician", metaData.Find((long)ChartMetaDataType.ConsultingPhysician).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("RequestDate", Strings.GetString("STR_RC_CONSULTING_PHYSICIAN_REQUEST_DATE"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true,
					IsDate = true
				})
				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.FacilityName, metaData.Find((long)ChartMetaDataType.FacilityName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Importance", Strings.GetString("STR_RC_CONSULTING_IMPORTANCE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for change chart failures.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetChangeChartFailuresColumns(string datasource)
		{
			// Two columns only: the chart number, which is the scroll-tip field, and Reason, which
			// is star-sized (StarSizedColumn(1)) rather than auto-sized.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("ChartNumber", metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("Reason", Strings.GetString("STR_RC_UNASSIGN_CHARTS_REASON"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.StarSizedColumn(1)
				});
		}

		/// <summary>
		/// Display columns for change deficiency reanalyst failure reason.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetChangeDeficiencyReanalystFailureReasonColumns(string datasource)
		{
			// Every header except Reason comes from metadata. The ReanalysisUserAssignedName label
			// is used for a field bound as ReanalysisUser, whereas formatColumn binds the same
			// field type to UserAssignedName; the two paths expect different row members.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("ReanalysisUser", metaData.Find((long)ChartMetaDataType.ReanalysisUserAssignedName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("ChartNumber", metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("TypeDisplayName", metaData.Find((long)ChartMetaDataType.IDeficiencyType).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("StatusAbbreviation", metaData.Find((long)ChartMetaDataType.IDeficiencyStatusAbbreviation).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", metaData.Find((long)ChartMetaDataType.DocumentTypeName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Reason", Strings.GetString("STR_RC_UNASSIGN_CHARTS_REASON"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for change correction failures.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetChangeCorrectionFailuresColumns(string datasource)
		{
			// Same status, request type and document type columns as GetCorrectionTaskColumns,
			// preceded by the chart number as scroll-tip field and followed by Reason; dates,
			// facility and MRN are not included.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("ChartNumber", metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true,
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("StatusName", Strings.GetString("STR_RC_CORRECTION_TASK_STATUS"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true
				})

				.AddDisplayColumn(new DisplayColumn("RequestTypeName", Strings.GetString("STR_RC_CORRECTION_TASK_REQUEST_TYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_DOCUMENTTYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Reason", Strings.GetString("STR_RC_UNASSIGN_CHARTS_REASON"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for import review queue by account number failures.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetImportReviewQueueByAccountNumberFailuresColumns(string datasource)
		{
			// Only the chart number label is read from this metadata.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// The single column binds to a member named value and borrows the chart number label
			// as its header, so each row only needs that one member.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("value", metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				});
		}

		/// <summary>
		/// Display columns for import review queue by medical record number failures.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetImportReviewQueueByMRNFailuresColumns(string datasource)
		{
			// Identical to the account-number variant except that the header is the medical record
			// number label.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// Binds to value, like the account-number variant; only the header text differs
			// between the two layouts.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("value", metaData.Find((long)ChartMetaDataType.MedicalRecordNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				});
		}

		/// <summary>
		/// Display columns for patient census screen.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetPatientCensusColumns(string datasource)
		{
			// Every header in the census layout comes from metadata; no localized string is used.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// Columns are added in the order chart number, MRN, last name, first name, unit, bed,
			// room, facility; every field except FacilityName is named through
			// DataConstants.Chart.
			return new DisplayColumnList()

				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.ChartNumber, metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.MedRecNumber, metaData.Find((long)ChartMetaDataType.MedicalRecordNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.LastName, metaData.Find((long)ChartMetaDataType.LastName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.FirstName, metaData.Find((long)ChartMetaDataType.FirstName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.UnitName, metaData.Find((long)ChartMetaDataType.UnitName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.Bed, metaData.Find((long)ChartMetaDataType.Bed).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.Room, metaData.Find((long)ChartMetaDataType.CensusRoom).DisplayName)
				{
					// The room column's header comes from the CensusRoom metadata entry, while the
					// bound field is DataConstants.Chart.Room.
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn("FacilityName", metaData.Find((long)ChartMetaDataType.FacilityName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for physician query list.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetPhysicianQueryListColumns(string datasource)
		{
			// All six headers come from metadata, including the two date columns, which are
			// flagged IsDateTime.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// Binds to DisplayStatusAbbreviation, the same member name formatColumn assigns as
			// IndexName to AnalysisStatus in deficiency contexts, so both layouts read the status
			// from the same row member.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("DisplayStatusAbbreviation", metaData.Find((long)ChartMetaDataType.IDeficiencyStatusAbbreviation).DisplayName)
				{
					// Name is set to the same string that the constructor already received as the
					// first argument.
					Name = "DisplayStatusAbbreviation",
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn(ChartMetaDataType.DocumentTypeName.ToString(), metaData.Find((long)ChartMetaDataType.DocumentTypeName).DisplayName)
				{
					// The field name is produced by the enum's ToString, e.g.
					// ChartMetaDataType.DocumentTypeName gives "DocumentTypeName", so renaming
					// that enum member renames the bound field as well.
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn(ChartMetaDataType.IDeficiencyType.ToString(), metaData.Find((long)ChartMetaDataType.IDeficiencyType).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn(ChartMetaDataType.OpinionToPhysician.ToString(), metaData.Find((long)ChartMetaDataType.OpinionToPhysician).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("DateCreated", metaData.Find((long)ChartMetaDataType.DateCreated).DisplayName)
				{
					// DateCreated is a literal field name, while its header still comes from the
					// DateCreated metadata entry.
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				})
				.AddDisplayColumn(new DisplayColumn(ChartMetaDataType.ResponseDate.ToString(), metaData.Find((long)ChartMetaDataType.ResponseDate).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				});
		}

		/// <summary>
		/// Display columns for patient history dialog.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetPatientHistoryColumns(string datasource)
		{
			// Supplies the unit, room, bed and facility headers; the Date header is localized.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// Only Room uses a DataConstants field name; Date, Unit, Bed and Facility are
			// literals. The Date column is flagged IsDateTime and is not set to wrap.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("Date", Strings.GetString("STR_RC_DATE"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				})
				.AddDisplayColumn(new DisplayColumn("Unit", metaData.Find((long)ChartMetaDataType.UnitName).DisplayName)
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true
				})
				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.Room, metaData.Find((long)ChartMetaDataType.CensusRoom).DisplayName)
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true
				})
				.AddDisplayColumn(new DisplayColumn("Bed", metaData.Find((long)ChartMetaDataType.Bed).DisplayName)
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true
				})
				.AddDisplayColumn(new DisplayColumn("Facility", metaData.Find((long)ChartMetaDataType.FacilityName).DisplayName)
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					TextWrapping = true
				});
		}

		/// <summary>
		/// Display columns for add reason failures.
		/// </summary>
		/// <returns></returns>
		public static DisplayColumnList GetAddChartHoldReasonFailuresColumns()
		{
			// No datasource parameter: every header is a localized string. The hold reason column
			// is bound to Type and is the scroll-tip field; none of the five columns sets
			// TextWrapping.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("Type", Strings.GetString("STR_RC_HOLD_REASON"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true,
				})
				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_DOCUMENTTYPE"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				})
				.AddDisplayColumn(new DisplayColumn("AssignedPhysicianName", Strings.GetString("STR_RC_IDEFICIENCY_ASSIGNED_PHYSICIAN"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				})
				.AddDisplayColumn(new DisplayColumn("Date", Strings.GetString("STR_RC_DATE"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true,
				})
				.AddDisplayColumn(new DisplayColumn("Reason", Strings.GetString("STR_RC_UNASSIGN_CHARTS_REASON"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				});
		}

		/// <summary>
		/// Display columns for chartless documents.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetChartlessDocumentFailuresColumns(string datasource)
		{
			// Headers are localized strings only; the two columns match the Name and
			// DocumentTypeName columns of the chartless documents layout, without its Icon column.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("Name", Strings.GetString("STR_RC_NAME"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_TYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for delete deficiencies failures
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetDeleteDeficienciesFailuresColumns(string datasource)
		{
			// Only the chart number header comes from metadata; the other four are localized.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);

			// DeficiencyID comes first, but the chart number column is the scroll-tip field;
			// Reason is the only column not set to wrap.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("DeficiencyID", Strings.GetString("STR_RC_DEFICIENCY_ID"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn(DataConstants.Chart.ChartNumber, metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})

				.AddDisplayColumn(new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_DOCUMENTTYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn("TypeDisplayName", Strings.GetString("STR_RC_IDEFICIENCY_TYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})

				.AddDisplayColumn(new DisplayColumn("Reason", Strings.GetString("STR_RC_UNASSIGN_CHARTS_REASON"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Sets a DisplayColumn at a given index to a scroll-tip field
		/// </summary>
		/// <param name="columnList"></param>
		/// <param name="index"></param>
		public static void SetScrollTipField(DisplayColumnList columnList, int index)
		{
			// Indexes at or past the end are ignored without an error: with Count 3, index 2 marks
			// the third column and index 3 does nothing. The flag is set on the column object
			// itself, so calling this on a list returned by one of the internal properties changes
			// it for every user of that shared list.
			if (columnList.Count > index)
			{
				((columnList[index]) as DisplayColumn).IsScrollTipField = true;
			}
		}

		/// <summary>
		/// Returns a DisplayColumnList based on a UI context
		/// </summary>
		/// <param name="context"></param>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetMetaDataDisplayColumns(UIContextType context, String datasource)
		{
			// The key ends with the context name, e.g. UIContextType.Notifier gives
			// "MRMUIContextDisplayColumns_Notifier", so each context gets its own key.
			string key = @"MRMUIContextDisplayColumns_" + context.ToString();

			// The lambda is the factory handed to GetDatasourceCollection together with
			// CacheKey.UISpecificMedRecDisplayColumns and the key. It receives a datasource name,
			// reads the ChartColumnSettings configured for this context and that datasource, and
			// converts them with GetChartDisplayColumns.
			return CoreUtility.GetDatasourceCollection(datasource, (ds) => GetChartDisplayColumns(ChartColumnSettings.GetChartColumnSettingsList(context, ds), ds), CacheKey.UISpecificMedRecDisplayColumns, key);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Produces one column for each setting whose FieldType is a named ChartMetaDataType
		/// member, keeping the order of the settings list; empty settings produce an empty list.
		/// </summary>
		private static DisplayColumnList GetChartDisplayColumns(ChartColumnSettingsList columnSettings, String datasource)
		{
			// Fetched once here and reused for every header lookup inside the loop.
			ChartMetaDataList metaData = ChartMetaData.GetChartMetaData(datasource);
			DisplayColumnList columns = new DisplayColumnList();

			foreach (ChartColumnSettings colSettings in columnSettings)
			{
				// ToString on an enum yields the member name, e.g. ChartNumber gives
				// "ChartNumber"; a value with no named member yields its number as text, e.g.
				// "9999".
				string key = colSettings.FieldType.ToString();

				// IsDefined with a string compares against member names, so a numeric string such
				// as "9999" fails and that setting is skipped without adding a column. The result
				// can therefore hold fewer columns than there are settings.
				if (Enum.IsDefined(typeof(ChartMetaDataType), key))
				{
					// The header comes from the metadata entry found by the enum value cast to
					// long; the bound field is the member name from the line above.
					string displayName = metaData.Find((long)colSettings.FieldType).DisplayName;

					DisplayColumn col = new DisplayColumn(key, displayName);

					// Styling is applied before the column is added, so the column is already
					// complete when it enters the list.
					formatColumn(colSettings, col);

					columns.AddDisplayColumn(col);
				}
			}

			return columns;
		}

		/// <summary>
		/// Display columns for the Message Inbox dialog
		/// </summary>
		public static DisplayColumnList GetMessageInboxColumns(Session session)
		{
			// The datasource comes from the session rather than from a string parameter; only the
			// chart number header is read from this metadata.
			var metadata = ChartMetaData.GetChartMetaData(session.DataSourceName);

			// Status and MessageType render through the resource keys MRMMessageStatusIcon and
			// MRMMessageType and have filtering disabled, so they show as templates rather than
			// filterable text.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("Status", Strings.GetString("STR_RC_STATUS"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsResource = true,
					ResourceKey = "MRMMessageStatusIcon",
					DisableFiltering = true
				})
				.AddDisplayColumn(new DisplayColumn("ChartIDNumber", metadata.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("From", Strings.GetString("STR_RC_FROM"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("MessageType", Strings.GetString("STR_RC_MESSAGETYPE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsResource = true,
					ResourceKey = "MRMMessageType",
					DisableFiltering = true
				})
				.AddDisplayColumn(new DisplayColumn("DateSent", Strings.GetString("STR_RC_MAIL_DATE_SENT"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDate = true
				});
		}

		/// <summary>
		/// Display columns for the Grant Chart Access dialog
		/// </summary>
		public static DisplayColumnList GetGrantChartAccessColumns(Session session)
		{
			// Supplies the chart number and facility headers; the request date and user headers
			// are localized.
			var metadata = ChartMetaData.GetChartMetaData(session.DataSourceName);

			// ChartIDNumber is the scroll-tip field and RequestDate is flagged IsDateTime; all
			// four columns wrap and auto-size.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("ChartIDNumber", metadata.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("Facility", metadata.Find((long)ChartMetaDataType.FacilityName).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("RequestDate", Strings.GetString("STR_RC_DATE_REQUESTED"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				})
				.AddDisplayColumn(new DisplayColumn("RequestingUserName", Strings.GetString("STR_RC_REQUESTED_BY_USER"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for Analyst Review Notes.
		/// </summary>
		/// <param name="datasource"></param>
		/// <returns></returns>
		public static DisplayColumnList GetAnalystReviewNotesColumns(string datasource)
		{
			// Only the chart number header comes from metadata.
			var metaData = ChartMetaData.GetChartMetaData(datasource);

			// Title wraps while CreatedByUserName and EntryDate do not; EntryDate is flagged
			// IsDateTime and the chart number is the scroll-tip field.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("ChartNumber", metaData.Find((long)ChartMetaDataType.ChartNumber).DisplayName)
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsScrollTipField = true
				})
				.AddDisplayColumn(new DisplayColumn("Title", Strings.GetString("STR_RC_ANALYST_REVIEW_NOTE_TITLE"))
				{
					TextWrapping = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("CreatedByUserName", Strings.GetString("STR_RC_CREATEDBY"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("EntryDate", Strings.GetString("STR_RC_CREATIONDATE"))
				{
					IsDateTime = true,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for the Review Queues dialog - Admin Queue List tab
		/// </summary>
		/// <returns></returns>
		public static DisplayColumnList GetReviewQueuesAdminQueueListColumns()
		{
			// No parameters and no metadata: all four headers are localized. ActiveCharts and
			// TotalCharts carry no IsInteger flag, unlike the Row column of the document layouts.
			return new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("Name", Strings.GetString("STR_RC_REVIEW_QUEUE_NAME"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("Description", Strings.GetString("STR_RC_REVIEW_QUEUE_DESCRIPTION"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("ActiveCharts", Strings.GetString("STR_RC_ACTIVE_RECORDS_IN_REVIEW_QUEUE"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				})
				.AddDisplayColumn(new DisplayColumn("TotalCharts", Strings.GetString("STR_RC_TOTAL_RECORDS_IN_REVIEW_QUEUE"))
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
		}

		/// <summary>
		/// Display columns for the Notifier Chart Hold List
		/// </summary>
		/// <param name="datasourceName"></param>
		/// <returns></returns>
		public static DisplayColumnList GetNotifierChartHoldListColumns(String datasourceName)
		{
			// The Status column is created with only a field name and header, so it keeps the
			// DisplayColumn defaults instead of the wrap and auto-size settings that formatColumn
			// applies, and it always comes first.
			var columns = new DisplayColumnList
			{
				new DisplayColumn("Status", Strings.GetString("STR_RC_STATUS"))
			};
			// The configured columns for the Notifier context follow Status in their configured
			// order; the context is fixed here and does not depend on the caller.
			columns.AddRange(GetMetaDataDisplayColumns(UIContextType.Notifier, datasourceName));
			return columns;
		}

		/// <summary>
		/// Handles the settings for the columns
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="col"></param>
		private static void formatColumn(ChartColumnSettings settings, DisplayColumn col)
		{

			//Column style is default to auto-sized and no resource
			col.TextWrapping = true;
			// These two defaults apply to every configured field; the switch below overrides only
			// what a given field type needs, and field types with no case keep exactly these
			// settings.
			col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();

			// There is no default branch, so a field type not listed below gets only the wrap and
			// auto-size settings above.
			ChartMetaDataType configuredFieldType = settings.FieldType;

			switch (configuredFieldType)
			{
				// MasterPatientIndex, MedicalRecordNumber and ChartNumber are each drawn through
				// their own resource template, named by ResourceKey, instead of as plain text.
				case ChartMetaDataType.MasterPatientIndex:
					{
						col.IsResource = true;
						col.ResourceKey = "MRMMasterPatientIndexResult";
						break;
					}

				case ChartMetaDataType.MedicalRecordNumber:
					{
						col.IsResource = true;
						col.ResourceKey = "MRMMedicalRecordNumberResult";
						break;
					}

				case ChartMetaDataType.ChartNumber:
					{
						col.IsResource = true;
						col.ResourceKey = "MRMChartNumberResult";
						break;
					}

				// In this configured path AdmitDate and DischargeDate are shown with time
				// (IsDateTime), unlike the IsDate flag used for them in GetCorrectionTaskColumns.
				case ChartMetaDataType.AdmitDate:
				case ChartMetaDataType.DischargeDate:
					{
						col.IsDateTime = true;
						break;
					}

				// ResponseDate and CodingStatusAssignedDateTime get the same IsDateTime flag as
				// the admit and discharge dates.
				case ChartMetaDataType.ResponseDate:
				case ChartMetaDataType.CodingStatusAssignedDateTime:
					{
						col.IsDateTime = true;
						break;
					}

				// These fields are formatted as dates without time.
				case ChartMetaDataType.AnalysisStatusDate:
				case ChartMetaDataType.AnalysisStatusAssignedDate:
				case ChartMetaDataType.DateCheckedIn:
				case ChartMetaDataType.ChartsDateAdded:
					{
						col.IsDate = true;
						break;
					}

				// The document day count is a number and keeps the default formatting.
				case ChartMetaDataType.DocumentDayCount:
					{
						break;
					}

				// ExpirationDate is shown as a date without time, like the four cases grouped
				// above.
				case ChartMetaDataType.ExpirationDate:
					{
						col.IsDate = true;
						break;
					}

				// BalanceDue is the only field flagged IsCurrency; its content is left-aligned.
				case ChartMetaDataType.BalanceDue:
					{
						col.IsCurrency = true;
						col.ContentHorizontalAlignment = HorizontalAlignment.Left;
						break;
					}

				// LengthOfStay is drawn through the LengthOfStayColumn resource template.
				case ChartMetaDataType.LengthOfStay:
					{
						col.IsResource = true;
						col.ResourceKey = "LengthOfStayColumn";
						break;
					}

				// Only the alignment changes; wrapping and auto-size stay as set above.
				case ChartMetaDataType.BalanceForwardFileNumber:
					{
						col.ContentHorizontalAlignment = HorizontalAlignment.Left;
						break;
					}

				// Delinquency is drawn as an icon through the MRMDelinquencyLevelIcon template.
				case ChartMetaDataType.Delinquency:
					{
						col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();
						col.IsResource = true;
						col.ResourceKey = "MRMDelinquencyLevelIcon";
						break;
					}

				// The context tests run in order and the first match wins: Coding, then Analysis,
				// Disclosure or StaleVerification, then any deficiency context, then ReviewQueue,
				// then ImportReview. Because IsDeficiencyUIContext is tested before ReviewQueue
				// and ImportReview, a context that satisfied it would take the deficiency branch.
				// Any other context leaves the column bound to AnalysisStatus with the default
				// styling.
				case ChartMetaDataType.AnalysisStatus:
					{
						if (settings.Context == UIContextType.Coding)
						{
							col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();
							col.IsResource = true;
							col.ResourceKey = "CodingStatusIconColumn";
							col.DisableFiltering = true;
						}
						else if (settings.Context == UIContextType.Analysis
						         || settings.Context == UIContextType.Disclosure
						         || settings.Context == UIContextType.StaleVerification)
						{
							// Analysis, Disclosure and StaleVerification share one icon template
							// and keep the auto-size set at the top of the method.
							col.IsResource = true;
							col.ResourceKey = "AnalysisStatusIconColumn";
							col.DisableFiltering = true;
						}
						else if (settings.IsDeficiencyUIContext)
						{
							col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();
							// In deficiency contexts the column reads DisplayStatusAbbreviation,
							// the same member bound in GetPhysicianQueryListColumns, rather than a
							// member named AnalysisStatus.
							col.IndexName = "DisplayStatusAbbreviation";
						}
						else if (settings.Context == UIContextType.ReviewQueue)
						{
							col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();
							col.IsResource = true;
							col.ResourceKey = "ReviewQueueChartStatusIconColumn";
							col.DisableFiltering = true;
						}
						else if (settings.Context == UIContextType.ImportReview)
						{
							col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();
							// Import review shows the status as plain text from StatusName, with
							// filtering disabled.
							col.IndexName = "StatusName";
							col.DisableFiltering = true;
						}
						break;
					}

				// Origin and source share the MRMDocumentIDToNAStyle template.
				case ChartMetaDataType.MRMDocumentOrigin:
				case ChartMetaDataType.MRMDocumentSource:
					{
						col.IsResource = true;
						col.ResourceKey = "MRMDocumentIDToNAStyle";
						break;
					}

				// MRMIsStat is drawn through the MRMDeficiencyStatColumn template.
				case ChartMetaDataType.MRMIsStat:
					{
						col.IsResource = true;
						col.ResourceKey = "MRMDeficiencyStatColumn";
						break;
					}

				// Review queue expiration date and expired flag each use their own resource
				// template.
				case ChartMetaDataType.ReviewQueueChartExpirationDate:
					{
						col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();
						col.IsResource = true;
						col.ResourceKey = "ReviewQueueChartExpirationDateColumn";
						break;
					}

				case ChartMetaDataType.ReviewQueueChartExpired:
					{
						col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();
						col.IsResource = true;
						col.ResourceKey = "ReviewQueueChartExpiredColumn";
						break;
					}

				// In ReviewQueue the IndexName is set to the member name, which equals the
				// column's own field name; in every other context IndexName is left unset.
				case ChartMetaDataType.PrimarySignerName:
					{
						if (settings.Context == UIContextType.ReviewQueue)
						{
							col.IndexName = ChartMetaDataType.PrimarySignerName.ToString();
						}
						break;
					}

				case ChartMetaDataType.SecondarySignerName:
					{
						// Same rule as PrimarySignerName: IndexName is set only in ReviewQueue.
						if (settings.Context == UIContextType.ReviewQueue)
						{
							col.IndexName = ChartMetaDataType.SecondarySignerName.ToString();
						}
						break;
					}

				// The column keeps the ReanalysisUserAssignedName field name but reads the
				// UserAssignedName member through IndexName.
				case ChartMetaDataType.ReanalysisUserAssignedName:
					{
						col.IndexName = "UserAssignedName";
						break;
					}

				// RejectedDate reads the DateCreated member and is shown with time.
				case ChartMetaDataType.RejectedDate:
					{
						col.IndexName = "DateCreated";
						col.IsDateTime = true;
						break;
					}

				// The column reads RequestTypeName; the next case reads DocumentTypeName in the
				// same way.
				case ChartMetaDataType.AssignmentRequestTypeName:
					{
						col.IndexName = "RequestTypeName";
						break;
					}

				case ChartMetaDataType.AssignedDocumentTypeName:
					{
						col.IndexName = "DocumentTypeName";
						break;
					}

				// The only case that turns wrapping off. The auto-size default is replaced by a
				// fixed width of 160, and the tooltip is enabled.
				case ChartMetaDataType.ChartRejectReason:
					{
						col.IsResource = true;
						col.ResourceKey = "ChartRejectReasonColumn";
						col.Size = DisplayColumn.SizeInfo.FixedColumnsWidth(160);
						col.TextWrapping = false;
						col.HasToolTip = true;
						break;
					}

				case ChartMetaDataType.ChartHoldType:
					{
						// IndexName DisplayType applies in every context; the resource template
						// and the fixed width of 120 apply only in HoldList.
						col.IndexName = "DisplayType";
						if (settings.Context == UIContextType.HoldList)
						{
							col.IsResource = true;
							col.ResourceKey = "ChartHoldTypeColumn";
							col.Size = DisplayColumn.SizeInfo.FixedColumnsWidth(120);
						}
						break;
					}

				case ChartMetaDataType.ChartHoldReason:
					{
						// Outside HoldList, ChartHoldReason keeps the default wrapping and
						// auto-size with no template.
						if (settings.Context == UIContextType.HoldList)
						{
							col.IsResource = true;
							col.ResourceKey = "ChartHoldReasonColumn";
							col.Size = DisplayColumn.SizeInfo.FixedColumnsWidth(160);
						}
						break;
					}

				// DeficiencyCompletionDate is shown with time.
				case ChartMetaDataType.DeficiencyCompletionDate:
					{
						col.IsDateTime = true;
						break;
					}

				case ChartMetaDataType.DaysSinceDischarge:
					{
						// DaysSinceDischarge reads the member named by
						// DataConstants.Chart.DaysSinceDischarge and is flagged IsLong.
						col.IndexName = DataConstants.Chart.DaysSinceDischarge;
						col.IsLong = true;
						break;
					}
			}
		}

		#endregion

		#region Nested Types

		/// <summary>
		/// Holds column objects shared by the document layouts. The fields are initialized when
		/// this nested class is first used, which happens during DisplayColumns' static
		/// constructor, so their headers are resolved at that same moment. The class is private, so
		/// only DisplayColumns can reach these public fields.
		/// </summary>
		private static class MedRecDocumentColumns
		{
			/// <summary>
			/// Row is used only by the full document layout; it is flagged IsInteger and has
			/// filtering disabled.
			/// </summary>
			public static DisplayColumn Row = new DisplayColumn("Row", Strings.GetString("STR_RC_ROWNUMBER_COLUMN_HEADER"))
			{
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsInteger = true,
				DisableFiltering = true
			};

			/// <summary>
			/// Drawn through the MRMDocumentStatusIcon template; shared by both document lists.
			/// </summary>
			public static DisplayColumn DocumentStatus = new DisplayColumn("DocumentStatus", Strings.GetString("STR_RC_STATUS"))
			{
				IsResource = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				ResourceKey = "MRMDocumentStatusIcon"
			};

			/// <summary>
			/// Takes 40 as a third constructor argument instead of a Size setting and has filtering
			/// disabled.
			/// </summary>
			public static DisplayColumn Icon = new DisplayColumn("Icon", Strings.GetString("STR_RC_ICON"), 40)
			{
				DisableFiltering = true
			};

			/// <summary>
			/// The scroll-tip field of both document lists.
			/// </summary>
			public static DisplayColumn Name = new DisplayColumn("Name", Strings.GetString("STR_RC_NAME"))
			{
				TextWrapping = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsScrollTipField = true
			};

			/// <summary>
			/// Visible and wrapped here; the tree layout defines its own hidden, grouped version
			/// instead of using this one.
			/// </summary>
			public static DisplayColumn DocumentTypeName = new DisplayColumn("DocumentTypeName", Strings.GetString("STR_RC_TYPE"))
			{
				TextWrapping = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			};

			/// <summary>
			/// Flagged IsDate, so shown without time, and not set to wrap.
			/// </summary>
			public static DisplayColumn DocumentDate = new DisplayColumn("DocumentDate", Strings.GetString("STR_RC_DATE"))
			{
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsDate = true
			};
		}

		#endregion
	}
}
