namespace Meldanix.WorkView.Core
{
	using DocumentFormat.OpenXml;
	using Guard = Meldanix.Common.Guard;
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Spreadsheet;
	using DocumentFormat.OpenXml.Validation;
	using Meldanix;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using Meldanix.Common;
	using Meldanix.Common.Core.WorkView;
	using Meldanix.Common.Core.WorkView.Models;
	using Meldanix.Common.Core.WorkView.Models.FilterModels;
	using Meldanix.Core;
	using Meldanix.Core.FullText;
	using Meldanix.WorkView.Providers;
	using Meldanix.WorkView.Services;
	using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;


	/// <summary>
	/// Creates object models for serialization from IDbCommand results
	/// </summary>
	class ModelBuilder
	{
		private IQueryResults _queryResults;
		private ModelBuilderHelper _modelBuilderHelper;

		/// <summary>
		/// This holds the letters A through Z, used as the digits for spreadsheet column letters.
		/// </summary>
		private static char[] az = Enumerable.Range('A', 26).Select(i => (char)i).ToArray();
		// private constructor
		private ModelBuilder(IQueryResults queryResults, ICompositeKeyService compositeKeyService)
		{
			Guard.VerifyArgumentNotNull(queryResults, "queryResults", null);
			Guard.VerifyArgumentNotNull(compositeKeyService, "compositeKeyService", null);
			_queryResults = queryResults;
			_session = _queryResults.Session;
			_modelBuilderHelper = new ModelBuilderHelper(queryResults, compositeKeyService);
		}
		private ISession _session;
		private long lastIndex;

        /// <summary>
        /// These values are indexes into the CellFormats list that getStyleSheet builds, so their
        /// numbers must match the order of that list.
        /// </summary>
        public enum CellStyleEnum
        {
            NoFormatting = 0,
            Header = 1,
            DateFormat = 2,
            Currency = 3,
            DateTimeFormat = 4,
		}

		/// <summary>
		/// Generates a FilterModelBase based on an IQueryResults which has previously been
		/// executed.  This method will result in a full enumeration of the underlying database
		/// reader represented by the IQueryResults object's .DataObjectList property.
		/// </summary>
		/// <param name="dataSetProvider">
		/// An IDataSetProvider.
		/// </param>
		/// <param name="attributeService">
		/// An IAttributeService.
		/// </param>
		/// <param name="attributeMaskProvider">
		/// An IAttributeMaskProvider.
		/// </param>
		/// <param name="compositeKeyService">
		/// Service for interacting with object pointers.
		/// </param>
		/// <param name="coreAbsStrings">
		/// String localizations.
		/// </param>
		/// <param name="queryResults">
		/// An IQueryResults object whose execution produces a Model for transportation
		/// to the web client.
		/// </param>
		/// <param name="context">
		/// The FilterExecutionContext tell GetDisplayColumns how the filter is being executed (i.e. web list vs. web detail) 
		/// so that the correct columns are retrieved.
		/// </param>
		/// <param name="maxResults">
		/// This is the maximum number of results that the filter will return.
		/// </param>
		/// <param name="type">
		/// This tells the ModelBuilder how to handle serialization; compressed JSON when not given.
		/// </param>
		/// <returns>
		/// The populated FilterModelBase for web transport.
		/// </returns>
		public static FilterModelBase Build(IDataSetProvider dataSetProvider, IAttributeService attributeService,
			IAttributeMaskProvider attributeMaskProvider, ICompositeKeyService compositeKeyService,
			ICoreAbsStrings coreAbsStrings, IQueryResults queryResults, FilterExecutionContext context, long maxResults, SerializerType type = SerializerType.CompressedJSON)
		{
			ModelBuilder modelBuilder = new ModelBuilder(queryResults, compositeKeyService);
			long currentQueryObjAttrID = 0;
			long classIDOfClassUsedForOpenAs = queryResults.OpenAsClass;
			// the class ID of the class used for Open-As.  For Open-As this is the class of the filter.  For Open-As-Descendant this 
			// is the class ID of the class used for Open-As.  For normal filter execution this is simply the class of the filter itself
			long classID = (classIDOfClassUsedForOpenAs > 0) ? classIDOfClassUsedForOpenAs : queryResults.WVClass.ID;

			FilterObjectModelBase.FilterObjectModelBaseList objectModelList = new FilterObjectModelBase.FilterObjectModelBaseList();
			FilterColumnModelList filterDisplayColumnModelList = new FilterColumnModelList();
			ICoreObjectList<IFilterDisplayColumn> displayColumns = queryResults.GetDisplayColumns(context);

			int idx = 0;

			Dictionary<long, AttributeType> typesByFilterViewAttributeID = new Dictionary<long, AttributeType>();

			DisplayColumnData displayData = new DisplayColumnData(displayColumns.Count);

			foreach (var displayColumn in displayColumns)
			{
				if (queryResults.ShouldViewAttributeBeIncludedInResults(displayColumn.FilterViewAttribute.DataAddress))
				{
					AttributeType attributeType = displayColumn.AttributeType;
					var filterDisplayColumnModel = displayColumnFactory(dataSetProvider, attributeMaskProvider, queryResults, displayColumn, type, attributeType);

					// Add throws if two display columns share an ID.
					typesByFilterViewAttributeID.Add(displayColumn.ID, attributeType);

					filterDisplayColumnModelList.Add(filterDisplayColumnModel);
				}

				// Add the alias corresponding to the display column reader alias
				currentQueryObjAttrID = modelBuilder._modelBuilderHelper.ResolveDisplayColumnAlias(displayColumn, displayData, currentQueryObjAttrID, classIDOfClassUsedForOpenAs, idx);

				idx++;
			}

			// This pulls at most maxResults rows from the reader, while Count below reports the
			// total from the query results.
			foreach (var genericDataObject in queryResults.GetNextGenericDataObjects(maxResults))
			{
				var ids = modelBuilder._modelBuilderHelper.GetCurrentObjIDAndDeleteObjID(genericDataObject, currentQueryObjAttrID);
				FilterObjectModelBase objModel = objectModelFactory(attributeService, attributeMaskProvider, displayData, classID,
								modelBuilder, type, ids.Item1, ids.Item2, genericDataObject, displayColumns);
				// Every object model shares the same dictionary instance.
				objModel.TypesByFilterViewAttributeID = typesByFilterViewAttributeID;
				objectModelList.Add(objModel);
			}

			var filterModel = filterModelFactory(queryResults, classID, filterDisplayColumnModelList, objectModelList, type);

			filterModel.Count = queryResults.Count;

			return filterModel;
		}

		/// <summary>
		/// Creates a FilterModelBase which contains the count and information for count summary filters.
		/// </summary>
		/// <param name="coreAbsStrings">
		/// String localizations.
		/// </param>
		/// <param name="queryResults">
		/// The results of the query to create the summary for.
		/// </param>
		/// <param name="maxResults">
		/// This is the maximum number of results that the filter will return.
		/// </param>
		/// <returns>
		/// The populated FilterModelBase for web transport.
		/// </returns>
		public static FilterModelBase BuildFilterSummaryModel(ICoreAbsStrings coreAbsStrings, IQueryResults queryResults, long maxResults)
		{
			//Build list of display columns
			var displayColumnDataModels = new FilterColumnModelList();
			foreach (var column in queryResults.FilterViewAttributes)
			{
				var cc = new FilterColumnModel
				{
					FilterViewAttributeID = column.ID,
					Heading = column.HeadingNameLocalized,
					AttributeType = column.SummaryAggregateType,
					Width = 100
				};
				displayColumnDataModels.Add(cc);
			}

			var objectModelList = new FilterObjectModelBase.FilterObjectModelBaseList();

			string name = string.Empty;
			long count = 0;
			decimal percentage = 0.00M;
			// Column 0 decides whether summary names are dates, so at least one filter view
			// attribute is required. An empty list throws here.
			bool isDate = displayColumnDataModels[0].AttributeType == AttributeType.DateTime;

			for (int model = 0; model < queryResults.Count; model++)
			{
				var gdo = queryResults.GenericDataObjectList[model];
				CompressedQueryObjectModel cm = new CompressedQueryObjectModel();
				cm.ObjectID = 0;
				cm.DeleteID = 0;
				cm.ClassID = queryResults.WVClass.ID;
				cm.ObjectName = string.Empty;
				cm.ColumnValue = new List<Tuple<long, object>>();

				//First Value is the summary name
				name = getSummaryValue(coreAbsStrings, 0, gdo);
				if (isDate)
				{
					//If the column is a date, chop off the time part.
					DateTime tempDate = DateTime.MinValue;
					// Only names that parse as dates are shortened to the short date form. Other
					// names, such as the blank-field text, pass through unchanged.
					if (DateTime.TryParse(name, out tempDate))
					{
						name = tempDate.ToShortDateString();
					}
				}

				//Second Value is the count
				count = Convert.ToInt64(getSummaryValue(coreAbsStrings, 1, gdo));

				//Third Value is the percentage
				percentage = Convert.ToDecimal(getSummaryValue(coreAbsStrings, 2, gdo));

				// Rows with no fields leave the summary fields unset, because the assignments
				// happen only inside this loop.
				for (int i = 0; i < gdo.Count; i++)
				{
					//Every row has the same count and percentage.  For ease of looping,
					//setting it over writes the values for each row.  Last one wins, but since
					//they should all be the same always, it doesn't matter.
					cm.SummaryName = name;
					cm.SummaryCount = count;
					cm.SummaryPercentage = percentage;
				}

				objectModelList.Add(cm);
			}

			return filterModelFactory(queryResults, queryResults.WVClass.ID, displayColumnDataModels, objectModelList, SerializerType.LoadFileCompressed);
		}

