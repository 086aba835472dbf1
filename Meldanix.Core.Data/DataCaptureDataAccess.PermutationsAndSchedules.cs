/*
 * Data-access methods for capture setup, working through the framework's DataOperation,
 * WhereClause and fluent Select queries. Vendor and identifier rows are read from prebuilt
 * aggregate queries and turned into ICAPVendor and ICAPVendorIdentifier objects. Keyword and
 * document tag permutations are bulk inserted with fresh GUIDs and deleted by document id or by a
 * capture-type range. Five default regular expressions can be seeded, and schedule templates, days
 * and processes can be read, inserted, updated and deleted. Most methods start a new DataOperation
 * for each call, and the update methods read the current row, copy the editable fields onto it and
 * write it back.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Types;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common.DataCapture;
using Meldanix.Data.Legacy;
using Meldanix.Localization;


namespace Meldanix.Core.Data
{
	public partial class DataCaptureDataAccess : DataAccessBase
	{
		/// <summary>
		/// Turns each aggregate row's ailayoutidentifiers part into an ICAPVendorIdentifier. A null
		/// sequence gives an empty list, not null. Each row fetches the same data object once for
		/// every property it sets.
		/// </summary>
		private ICAPVendorIdentifierList populateVendorIdentifierList(IEnumerable<AggregateDataObject> adoList)
		{
			ICAPVendorIdentifierList identifierList = new ICAPVendorIdentifierList();
			if (adoList != null)
			{
				foreach (AggregateDataObject ado in adoList)
				{
					ICAPVendorIdentifier vendorIdentifier = new ICAPVendorIdentifier {
						GUID = ado.GetDataObject<ailayoutidentifiers>(null).aggregateguid,
						IdentifierType = (IdentifierDataTypes)ado.GetDataObject<ailayoutidentifiers>(null).identifiertype,
						IdentifierValue = ado.GetDataObject<ailayoutidentifiers>(null).identifiervalue,
						PageID = ado.GetDataObject<ailayoutidentifiers>(null).pagenum,
						RegExID = ado.GetDataObject<ailayoutidentifiers>(null).zoneregexnum,
						IdentifierPriority = ado.GetDataObject<ailayoutidentifiers>(null).sequencenum,
						VendorID = ado.GetDataObject<ailayoutidentifiers>(null).ailayoutnum
					};
					identifierList.Add(vendorIdentifier);
				}
			}
			return identifierList;
		}

		/// <summary>
		/// Returns all ICAPVendors and their ICAPVendorIdentifiers who belong to a particular external system (ERP).
		/// </summary>
		/// <param name="erpId">External System Id</param>
		/// <returns>List of Vendors and their Identifiers who belong to a particular external system (ERP)</returns>
		public List<Tuple<ICAPVendor, ICAPVendorIdentifier>> GetAllVendorsAndIdentifiersByErpId(long erpId)
		{
			// Stays null unless the query returns rows, so callers get null rather than an empty
			// list when the ERP id has no vendors.
			List<Tuple<ICAPVendor, ICAPVendorIdentifier>> vendorIdentifiers = null;

			IEnumerable<AggregateDataObject> adoList = _getAllVendorsAndIdentifiersByErpId.ExecuteList(NewDataOperation(), erpId);

			if (adoList != null && adoList.HasItems())
			{
				vendorIdentifiers = new List<Tuple<ICAPVendor, ICAPVendorIdentifier>>();

				// Each row builds its own vendor object and identifier object and pairs them in a
				// tuple, so vendor data is not merged across rows.
				foreach (AggregateDataObject ado in adoList)
				{
					// populate ICAPVendor
					ailayouts layout = ado.GetDataObject<ailayouts>(null);
					// VendorDataValue is upper-cased with the invariant culture, so a null
					// ailayoutname throws here.
					ICAPVendor newVendor = new ICAPVendor
					{
						GUID = layout.aggregateguid,
						VendorCompanyID = layout.ailayoutentity,
						VendorStatus = (ICAPVendorStatus)layout.status,
						VendorID = layout.ailayoutnum,
						VendorLabelValue = layout.ailayoutlabel,
						VendorDataValue = layout.ailayoutname.ToUpperInvariant(),
						VendorDataKeywordTypeID = layout.keytypenum,
						ERPSystemID = layout.aierpnum
					};

					// populate ICAPVendorIdentifier
					ailayoutidentifiers identifier = ado.GetDataObject<ailayoutidentifiers>(null);
					ICAPVendorIdentifier newVendorIdentifier = new ICAPVendorIdentifier
					{
						GUID = identifier.aggregateguid,
						IdentifierType = (IdentifierDataTypes)identifier.identifiertype,
						IdentifierValue = identifier.identifiervalue,
						PageID = identifier.pagenum,
						RegExID = identifier.zoneregexnum,
						IdentifierPriority = identifier.sequencenum,
						VendorID = identifier.ailayoutnum
					};

					vendorIdentifiers.Add(new Tuple<ICAPVendor, ICAPVendorIdentifier>(newVendor, newVendorIdentifier));
				}
			}

			return vendorIdentifiers;
		}


		/// <summary>
		///  GET All Tag Permutations, Static query join 3 objects together (aitags, aitagclasses, aitagclassentries)
		/// </summary>
		/// <returns>ICTagPermutationList.</returns>
		public ICTagPermutationList GetKeywordTagPermutations()
		{
			// The prebuilt static query does the joins; the rows are mapped straight into the
			// permutation list type.
			return _getAllAPKeywordTags.ExecuteListAs<ICTagPermutationList>(NewDataOperation());
		}

		/// <summary>	
		/// Specific function to save a list of aitag permutations wrapped in a ICTagPermutationList.
		/// </summary>
		/// <param name="list">ICTagPermutationList containing records to save.</param>
		/// <returns>true if list passed was saved.</returns>
		public bool SaveKeywordTagPermutations(ICTagPermutationList list)
		{
			// Starts true and only ever flips to false, so an empty list counts as saved.
			bool isSaved = true;

			// The loop keeps inserting after a failed insert, so one bad record returns false but
			// does not stop the rest from being written. A null list throws.
			foreach (ICTagPermutation permutation in list)
			{
				// Replaces any existing Guid with a new one in braced, upper-case form, for
				// example {3F2504E0-4F89-11D3-9A0C-0305E82C3301}.
				permutation.Guid = Guid.NewGuid().ToString("B").ToUpper();
				if (!NewDataOperation().Insert(permutation))
				{
					isSaved = false;
				}
			}
			return isSaved;
		}

		/// <summary>
		/// Deletes document classification permutations whose aiitemtypetags ITEMTYPENUM equals
		/// docId. The result is the framework's delete status.
		/// </summary>
		public bool RemoveDocPermutationByDocumentId(long docId)
		{
			bool isDeleted = true;
			WhereClause where = new WhereClause();
			where.Add((DatabaseColumn)aiitemtypetags.Columns.ITEMTYPENUM, docId, Operator.Equals);

			bool success = NewDataOperation().Delete<ICDocumentClassificationPermutation>(where);
			if (!success)
			{
				isDeleted = false;
			}
			return isDeleted;
		}

		/// <summary>
		/// Deletes tag permutations whose aitags ITEMTYPENUM equals docId. Like the document
		/// variant, it returns the delete call's status unchanged.
		/// </summary>
		public bool RemoveTagPermutationByDocId(long docId)
		{
			bool isDeleted = true;
			WhereClause where = new WhereClause();
			where.Add((DatabaseColumn)FenteLor.aitags.Columns.ITEMTYPENUM, docId, Operator.Equals);

			bool success = NewDataOperation().Delete<ICTagPermutation>(where);
			if (!success)
			{
				isDeleted = false;
			}
			return isDeleted;
		}

		/// <summary>
		/// This function is to remove doc tag permutations where the masterdata types are within the given bounds
		/// </summary>
		/// <param name="lowerBound">Lowest captureDataType num (i.e primary key for masterdatatype)</param>
		/// <param name="upperBound">Highest captureDataType num (i.e primary key for masterdatatype)</param>
		/// <returns>boolean status of deletion success</returns>
		public bool RemoveDocPermutationByBounds(long lowerBound, long upperBound)
		{
			bool isDeleted = true;
			// The two Value placeholders are filled in order by the execute arguments: lowerBound
			// for the >= test and upperBound for the <= test, so both ends are inclusive. Distinct
			// gives each document type id only once.
			IQuery lookUpDocIds = Select.Distinct.Columns(FenteLor.aikeywordmap.Columns.ITEMTYPENUM)
				.From<FenteLor.aikeywordmap>()
				.Where.Column((DatabaseColumn)FenteLor.aikeywordmap.Columns.CAPTUREDATATYPENUM).GreaterThanEquals.Value
				.And.Column((DatabaseColumn)FenteLor.aikeywordmap.Columns.CAPTUREDATATYPENUM).LessThanEquals.Value.EndQuery;

			ICMappedDataTypeList dataTypeIds = new ICMappedDataTypeList();
			dataTypeIds = lookUpDocIds.ExecuteListAs<ICMappedDataTypeList>(NewDataOperation(),lowerBound,upperBound);
			// For bounds 10 and 20, every document type mapped to capture type 10 through 20 has
			// its permutations deleted one id at a time. If lowerBound exceeds upperBound, nothing
			// matches and the method returns true.
			foreach (ICMappedDataType dataType in dataTypeIds)
			{
				// A failed delete for one document type is recorded, but the loop still goes on to
				// the remaining ids.
				if (!RemoveDocPermutationByDocumentId(dataType.DocumentTypeID))
				{
					isDeleted = false;
				}
			}
			return isDeleted;
		}

		/// <summary>
		/// This function is to remove tag permutations where the masterdata types are within the given bounds
		/// </summary>
		/// <param name="lowerBound">Lowest captureDataType num (i.e primary key for masterdatatype)</param>
		/// <param name="upperBound">Highest captureDataType num (i.e primary key for masterdatatype)</param>
		/// <returns>boolean status of deletion success</returns>
		public bool RemoveTagPermutationByBounds(long lowerBound, long upperBound)
		{
			bool isDeleted = true;
			// Both conditions go into one WhereClause, so one delete covers the inclusive range
			// from lowerBound to upperBound on aitags CAPTURETYPENUM.
			WhereClause where = new WhereClause();
			where.Add((DatabaseColumn)FenteLor.aitags.Columns.CAPTURETYPENUM,lowerBound, Operator.GreaterThanEqualTo);
			where.Add((DatabaseColumn)FenteLor.aitags.Columns.CAPTURETYPENUM,upperBound, Operator.LessThanEqualTo);

			bool success = NewDataOperation().Delete<ICTagPermutation>(where);
			if (!success)
			{
				isDeleted = false;
			}
			return isDeleted;
		}

		/// <summary>
		/// Works the same way as SaveKeywordTagPermutations, but for document classification
		/// permutations. Each one gets a new braced, upper-case Guid and is inserted on its own. It
		/// returns false if any insert fails and true for an empty list.
		/// </summary>
		public bool SaveDocumentTagPermutations(ICDocumentClassificationPermutationList list)
		{
			bool isSaved = true;

			foreach (ICDocumentClassificationPermutation docPermutation in list)
			{
				docPermutation.Guid = Guid.NewGuid().ToString("B").ToUpper();
				if (!NewDataOperation().Insert(docPermutation))
				{
					isSaved = false;
				}
			}
			return isSaved;
		}

		/// <summary>
		/// Get the first entry in the table for the first default acregex. In the current
		/// implementation, there should only ever be 5 entries.
		/// </summary>
		public ACRegExDataList GetFirstDefaultACRegEx()
		{
			WhereClause firstRegExItem = new WhereClause();
			// Id 51 is the US phone number record that PopulateDefaultACRegEx writes first, so a
			// non-empty result shows that record is stored.
			firstRegExItem.Add((DatabaseColumn)(zoneregexdata.Columns.ZONEREGEXNUM), 51, Operator.Equals);
			return NewDataOperation().SelectList<ACRegExDataList>(firstRegExItem);
		}

		/// <summary>
		/// Populates the regular expression table with expressions that have already been defined.
		/// </summary>
		public void PopulateDefaultACRegEx()
		{
			// Builds five records with ids 51 to 55 and localized descriptions, then writes them
			// in that order.
			DataObjectListBase<ACRegExData> regExDataList = new ACRegExDataList();

			ACRegExData phoneNumRegEx = new ACRegExData();
			phoneNumRegEx.RegExID = 51;
			phoneNumRegEx.RegEx = @"[1]?[- .]?\((?<areacode>[2-9]\d{2})\)[- .]?(?<prefix>\d{3})[- .]?(?<linenumber>\d{4})";
			phoneNumRegEx.RegExDescription = Strings.GetString("STR_RC_DC_REGEX_DESCRIPTION_US_PHONE_NUMBER");
			regExDataList.Add(phoneNumRegEx);

			ACRegExData addrRegEx = new ACRegExData();
			addrRegEx.RegExID = 52;
			addrRegEx.RegEx = @"(?<street>\d+(?:\s?\w+)?\s\w+|P\.?O\.?\s?BOX)(?:\s\w+)*\.?(?<street2>\s\w*\.?\s\d*(?:[A-Z\.,]+)?)?\s(?<city>(?:\w{1,}(?:\.?)\s)?(?:\w{2,}(?:\s\w+)?))(?:\W)?\s(?<state>Alabama|AL|Alaska|AK|Arizona|AZ|Arkansas|AR|California|CA|Colorado|CO|Connecticut|CT|Delaware|DE|Florida|FL|Georgia|GA|Hawaii|HI|Idaho|ID|Illinois|IL|Indiana|IN|Iowa|IA|Kansas|KS|Kentucky|KY|Louisiana|LA|Maine|ME|Maryland|MD|Massachusetts|MA|Michigan|MI|Minnesota|MN|Mississippi|MS|Missouri|MO|Montana|MT|Nebraska|NE|Nevada|NV|New Hampshire|NH|New Jersey|NJ|New Mexico|NM|New York|NY|North Carolina|NC|North Dakota|ND|Ohio|OH|Oklahoma|OK|Oregon|OR|Pennsylvania|PA|Rhode Island|RI|South Carolina|SC|South Dakota|SD|Tennessee|TN|Texas|TX|Utah|UT|Vermont|VT|Virginia|VA|Washington|WA|West Virginia|WV|Wisconsin|WI|Wyoming|WY|American Samoa|AS|District of Columbia|DC|Federated States of Micronesia|FM|Guam|GU|Marshall Islands|MH|Northern Mariana Islands|MP|Palau|PW|Puerto Rico|PR|Virgin Islands|VI|Armed Forces Africa|AE|Armed Forces Americas|AA|Armed Forces Canada|Armed Forces Europe|Armed Forces Middle East|Armed Forces Pacific|AP)\s?(?<postalcode>\d{5})(?:\W(?<zipplus4>\d{4}))?";
			addrRegEx.RegExDescription = Strings.GetString("STR_RC_DC_REGEX_DESCRIPTION_US_FULL_STREET_ADDRESS");
			regExDataList.Add(addrRegEx);

			ACRegExData emailRegEx = new ACRegExData();
			emailRegEx.RegExID = 53;
			emailRegEx.RegEx = @"(?<username>[A-Za-z0-9!#$%'*+-/=?^_`{|}~.]+)@(?<domain>[[A-Za-z0-9-_]+)\.(?<topleveldomain>COM|NET|ORG|BIZ|AERO|ASIA|CAT|COOP|INFO|INT|JOBS|MOBI|MUSEUM|NAME|PRO|TEL|TRAVEL|GOV|XXX|EDU|MIL)(?:\.[A-Z]{2})?";
			emailRegEx.RegExDescription = Strings.GetString("STR_RC_DC_REGEX_DESCRIPTION_EMAIL_ADDRESS");
			regExDataList.Add(emailRegEx);

			ACRegExData urlRegEx = new ACRegExData();
			urlRegEx.RegExID = 54;
			urlRegEx.RegEx = @"(?:(?:http|https)?://)?(?:www\.)?(?<servername>[A-Za-z0-9-_]+)\.(?<domainname>COM|NET|ORG|BIZ|AERO|ASIA|CAT|COOP|INFO|INT|JOBS|MOBI|MUSEUM|NAME|PRO|TEL|TRAVEL|GOV|XXX|EDU|MIL)(?<resourceid>\.[A-Z]{2})?";
			urlRegEx.RegExDescription = Strings.GetString("STR_RC_DC_REGEX_DESCRIPTION_URL");
			regExDataList.Add(urlRegEx);

			ACRegExData phoneNumGeneralRegEx = new ACRegExData();
			phoneNumGeneralRegEx.RegExID = 55;
			phoneNumGeneralRegEx.RegEx = @"(((?:\W|\x20){1,2})?(?:\d(?:\W|\x20)*){7,30})\b";
			phoneNumGeneralRegEx.RegExDescription = Strings.GetString("STR_RC_DC_REGEX_DESCRIPTION_GENERAL_PHONE");
			regExDataList.Add(phoneNumGeneralRegEx);

			// AddRegExData reports an inserted id through idInserted, which is overwritten on each
			// pass.
			long idInserted = 0;
			foreach (ACRegExData regEx in regExDataList)
			{
				AddRegExData(regEx,out idInserted);
			}
		}
		/// <summary>
		/// Returns all saved scripts in the vbscripttable
		/// </summary>
		/// <returns>A list containing all SavedScript data objects</returns>
		public VendorScriptDataList GetAllScriptData()
		{
			// Reads every row of the script list type with no filter.
			return NewDataOperation().SelectList<VendorScriptDataList>();
		}

		/// <summary>
		/// Returns all schedules processes in the aischeduledprocess
		/// </summary>
		/// <returns>A list containing all schedule process data objects</returns>
		public ACScheduleProcessDataList GetAllScheduleProcessData()
		{
			// Reads every schedule process row with no filter.
			return NewDataOperation().SelectList<ACScheduleProcessDataList>();
		}

		/// <summary>
		/// Reads every schedule day row with no filter.
		/// </summary>
		public ICAPScheduleDayList GetAllScheduleDayData()
		{
			return NewDataOperation().SelectList<ICAPScheduleDayList>();
		}

		/// <summary>
		/// Reads every schedule template row with no filter.
		/// </summary>
		public ICAPScheduleTemplateList GetAllScheduleTemplateData()
		{
			return NewDataOperation().SelectList<ICAPScheduleTemplateList>();
		}

		/// <summary>
		/// FKNum is matched against SCHEDTEMPLATENUM, so this looks up a day by its template, and
		/// Select returns a single scheduledday object.
		/// </summary>
		public scheduledday GetScheduleDayData(long FKNum)
		{
			WhereClause where = new WhereClause();
			where.Add((DatabaseColumn)scheduledday.Columns.SCHEDTEMPLATENUM, FKNum, Operator.Equals);
			return NewDataOperation().Select<scheduledday>(where);
		}

		/// <summary>
		/// Looks up a template by its own SCHEDTEMPLATENUM and returns a single object from Select.
		/// </summary>
		public scheduletemplate GetScheduleTemplate(long FKNum)
		{
			WhereClause where = new WhereClause();
			where.Add((DatabaseColumn)scheduletemplate.Columns.SCHEDTEMPLATENUM, FKNum, Operator.Equals);
			return NewDataOperation().Select<scheduletemplate>(where);
		}

		/// <summary>
		/// Returns a particular VB script that is linked to a schedule template
		/// </summary>
		/// <param name="templateNum">Template Id whose associated script is to be retrieved</param>
		public VendorScriptData GetVBScriptFromTemplateNum(long templateNum)
		{
			// Works in two steps: it finds the scheduled process for the template, then loads the
			// script whose VBSCRIPTNUM equals that process's VBScriptId.
			WhereClause where = new WhereClause();
			where.Add((DatabaseColumn)aischeduledprocess.Columns.SCHEDTEMPLATENUM, templateNum, Operator.Equals);
			ACScheduleProcessData scheduledProcess = NewDataOperation().Select<ACScheduleProcessData>(where);
			if (scheduledProcess == null)
			{
				// With no process for the template, there is no script id to look up.
				return null;
			}

			where = new WhereClause();
			where.Add((DatabaseColumn)vbscripttable.Columns.VBSCRIPTNUM, scheduledProcess.VBScriptId, Operator.Equals);
			// This can still be null if the process points at a script id that has no row.
			return NewDataOperation().Select<VendorScriptData>(where);
		}

		/// <summary>
		/// Deletes the process by its own id, and deletes the template and its days by templateId.
		/// The two ids are separate parameters, so the caller must pass a matching pair.
		/// </summary>
		public bool RemoveScheduleProcess(long processId, long templateId)
		{
			bool success = true;

			WhereClause processWhere = new WhereClause();
			processWhere.Add((DatabaseColumn)aischeduledprocess.Columns.AIPROCESSNUM, processId, Operator.Equals);

			WhereClause templateWhere = new WhereClause();
			templateWhere.Add((DatabaseColumn)scheduletemplate.Columns.SCHEDTEMPLATENUM, templateId, Operator.Equals);

			WhereClause daysWhere = new WhereClause();
			daysWhere.Add((DatabaseColumn)scheduledday.Columns.SCHEDTEMPLATENUM, templateId, Operator.Equals);

			// All three deletes run whatever the earlier results were, each on a new
			// DataOperation. The result is true only when all three report success.
			bool processSuccess = NewDataOperation().Delete<aischeduledprocess>(processWhere);
			bool templateSuccess = NewDataOperation().Delete<scheduletemplate>(templateWhere);
			bool daysSuccess = NewDataOperation().Delete<scheduledday>(daysWhere);

			if (!processSuccess || !templateSuccess || !daysSuccess)
			{
				success = false;
			}
			return success;
		}

		/// <summary>
		/// Inserts the template exactly as given, with no existence check.
		/// </summary>
		public bool SaveScheduleTemplateData(scheduletemplate template)
		{
			return NewDataOperation().Insert(template);
		}

		/// <summary>
		/// Inserts the process data exactly as given, with no existence check.
		/// </summary>
		public bool SaveVendorProcessData(ACScheduleProcessData processData)
		{
			return NewDataOperation().Insert(processData);
		}

		/// <summary>
		/// Inserts the day row exactly as given, with no existence check.
		/// </summary>
		public bool SaveScheduleDayData(scheduledday dayData)
		{
			return NewDataOperation().Insert(dayData);
		}
		/// <summary>
		/// Updates the time flag in the process table.
		/// </summary>
		/// <param name="templateNum">The schedule template number whose flag is to be updated</param>
		/// <param name="time">Date and time of the last process to be saved</param>
		/// <returns>A boolean value indicating whether the data was updated successfully or not</returns>
		public bool UpdateScriptLastTimeRun(long templateNum, DateTime time)
		{
			bool isUpdated = true;
			DataOperation data = NewDataOperation();

			// The lookup runs on a separate DataOperation from the one used for the update. The
			// single placeholder takes templateNum.
			aischeduledprocess currentProcess = Select.From<aischeduledprocess>()
				.Where.Column((DatabaseColumn)aischeduledprocess.Columns.SCHEDTEMPLATENUM).Equals.Value.EndQuery
				.Execute<aischeduledprocess>(NewDataOperation(), templateNum);

			if (currentProcess != null)
			{
				// Only the last-run time is changed, and every other column keeps the value just
				// read.
				currentProcess.lastaiprocdatetime = time;
				WhereClause where = new WhereClause();
				where.Add((DatabaseColumn)aischeduledprocess.Columns.SCHEDTEMPLATENUM, currentProcess.schedtemplatenum);
				// Update returns an affected-row count. Anything other than exactly 1, such as 0
				// rows, or 2 when two processes share the template, gives false.
				if (data.Update(currentProcess, where) != 1)
				{
					isUpdated = false;
				}
			}
			else
			{
				// An unknown template number gives false without any write.
				isUpdated = false;
			}

			return isUpdated;
		}

		public bool UpdateScheduleTemplateData(scheduletemplate template)
		{
			bool isUpdated = true;
			DataOperation data = NewDataOperation();

			// Loads the stored row by the incoming template's number so the update starts from
			// current values.
			scheduletemplate currentTemplate = Select.From<scheduletemplate>()
				.Where.Column((DatabaseColumn)scheduletemplate.Columns.SCHEDTEMPLATENUM).Equals.Value.EndQuery
				.Execute<scheduletemplate>(NewDataOperation(), template.schedtemplatenum);

			if(currentTemplate != null)
			{
				// Only name, start time, calendar mode and time mode are taken from the argument.
				// Any other column keeps its stored value.
				currentTemplate.schedtemplatename = template.schedtemplatename;
				currentTemplate.schedstarttime = template.schedstarttime;
				currentTemplate.calendarmode = template.calendarmode;
				currentTemplate.timemode = template.timemode;

				WhereClause where = new WhereClause();
				where.Add((DatabaseColumn)scheduletemplate.Columns.SCHEDTEMPLATENUM,currentTemplate.schedtemplatenum);
				// The update is keyed on SCHEDTEMPLATENUM and must affect exactly one row to count
				// as success.
				if (data.Update(currentTemplate, where) != 1)
				{
					isUpdated = false;
				}
			}
			else
			{
				isUpdated = false;
			}
			return isUpdated;
		}

		public bool UpdateVendorProcessData(ACScheduleProcessData processData)
		{
			bool isUpdated = true;
			DataOperation data = NewDataOperation();
			// Queries aischeduledprocess but maps the row into ACScheduleProcessData, keyed on the
			// incoming ProcessId.
			ACScheduleProcessData currentProcessData = Select.From<aischeduledprocess>()
				.Where.Column((DatabaseColumn)aischeduledprocess.Columns.AIPROCESSNUM).Equals.Value.EndQuery
				.ExecuteAs<ACScheduleProcessData>(NewDataOperation(), processData.ProcessId);

			if (currentProcessData != null)
			{
				// These eight fields are copied from the argument. ProcessId is not copied,
				// because it is the key the row was found by and is used again in the WHERE
				// clause.
				currentProcessData.ProcessName = processData.ProcessName;
				currentProcessData.ProcessType = processData.ProcessType;
				currentProcessData.ScheduleTemplateId = processData.ScheduleTemplateId;
				currentProcessData.LastProcessDataTime = processData.LastProcessDataTime;
				currentProcessData.ProcessSetupDate = processData.ProcessSetupDate;
				currentProcessData.VBScriptId = processData.VBScriptId;
				currentProcessData.Flag = processData.Flag;
				currentProcessData.Weekday = processData.Weekday;

				WhereClause where = new WhereClause();
				where.Add((DatabaseColumn)aischeduledprocess.Columns.AIPROCESSNUM, currentProcessData.ProcessId);
				// Success means exactly one affected row.
				if (data.Update(currentProcessData, where) != 1)
				{
					isUpdated = false;
				}
			}
			else
			{
				isUpdated = false;
			}
			return isUpdated;
		}

		public bool UpdateScheduleDayData(scheduledday dayData)
		{
			bool isUpdated = true;
			DataOperation data = NewDataOperation();

			// Finds the day by its own key, SCHEDDAYNUM, not by template.
			scheduledday currentDayData = Select.From<scheduledday>()
				.Where.Column((DatabaseColumn)scheduledday.Columns.SCHEDDAYNUM).Equals.Value.EndQuery
				.Execute<scheduledday>(NewDataOperation(), dayData.scheddaynum);

			if(currentDayData != null)
			{
				// The encoding type, the three value fields and the start time are copied. The
				// template link and other columns keep their stored values.
				currentDayData.encodingtype = dayData.encodingtype; 
				currentDayData.value1 = dayData.value1;
				currentDayData.value2 = dayData.value2;
				currentDayData.value3 = dayData.value3;
				currentDayData.schedstarttime = dayData.schedstarttime;

				WhereClause where = new WhereClause();
				where.Add((DatabaseColumn)scheduledday.Columns.SCHEDDAYNUM, currentDayData.scheddaynum);
				// Success means exactly one affected row.
				if (data.Update(currentDayData, where) != 1)
				{
					isUpdated = false;
				}
			}
			else
			{
				isUpdated = false;
			}
			return isUpdated;
		}

		/// <summary>
		/// Reports whether at least one ailayouts row exists; the row itself is discarded.
		/// </summary>
		public bool GetFirstAiLayouts()
		{
			var result = true;
			var first = Select.From<ailayouts>().EndQuery.Execute<ailayouts>(NewDataOperation());
			if (first == null)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Gets the vend row count.
		/// </summary>
		/// <returns>Vend row count.</returns>
		public long GetVendRowCount()
		{
			long returnCount = 0;
			// Maps layout number to count. Dictionary.Add throws ArgumentException if the query
			// returns the same ailayoutnum twice.
			Dictionary<long, long> countList = new Dictionary<long, long>();

			IEnumerable<AggregateDataObject> adoList = _getVendorRowsQuery.ExecuteList(NewDataOperation());

			// A null result from ExecuteList would throw here, because there is no null check as
			// there is in the vendor methods.
			foreach (AggregateDataObject ado in adoList)
			{
				var pendResult = ado.GetDataObject<ailayouts>(null);
				countList.Add(pendResult.ailayoutnum, (long)ado.GetSqlCount((DatabaseColumn)ailayouts.Columns.AILAYOUTNUM, null));
			}

			// Each pass overwrites returnCount, so the result is the count of the last pair
			// enumerated. With layouts 3 (count 10) and 7 (count 4), it is whichever of 10 or 4
			// comes last. With no rows, the result is 0.
			foreach (KeyValuePair<long, long> count in countList)
			{
				returnCount = count.Value;
			}

			return returnCount;
		}


		/// <summary>
		/// Gets the key tag row count.
		/// </summary>
		/// <returns>Key tag row count.</returns>
		public long GetKeyTagRowCount()
		{
			long returnCount = 0;
			// Same pattern as GetVendRowCount, with one entry per aitagstats layout number. A
			// duplicate layout number makes Add throw.
			Dictionary<long, long> countList = new Dictionary<long, long>();

			IEnumerable<AggregateDataObject> adoList = _getKeyTagRowQuery.ExecuteList(NewDataOperation());

			foreach (AggregateDataObject ado in adoList)
			{
				var pendResult = ado.GetDataObject<aitagstats>(null);
				countList.Add(pendResult.ailayoutnum, (long)ado.GetSqlCount((DatabaseColumn)aitagstats.Columns.AILAYOUTNUM, null));
			}

			// Returns the value of the last pair enumerated, or 0 when the query returns no rows.
			foreach (KeyValuePair<long, long> count in countList)
			{
				returnCount = count.Value;
			}
			return returnCount;
		}


		/// <summary>
		/// Gets the doc tag row count.
		/// </summary>
		/// <returns>Doc tag row count.</returns>
		public long GetDocTagRowCount()
		{
			long returnCount = 0;
			// Same pattern again, keyed on aiitemtypestats layout number. Duplicate keys throw, as
			// in the other count methods.
			Dictionary<long, long> countList = new Dictionary<long, long>();

			IEnumerable<AggregateDataObject> adoList = _getDocTagRowQuery.ExecuteList(NewDataOperation());

			foreach (AggregateDataObject ado in adoList)
			{
				var pendResult = ado.GetDataObject<aiitemtypestats>(null);
				countList.Add(pendResult.ailayoutnum, (long)ado.GetSqlCount((DatabaseColumn)aiitemtypestats.Columns.AILAYOUTNUM, null));
			}

			// Returns the value of the last pair enumerated, or 0 when the query returns no rows.
			foreach (KeyValuePair<long, long> count in countList)
			{
				returnCount = count.Value;
			}
			return returnCount;
		}
	}
}
