/*
 * Builds the grid column layouts for the release-of-information screens. Each layout is a
 * DisplayColumnList of DisplayColumn entries. Each entry names a data field and a header and
 * carries flags for sizing, wrapping, filtering and resource template keys. Fixed layouts are
 * built once in the static constructor and shared through read-only properties. The log and
 * rejection layouts are rebuilt on every read. Patient and chart layouts are built per datasource,
 * taking header text from chart metadata and choosing identifier columns from the ROI system
 * settings' patient identifier method. GetMetaDataDisplayColumns turns a context's ROI column
 * settings into columns through GetROIDisplayColumns and formatColumn.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using DisplayColumn = Meldanix.Common.Canvas.DisplayColumn;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// Holds only static members. The two global:: qualified calls below reach a different class
	/// with the same simple name.
	/// </summary>
	public static class DisplayColumns
	{
		/// <summary>
		/// Each of these fields is assigned once in the static constructor and returned as-is by
		/// its property, so every caller receives the same list object and any change made through
		/// one caller is seen by all later readers.
		/// </summary>
		private static DisplayColumnList _roiRequestFailureReason;
		private static DisplayColumnList _roiRequesters;
		private static DisplayColumnList _deletedDocuments;
		private static DisplayColumnList _reorderDocuments;
		private static DisplayColumnList _attachmentDisplayColumns;
		private static DisplayColumnList _externalItems;
		private static DisplayColumnList _pricingItems;

		/// <summary>
		/// Runs once, before the first use of any member of the class. Headers fetched here through
		/// Strings.GetString are therefore looked up a single time, unlike the log and rejection
		/// properties further down, which fetch them on each read.
		/// </summary>
		static DisplayColumns()
		{
			// The failure-reason layout is a non-wrapping auto-sized ID column shown as a long
			// value, followed by a wrapping Reason column.
			DisplayColumnList failureReasonWithId = new DisplayColumnList().AddDisplayColumn(new DisplayColumn("ID",
				Strings.GetString("STR_RC_ROI_REQUEST_ID"))
			{
				TextWrapping = false,
				IsLong = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});
			// StarSizedColumn(1) gives Reason the star-sized share of the grid width, while the ID
			// column sizes to its content.
			_roiRequestFailureReason = failureReasonWithId.AddDisplayColumn(new DisplayColumn("Reason",
				Strings.GetString("STR_RC_REASON"))
			{
				TextWrapping = true,
				Size = DisplayColumn.SizeInfo.StarSizedColumn(1)
			});

			// The requester layout has eight auto-sized columns, added in this order: Name,
			// LocationName, CompanyName, Phone, Fax, Email, Relationship.
			DisplayColumnList requestersWithName = new DisplayColumnList().AddDisplayColumn(new DisplayColumn("Name",
				Strings.GetString("STR_RC_ROI_REQUESTER_NAME"))
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});
			DisplayColumnList requestersWithLocation = requestersWithName.AddDisplayColumn(new DisplayColumn("LocationName",
				Strings.GetString("STR_RC_ROI_REQUESTER_LOCATION"))
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});
			DisplayColumnList requestersWithCompany = requestersWithLocation.AddDisplayColumn(new DisplayColumn("CompanyName",
				Strings.GetString("STR_RC_ROI_REQUESTER_COMPANY"))
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});
			// Phone and Fax are drawn through the named resource templates instead of plain text.
			// These two entries do not set TextWrapping.
			DisplayColumnList requestersWithPhone = requestersWithCompany.AddDisplayColumn(new DisplayColumn("Phone",
				Strings.GetString("STR_RC_ROI_REQUESTER_PHONE"))
			{
				IsResource = true,
				ResourceKey = "RequesterPhoneColumn",
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});
			DisplayColumnList requestersWithFax = requestersWithPhone.AddDisplayColumn(new DisplayColumn("Fax",
				Strings.GetString("STR_RC_ROI_REQUESTER_FAX"))
			{
				IsResource = true,
				ResourceKey = "RequesterFaxColumn",
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});
			DisplayColumnList requestersWithEmail = requestersWithFax.AddDisplayColumn(new DisplayColumn("Email",
				Strings.GetString("STR_RC_ROI_REQUESTER_EMAIL"))
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});
			_roiRequesters = requestersWithEmail.AddDisplayColumn(new DisplayColumn("Relationship",
				Strings.GetString("STR_RC_ROI_REQUESTER_RELATIONSHIP"))
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});

			// The first column of this layout is the remove column. The field name roiDeleteColumn
			// recurs in the reorder and external-item layouts and in GetRequestPatientListColumns,
			// and only the ResourceKey tells them apart. It has an empty header and filtering
			// turned off.
			DisplayColumnList deletedWithRemove = new DisplayColumnList().AddDisplayColumn(new DisplayColumn("roideletecolumn",
				string.Empty)
			{
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsResource = true,
				ResourceKey = "DeletedDocumentRemoveColumn",
				DisableFiltering = true
			});
			// Document handle, shown as a long value and not filterable.
			DisplayColumnList deletedWithId = deletedWithRemove.AddDisplayColumn(new DisplayColumn("ID",
				Strings.GetString("STR_RC_DOCUMENTHANDLE"))
			{
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsLong = true,
				DisableFiltering = true
			});
			// Only the name column is star-sized, so it takes the leftover width. It is also
			// marked as the scroll-tip field.
			_deletedDocuments = deletedWithId.AddDisplayColumn(new DisplayColumn("Name",
				Strings.GetString("STR_RC_DOCUMENT_NAME_COLUMN_HEADER"))
			{
				ResourceKey = "DeletedDocumentNameColumn",
				TextWrapping = false,
				IsResource = true,
				Size = DisplayColumn.SizeInfo.StarSizedColumn(1),
				IsScrollTipField = true
			});

			// In the reorder layout every column has filtering disabled. The remove, sequence and
			// name columns use resource templates, and the two date columns are shown as
			// date-times.
			DisplayColumnList reorderWithRemove = new DisplayColumnList().AddDisplayColumn(new DisplayColumn("roideletecolumn",
				string.Empty)
			{
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsResource = true,
				ResourceKey = "DocumentReorderRemoveColumn",
				DisableFiltering = true
			});
			DisplayColumnList reorderWithSequence = reorderWithRemove.AddDisplayColumn(new DisplayColumn("Sequence",
				Strings.GetString("STR_RC_SEQUENCE_NUMBER_COLUMN_HEADER"))
			{
				TextWrapping = false,
				ResourceKey = "DocumentReorderSequenceColumn",
				IsResource = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList reorderWithName = reorderWithSequence.AddDisplayColumn(new DisplayColumn("Name",
				Strings.GetString("STR_RC_DOCUMENT_NAME_COLUMN_HEADER"))
			{
				TextWrapping = false,
				ResourceKey = "DocumentReorderNameColumn",
				IsResource = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList reorderWithDocumentDate = reorderWithName.AddDisplayColumn(new DisplayColumn("DocumentDate",
				Strings.GetString("STR_RC_DOCUMENT_DATE_COLUMN_HEADER"))
			{
				IsDateTime = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			_reorderDocuments = reorderWithDocumentDate.AddDisplayColumn(new DisplayColumn("DateAdded",
				Strings.GetString("STR_RC_DATE_ADDED_COLUMN_HEADER"))
			{
				IsDateTime = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});

			// The attachment layout has one visible column: the document name, star-sized and used
			// as the scroll tip. Every other column here is hidden.
			DisplayColumnList attachmentsWithName = new DisplayColumnList().AddDisplayColumn(new DisplayColumn("Name",
				Strings.GetString("STR_RC_NAME"))
			{
				ResourceKey = "DocumentNameColumn",
				TextWrapping = false,
				IsResource = true,
				Size = DisplayColumn.SizeInfo.StarSizedColumn(1),
				IsScrollTipField = true
			});
			// The hidden columns carry GroupIndex values from 3 on DocumentTypeName down to 0 on
			// MasterPatientTitle. That is the reverse of the order in which they are added, so
			// reordering these calls does not change their GroupIndex ranking.
			DisplayColumnList attachmentsWithDocumentType = attachmentsWithName.AddDisplayColumn(new DisplayColumn("DocumentTypeName",
				string.Empty)
			{
				GroupIndex = 3,
				IsVisible = false
			});
			DisplayColumnList attachmentsWithChartGroup = attachmentsWithDocumentType.AddDisplayColumn(new DisplayColumn("ChartGroupValue",
				string.Empty)
			{
				GroupIndex = 2,
				IsVisible = false
			});
			DisplayColumnList attachmentsWithMedicalRecord = attachmentsWithChartGroup.AddDisplayColumn(new DisplayColumn("MedicalRecordTitle",
				string.Empty)
			{
				GroupIndex = 1,
				IsVisible = false
			});
			DisplayColumnList attachmentsWithMasterPatient = attachmentsWithMedicalRecord.AddDisplayColumn(new DisplayColumn("MasterPatientTitle",
				string.Empty)
			{
				GroupIndex = 0,
				IsVisible = false
			});
			// AttachmentOrderLocation is hidden and has no GroupIndex, so it is present in the
			// layout without taking part in the indexed grouping.
			_attachmentDisplayColumns = attachmentsWithMasterPatient.AddDisplayColumn(new DisplayColumn("AttachmentOrderLocation",
				string.Empty)
			{
				IsVisible = false
			});

			// External items: remove column, description, then quantity and total cost drawn
			// through resource templates. Filtering is off on all four.
			DisplayColumnList externalWithRemove = new DisplayColumnList().AddDisplayColumn(new DisplayColumn("roideletecolumn",
				string.Empty)
			{
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsResource = true,
				ResourceKey = "ExternalItemRemoveColumn",
				DisableFiltering = true
			});
			DisplayColumnList externalWithDescription = externalWithRemove.AddDisplayColumn(new DisplayColumn("Description",
				Strings.GetString("STR_RC_EXTITEM_DESCRIPTION_HEADER"))
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList externalWithQuantity = externalWithDescription.AddDisplayColumn(new DisplayColumn("Quantity",
				Strings.GetString("STR_RC_EXTITEM_QUANTITY_HEADER"))
			{
				IsResource = true,
				ResourceKey = "ExternalItemQuantityColumn",
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			_externalItems = externalWithQuantity.AddDisplayColumn(new DisplayColumn("TotalCost",
				Strings.GetString("STR_RC_EXTITEM_TOTAL_COST_HEADER"))
			{
				IsResource = true,
				ResourceKey = "ExternalItemTotalCostColumn",
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});

			// Pricing items: description, cost, quantity and total. Cost and total are flagged as
			// currency and quantity as a long value. None of the four columns can be filtered.
			DisplayColumnList pricingWithName = new DisplayColumnList().AddDisplayColumn(new DisplayColumn("Name",
				Strings.GetString("STR_RC_ROI_BILLING_ITEM_DESCRIPTION"))
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList pricingWithCost = pricingWithName.AddDisplayColumn(new DisplayColumn("Cost",
				Strings.GetString("STR_RC_ROI_BILLING_ITEM_COST"))
			{
				IsCurrency = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList pricingWithQuantity = pricingWithCost.AddDisplayColumn(new DisplayColumn("Quantity",
				Strings.GetString("STR_RC_ROI_BILLING_ITEM_QUANTITY"))
			{
				IsLong = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			_pricingItems = pricingWithQuantity.AddDisplayColumn(new DisplayColumn("TotalCost",
				Strings.GetString("STR_RC_ROI_BILLING_ITEM_TOTAL"))
			{
				IsCurrency = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
		}

		/// <summary>
		/// Builds a new list on each call. Headers come from the datasource's chart metadata, so
		/// they follow that datasource's field labels. The identifier method comes from the
		/// datasource's ROI system settings.
		/// </summary>
		public static DisplayColumnList GetMedicalRecordsColumns(string datasourceName)
		{
			ChartMetaDataList chartMetaData = ChartMetaData.GetChartMetaData(datasourceName);
			PatientIDMethod patientIdMethod = ROISystemSettings.GetROISystemSettings(datasourceName).PatientIDMethod;
			DisplayColumnList returnDisplayColumnList = new DisplayColumnList();

			DisplayColumnList listWithFirstName = returnDisplayColumnList.AddDisplayColumn(new DisplayColumn("PatientFirstName",
				chartMetaData[ChartMetaDataType.PatientFirstName].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList listWithLastName = listWithFirstName.AddDisplayColumn(new DisplayColumn("PatientLastName",
				chartMetaData[ChartMetaDataType.PatientLastName].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList listWithDob = listWithLastName.AddDisplayColumn(new DisplayColumn("PatientDOB",
				chartMetaData[ChartMetaDataType.PatientDOB].DisplayName)
			{
				IsDate = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList listWithSsn = listWithDob.AddDisplayColumn(new DisplayColumn("PatientSSN",
				chartMetaData[ChartMetaDataType.PatientSSN].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			// The MRN column is always included here, drawn through the ROIRequestMRNListColumn
			// template, whatever the identifier method.
			DisplayColumnList listWithMrn = listWithSsn.AddDisplayColumn(new DisplayColumn("MedicalRecordNumber",
				chartMetaData[ChartMetaDataType.MedicalRecordNumber].DisplayName)
			{
				IsResource = true,
				ResourceKey = "ROIRequestMRNListColumn",
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});

			// Only under the master patient number method is the master patient index column
			// appended, after the MRN column. For any other method the list ends at MRN.
			if (patientIdMethod == PatientIDMethod.MasterPatientNumber)
			{
				listWithMrn.Add(new DisplayColumn("MasterPatientIndexNumber",
					chartMetaData[ChartMetaDataType.MasterPatientIndexNumber].DisplayName)
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					DisableFiltering = true
				});
			}
			return listWithMrn;
		}

		/// <summary>
		/// Takes the request-list patient layout and puts a remove column in front of it. For
		/// example, under the MRN method the result is remove, first name, last name, DOB, MRN.
		/// </summary>
		public static DisplayColumnList GetRequestPatientListColumns(string datasourceName)
		{
			ChartMetaData.GetChartMetaData(datasourceName);
			_ = ROISystemSettings.GetROISystemSettings(datasourceName).PatientIDMethod;
			DisplayColumnList requestPatientListColumns = GetRequestListPatientListColumns(datasourceName);
			// Insert at index 0 makes the remove column the first column, ahead of every patient
			// column.
			requestPatientListColumns.Insert(0, new DisplayColumn("roideletecolumn",
				string.Empty)
			{
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsResource = true,
				ResourceKey = "RequestEditorRemovePatientColumn",
				DisableFiltering = true
			});

			return requestPatientListColumns;
		}

		/// <summary>
		/// Unlike GetMedicalRecordsColumns, this layout shows at most one identifier column, and
		/// its columns keep filtering enabled. Last name is the scroll-tip field.
		/// </summary>
		public static DisplayColumnList GetRequestListPatientListColumns(string datasourceName)
		{
			ChartMetaDataList chartMetaData = ChartMetaData.GetChartMetaData(datasourceName);
			PatientIDMethod patientIdMethod = ROISystemSettings.GetROISystemSettings(datasourceName).PatientIDMethod;

			DisplayColumnList returnDisplayColumnList = new DisplayColumnList();
			DisplayColumnList listWithFirstName = returnDisplayColumnList.AddDisplayColumn(new DisplayColumn("PatientFirstName",
				chartMetaData[ChartMetaDataType.PatientFirstName].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});
			DisplayColumnList listWithLastName = listWithFirstName.AddDisplayColumn(new DisplayColumn("PatientLastName",
				chartMetaData[ChartMetaDataType.PatientLastName].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				IsScrollTipField = true
			});
			DisplayColumnList listWithDob = listWithLastName.AddDisplayColumn(new DisplayColumn("PatientDOB",
				chartMetaData[ChartMetaDataType.PatientDOB].DisplayName)
			{
				IsDate = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn()
			});

			// The identifier column is added through returnDisplayColumnList, the list the chain
			// began from, and that same list is returned. Master patient number gives the MPI
			// column. Medical record number gives an MRN column whose field includes the assigning
			// authority description. Any other method adds no identifier column.
			if (patientIdMethod == PatientIDMethod.MasterPatientNumber)
			{
				returnDisplayColumnList.AddDisplayColumn(new DisplayColumn("MasterPatientIndexNumber",
					chartMetaData[ChartMetaDataType.MasterPatientIndexNumber].DisplayName)
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
			}
			else if (patientIdMethod == PatientIDMethod.MedicalRecordNumber)
			{
				returnDisplayColumnList.AddDisplayColumn(new DisplayColumn("MedicalRecordNumberWithAssigningAuthorityDescription",
					chartMetaData[ChartMetaDataType.MedicalRecordNumber].DisplayName)
				{
					IsResource = true,
					ResourceKey = "ROIRequestMRNListColumn",
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
			}

			return returnDisplayColumnList;
		}

		/// <summary>
		/// The MRN-centred layout leads with the MRN plus assigning authority description, then
		/// facility, first name, last name and DOB. Every column is auto-sized and unfilterable.
		/// The header labels come from the datasource's chart metadata.
		/// </summary>
		public static DisplayColumnList GetMRNDisplayColumns(string datasourceName)
		{
			ChartMetaDataList chartMetaData = ChartMetaData.GetChartMetaData(datasourceName);
			_ = ROISystemSettings.GetROISystemSettings(datasourceName).PatientIDMethod;

			DisplayColumnList returnDisplayColumnList = new DisplayColumnList();
			DisplayColumnList listWithMrn = returnDisplayColumnList.AddDisplayColumn(new DisplayColumn("MedicalRecordNumberWithAssigningAuthorityDescription",
				chartMetaData[ChartMetaDataType.MedicalRecordNumber].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList listWithFacility = listWithMrn.AddDisplayColumn(new DisplayColumn("FacilityName",
				chartMetaData[ChartMetaDataType.Facility].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList listWithFirstName = listWithFacility.AddDisplayColumn(new DisplayColumn("PatientFirstName",
				chartMetaData[ChartMetaDataType.PatientFirstName].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			DisplayColumnList listWithLastName = listWithFirstName.AddDisplayColumn(new DisplayColumn("PatientLastName",
				chartMetaData[ChartMetaDataType.PatientLastName].DisplayName)
			{
				TextWrapping = false,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
			return listWithLastName.AddDisplayColumn(new DisplayColumn("PatientDOB",
				chartMetaData[ChartMetaDataType.PatientDOB].DisplayName)
			{
				IsDate = true,
				Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
				DisableFiltering = true
			});
		}

		/// <summary>
		/// Combines an optional deficiency icon column with the chart metadata columns for the
		/// attachment-list context. The icon column is placed first so it sits left of the metadata
		/// columns.
		/// </summary>
		public static DisplayColumnList GetChartAttachmentListColumns(string datasourceName)
		{
			DisplayColumnList returnDisplayColumnList = new DisplayColumnList();

			// The global:: path is required because inside this class the plain name
			// DisplayColumns would resolve to this class, not the one that takes a UIContextType.
			DisplayColumnList chartMetaDataDisplayColumns = global::Meldanix.Core.MedicalRecords.DisplayColumns.GetMetaDataDisplayColumns(UIContextType.MedicalRecordAttachmentList, datasourceName);
			// Without the deficiencies license, the result holds only the metadata columns, with
			// no icon column and no change to the scroll-tip field.
			if (ReleaseOfInformationUtility.IsLicensedForDeficiencies(datasourceName))
			{
				DisplayColumn deficienciesColumn = new DisplayColumn("HasDeficiencies",
					string.Empty)
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsResource = true,
					ResourceKey = "ROIChartDeficiencyIcon"
				};

				returnDisplayColumnList.Add(deficienciesColumn);

				// The HasItems check guards First(), which would throw on an empty sequence. The
				// first metadata column becomes the scroll-tip field. This sets the flag on the
				// column object obtained from the metadata call, not on a copy.
				if (chartMetaDataDisplayColumns.OfType<DisplayColumn>().HasItems())
				{
					chartMetaDataDisplayColumns.OfType<DisplayColumn>().First().IsScrollTipField = true;
				}
			}

			returnDisplayColumnList.AddRange(chartMetaDataDisplayColumns);

			return returnDisplayColumnList;
		}

		/// <summary>
		/// This property builds a fresh list on every read, so callers may change it without
		/// affecting one another. It holds log date as a date-time, user name, action and detail.
		/// </summary>
		public static DisplayColumnList RequestLogColumns
		{
			get
			{
				DisplayColumnList returnDisplayColumnList = new DisplayColumnList();
				DisplayColumnList listWithLogDate = returnDisplayColumnList.AddDisplayColumn(new DisplayColumn("LogDate",
					Strings.GetString("STR_RC_LOGDATE"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				});
				DisplayColumnList listWithUserName = listWithLogDate.AddDisplayColumn(new DisplayColumn("UserName",
					Strings.GetString("STR_RC_USERNAME"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
				DisplayColumnList listWithAction = listWithUserName.AddDisplayColumn(new DisplayColumn("ActionText",
					Strings.GetString("STR_RC_ACTION"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
				return listWithAction.AddDisplayColumn(new DisplayColumn("MessageText",
					Strings.GetString("STR_RC_DETAIL"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
			}
		}

		/// <summary>
		/// Also rebuilt on every read: log date, status description and user name, all non-wrapping
		/// and auto-sized.
		/// </summary>
		public static DisplayColumnList StatusLogColumns
		{
			get
			{
				DisplayColumnList returnDisplayColumnList = new DisplayColumnList();

				DisplayColumnList listWithLogDate = returnDisplayColumnList.AddDisplayColumn(new DisplayColumn("LogDate",
					Strings.GetString("STR_RC_LOGDATE"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				});
				DisplayColumnList listWithStatus = listWithLogDate.AddDisplayColumn(new DisplayColumn("StatusDescription",
					Strings.GetString("STR_RC_STATUS"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
				return listWithStatus.AddDisplayColumn(new DisplayColumn("UserName",
					Strings.GetString("STR_RC_USERNAME"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
			}
		}

		/// <summary>
		/// Rebuilt on every read. The document ID column has an empty header and is drawn through a
		/// resource template. The date, user and reason-name columns that follow are plain text,
		/// and the final details column uses a template.
		/// </summary>
		public static DisplayColumnList RejectionColumns
		{
			get
			{
				DisplayColumnList returnDisplayColumnList = new DisplayColumnList();
				DisplayColumnList listWithDocId = returnDisplayColumnList.AddDisplayColumn(new DisplayColumn("DocumentID", "")
				{
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsResource = true,
					ResourceKey = "ROIRequestRejectionDocIdColumn"
				});
				DisplayColumnList listWithDate = listWithDocId.AddDisplayColumn(new DisplayColumn("RejectDate",
					Strings.GetString("STR_RC_DATE"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn(),
					IsDateTime = true
				});
				DisplayColumnList listWithUserName = listWithDate.AddDisplayColumn(new DisplayColumn("RejectUserName",
					Strings.GetString("STR_RC_USERNAME"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
				DisplayColumnList listWithReason = listWithUserName.AddDisplayColumn(new DisplayColumn("RejectReasonName",
					Strings.GetString("STR_RC_REASON"))
				{
					TextWrapping = false,
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
				return listWithReason.AddDisplayColumn(new DisplayColumn("RejectReason",
					Strings.GetString("STR_DETAILS"))
				{
					TextWrapping = false,
					IsResource = true,
					ResourceKey = "ROIRequestRejectionReasonColumn",
					Size = DisplayColumn.SizeInfo.AutoSizedColumn()
				});
			}
		}

		/// <summary>
		/// These properties return the lists built in the static constructor, never a copy.
		/// </summary>
		public static DisplayColumnList ROIRequestFailureReason => _roiRequestFailureReason;

		public static DisplayColumnList ROIRequesters => _roiRequesters;

		public static DisplayColumnList ReorderDocuments => _reorderDocuments;

		public static DisplayColumnList Attachments => _attachmentDisplayColumns;

		public static DisplayColumnList ExternalItems => _externalItems;

		public static DisplayColumnList PricingItems => _pricingItems;

		public static DisplayColumnList DeletedDocuments => _deletedDocuments;

		/// <summary>
		/// The key combines a fixed prefix with the context's enum name, so each context gets its
		/// own key. A context named Requests, for example, gives
		/// ROIUIContextDisplayColumns_Requests. The delegate receives the datasource name and
		/// builds the list from that context's column settings for it.
		/// </summary>
		public static DisplayColumnList GetMetaDataDisplayColumns(ROIUIContextType context, string datasource)
		{
			string metadataFieldListCacheKey = "ROIUIContextDisplayColumns_" + context.ToString();
			return CoreUtility.GetDatasourceCollection(datasource, delegate (string ds)
			{
				return GetROIDisplayColumns(ROIColumnSettings.GetROIColumnSettingsList(context, ds), ds);
			}, CacheKey.DisplayColumnCache, metadataFieldListCacheKey);
		}

		/// <summary>
		/// Columns come out in the same order as the settings. A setting produces a column only
		/// when its field type is a declared ROIMetaDataType member.
		/// </summary>
		private static DisplayColumnList GetROIDisplayColumns(ROIColumnSettingsList columnSettings, string datasource)
		{
			ROIMetaDataList roiFieldList = ROIMetaData.GetROIMetaData(datasource);
			DisplayColumnList displayColumns = new DisplayColumnList();

			foreach (ROIColumnSettings settings in columnSettings)
			{
				// For a value that is not a declared member, ToString yields digits such as "42"
				// instead of a name. Enum.IsDefined then returns false, and that setting is
				// skipped.
				string fieldType = settings.FieldType.ToString();
				if (Enum.IsDefined(typeof(ROIMetaDataType), fieldType))
				{
					// The column's field name is the enum member name, and its header is the
					// display name of the ROI metadata entry that has the same numeric value.
					string fieldName = roiFieldList.Find((long)settings.FieldType).DisplayName;
					DisplayColumn displayColumn = new DisplayColumn(fieldType, fieldName);
					formatColumn(settings, displayColumn);
					displayColumns.AddDisplayColumn(displayColumn);
				}
			}
			return displayColumns;
		}

		/// <summary>
		/// Every configurable column starts as non-wrapping and auto-sized, and then gets
		/// type-specific settings. Field types with no case here stay plain text with only those
		/// two defaults.
		/// </summary>
		private static void formatColumn(ROIColumnSettings settings, DisplayColumn col)
		{
			col.TextWrapping = false;
			col.Size = DisplayColumn.SizeInfo.AutoSizedColumn();

			switch (settings.FieldType)
			{
				// Both service-date types are shown as dates, not date-times.
				case ROIMetaDataType.DateOfService:
				case ROIMetaDataType.DateOfServiceRange:
					col.IsDate = true;
					break;
				// For the three patient fields, the column is drawn through a template and its
				// IndexName is set to a separate resolved field. PatientName, for example, uses
				// PatientNameResolved.
				case ROIMetaDataType.PatientName:
					col.IsResource = true;
					col.IndexName = "PatientNameResolved";
					col.ResourceKey = "ROIRequestPatientNameColumn";
					break;
				case ROIMetaDataType.PatientDOB:
					col.IsResource = true;
					col.IndexName = "PatientDOBResolved";
					col.ResourceKey = "ROIRequestPatientDOBColumn";
					break;
				case ROIMetaDataType.PatientNumber:
					col.IsResource = true;
					col.IndexName = "PatientNumberResolved";
					col.ResourceKey = "ROIRequestPatientNumberColumn";
					break;
				// The remaining cases only switch the column to a named resource template and
				// leave IndexName unchanged.
				case ROIMetaDataType.Priority:
					col.IsResource = true;
					col.ResourceKey = "ROIRequestPriorityColumn";
					break;
				case ROIMetaDataType.RequestStatus:
					col.IsResource = true;
					col.ResourceKey = "ROIRequestStatusColumn";
					break;
				case ROIMetaDataType.RequesterPhone:
					col.IsResource = true;
					col.ResourceKey = "RequestRequesterPhoneColumn";
					break;
				case ROIMetaDataType.RequestComment:
					col.IsResource = true;
					col.ResourceKey = "ROIRequestCommentsColumn";
					break;
				case ROIMetaDataType.RequestDaysUntilDueByIdentifier:
					col.IsResource = true;
					col.ResourceKey = "ROIRequestDaysUntilDueColumn";
					break;
				case ROIMetaDataType.RequestDueDate:
					col.IsResource = true;
					col.ResourceKey = "ROIRequestDueDateColumn";
					break;
			}
		}
	}
}