		/// <summary>
		/// Generates a Excel file based on an IQueryResults from a filter execution.  This method will result in a full 
		/// enumeration of the underlying database reader represented by the IQueryResults object's .DataObjectList property.
		/// </summary>
		/// <param name="dataSetProvider">
		/// An IDataSetProvider.
		/// </param>
		/// <param name="attributeService">
		/// An IAttributeService.
		/// </param>
		/// <param name="attributeMaskProvider">
		/// An IAttributeMaskProvider.
		/// </param>
		/// <param name="compositeKeyService">
		/// Service for interacting with object pointers.
		/// </param>
		/// <param name="coreAbsStrings">
		/// String localizations.
		/// </param>
		/// <param name="queryResults">
		/// An IFilterQueryResults object whose execution produces a Model for transportation
		/// to the web client.
		/// </param>
		/// <param name="context">
		/// The filter execution context.
		/// </param>
		/// <param name="stream">
		/// The filestream to write the Excel Document to.
		/// </param>
		/// <param name="maxResults">
		/// This is the maximum number of results that the filter will return.
		/// </param>
		public static void BuildExcelStream(IDataSetProvider dataSetProvider, IAttributeService attributeService,
			IAttributeMaskProvider attributeMaskProvider, ICompositeKeyService compositeKeyService, ICoreAbsStrings coreAbsStrings,
			IQueryResults queryResults, FilterExecutionContext context, FileStream stream, long maxResults)
		{
			ModelBuilder modelBuilder = new ModelBuilder(queryResults, compositeKeyService);
			using (MemoryStream fileStream = new MemoryStream())
			{
				long currentQueryObjAttrID = 0;
				long classIDOfClassUsedForOpenAs = queryResults.OpenAsClass;
				// the class ID of the class used for Open-As.  For Open-As this is the class of the filter.  For Open-As-Descendant this 
				// is the class ID of the class used for Open-As.  For normal filter execution this is simply the class of the filter itself
				long classID = (classIDOfClassUsedForOpenAs > 0) ? classIDOfClassUsedForOpenAs : queryResults.WVClass.ID;

				ICoreObjectList<IFilterDisplayColumn> displayColumns = queryResults.GetDisplayColumns(context);

				DisplayColumnData displayData = new DisplayColumnData(displayColumns.Count);

				// Open the document for editing.
				using (SpreadsheetDocument workBook = SpreadsheetDocument.Create(fileStream, SpreadsheetDocumentType.Workbook))
				{
					//Get the filter name and sanitize it fo use as a sheet name.
					string sheetName = Regex.Replace(queryResults.Filter.Name, @"[\\/_?*[\]:]+", "_");
					sheetName = sheetName.Trim('\'');
					// Underscores next to spaces are collapsed into a single space. For example,
					// "a_ _b" becomes "a b".
					sheetName = Regex.Replace(sheetName, @"_* +_*", " ");
					sheetName = sheetName.Trim();
					sheetName = sheetName.Trim('_');

					//If the filter name is empty, fall back to a default name.  This is a very unlikely occurrence.
					if (sheetName.Length == 0)
					{
						sheetName = coreAbsStrings.GetString("STR_RC_FILTER");
					}

					//Sheet names are capped at 31 characters by Excel.
					if (sheetName.Length > 30)
					{
						sheetName = sheetName.Substring(0, 30);
					}

					// Add a WorkbookPart to the document.
					workBook.AddWorkbookPart();
					workBook.WorkbookPart.Workbook = new Workbook();
					workBook.WorkbookPart.Workbook.Append(new BookViews(new WorkbookView()));

					// Add a WorkbookStylesPart to the WorkbookPart for displaying formats.
					workBook.WorkbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = getStyleSheet();

					// Add a WorksheetPart to the WorkbookPart for display data.
					workBook.WorkbookPart.AddNewPart<WorksheetPart>();
					// Only one worksheet part is ever added, so First() always refers to that
					// sheet.
					workBook.WorkbookPart.WorksheetParts.First().Worksheet = new Worksheet();

					// Add a SharedStringTablePart to the WorkbookPart.
					workBook.WorkbookPart.AddNewPart<SharedStringTablePart>();

					// Freeze the top row.
					SheetViews sheetView = new SheetViews();
					// This freezes the row above A2, so the header row stays visible while
					// scrolling.
					SheetView freezeView = new SheetView { TabSelected = true, WorkbookViewId = 0U, Pane = new Pane { VerticalSplit = 1D, TopLeftCell = "A2", ActivePane = PaneValues.BottomLeft, State = PaneStateValues.Frozen } };
					sheetView.Append(freezeView);
					// Worksheet children must follow the schema order: sheetViews, sheetFormatPr,
					// cols, sheetData, autoFilter. Appending them out of order makes the file
					// invalid.
					workBook.WorkbookPart.WorksheetParts.First().Worksheet.AppendChild(sheetView);

                    //Add Format Data
                    SheetFormatProperties formatProperties = new SheetFormatProperties() { DefaultRowHeight = 15, DyDescent = 0.25 };
					workBook.WorkbookPart.WorksheetParts.First().Worksheet.AppendChild(formatProperties);

					// Add Columns based on the filter's display columns.
					Columns columns = new Columns();
					uint currentColNum = 1;
					var filterColumnModels = new List<FilterColumnModel>();
					int attributeColumnIndex = 0;
					foreach (var displayColumn in displayColumns)
					{
						if (queryResults.ShouldViewAttributeBeIncludedInResults(displayColumn.FilterViewAttribute.DataAddress))
						{
							AttributeType attributeType = displayColumn.AttributeType;
							var filterDisplayColumnModel = displayColumnFactory(dataSetProvider, attributeMaskProvider, queryResults, displayColumn,
								SerializerType.Excel, attributeType, modelBuilder);
							filterColumnModels.Add(filterDisplayColumnModel);
						}

						// Add the alias corresponding to the display column reader alias
						currentQueryObjAttrID = modelBuilder._modelBuilderHelper.ResolveDisplayColumnAlias(displayColumn, displayData, currentQueryObjAttrID, classIDOfClassUsedForOpenAs, attributeColumnIndex);

						attributeColumnIndex++;
					}

					//Column widths are taken from the size information of each column model.
					foreach (var column in filterColumnModels)
					{
						Column newCol = new Column();
						newCol.Min = currentColNum;
						newCol.Max = currentColNum;

						newCol.Width = Convert.ToDouble(column.SizeInfo.Width);
						newCol.CustomWidth = true;
						columns.Append(newCol);

						currentColNum++;
					}

					workBook.WorkbookPart.WorksheetParts.First().Worksheet.AppendChild(columns);

					// Get the Sheet Data from the Document and create a new row object.
					SheetData sheetData = new SheetData();
					Row headerRow = new Row();
					headerRow.RowIndex = 1;
					headerRow.DyDescent = 0.25;

					// For each column in the filter, write out it and its heading to the excel document.
					currentColNum = 1;

					foreach (var column in filterColumnModels)
					{
						// currentColNum is 1 here and serves as the row number for the header
						// cells. The column letter comes from ExcelColumnHeader.
						headerRow.Append(getCell(currentColNum, column.ExcelColumnHeader, CellValues.SharedString, column.Heading, CellStyleEnum.Header, workBook.WorkbookPart.SharedStringTablePart));
					}
					sheetData.AppendChild(headerRow);

					//set the index to 2 for the values.
					currentColNum = 2;

					//Get all the filter object models and create a filter object model list
					List<FilterObjectModel> filterObjectModelList = new List<FilterObjectModel>();
					for (int model = 0; model < queryResults.Count; model++)
					{
						var gdo = queryResults.GenericDataObjectList[model];
						var ids = modelBuilder._modelBuilderHelper.GetCurrentObjIDAndDeleteObjID(gdo, currentQueryObjAttrID);
						var filterObjectModel = objectModelFactory(attributeService, attributeMaskProvider, displayData, classID,
							modelBuilder, SerializerType.Excel, ids.Item1, ids.Item2, gdo, displayColumns) as FilterObjectModel;

						filterObjectModelList.Add(filterObjectModel);
					}

					//for each object model, create a row and fill in it's cells.
					object tempObject = null;
					foreach (var objectModel in filterObjectModelList)
					{
						Row dataRow = new Row();
						dataRow.RowIndex = currentColNum;
						dataRow.DyDescent = 0.25;

						foreach (var columnModel in filterColumnModels)
						{
							// The value is matched to its column by display column ID, because in
							// Excel mode Name holds the bare ID with no '_' prefix.
							tempObject = null;
							foreach (var value in objectModel.ColumnValue)
							{
								if (value.Item1 == Convert.ToInt64(columnModel.Name))
								{
									tempObject = value.Item2;
									break;
								}
							}
							// tempObject is reset for each column, so a column with no
							// matching value is written as an empty value.
							dataRow.AppendChild(getCell(currentColNum, columnModel.ExcelColumnHeader,
								(CellValues)columnModel.ExcelDataType, Convert.ToString(tempObject), (CellStyleEnum)columnModel.ExcelStyleType, workBook.WorkbookPart.SharedStringTablePart));
						}
						sheetData.AppendChild(dataRow);
						currentColNum++;
					}
					workBook.WorkbookPart.WorksheetParts.First().Worksheet.AppendChild(sheetData);

					// Add AutoFilter to the newly created rows and columns.
					var worksheet = workBook.WorkbookPart.WorksheetParts.First().Worksheet;
					var filter = new AutoFilter();
					// The filter covers the header row only, from A1 to the last column. It needs
					// at least one included column, because Last() throws on an empty list.
					filter.Reference = "A1:" + filterColumnModels.Last().ExcelColumnHeader + "1";
					worksheet.AppendChild(filter);

					// Add Sheets to the Workbook.
					workBook.WorkbookPart.Workbook.AppendChild(new Sheets());

								// Add a Sheet to the Sheets.
			workBook.WorkbookPart.Workbook.GetFirstChild<Sheets>().AppendChild(
						new Sheet() { Id = workBook.WorkbookPart.GetIdOfPart(workBook.WorkbookPart.WorksheetParts.First()), SheetId = 1, Name = sheetName });

					workBook.WorkbookPart.Workbook.DefinedNames = new DefinedNames();
					// Sanitize sheetname for single quotes, excel 2003 validation issue.
					string sheetNameForDefinedNamesSection = WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(sheetName);
					// Excel records AutoFilter ranges through this hidden built-in name scoped to
					// sheet 0. The quoted sheet name must have its apostrophes escaped.
					workBook.WorkbookPart.Workbook.DefinedNames.AppendChild(new DefinedName() { Name = "_xlnm._FilterDatabase", Text = "'" + sheetNameForDefinedNamesSection + "'!$A$1:" + filterColumnModels.Last().ExcelColumnHeader + "$1", LocalSheetId = 0, Hidden = true });
					// This runs after all cells are written, so every shared string and non-string
					// cell value is checked. Cells whose value changes are rewritten as plain
					// strings.
					SanitizeWorkBook(workBook);

					// Save all changes to the document.
					workBook.WorkbookPart.WorksheetParts.First().Worksheet.Save();
					workBook.WorkbookPart.Workbook.Save();

					// Validate
					isExcelFileValid(workBook);

					// Close the document.
					workBook.Close();
				}
				//Now that everything is built and written to the memory stream,
				//write that out to the provided file stream and clear the memory stream.
				fileStream.WriteTo(stream);
				fileStream.Close();
			}
		}

