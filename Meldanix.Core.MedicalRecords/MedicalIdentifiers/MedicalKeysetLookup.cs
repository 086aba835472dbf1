using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Logging.Audit;
using MeldanixConvert = Meldanix.Common.Utility.Convert;
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Healthcare;
    using Meldanix.Core.Healthcare;
    using MedicalRecord = Meldanix.Core.MedicalRecords.MedicalRecord;
    using MasterPatientIndex = Meldanix.Core.MedicalRecords.MasterPatientIndex;
    using ChartMetaData = Meldanix.Core.MedicalRecords.ChartMetaData;
    using ChartMetaDataList = Meldanix.Core.MedicalRecords.ChartMetaDataList;
    using Meldanix.Core.MedicalRecords.Data;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Data;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using Meldanix.Data.StaticQuery;
    using Meldanix.Keywords;
    using Meldanix.Logging;
    using FenteLor;

    /// <summary>
    /// Provides the ability to lookup medical records using database queries.
    /// </summary>
    /// <typeparam name="TableContainer">An <see cref="IMedicalKeyset"/> that relates the keysetted table (<paramref name="PrimaryTable"/>) to a key.</typeparam>
    /// <typeparam name="PrimaryTable">The table being looked up, which the <paramref name="TableContainer"/> should keyset to.</typeparam>
    /// <remarks>
    /// The <paramref name="TableContainer"/> type parameter is necessary for accessing database columns on the corresponding tables.
    /// </remarks>
    internal static class MedicalKeysetLookup<TableContainer, PrimaryTable>
        where TableContainer : DataObjectContainer<PrimaryTable>, IMedicalKeyset, new()
        where PrimaryTable : DataObject, new()
    {
        /// <summary>
        /// Blacklists certain metadata types that should never create keywords (though there may be some exceptions to this behavior).
        /// </summary>
        private static readonly IReadOnlyCollection<ChartMetaDataType> _blacklistedMetaDataTypes = new[]
        {
            ChartMetaDataType.SmartOnFhirIdentifier,
        };

        /// <summary>
        /// Groups of Chart Data Field types that are allowed to be mapped to the same KeywordType.
        /// </summary>
        private static readonly IReadOnlyCollection<IReadOnlyCollection<ChartMetaDataType>> _allowedOverlappingFieldKeywordTypes = new IReadOnlyCollection<ChartMetaDataType>[]
        {
            new[]
            {
                ChartMetaDataType.Chart,
                ChartMetaDataType.MedicalRecord,
                ChartMetaDataType.MasterPatientIndex,
            },
        };

        /// <summary>
        /// Perform Dynamic Lookup to retrieve all matching records for a specified keyset and keyword list.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyset">The keyset.</param>
        /// <param name="keywords">The keywords.</param>
        /// <param name="useWildcards">if set to <c>true</c> [use wildcards].</param>
        /// <returns>An enumerable of the matching records.</returns>
        public static IEnumerable<KeysetData> GetMedicalKeysetData(
            Session session,
            Keyset keyset,
            KeywordList keywords,
            bool useWildcards)
        {
            // Tokens and result columns are filled together by buildQueryInfo; both must come from
            // the same pass so every filtered column is also selected or joined.
            var queryTokens = new QueryTokenList();
            var resultColumns = new ResultColumns();
            buildQueryInfo(session, keyset, keywords, useWildcards, queryTokens, resultColumns);

            // With no usable keyword values there is nothing to filter on, so nothing is yielded
            // rather than returning every row of the table.
            if (!queryTokens.Any())
            {
                yield break;
            }

            // Need to trigger the metadata build because the metadata has the keyword types if we are ever important a mr/mpi/chart keyset
            // KeysetData is ambiguous to which if any table is part of the Keyset, so MPI/MR/Chart needs to be populated if applicable
            ChartMetaData.GetChartMetaData(session.DataSourceName);

            // The database is only queried once enumeration starts, because this method is an
            // iterator and runs lazily.
            var dataAccess = new MedicalLookupDataAccess<TableContainer, PrimaryTable>(session);
            var records = dataAccess.GetMatchingRecords(queryTokens, resultColumns);
            foreach (var record in records)
            {
                // Each row is turned back into the full set of keyset values, not only the
                // keywords that were entered.
                var keysetData = internalGetKeywordsForADO(session, keyset, record);

                // If the ChartID is null be sure not to add the Keyset to the KeysetDataImplementation
                if (!StringUtils.IsNullOrEmpty(keysetData.PrimaryValue.GetLocalizedString()))
                {
                    // Rows whose primary value comes out empty are dropped, so the count from
                    // GetMedicalKeysetDataCount can be higher than the number of items yielded
                    // here.
                    yield return keysetData;
                }
            }
        }

        /// <summary>
        /// Return Keywords based on a keywordTypeLookupDict, a keyset, a mpi, a mrn, and a chart for a specified keyset
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyset">The keyset.</param>
        /// <param name="mpi">master patient index.</param>
        /// <returns>A KeysetData object containing a keyset/keywords combination.</returns>
        public static KeysetData GetKeywordsForMPI(
            Session session,
            Keyset keyset,
            MasterPatientIndex mpi)
        {
            // Wraps the single MPI row so the shared builder can read it the same way it reads a
            // query result.
            var ado = AggregateDataObject.CreateMockObject(new List<DataObject> { mpi.BackingDataObject });
            return internalGetKeywordsForADO(session, keyset, ado);
        }

        /// <summary>
        /// Return Keywords based on a keywordTypeLookupDict, a keyset, a mpi, and a mrn for a specified keyset
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyset">The keyset.</param>
        /// <param name="mpi">master patient index.</param>
        /// <param name="mrn">medical record number.</param>
        /// <returns>A keysetData object containing a keyset/keywords combination.</returns>
        public static KeysetData GetKeywordsForMRN(
            Session session,
            Keyset keyset,
            MasterPatientIndex mpi,
            MedicalRecord mrn)
        {
            // Both rows are included so that assigning-authority fields for MPI and MR can be read
            // from their own tables.
            var ado = AggregateDataObject.CreateMockObject(
                new List<DataObject> { mpi.BackingDataObject, mrn.BackingDataObject });
            return internalGetKeywordsForADO(session, keyset, ado);
        }

        /// <summary>
        /// Return Keywords based on a keywordTypeLookupDict, a keyset, a mpi, a mrn, and a chart for a specified keyset
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyset">The keyset.</param>
        /// <param name="mpi">master patient index.</param>
        /// <param name="mrn">medical record number.</param>
        /// <param name="chart">A chart to look for.</param>
        /// <param name="chtExtension">a chart extension for the specified chart, if it has one.</param>
        /// <returns>A keysetData object containing a keyset/keywords combination.</returns>
        /// <remarks>
        /// This is one particular combination of inputs to (internalGetDataForKeywordType).
        ///  Other callers can use different combinations of inputs
        /// </remarks>
        public static KeysetData GetKeywordsForChart(
            Session session,
            Keyset keyset,
            MasterPatientIndex mpi,
            MedicalRecord mrn,
            Chart chart,
            ChartExtension chtExtension)
        {
            // The order of rows in the list does not matter; the builder fetches each row by its
            // table type.
            var dataObjectList = new List<DataObject>();
            dataObjectList.Add(mpi.BackingDataObject);
            dataObjectList.Add(mrn.BackingDataObject);
            dataObjectList.Add(chart.BackingDataObject);
            // The extension row is added only when a keyset keyword maps to it, because its
            // presence switches the builder onto the chart path.
            if (DoesKeysetUseChartExtension(session, keyset))
            {
                // chtExtension must be non-null whenever the keyset uses extension fields, or this
                // line throws.
                dataObjectList.Add(chtExtension.BackingDataObject);
            }

            var ado = AggregateDataObject.CreateMockObject(dataObjectList);
            return internalGetKeywordsForADO(session, keyset, ado);
        }

        /// <summary>
        /// True as soon as any keyword type in the keyset maps to a field stored on the chart
        /// extension; an empty keyset gives false.
        /// </summary>
        private static bool DoesKeysetUseChartExtension(Session session, Keyset keyset)
        {
            foreach (KeywordType keywordType in keyset.KeywordTypes)
            {
                ChartMetaData metaData = ChartMetaData.GetChartMetaDataForKeyword(session, keywordType);

                if (metaData != null && metaData.IsOnChartExtension)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the keyset data for the record held in the aggregate data object.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyset">The keyset.</param>
        /// <param name="ado">The aggregate data object holding the record rows.</param>
        /// <returns>A KeysetData object containing a keyset/keywords combination.</returns>
        private static KeysetData internalGetKeywordsForADO(
            Session session,
            Keyset keyset,
            AggregateDataObject ado)
        {
            // Builds one KeysetData from a single aggregate row, either a query result or a mock
            // built from domain objects.
            var chartMetaList = ChartMetaData.GetChartMetaData(session.DataSourceName);
            IMedicalKeyset matchingRecord;
            long primaryID = 0;

            // An extension row is only present for chart lookups, so the chart is rebuilt with its
            // extension so that extension columns can be read.
            var extensionRow = ado.GetDataObject<chtextension>(null);
            if (extensionRow != null)
            {
                // Assumes a chart row sits alongside the extension row; the chart's ID becomes the
                // primary ID.
                var chartRecord = new Chart(ado.GetDataObject<chart>(null), session);
                primaryID = chartRecord.ID;
                chartRecord.ChartExtension = new ChartChtExtension(chartRecord, new ChartExtension(extensionRow));
                matchingRecord = chartRecord;
            }
            else
            {
                // Without an extension, the primary table row alone identifies the record, and its
                // key column is chosen by the row type.
                var row = ado.GetDataObject<PrimaryTable>(null);
                ColumnValue idColumn;
                if (row is mstrptindex)
                {
                    idColumn = row.ColumnValues.FirstOrDefault(c => string.Equals(c.ColumnName, "mpinum"));
                }
                else if (row is medrec)
                {
                    idColumn = row.ColumnValues.FirstOrDefault(c => string.Equals(c.ColumnName, "mrnum"));
                }
                else
                {
                    // Any row that is neither MPI nor MR is read through the chart key column.
                    idColumn = row.ColumnValues.FirstOrDefault(c => string.Equals(c.ColumnName, "chtnum"));
                }

                // Throws if the key column is missing, since idColumn would be null.
                primaryID = MeldanixConvert.ConvertToInt64InvariantCulture(idColumn.Value);
                // The row is wrapped in the container type, and the session is set so later column
                // reads work.
                matchingRecord = UtilExtensions.As<PrimaryTable, TableContainer>(row);
                (matchingRecord as ICoreSessionState).Session = session;
            }

            var keysetData = new KeysetData(session, keyset, primaryID);
            var keyList = new KeywordList();
            foreach (KeywordType keywordType in keyset.KeywordTypes)
            {
                // Passing the actual record lets overlapping field groups be narrowed to the
                // record's own type.
                foreach (ChartMetaData metaData in getChartMetaDataForKeywordType(chartMetaList, keywordType.ID, matchingRecord))
                {
                    // Fields without a query column have nothing to read and are skipped.
                    if (metaData == null || string.IsNullOrEmpty(metaData.QueryColumn))
                    {
                        continue;
                    }

                    // A medical record field with an assigning authority, looked up through a
                    // table other than medrec, has to be read from the joined medrec row, because
                    // the primary record lacks those columns.
                    if (metaData.Type == ChartMetaDataType.MedicalRecord &&
                        typeof(medrec) != typeof(PrimaryTable) &&
                        metaData.UsesAssigningAuthority)
                    {
                        var medicalRecord = new MedicalRecord(session, ado.GetDataObject<medrec>(null));
                        addKeywordValue(session, keyList, metaData, medicalRecord);
                    }
                    else if (metaData.Type == ChartMetaDataType.MasterPatientIndex &&
                        typeof(mstrptindex) != typeof(PrimaryTable) &&
                        metaData.UsesAssigningAuthority)
                    {
                        var masterPatientIndex = new MasterPatientIndex(session, ado.GetDataObject<mstrptindex>(null));
                        addKeywordValue(session, keyList, metaData, masterPatientIndex);
                    }
                    else
                    {
                        addKeywordValue(session, keyList, metaData, matchingRecord);
                    }
                }
            }

            // All keywords are applied in one call after the loop, so a keyword type that produced
            // no value is simply left out.
            keysetData.SetKeysetValuesFromKeywords(keyList);
            return keysetData;
        }

        /// <summary>
        /// Retrieves the number of matching records for the given keyset and keywords.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyset">The keyset.</param>
        /// <param name="keywords">The keywords.</param>
        /// <param name="useWildcards">Determines if wildcards should be used during the lookup.</param>
        /// <returns>The match count.</returns>
        public static long GetMedicalKeysetDataCount(
            Session session,
            Keyset keyset,
            KeywordList keywords,
            bool useWildcards)
        {
            // Uses the same query build as GetMedicalKeysetData, but returns a count and skips the
            // empty-primary-value filter.
            var queryTokens = new QueryTokenList();
            var resultColumns = new ResultColumns();
            buildQueryInfo(session, keyset, keywords, useWildcards, queryTokens, resultColumns);

            // Returns zero instead of counting every row when no keyword produced a filter.
            if (!queryTokens.Any())
            {
                return 0;
            }

            var dataAccess = new MedicalLookupDataAccess<TableContainer, PrimaryTable>(session);
            return dataAccess.GetMatchingRecordCount(queryTokens, resultColumns);
        }

        /// <summary>
        /// Fills queryTokens with WHERE conditions and resultColumns with the columns to select;
        /// both lists are output parameters that must be passed in empty.
        /// </summary>
        private static void buildQueryInfo(
            Session session,
            Keyset keyset,
            KeywordList keywords,
            bool useWildcards,
            QueryTokenList queryTokens,
            ResultColumns resultColumns)
        {
            // Get all the meta data
            var chartMetaList = ChartMetaData.GetChartMetaData(session.DataSourceName);

            // Create an empty container to be able to query whether an IMedicalKeyset is associated with the queried table.
            var emptyContainer = new TableContainer();
            // An empty container stands in for a record so that field resolution can be typed by
            // table before any row exists.
            foreach (KeywordType keywordType in keyset.KeywordTypes)
            {
                // DefaultIfEmpty(null) makes a keyword type with no mapped field still go through
                // the external branch once.
                foreach (ChartMetaData metaData in getChartMetaDataForKeywordType(chartMetaList, keywordType.ID,
                    emptyContainer).DefaultIfEmpty(null))
                {
                    // Unmapped or external keyword types can only match through fields that use an
                    // assigning authority.
                    if (metaData == null || metaData.Type == ChartMetaDataType.External)
                    {
                        foreach (var external in chartMetaList.GetAutoFillAssigningAuthorityMetaDataForKeywordType(keywordType.ID, emptyContainer))
                        {
                            if (!external.UsesAssigningAuthority)
                            {
                                continue;
                            }

                            // MR columns are reached through the medrec table only for chart
                            // lookups; in a medrec lookup they fall through to the primary table.
                            if (external.Type == ChartMetaDataType.MedicalRecord && typeof(PrimaryTable) == typeof(chart))
                            {
                                resultColumns.Add<medrec>(external.QueryColumn);
                                resultColumns.Add<medrec>(external.AssigningAuthorityQueryColumn);
                                addKeywordQueryTokens(session, keywords, useWildcards, external, keywordType, queryTokens);
                            }
                            else if (external.Type == ChartMetaDataType.MasterPatientIndex && typeof(PrimaryTable) != typeof(mstrptindex))
                            {
                                resultColumns.Add<mstrptindex>(external.QueryColumn);
                                resultColumns.Add<mstrptindex>(external.AssigningAuthorityQueryColumn);
                                addKeywordQueryTokens(session, keywords, useWildcards, external, keywordType, queryTokens);
                            }
                            else if (!_blacklistedMetaDataTypes.Contains(external.Type))
                            {
                                resultColumns.Add<PrimaryTable>(external.QueryColumn);
                                resultColumns.Add<PrimaryTable>(external.AssigningAuthorityQueryColumn);
                                addKeywordQueryTokens(session, keywords, useWildcards, external, keywordType, queryTokens);
                            }
                        }

                        // Skips the direct-field handling below, which expects a mapped,
                        // non-external field.
                        continue;
                    }

                    // Chart columns listed as extension columns live on chtextension, and adding
                    // one here brings in the join that setQueryColumnAndValue relies on.
                    if (typeof(chart) == typeof(PrimaryTable) &&
                        StringUtils.IsNotNullOrEmpty(ChartDataAccess.chtextensionprops.ExtensionColumns.FirstOrDefault(x =>
                            x.Equals(metaData.QueryColumn, StringComparison.OrdinalIgnoreCase))))
                    {
                        resultColumns.Add<chtextension>(metaData.QueryColumn);
                    }
                    else
                    {
                        resultColumns.Add<PrimaryTable>(metaData.QueryColumn);
                    }

                    addKeywordQueryTokens(session, keywords, useWildcards, metaData, keywordType, queryTokens);
                }
            }
        }

        private static void addKeywordQueryTokens(
            Session session,
            KeywordList keywords,
            bool useWildcards,
            ChartMetaData metaData,
            KeywordType keywordType,
            QueryTokenList queryTokens)
        {
            // Only keywords of this keyword type add conditions; one condition is added per
            // non-blank keyword.
            foreach (var keyword in keywords.FindAll(k => k.KeywordType.ID == keywordType.ID))
            {
                // Wildcards don't work on numeric columns in lookups so reject empty key words.
                if (!keyword.IsBlank)
                {
                    // Convert the name from keyboard entry to what the database has (Chart number
                    // being converted to ChartID)
                    var columnName = string.Empty;
                    var value = string.Empty;
                    // A keyword whose type is not the field's own type is treated as that field's
                    // assigning authority value.
                    if (keyword.KeywordType.ID == metaData.KeywordTypeID)
                    {
                        columnName = metaData.QueryColumn;
                        value = metaData.ConvertToChart(session, keyword.GetNormalizedString(), false, false);
                    }
                    else
                    {
                        columnName = metaData.AssigningAuthorityQueryColumn;
                        // The entered authority is turned into its stored code before the
                        // comparison.
                        value = convertToAssigningAuthority(session.DataSourceName, keyword.GetNormalizedString());
                    }

                    // Date keywords ignore useWildcards and become an inclusive range from
                    // midnight to end of day.
                    if (keyword.KeywordType.DataType == KeywordDataType.DateTime ||
                        keyword.KeywordType.DataType == KeywordDataType.DateOnly)
                    {
                        // Since we ONLY persist the date (the time is purposely discarded), any lookup is going to
                        // have to change the value argument to a scenario in which the time is ignored.  We do this by
                        // doing a 'BETWEEN' query where the x range is x = {date} 12:00:00 AM and x = {date} 11:59:59 PM
                        // NOTE:  This also means that 'TODAY' by way of the toolbar will return nothing, because
                        // the start is 12:00:00 AM, and the end is 11:59:59 (the current time)
                        DateTime dt = ((IKeywordValue<DateTime>)keyword.Value).Value;
                        // The range goes to the primary table even when the field is an MR or MPI
                        // assigning-authority field.
                        setQueryColumnAndValue<PrimaryTable>(
                            queryTokens,
                            columnName,
                            dt.Date,
                            Meldanix.Data.Operator.OperatorGreaterThanEqual);
                        setQueryColumnAndValue<PrimaryTable>(
                            queryTokens,
                            columnName,
                            DateTimeFormatUtility.ToEndOfDay(dt),
                            Meldanix.Data.Operator.OperatorLessThanEqual);
                    }
                    else if (
                        metaData.Type == ChartMetaDataType.MedicalRecord &&
                        metaData.UsesAssigningAuthority == true)
                    {
                        // Assigning-authority MR fields filter the medrec table, which only works
                        // when buildQueryInfo added medrec columns.
                        setQueryColumnAndValue<medrec>(
                            queryTokens,
                            columnName,
                            value,
                            useWildcards ? Meldanix.Data.Operator.Like : Meldanix.Data.Operator.Equal);
                    }
                    else if (
                        metaData.Type == ChartMetaDataType.MasterPatientIndex &&
                        metaData.UsesAssigningAuthority == true)
                    {
                        setQueryColumnAndValue<mstrptindex>(
                            queryTokens,
                            columnName,
                            value,
                            useWildcards ? Meldanix.Data.Operator.Like : Meldanix.Data.Operator.Equal);
                    }
                    else if (
                        metaData.Type == ChartMetaDataType.Chart &&
                        metaData.UsesAssigningAuthority == true)
                    {
                        setQueryColumnAndValue<chart>(
                            queryTokens,
                            columnName,
                            value,
                            useWildcards ? Meldanix.Data.Operator.Like : Meldanix.Data.Operator.Equal);
                    }
                    else if (!string.IsNullOrWhiteSpace(columnName))
                    {
                        setQueryColumnAndValue<PrimaryTable>(
                            queryTokens,
                            columnName,
                            value,
                            useWildcards ? Meldanix.Data.Operator.Like : Meldanix.Data.Operator.Equal);
                    }
                }
            }
        }

        /// <summary>
        /// Extract KeywordValue from the result row.
        /// </summary>
        private static void addKeywordValue(
            Session session,
            KeywordList keyList,
            ChartMetaData meta,
            IMedicalKeyset record)
        {
            // Reads the field's column from the record and turns it into a keyword; when
            // conversion fails, the keyword is left out instead of throwing.
            string value = meta.GetChartMetadataKeywordValue(session, record.GetColumnValue(meta.QueryColumn));
            var key = meta.CreateKeyword(session, value, global::Meldanix.FailureOptions.SilentlyIgnoreFailure);
            if (key != null)
            {
                keyList.Add(key);
            }

            // Adds the authority keyword independently, so it can be present even when the main
            // value failed.
            if (meta.UsesAssigningAuthority)
            {
                value = meta.GetChartMetadataKeywordValue(session, record.GetColumnValue(meta.AssigningAuthorityQueryColumn));
                key = meta.CreateAssigningAuthorityKeyword(session, value, global::Meldanix.FailureOptions.SilentlyIgnoreFailure);
                if (key != null)
                {
                    keyList.Add(key);
                }
            }
        }

        /// <summary>
        /// Sets the query column and value for a query, taking into account whether the keyword value being applied
        /// belongs to a chtextension.
        /// Care should be taken when using the method. If the query does not already contain a chart extension query
        /// token or result column then the query being performed may fail due to a failed JOIN.
        /// </summary>
        /// <param name="queryTokens">The query tokens being applied to the lookup query.</param>
        /// <param name="column">The column name.</param>
        /// <param name="value">The column value.</param>
        /// <param name="queryOp">The query operator.</param>
        private static void setQueryColumnAndValue<TTable>(
            QueryTokenList queryTokens,
            string column,
            object value,
            Meldanix.Data.Operator queryOp)
            where TTable : DataObject, new()
        {
            // Redirects chart columns that live on the extension table to chtextension; any other
            // table is used as is.
            if (typeof(chart) == typeof(TTable) &&
                StringUtils.IsNotNullOrEmpty(ChartDataAccess.chtextensionprops.ExtensionColumns.FirstOrDefault(x =>
                    x.Equals(column, StringComparison.OrdinalIgnoreCase))))
            {
                queryTokens.Add<chtextension>(column, value, queryOp);
            }
            else
            {
                queryTokens.Add<TTable>(column, value, queryOp);
            }
        }

        /// <summary>
        /// Convert the AssigningAuthority to the ID.
        /// </summary>
        private static string convertToAssigningAuthority(
            string dataSourceName,
            string assigningAuthority)
        {
            // Null or empty gives an empty string without loading codes.
            if (string.IsNullOrEmpty(assigningAuthority))
            {
                return string.Empty;
            }

            CodedEntryList codes = CodedEntry.GetCodedEntriesByType(
                dataSourceName,
                CodedEntryType.AssigningAuthority);

            // Matches the description first and then the code, both ignoring case; an unknown
            // value is passed through unchanged.
            CodedEntry found = codes.Find(
                c => string.Compare(c.Description, assigningAuthority, true) == 0) ??
                codes.Find(c => string.Compare(c.Code, assigningAuthority, true) == 0);

            return found != null ? found.Code : assigningAuthority;
        }

        private static IEnumerable<ChartMetaData> getChartMetaDataForKeywordType(ChartMetaDataList cmdList, long keywordTypeID, IMedicalKeyset matchingRecord)
        {
            // More than one field on a keyword type is allowed only when all of those fields are
            // in the same overlap group.
            var fieldList = cmdList.GetAutoFillMetaDataForKeywordType(keywordTypeID, matchingRecord).ToList();
            if (fieldList.Count <= 1)
            {
                return fieldList;
            }

            // The group is picked from the first field's type alone; the next check then rejects
            // any field outside that group.
            var group = _allowedOverlappingFieldKeywordTypes.FirstOrDefault(g => g.Any(c => c == fieldList.First().Type));

            if (group == null)
            {
                // A configuration error is logged and no fields are returned, so this keyword type
                // adds no filter and no value.
                ErrorViewerWriter.WriteMessage(
                    "Invalid Configuration: Keyword Type '{0}' is mapped to multiple Chart Data Fields '{1}'.",
                    keywordTypeID,
                    string.Join(", ", fieldList.Select(f => f.DisplayName)));
                return Enumerable.Empty<ChartMetaData>();
            }

            if (fieldList.Any(f => !group.Any(g => g == f.Type)))
            {
                ErrorViewerWriter.WriteMessage(
                    "Invalid Configuration: Keyword Type '{0}' is mapped to Chart Data Fields that are not allowed to overlap. Chart Data Fields are: {1}",
                    keywordTypeID,
                    string.Join(", ", fieldList.Select(f => f.DisplayName)));
                return Enumerable.Empty<ChartMetaData>();
            }

            // For a medical record, only its own MR field applies; the others in the group belong
            // to other tables.
            if (matchingRecord is MedicalRecord)
            {
                // Only return the Chart Data Field that is a Medical Record field.
                return fieldList.FirstOrDefault(f => f.Type == ChartMetaDataType.MedicalRecord)?.AsEnumerable() ??
                       Enumerable.Empty<ChartMetaData>();
            }

            // Default to returning all fields
            return fieldList;
        }
    }
}