        /// <summary>
        /// Generates a FilterModelBase based on an IQueryResults which has previously been
        /// executed.  This method will result in a full paged enumeration of the underlying 
        /// database reader represented by the IQueryResults object's .DataObjectList property.
        /// </summary>
        /// <param name="dataSetProvider">
        /// An IDataSetProvider.
        /// </param>
        /// <param name="attributeService">
        /// An IAttributeService.
        /// </param>
        /// <param name="attributeMaskProvider">
        /// An IAttributeMaskProvider.
        /// </param>
        /// <param name="compositeKeyService">
        /// Service for interacting with object pointers.
        /// </param>
        /// <param name="coreAbsStrings">
        /// String localizations.
        /// </param>
        /// <param name="queryResults">
        /// An IQueryResults object whose execution produces a Model for transportation to 
        /// the web client.
        /// </param>
        /// <param name="context">
        /// The filter execution context.
        /// </param>
        /// <param name="startIndex">
        /// The Index representing the start of the results list.
        /// </param>
        /// <param name="maxResults">
        /// This is the maximum number of results that the filter will return.
        /// </param>
        /// <param name="type">
        /// This tells the ModelBuilder how to handle serialization.
        /// </param>
        /// <param name="fullIDList">
        /// List of ObjectIDs.
        /// </param>
        /// <param name="returnFullIDList">
        /// Flag to determine if fulllist need to be overwritten.
        /// </param>
        /// <param name="inMemorySorts">
        /// In Memory Sorts
        /// </param>
        /// <returns>
        /// The populated FilterModelBase for web transport.
        /// </returns>
        public static FilterModelBase BuildEmbeddedFilterModel(IDataSetProvider dataSetProvider, IAttributeService attributeService,
            IAttributeMaskProvider attributeMaskProvider, ICompositeKeyService compositeKeyService,
            ICoreAbsStrings coreAbsStrings, IQueryResults queryResults, FilterExecutionContext context,
            int startIndex, long maxResults, SerializerType type, out List<string> fullIDList, bool returnFullIDList = false, Dictionary<string, SortType> inMemorySorts = null)
        {
            ModelBuilder modelBuilder = new ModelBuilder(queryResults, compositeKeyService);
			ICoreObjectList<IFilterDisplayColumn> displayColumns = queryResults.GetDisplayColumns(context);
			long currentQueryObjAttrID = 0;
	        long classIDOfClassUsedForOpenAs = queryResults.OpenAsClass;
	        // the class ID of the class used for Open-As.  For Open-As this is the class of the filter.  For Open-As-Descendant this 
	        // is the class ID of the class used for Open-As.  For normal filter execution this is simply the class of the filter itself
			long classID = (classIDOfClassUsedForOpenAs > 0) ? classIDOfClassUsedForOpenAs : queryResults.WVClass.ID;
            FilterObjectModelBase.FilterObjectModelBaseList objectModelList = new FilterObjectModelBase.FilterObjectModelBaseList();
            FilterColumnModelList filterDisplayColumnModelList = new FilterColumnModelList();
			DisplayColumnData displayData = new DisplayColumnData(displayColumns.Count);
			
			//Force the setting of the object dictionary items in query results.  Therefore, the 
			//columns added and removed get applied to the query.
			queryResults.TransientRequiredAddresses = queryResults.TransientRequiredAddresses;
			
			int idx = 0;
            foreach (var displayColumn in displayColumns)
            {
				if (queryResults.ShouldViewAttributeBeIncludedInResults(displayColumn.FilterViewAttribute.DataAddress))
				{
					AttributeType attributeType = displayColumn.AttributeType;
					var filterDisplayColumnModel = displayColumnFactory(dataSetProvider, attributeMaskProvider, queryResults, displayColumn, type, attributeType);
					filterDisplayColumnModelList.Add(filterDisplayColumnModel);
				}
                
                // Add the alias corresponding to the display column reader alias
                currentQueryObjAttrID = modelBuilder._modelBuilderHelper.ResolveDisplayColumnAliasForEmbeddedFilter(displayColumn, displayData, currentQueryObjAttrID, classIDOfClassUsedForOpenAs, idx, inMemorySorts);
                
                idx++;
            }

            //Collects the ids of the full result set when requested.
            fullIDList = new List<string>();
            //Process the ids for the working window over which we want to iterate.
            int fullIDIndex = 0;
            object currentCompleteID = 0;
            //Build fom 0 up to the start index if the full id list was requested
            if(returnFullIDList && startIndex > 0)
            {
                fullIDIndex = 0;
                for(; fullIDIndex < startIndex; fullIDIndex++)
                {
                    var gdo = queryResults.GenericDataObjectList[fullIDIndex];
                    // This seeds the ID from the "_1" column before the helper resolves the object
                    // ID for the row. The value from the last row is then reused as the fallback
                    // for later rows.
                    currentCompleteID = Convert.ToString(gdo["_1"]);
                    currentCompleteID = modelBuilder._modelBuilderHelper.GetCurrentObjID(gdo, currentQueryObjAttrID, currentCompleteID);
                    
                    fullIDList.Add(currentCompleteID.ToString());
                }
            }

            //Check the data to make sure there are at least enough entries to 
            //build the next page of results.  If not, start over at zero and adjust the 'fill-to' end point.
            if(startIndex > queryResults.GenericDataObjectList.Count)
            {
                startIndex = 0;
            }

            fullIDIndex = 0;
            // The page loop stops at whichever comes first: the end of the rows or maxResults
            // items.
            for(; fullIDIndex + startIndex < queryResults.GenericDataObjectList.Count && fullIDIndex < maxResults; fullIDIndex++)
            {
                var gdo = queryResults.GenericDataObjectList[fullIDIndex + startIndex];

                var ids = modelBuilder._modelBuilderHelper.GetCurrentObjIDAndDeleteObjID(gdo, currentQueryObjAttrID);

                FilterObjectModelBase objModel = objectModelFactory(attributeService, attributeMaskProvider, displayData, classID,
                    modelBuilder, type, ids.Item1, ids.Item2, gdo, displayColumns);

                objectModelList.Add(objModel);
                
                if(returnFullIDList)
                {
                    currentCompleteID = modelBuilder._modelBuilderHelper.GetCurrentObjID(gdo, currentQueryObjAttrID, currentCompleteID);
                    fullIDList.Add(currentCompleteID.ToString());
                }
            }

            //Compile the full IDList from after the 'end' of the working window.
            if (returnFullIDList && startIndex + maxResults < queryResults.GenericDataObjectList.Count)
            {
                fullIDIndex = startIndex + Convert.ToInt32(maxResults);
                for(; fullIDIndex < queryResults.GenericDataObjectList.Count; fullIDIndex++)
                {
                    var gdo = queryResults.GenericDataObjectList[fullIDIndex];
                    var currentFullID = modelBuilder._modelBuilderHelper.GetCurrentObjID(gdo, currentQueryObjAttrID, currentCompleteID);

                    fullIDList.Add(currentFullID.ToString());
                }
            }

            FilterModel filterModel = filterModelFactory(queryResults, classID, filterDisplayColumnModelList, objectModelList, type) as FilterModel;

            // Count holds the page size here, not the total number of results.
            filterModel.Count = maxResults;
            filterModel.PageSize = maxResults;
            // The page number is 1-based. For example, startIndex 40 with maxResults 20 gives 1 +
            // 2 = page 3. A maxResults of 0 would throw a division error.
            filterModel.CurrentPage = Convert.ToInt32((1 + (startIndex / maxResults)));
            return filterModel;
        }

		private static FilterModelBase filterModelFactory(IQueryResults results, long classId, FilterColumnModelList filterDisplayColumnModelList,
													FilterObjectModelBase.FilterObjectModelBaseList objectModelList, SerializerType serializerType)
		{
			FilterModelBase model = null;
			switch (serializerType)
			{
				case SerializerType.JSON:
					{
						FilterModel jsonModel = new FilterModel();
						jsonModel.FilterID = results.Filter.ID;
						jsonModel.ClassName = results.WVClass.Name;
						jsonModel.DisplayName = results.WVClass.DisplayNameLocalized;
						jsonModel.FilterName = results.Filter.NameLocalized;
						jsonModel.ClassID = classId;
						jsonModel.AllowCreate = shouldUserBeAllowedToCreateObjectsOfClass(results.Session, results.Filter.Class);
						// A class counts as external when any of these flags is set.
						jsonModel.IsExternal = results.Filter.Class.IsAnyFlagSet(ClassFlags.DefaultAddressIsExternal) || results.Filter.Class.IsAnyFlagSet(ClassFlags.UsesExternalImportSystemForUpdation)
							|| results.Filter.Class.IsAnyFlagSet(ClassFlags.UsesExternalImportSystemForDeletion) || results.Filter.Class.IsAnyFlagSet(ClassFlags.SyncFileContentsFieldsOnVersion);
						jsonModel.ExtendableOnCreate = results.Filter.Class.IsExtendableOnCreate;
						jsonModel.DisplayColumnModels = filterDisplayColumnModelList;
						jsonModel.ObjectModelList = objectModelList;
						jsonModel.Type = serializerType;
						jsonModel.IsAbstract = results.Filter.Class.IsAbstract;
						model = jsonModel;
					}
					break;
				case SerializerType.LoadFileCompressed:
				case SerializerType.CompressedJSON:
					{
						CompressedFilterModel compressedJsonModel = new CompressedFilterModel();
						compressedJsonModel.FilterID = results.Filter.ID;
						compressedJsonModel.ClassName = results.WVClass.Name;
						compressedJsonModel.DisplayName = results.WVClass.DisplayNameLocalized;
						compressedJsonModel.FilterName = results.Filter.NameLocalized;
						compressedJsonModel.ClassID = classId;
						compressedJsonModel.AllowCreate = shouldUserBeAllowedToCreateObjectsOfClass(results.Session, results.Filter.Class);
						compressedJsonModel.IsExternal = results.Filter.Class.IsAnyFlagSet(ClassFlags.DefaultAddressIsExternal) ||
							results.Filter.Class.IsAnyFlagSet(ClassFlags.UsesExternalImportSystemForUpdation) ||
							results.Filter.Class.IsAnyFlagSet(ClassFlags.UsesExternalImportSystemForDeletion) ||
							results.Filter.Class.IsAnyFlagSet(ClassFlags.SyncFileContentsFieldsOnVersion);
						compressedJsonModel.ExtendableOnCreate = results.Filter.Class.IsExtendableOnCreate;
						compressedJsonModel.DisplayColumnModels = filterDisplayColumnModelList;
						compressedJsonModel.ObjectModelList = objectModelList;
						compressedJsonModel.Type = serializerType;
						compressedJsonModel.IsAbstract = results.Filter.Class.IsAbstract;
						model = compressedJsonModel;
					}
					break;
			}
			return model;
		}

		private static FilterColumnModel displayColumnFactory(IDataSetProvider dataSetProvider, IAttributeMaskProvider attributeMaskProvider,
			IQueryResults queryResults, IFilterDisplayColumn displayColumn, SerializerType serializerType, AttributeType type, ModelBuilder modelBuilder = null)
		{
			FilterColumnModel model = null;
			string namedDottedAddress = string.Empty;
			try
			{
				namedDottedAddress = displayColumn.FilterViewAttribute.NamedDataAddress;
			}
			catch (Exception)
			{
				namedDottedAddress = string.Empty;
			}
			// Float precision is only flagged when MaxLength falls within the column's allowed
			// precision range.
			bool setFloatSpecPrecision = displayColumn.SpecifyFloatPrecision && displayColumn.MaxLength >= displayColumn.MinimumFloatPrecision && displayColumn.MaxLength <= displayColumn.MaximumFloatPrecision;
			switch (serializerType)
			{
				case SerializerType.JSON:
				case SerializerType.LoadFileCompressed:
					model = new FilterColumnModel
					{
						FilterViewAttributeID = displayColumn.FilterViewAttribute.ID,
						Name = "_" + displayColumn.ID.ToString(),
						Heading = displayColumn.Heading,
						Width = displayColumn.Width,
						AttributeType = type,
						Flags = displayColumn.Flags,
						GroupNumber = displayColumn.Group,
						Sequence = displayColumn.Sequence,
						IsVisible = displayColumn.Visible,
						UseTextWrapping = true,
						HorizontalAlignment = displayColumn.HorizontalAlignment,
						SortNumber = displayColumn.Sort,
						DottedAddress = displayColumn.FilterViewAttribute.DataAddress,
						IsImageThumbnail = ModelBuilderHelper.ShouldDocumentAttributeBeDisplayedAsThumbnail(displayColumn),
						Alias = "_" + displayColumn.FilterViewAttribute.ID.ToString().Replace('.', '_'),
						NamedDottedAddress = namedDottedAddress,
						SpecifyFloatPrecision = setFloatSpecPrecision,
						MaxLength = displayColumn.MaxLength
					};
					break;
				case SerializerType.Excel:
					var columnMetaInfo = getColumnFormattingInfo(type);

					model = new FilterColumnModel
					{
						FilterViewAttributeID = displayColumn.FilterViewAttribute.ID,
						Name = displayColumn.ID.ToString(),
						Heading = displayColumn.Heading,
						Width = columnMetaInfo.Item3,
						AttributeType = type,
						Flags = displayColumn.Flags,
						GroupNumber = displayColumn.Group,
						Sequence = displayColumn.Sequence,
						IsVisible = displayColumn.Visible,
						UseTextWrapping = true,
						HorizontalAlignment = displayColumn.HorizontalAlignment,
						SortNumber = displayColumn.Sort,
						DottedAddress = displayColumn.FilterViewAttribute.DataAddress,
						IsImageThumbnail = ModelBuilderHelper.ShouldDocumentAttributeBeDisplayedAsThumbnail(displayColumn),
						Alias = "_" + displayColumn.FilterViewAttribute.ID.ToString().Replace('.', '_'),
						NamedDottedAddress = namedDottedAddress,
						ExcelColumnHeader = modelBuilder.getExcelColumnHeader(),
						ExcelDataType = (long)columnMetaInfo.Item1,
						ExcelStyleType = (long)columnMetaInfo.Item2
					};

					break;
				case SerializerType.CompressedJSON:
					// Attribute may return null when called on a MomentInTimeAttributeState.
					var attr = displayColumn.FilterViewAttribute.GetAttribute();
					string maskPattern = "";
					string maskPlaceholder = "";
					if (attr != null && attr.AttributeMaskId > 0)
					{
						var mask = attributeMaskProvider.FromID(queryResults.Session.DataSourceName, attr.AttributeMaskId);
						maskPattern = mask.AttributeMaskPattern.ToString();
						maskPlaceholder = mask.AttributeMaskPlaceholder.ToString();
					}
					// When there is no attribute, -1 is looked up. The data set may then be null,
					// and it is handled below.
					var dataSet = dataSetProvider.GetDataSets(queryResults.Session.DataSourceName).Find(attr != null ? attr.DataID : -1);

					model = new EditableFilterColumnModel()
					{
						FilterViewAttributeID = displayColumn.FilterViewAttribute.ID,
						AttributeClassID = attr != null ? attr.ClassID : 0,
						Width = displayColumn.Width,
						AttributeIsStockAttribute = attr != null ? attr.IsStockAttribute : false,
						AttributeLength = attr != null ? attr.DataLen : 0,
						AttributeMaskID = attr != null ? attr.AttributeMaskId : 0,
						AttributeName = attr != null ? attr.Name : string.Empty,
						AttributeType = type,
						AttributeDataID = attr != null ? attr.ID : -1,
						DottedAddress = displayColumn.FilterViewAttribute.DataAddress.ToString(),
						DatasetId = dataSet != null ? dataSet.ID : 0,
						ParentDatasetId = dataSet != null ? dataSet.ParentID : 0,
						DisplayColumnID = displayColumn.ID,
						DisplayText = displayColumn.Heading,
						UseTextWrapping = true,
						Flags = displayColumn.Flags,
						GroupNumber = displayColumn.Group,
						Heading = displayColumn.Heading,
						HorizontalAlignment = displayColumn.HorizontalAlignment,
						IsImageThumbnail = ModelBuilderHelper.ShouldDocumentAttributeBeDisplayedAsThumbnail(displayColumn),
						IsVisible = displayColumn.Visible,
						Mask = maskPattern,
						MaskPlaceholder = maskPlaceholder,
						MaxLength = attr != null ? attr.DataLen : 0,
						Name = "_" + displayColumn.ID.ToString(),
						OverrideApplied = true,
						Sequence = displayColumn.Sequence,
						SortNumber = displayColumn.Sort,
						ReadOnly = false,
						Required = false,
						RelatedFilterId = 0,
						RelatedDisplayDataType = type,
						Alias = "_" + displayColumn.FilterViewAttribute.ID.ToString().Replace('.', '_'),
						NamedDottedAddress = namedDottedAddress,
						SpecifyFloatPrecision = setFloatSpecPrecision
					};
					break;
			}
			return model;
		}

		private static FilterObjectModelBase objectModelFactory(IAttributeService attributeService, IAttributeMaskProvider attributeMaskProvider, DisplayColumnData displayData, long classID,
			ModelBuilder modelBuilder, SerializerType serializerType, object currObjID, object deleteObjID, GenericDataObject gdo, ICoreObjectList<IFilterDisplayColumn> displayColumns)
		{
			FilterObjectModelBase objectModel = null;

			object name = string.Empty;
            string strCurrObjID = Convert.ToString(currObjID);
            string strDeleteObjID = Convert.ToString(deleteObjID);
            long currObjIDAsLong = 0, deleteObjIDAslong = 0;
            bool usingCompositeKey = false;

            // If either ID is not numeric, the object uses a composite key. The numeric IDs stay 0
            // and the raw current ID is kept as the key.
            if(!Int64.TryParse(strCurrObjID, out currObjIDAsLong) || !Int64.TryParse(strDeleteObjID, out deleteObjIDAslong))
            {
                usingCompositeKey = true;
            }
            
			// Column "_2" holds the object name. If it is missing, name stays null and becomes
			// empty below.
			gdo.TryGetValue("_2", out name);
			switch (serializerType)
			{
				case SerializerType.JSON:
				case SerializerType.Excel:
					FilterObjectModel jsonObjectModel = new FilterObjectModel();
					jsonObjectModel.ObjectID = currObjIDAsLong;
					jsonObjectModel.DeleteID = deleteObjIDAslong;
					jsonObjectModel.ClassID = classID;
					jsonObjectModel.ObjectName = name == null ? string.Empty : name.ToString();
					jsonObjectModel.ColumnValue = new List<Tuple<long, object>>();
					objectModel = jsonObjectModel;
                    if (usingCompositeKey)
                    {
                        objectModel.CompositeKey = strCurrObjID;
                    }
					break;
				case SerializerType.LoadFileCompressed:
				case SerializerType.CompressedJSON:
					CompressedQueryObjectModel compressedJsonObjectModel = new CompressedQueryObjectModel();
					compressedJsonObjectModel.ObjectID = currObjIDAsLong;
					compressedJsonObjectModel.DeleteID = deleteObjIDAslong;
					compressedJsonObjectModel.ClassID = classID;
					compressedJsonObjectModel.ObjectName = name == null ? string.Empty : name.ToString();
					compressedJsonObjectModel.ColumnValue = new List<Tuple<long, object>>();
					objectModel = compressedJsonObjectModel;
                    if (usingCompositeKey)
                    {
                        objectModel.CompositeKey = strCurrObjID;
                    }
					break;
			}

			WriteFieldData(attributeService, attributeMaskProvider, displayData, modelBuilder, gdo, displayColumns, data =>
				{
						objectModel.ColumnValue.Add(new Tuple<long, object>(data.ID, data.Value));
				});

			return objectModel;
		}

		private static bool shouldUserBeAllowedToCreateObjectsOfClass(ISession session, IClass cls)
		{
			// An abstract class cannot be created directly. Creation is allowed if any of its
			// extension classes is usable.
			if (cls.IsAbstract)
			{
				foreach (var extCls in cls.GetExtensionClasses(session))
				{
					if (extCls.IsAnyFlagSet(ClassFlags.UsableClass))
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				return cls.GetCanUserDirectCreate(session);
			}
		}


		/// <summary>
		/// Represents a field in a record set containing the ID of the field and its textual content.
		/// </summary>
		private class FieldData
		{
			private IFilterViewAttribute _fva;
			public FieldData(IFilterViewAttribute fva, string value)
			{
				_fva = fva;
				Value = value;
			}

			private long? _id;
			public long ID
			{
				get
				{
					// The ID comes from the attribute on first read unless it was set earlier. The
					// same-class association path overrides it this way.
					if (!_id.HasValue)
					{
						_id = _fva.ID;
					}
					return _id.Value;
				}
				set
				{
					_id = value;
				}
			}

			public string DottedAddress
			{
				get { return _fva.DataAddress; }
			}

			/// <summary>
			/// The value of the field as a string.
			/// </summary>
			public string Value { get; set; }
		}

		/// <summary>
		/// Iterates the IQueryResult object's IDataReader object from its present position and converts
		/// each Field object defined as a FilterDisplayColumn into a string.
		/// </summary>
		/// <param name="attributeService">A service for retrieving attribute information.</param>
		/// <param name="attributeMaskProvider">
		/// An IAttributeMaskProvider.
		/// </param>
		/// <param name="displayData">This holds the data about the columns for the query.</param>
		/// <param name="modelBuilder">The model builder holding the query results.</param>
		/// <param name="gdo">The Generic Data Object for one row of the result set.</param>
		/// <param name="displayColumns">IFilterDisplayColumn of the filter being executed.</param>
		/// <param name="actionCalledPerFieldDataAddedToResults">The action called per field data.</param>
		private static void WriteFieldData(IAttributeService attributeService, IAttributeMaskProvider attributeMaskProvider,
			DisplayColumnData displayData, ModelBuilder modelBuilder, GenericDataObject gdo, ICoreObjectList<IFilterDisplayColumn> displayColumns,
			Action<FieldData> actionCalledPerFieldDataAddedToResults)
		{
			var fieldsData = GetFieldData(attributeService, attributeMaskProvider, modelBuilder._queryResults, displayData, gdo, displayColumns);
			if (modelBuilder._queryResults.FilterIsDisplayingSameClassAssociation)
			{
				bool alliasedDottedAddressIsSource = true; //this is true if the queried object was the SameClassAssociationFilterQueryParameters' '_primaryAttributeId' and thus the source object because _queryResults.BaseObjectId == relatedObjectIdForPrimaryNotehandleAttribute
				// The object is treated as the source unless the base object matches both the
				// primary and the secondary related object.
				if (!((modelBuilder._queryResults.BaseObjectId == modelBuilder._modelBuilderHelper.GetRelatedObjectIdFromAttribute(gdo, modelBuilder._queryResults.SameClassAssociationFilterQueryInformation.PrimaryAttributeId)) ||
					!(modelBuilder._queryResults.BaseObjectId == modelBuilder._modelBuilderHelper.GetRelatedObjectIdFromAttribute(gdo, modelBuilder._queryResults.SameClassAssociationFilterQueryInformation.SecondaryAttributeId))))
				{
					alliasedDottedAddressIsSource = false;
				}
				
				// The process of querying the attributes on both directions of the Same Class association, primary and secondary, results on having duplicate 
				// results of the same type of attribute if the attribute isn't dynamic, for example: an INLINE_CONTENT notes type and a similar notes type in
				// the opposite of the association.
				// To use those duplicate results properly, we have to keep track of the ones we are adding wenhever this occurs.
				// The secondary attribute fields are configured like the primary, but on the opposite side.
				HashSet<long> processedIDs = new HashSet<long>();
				foreach (var dottedAddress in modelBuilder._queryResults.SameClassAssociationFilterQueryInformation.ExistingViewAttributes)
				{
					string actualDottedAddressToFind = dottedAddress;
					// On the source side, the first segment of the address is replaced by the
					// secondary attribute ID so the opposite side's column is read. For example,
					// with a secondary of 7, "5.12" becomes "7.12".
					if (alliasedDottedAddressIsSource)
					{
						if (dottedAddress.Contains('.'))
						{
							actualDottedAddressToFind = string.Format("{0}{1}", modelBuilder._queryResults.SameClassAssociationFilterQueryInformation.SecondaryAttributeId, dottedAddress.Substring(dottedAddress.IndexOf('.')));
						}
						else
						{
							actualDottedAddressToFind = string.Format("{0}", modelBuilder._queryResults.SameClassAssociationFilterQueryInformation.SecondaryAttributeId);
						}
					}

					var fieldDataByAlias = fieldsData.Find(fd => string.Compare(fd.DottedAddress, actualDottedAddressToFind, false, CultureInfo.InvariantCulture) == 0);
					if (fieldDataByAlias != null)
					{
						// Already-used attribute IDs are skipped, so duplicate addresses map to
						// different columns.
						var filterViewAttributes = modelBuilder._queryResults.FilterViewAttributes.FirstOrDefault(fva =>
							!processedIDs.Contains(fva.ID) &&
							string.Compare(fva.DataAddress, dottedAddress, false, CultureInfo.InvariantCulture) == 0);

						if (filterViewAttributes != null)
						{
							fieldDataByAlias.ID = filterViewAttributes.ID;
							processedIDs.Add(filterViewAttributes.ID);
						}
						actionCalledPerFieldDataAddedToResults(fieldDataByAlias);
					}
				}
			}
			else
			{
				foreach (FieldData data in fieldsData)
				{
					actionCalledPerFieldDataAddedToResults(data);
				}
			}
		}

		/// <summary>
		/// Return the data for the query.
		/// </summary>
		/// <param name="attributeService">A service for retrieving attribute information.</param>
		/// <param name="attributeMaskProvider">
		/// An IAttributeMaskProvider.
		/// </param>
		/// <param name="results">Results of the query.</param>
		/// <param name="displayData">List of FilterDisplayColumns.</param>
		/// <param name="data">The generic data object.</param>
		/// <param name="displayColumns">
		/// IFilterDisplayColumn of the filter being executed.
		/// </param>
		/// <returns>
		/// The field data.
		/// </returns>
		private static List<FieldData> GetFieldData(IAttributeService attributeService, IAttributeMaskProvider attributeMaskProvider,
			IQueryResults results, DisplayColumnData displayData, GenericDataObject data, ICoreObjectList<IFilterDisplayColumn> displayColumns)
		{
			List<FieldData> returnFields = new List<FieldData>();
			String datasourceName = results.Session.DataSourceName;
			bool truncateTextFields = results.TruncateTextFields;
			String columnAlias = string.Empty;
			string fieldData = string.Empty;
			IFilterViewAttribute filterViewAttribute = null;
			IAttribute targetAttribute = null;
			int i = 0;

			foreach (IFilterDisplayColumn displayColumn in displayColumns)
			{
				// displayData is indexed in step with displayColumns, so both lists must keep the
				// same order and length.
				targetAttribute = displayData.Attr[i];
				columnAlias = displayData.ColumnAlias[i];
				filterViewAttribute = displayColumn.FilterViewAttribute;

				// The attribute is looked up in order: the cached one, then the one from the
				// filter view attribute, then one created from a custom filter view attribute.
				if (targetAttribute == null)
				{
					targetAttribute = filterViewAttribute.GetAttribute();
					if (targetAttribute == null)
					{
						targetAttribute = attributeService.CreateFromCustomFilterViewAttribute(datasourceName, filterViewAttribute);
					}
				}

				// sendBoolAs0or1 property defaults to true (i.e. send as 1 or 0), but will be set to false if passed as parameter for expected behavior in csv file
				fieldData = GetFieldDataForColumn(attributeMaskProvider, results.Session, targetAttribute, columnAlias, data, truncateTextFields);

				returnFields.Add(new FieldData(filterViewAttribute, fieldData));
				i++;
			}

			return returnFields;
		}

		/// <summary>
		/// Iterates the IQueryResults object's IDataReader object from its present position and converts
		/// each Field object defined as a FilterDisplayColumn into a string.
		/// </summary>
		/// <param name="attributeMaskProvider">
		/// An IAttributeMaskProvider.
		/// </param>
		/// <param name="session">The session being executed.</param>
		/// <param name="attr">The filter view attribute.</param>
		/// <param name="columnAlias">The alias.</param>
		/// <param name="gdo">The Generic Data Object for one row of the result set.</param>
		/// <param name="truncateTextFields">Whether or not to truncate text fields</param>
		/// <param name="sendBoolAs0or1">flag for if we are converting boolean to string representation of boolean or string representation of 1 or 0</param>
		/// <returns>The data as a string.</returns>
		public static string GetFieldDataForColumn(
			IAttributeMaskProvider attributeMaskProvider, ISession session,
			IAttribute attr, string columnAlias, GenericDataObject gdo,
			bool truncateTextFields = false, bool sendBoolAs0or1 = true)
		{
			object tempObj = null;
			String strFieldData = string.Empty;

			// Try to pull the value from the GenericDataObject
			if (gdo.TryGetValue(columnAlias, out tempObj))
			{
				// Double and Decimal values are formatted with fixed-point digits chosen by the
				// attribute's database type: money uses 2, decimal uses the data length, counter
				// uses 0, and anything else uses 6.
				if (tempObj is Double || tempObj is Decimal)
				{

					// Double and Decimal default to six digits after the decimal separator.
					string formatOption = "F6";

					if (attr != null)
					{
						if (attr.DBType == DataType.Money)
						{
							formatOption = "F2";
						}
						else if (attr.DBType == DataType.Decimal)
						{
							formatOption = "F" + attr.DataLen.ToString();
						}
						else if (attr.DBType == DataType.Float)
						{
							// Float precision is only applied when the stored length falls within
							// the allowed range. Otherwise the value keeps the default "F6".
							if (attr.SpecifyFloatPrecision && attr.DataLen >= attr.MinimumFloatPrecision && attr.DataLen <= attr.MaximumFloatPrecision)
							{
								string numString = tempObj.ToString();
								//There are multiple string conversion types for double and decimal so the number may
								//not coerce into a string the way we want for an exponential string value.
								//For example, we could get '1.23456789012' to convert into '1.234568E+12' here.
								if (tempObj is Double)
								{
									numString = ((double)tempObj).ToString("G");
								}
								else if (tempObj is Decimal)
								{
									numString = ((Decimal)tempObj).ToString("G");
								}

								// If the value has more significant fractional digits than the
								// attribute allows, a bare "F" is returned, which means the
								// culture's default digit count.
								formatOption = getDoublePrecisionFormat(numString, attr.DataLen);
							}
						}
						else if (attr.DBType == DataType.Counter)
						{
							formatOption = "F0";
						}
					}

					if (tempObj is Double)
					{
						strFieldData = ((double)tempObj).ToString(formatOption);
					}
					else if (tempObj is Decimal)
					{
						strFieldData = ((decimal)tempObj).ToString(formatOption);
					}
				}
				else if (tempObj is Boolean)
				{
					// Booleans are always written as "1" or "0" first. The attribute check below
					// may then turn them into True or False text.
					strFieldData = ((bool)tempObj) ? "1" : "0";
				}
				else
				{
					strFieldData = Convert.ToString(tempObj);
				}

				if (attr != null && attr.Type == AttributeType.Boolean && !sendBoolAs0or1)
				{
					if (strFieldData == "1")
					{
						strFieldData = true.ToString();
					}
					else
					{
						strFieldData = false.ToString();
					}
				}

				// truncate the field if we should and if it contains more than 256 characters
				if (!String.IsNullOrEmpty(strFieldData))
				{
					// Using TrimEnd here to eliminate extraneous spaces
					// from Notes and look more like what the user will see
					// in the UI.
					strFieldData = strFieldData.TrimEnd(' ');
					var length = strFieldData.Length;
					// Only text longer than 258 characters is cut to 255 characters plus "...".
					// Text of 256 to 258 characters is left whole, which keeps the result at or
					// below 258.
					if (truncateTextFields && length > 258)
					{
						strFieldData = strFieldData.Substring(0, 255) + "...";
					}
				}
			}

			// If one exists, apply the mask to our return value.
			if (attr != null && attr.AttributeMaskId > 0)
			{
				return attributeMaskProvider.FromID(session.DataSourceName, attr.AttributeMaskId)
					.ApplyAttributeMaskToValue(session, strFieldData.ToString());
			}

			return strFieldData;
		}

		private static string getDoublePrecisionFormat(string numString, long maxPrecision)
		{
			string returnFormat = "F";

			// Compare the current number's fractional/decimal precision against the max precision
			// which is set on the attribute.
			if (getNumPrecision(numString) <= maxPrecision)
			{
				returnFormat += maxPrecision.ToString();
			}

			return returnFormat;
		}

		private static int getNumPrecision(string numString)
		{
			string decSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			if (decSeparator.Length != 1)
			{
				decSeparator = ".";
			}

			int returnPrecision = 0;
			// The split uses only the first character of the separator, because any separator
			// longer than one character was replaced by '.'. Trailing zeros do not count, so
			// "1.2300" has a precision of 2.
			if (numString.IndexOf(decSeparator[0]) >= 0)
			{
				var stringArray = numString.Split(decSeparator[0]);
				if (stringArray.Length > 1)
				{
					returnPrecision = stringArray[1].TrimEnd('0').Length;
				}
			}

			return returnPrecision;
		}

		/// <summary>
		/// Gets an excel column name based on the current index value on the object.
		/// </summary>
		/// <returns>Excel Column Name</returns>
		private string getExcelColumnHeader()
		{
			// lastIndex is per-instance state, so each ModelBuilder hands out A, B, C... in the
			// order its Excel columns are created. The header letters therefore follow the order
			// in which displayColumnFactory is called for included columns.
			lastIndex++;

			// handle easy cases
			if (lastIndex <= az.Length)
			{
				return az[lastIndex - 1].ToString();
			}

			// compute hexavigesimal representation
			var sb = new StringBuilder();
			// Bijective base-26 conversion: n is decremented before the modulo so that 1..26 map
			// to A..Z with no zero digit. For example, lastIndex 28 gives 27 % 26 = 1 ('B'), then
			// n = 27 / 26 = 1 and 0 % 26 = 0 ('A'), and reversing gives "AB".
			for (var n = lastIndex; n > 0; n /= az.Length)
			{
				sb.Append(az[--n % az.Length]);
			}

			// The letters were built least significant first, so they are reversed to read left to
			// right.
			return new string(StringUtils.Reverse(sb.ToString()).ToArray());
		}

		private static Stylesheet getStyleSheet()
		{

			Stylesheet stylesheet = new Stylesheet();

			NumberingFormats numberingFormats = new NumberingFormats();

			//Create Currency Style from c# pattern to excel pattern
			NumberingFormat currencyFormat = new NumberingFormat();
			// Custom number formats must use ids of 164 or above, because lower ids are built in.
			// The cell format for Currency refers to this id.
			currencyFormat.NumberFormatId = 164;
			string formatCode = string.Empty;

			// The format code is built backwards and reversed at the end. Decimal zeros come
			// first, then "0." is added, so that after the reverse it reads ".00" plus a leading
			// "0". For example, 2 decimal digits gives "00.0", which reverses to "0.00".
			for (int i = 0; i < CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits; i++)
			{
				formatCode = formatCode + "0";
			}
			formatCode = formatCode + string.Format("{0}0",CultureInfo.InvariantCulture.NumberFormat.CurrencyDecimalSeparator);
			
			//NOTE:  currency group format separators use the length and order of the values to fill out the formatCode.
			//Currently, this method only handles the .GroupSeparator portion of the formatCode so only one is built
			//per array.  The Array is organized as {lastGroupSize, ..., firstGroupSize}
			for (int i = 0; i < CultureInfo.CurrentUICulture.NumberFormat.CurrencyGroupSizes.Length; i++)
			{
				// Each group contributes size-1 '#' characters plus ",#", which completes a group
				// of that size after the reverse. For example, the group sizes {3} give "##,#",
				// and reversing the whole code "00.0##,#" yields "#,##0.00".
				for (int j = 1; j < CultureInfo.CurrentUICulture.NumberFormat.CurrencyGroupSizes[i]; j++)
				{
					formatCode = formatCode + "#";
				}
				formatCode = formatCode + string.Format("{0}#", CultureInfo.InvariantCulture.NumberFormat.CurrencyGroupSeparator.ToString());
			}

			// The currency symbol is quoted as a literal and followed by an escaped space. The
			// result is used for both the positive and negative sections, and the third section
			// (zero) is left empty.
			formatCode = string.Format("\"{0}\"\\ {1}", CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, StringUtils.Reverse(formatCode));

			currencyFormat.FormatCode = string.Format("{0};-{0};", formatCode);

			numberingFormats.Append(currencyFormat);

			//Create DateTime Style from c# pattern to excel pattern
			NumberingFormat numberingFormat = new NumberingFormat();
			numberingFormat.NumberFormatId = 165;

			String dateFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			// The " tt" AM/PM token is removed from the .NET pattern and replaced by an "AM/PM"
			// form using the culture's designators. The code is only added when both designators
			// are non-empty.
			String timeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.Replace(" tt", "");

			String amDesignator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
			String pmDesignator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;

			string amPM = String.Empty;

			if (StringUtils.IsNotNullOrEmpty(amDesignator) && StringUtils.IsNotNullOrEmpty(pmDesignator))
			{
				amPM = " " + amDesignator + "/" + pmDesignator;
			}

			timeFormat = timeFormat + amPM;
			String dateTimeFormat = dateFormat + " " + timeFormat;

			numberingFormat.FormatCode = dateTimeFormat;

			numberingFormats.Append(numberingFormat);

			stylesheet.Append(numberingFormats);

			//Create Items for the Fonts Library
			Fonts fonts = new Fonts();

			//Setup list of Fonts:  (1) Normal
			DocumentFormat.OpenXml.Spreadsheet.Font font0 = new DocumentFormat.OpenXml.Spreadsheet.Font();
			font0.Color = new Color() { Theme = 1U };
			font0.FontFamilyNumbering = new FontFamilyNumbering() { Val = 2 };
			font0.FontName = new FontName() { Val = "Calibri" };
			font0.FontScheme = new FontScheme() { Val = FontSchemeValues.Minor };
			font0.FontSize = new FontSize() { Val = 11D };

			fonts.Append(font0);

			stylesheet.Append(fonts);

			//Fills
			Fills fills = new Fills();

			// The first two fills (None and Gray125) are the ones Excel expects at fill positions
			// 0 and 1. The header fill therefore has to be at index 2.
			Fill fill = new Fill() { PatternFill = new PatternFill() { PatternType = PatternValues.None } };
			fills.Append(fill);

			Fill fill2 = new Fill() { PatternFill = new PatternFill() { PatternType = PatternValues.Gray125 } };
			fills.Append(fill2);

			Fill fill3 = new Fill() { PatternFill = new PatternFill() { PatternType = PatternValues.Solid, ForegroundColor = new ForegroundColor() { Theme = 3U, Tint = 0.5999938962981048D }, BackgroundColor = new BackgroundColor() { Indexed = 64U } } };
			fills.Append(fill3);

			stylesheet.Append(fills);

			//Borders
			Borders borders = new Borders();

			Border border = new Border() { LeftBorder = new LeftBorder(), RightBorder = new RightBorder(), TopBorder = new TopBorder(), BottomBorder = new BottomBorder(), DiagonalBorder = new DiagonalBorder() };

			borders.Append(border);

			stylesheet.Append(borders);

			//Create the cell format nodes
			CellStyleFormats cellStyleFormats = new CellStyleFormats();

			CellFormat cellFormat0 = new CellFormat() { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U };

			cellStyleFormats.Append(cellFormat0);

			stylesheet.Append(cellStyleFormats);

			CellFormats cellFormats = new CellFormats();

			// This is index 0, NoFormatting: left-aligned, top-aligned, wrapped text.
			CellFormat cellFormat = new CellFormat() { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U, FormatId = 0U, ApplyAlignment = true, Alignment = new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Top, WrapText = true } };

			cellFormats.Append(cellFormat);

			// This is index 1, the Header style: theme-colored solid fill 2.
			CellFormat cellFormat5 = new CellFormat() { NumberFormatId = 0U, FontId = 0U, FillId = 2U, BorderId = 0U, FormatId = 0U, ApplyFont = true, ApplyFill = true, ApplyAlignment = true, Alignment = new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Top, WrapText = true } };

			cellFormats.Append(cellFormat5);

			// This is index 2, DateFormat, which uses the built-in number format 28.
			CellFormat cellFormat6 = new CellFormat() { NumberFormatId = 28U, FontId = 0U, FillId = 0U, BorderId = 0U, FormatId = 0U, ApplyNumberFormat = true, ApplyAlignment = true, Alignment = new Alignment { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Top, WrapText = true } };

			cellFormats.Append(cellFormat6);

			// This is index 3, Currency, which refers to custom format 164.
			CellFormat cellFormat7 = new CellFormat() { NumberFormatId = 164U, FontId = 0U, FillId = 0U, BorderId = 0U, FormatId = 0U, ApplyNumberFormat = true, ApplyAlignment = true, Alignment = new Alignment { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Top, WrapText = true } };

			cellFormats.Append(cellFormat7);

			// This is index 4, DateTimeFormat, which refers to custom format 165.
			CellFormat cellFormat8 = new CellFormat() { NumberFormatId = 165U, FontId = 0U, FillId = 0U, BorderId = 0U, FormatId = 0U, ApplyNumberFormat = true, ApplyAlignment = true, Alignment = new Alignment { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Top, WrapText = true } };

			cellFormats.Append(cellFormat8);

			stylesheet.Append(cellFormats);

			CellStyles cellStyles = new CellStyles();
			CellStyle cellStyle = new CellStyle() { Name = "Normal", FormatId = 0U, BuiltinId = 0U };

			cellStyles.Append(cellStyle);

			stylesheet.Append(cellStyles);

			return stylesheet;
		}

		/// <summary>
		/// Builds an Excel Cell for the current Row.  Each cell has a type, format, style, value and index.
		/// This cell is then able to be appended to an Excel Row to be written to an excel file.
		/// </summary>
		/// <param name="index">Row Index.</param>
		/// <param name="header">Column Header.</param>
		/// <param name="dataType">Cell data type.</param>
		/// <param name="value">Value in the cell.</param>
		/// <param name="style">Cell style.</param>
		/// <param name="sharedStringTablePart">Part used for adding values to the underlying file.</param>
		/// <returns>A Cell for an Excel Row.</returns>
		private static Cell getCell(uint index, string header, CellValues dataType, string value, CellStyleEnum style, SharedStringTablePart sharedStringTablePart)
		{
			Cell cell = new Cell();
			cell.CellReference = string.Format("{0}{1}", header, index);
			// The style index is the enum value used directly as a position in CellFormats, so
			// CellStyleEnum and the order of CellFormats built in getStyleSheet must stay in step:
			// 0 default, 1 header fill, 2 format 28, 3 currency 164, 4 date-time 165.
			cell.StyleIndex = (UInt32)style;

			if (style == CellStyleEnum.DateFormat || style == CellStyleEnum.DateTimeFormat)
			{
				if (StringUtils.IsNotNullOrEmpty(value))
				{
					var testDate = value;
					var valueAsOADate = Convert.ToDateTime(value, CultureInfo.CurrentCulture).ToOADate() > 0
						? Convert.ToDateTime(value, CultureInfo.CurrentCulture).ToOADate().ToString()
						: value;

					testDate = valueAsOADate;

					// Cell values must use '.' as the decimal separator whatever the current
					// culture is. For example, a serial of "45123,5" under a comma culture is
					// written as "45123.5".
					testDate = testDate.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");

					// If the string did not change, no serial number was produced, so the cell
					// falls back to a shared string and the raw text is kept. Convert.ToDateTime
					// throws on text it cannot parse, and that ends the whole export.
					if (testDate.Equals(value))
					{
						dataType = CellValues.SharedString;
					}
					else
					{
						value = testDate;
					}
				}
			}

			if(dataType == CellValues.Number && style == CellStyleEnum.Currency && StringUtils.IsNotNullOrEmpty(value))
			{
				// Currency numbers are formatted in the current culture, so the culture's decimal
				// separator is swapped for '.'. For example, "12,50" becomes "12.50" before it is
				// written as a numeric cell value.
				value = value.Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator, ".");
			}

			if (dataType == CellValues.SharedString)
			{
				// If the part does not contain a SharedStringTable, create one.
				if (sharedStringTablePart.SharedStringTable == null)
				{
					sharedStringTablePart.SharedStringTable = new SharedStringTable();
				}

				int i = 0;
				bool match = false;

				// Iterate through all the items in the SharedStringTable. If the text 
				// already exists, return its index.
				foreach (SharedStringItem item in sharedStringTablePart.SharedStringTable.Elements<SharedStringItem>())
				{
					if (item.InnerText == value)
					{
						value = i.ToString();
						match = true;
						break;
					}
					i++;
				}

				if (!match)
				{
					// A new date string that falls back to shared text is reformatted as a short
					// date. Because this runs after the lookup, the stored text can differ from
					// the text that was searched for, so repeated dates may add duplicate items.
					if (style == CellStyleEnum.DateFormat)
					{
						if (StringUtils.IsNotNullOrEmpty(value))
						{
							value = Convert.ToDateTime(value).ToShortDateString();
						}
					}
					sharedStringTablePart.SharedStringTable.AppendChild(new SharedStringItem(new DocumentFormat.OpenXml.Spreadsheet.Text(value)));
					sharedStringTablePart.SharedStringTable.Save();
					// The index of the new item is i, which equals the item count before the
					// append because the loop ran to the end without a match.
					value = i.ToString();
				}
			}

			cell.DataType = dataType;

			//A boolean cell does not accept a null or empty string, so
			//replace it with '0'.
			if (dataType == CellValues.Boolean && StringUtils.IsNullOrEmpty(value))
			{
				value = "0";
			}

			CellValue cellValue = new CellValue(value);

			//Append the current cell value to the current row
			cell.AppendChild(cellValue);

			//Return the cell so it can be appended to a row.
			return cell;
		}

		private static bool isExcelFileValid(SpreadsheetDocument excelDocument)
		{
			var validator = new OpenXmlValidator();
			var errors = validator.Validate(excelDocument);

			return errors.Count() == 0;
		}

		/// <summary>
		/// Helper method to obtain various data from the filter.
		/// </summary>
		/// <param name="coreAbsStrings">
		/// String localizations.
		/// </param>
		/// <param name="index">Column Index.</param>
		/// <param name="gdo">The gdo.</param>
		/// <returns>
		/// The value is a string.
		/// Value indicating the summary value.
		/// </returns>
		private static string getSummaryValue(ICoreAbsStrings coreAbsStrings, int index, GenericDataObject gdo)
		{
			string name = index.ToString();
			// Summary columns are keyed "0", "1" and "2", holding the name, the count and the
			// percentage.
			object valueAsObj = gdo[name];
			var value = valueAsObj == null ? "" : valueAsObj.ToString();
			if (StringUtils.IsNullOrEmpty(value))
			{
				// Empty values show the localized blank-field text. The count and percentage are
				// converted from this text too, so blanks there throw.
				value = coreAbsStrings.GetString("STR_RC_BLANK_FIELD");
			}
			return value;
		}

		/// <summary>
		/// Sanitizes the shared strings and cell values of the workbook.
		/// </summary>
		/// <param name="spreadSheet">The Excel Spreadsheet Document</param>
		private static void SanitizeWorkBook(SpreadsheetDocument spreadSheet)
		{
			var workBook = spreadSheet.WorkbookPart.Workbook;
			foreach (var sheet in workBook.Descendants<Sheet>())
			{
				var wsPart = (WorksheetPart)workBook.WorkbookPart.GetPartById(sheet.Id);

				// This assumes a shared string part exists; FirstOrDefault returning null throws.
				var sharedStringTable = spreadSheet.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault().SharedStringTable;
				if (sharedStringTable != null)
				{
					foreach (var sharedStringItem in sharedStringTable.Elements<SharedStringItem>())
					{
						var sanitizedStringValue = WorkViewUtilities.GetSanitizedExcelValue(sharedStringItem.InnerText);
						if (sanitizedStringValue.Item1)
						{
							var text = new DocumentFormat.OpenXml.Spreadsheet.Text(sanitizedStringValue.Item2);
							sharedStringItem.RemoveAllChildren<DocumentFormat.OpenXml.Spreadsheet.Text>();
							sharedStringItem.AppendChild(text);
						}
					}
					sharedStringTable.Save();
				}

				foreach (var cell in wsPart.Worksheet.Descendants<Cell>())
				{
					if (cell.DataType != CellValues.SharedString)
					{
						var sanitizedStringValue = WorkViewUtilities.GetSanitizedExcelValue(cell.CellValue.Text ?? string.Empty);
						if (sanitizedStringValue.Item1)
						{
							var stringValue = sanitizedStringValue.Item2;
							cell.DataType = CellValues.String;
							cell.CellValue.Text = stringValue;
						}
					}
				}
			}
		}

		public static Tuple<CellValues, CellStyleEnum, long> getColumnFormattingInfo(AttributeType attrType)
		{
			// Unknown attribute types fall back to shared-string text with a width of 40.
			CellValues cellValueType = CellValues.InlineString;
			long excelColumnWidth = 0;
			CellStyleEnum cellValueStyle = CellStyleEnum.NoFormatting;
			switch (attrType)
			{
				case AttributeType.integer:
				case AttributeType.longinteger:
					cellValueType = CellValues.Number;
					cellValueStyle = CellStyleEnum.NoFormatting;
					excelColumnWidth = 20;
					break;

				case AttributeType.Currency:
					cellValueType = CellValues.Number;
					cellValueStyle = CellStyleEnum.Currency;
					excelColumnWidth = 30;
					break;

				case AttributeType.Decimal:
					cellValueType = CellValues.Number;
					cellValueStyle = CellStyleEnum.NoFormatting;
					excelColumnWidth = 30;
					break;
				// Dates are written as numbers, and getCell turns them into serial dates.
				case AttributeType.DateTime:
					cellValueType = CellValues.Number;
					cellValueStyle = CellStyleEnum.DateFormat;
					excelColumnWidth = 25;
					break;
				case AttributeType.timesync:
					cellValueType = CellValues.Number;
					cellValueStyle = CellStyleEnum.DateTimeFormat;
					excelColumnWidth = 30;
					break;
				case AttributeType.digitalsignature:
				case AttributeType.Enum:
					cellValueType = CellValues.Number;
					cellValueStyle = CellStyleEnum.NoFormatting;
					excelColumnWidth = 20;
					break;
				case AttributeType.Boolean:
					cellValueType = CellValues.Boolean;
					cellValueStyle = CellStyleEnum.NoFormatting;
					excelColumnWidth = 20;
					break;
				default:
					cellValueType = CellValues.SharedString;
					cellValueStyle = CellStyleEnum.NoFormatting;
					excelColumnWidth = 40;
					break;
			}

			return new Tuple<CellValues, CellStyleEnum, long>(cellValueType, cellValueStyle, excelColumnWidth);
		}
	}
}
