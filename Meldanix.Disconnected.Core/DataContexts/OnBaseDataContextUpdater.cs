/*
 * Supplies the migration routines for the local SQL Server CE database, which
 * OnBaseDataContextManager.UpdateDatabase runs in two passes: Preprocess before the schema is
 * rebuilt and Update after the indexes are recreated, each given the stored and target schema
 * versions. The two maps tie each static routine to a pair of consecutive version numbers. The log
 * hooks write trace lines naming the user's data source and display name. The preprocessors remove
 * duplicate link rows and keep the most recent by timestamp, while the update routines rewrite
 * keys, copy or reset column values and re-key every DisconnectedObject row through LINQ-to-SQL.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Logging;

namespace Meldanix.Disconnected.Core.DataContexts
{
    internal sealed class OnBaseDataContextUpdater : DatabaseUpdateExecutor<OnBaseDataContext>
    {
        /// <summary>
        /// Entries for the preprocessing pass. As an iterator, each read of the property builds new
        /// UpdateMechanism objects in this order.
        /// </summary>
        protected override IEnumerable<UpdateMechanism<OnBaseDataContext>> PreprocessorMap
        {
            get
            {
                yield return new UpdateMechanism<OnBaseDataContext>(31, 32, Version032_Preprocess);
                yield return new UpdateMechanism<OnBaseDataContext>(32, 33, Version033_Preprocess);
            }
        }

        /// <summary>
        /// Entries for the update pass. No routine here is tied to versions between 8 and 45, 46
        /// and 50, or 51 and 102.
        /// </summary>
        protected override IEnumerable<UpdateMechanism<OnBaseDataContext>> UpdateMap
        {
            get
            {
                yield return new UpdateMechanism<OnBaseDataContext>( 6, 7, Version007_Update );
                yield return new UpdateMechanism<OnBaseDataContext>( 7, 8, Version008_Update );
                yield return new UpdateMechanism<OnBaseDataContext>( 45, 46, Version046_Update );
                yield return new UpdateMechanism<OnBaseDataContext>( 50, 51, Version051_Update );
                yield return new UpdateMechanism<OnBaseDataContext>( 102, 103, Version103_Update );
            }
        }

        /// <summary>
        /// Writes a trace line with the user's data source, display name and the two version
        /// numbers.
        /// </summary>
        protected override void OnBeforeUpdate( OnBaseDataContext context, Int64 currentVersion, Int64 targetVersion )
        {
            DiagnosticsLogger.WriteTraceMessage(
                                   "Update started of offline database for \"{0}\\{1}\" from v{2} to v{3}.",
                                   context.CurrentUser.DataSource, context.CurrentUser.DisplayName, currentVersion, targetVersion
                                );
        }

        /// <summary>
        /// Same trace format as OnBeforeUpdate, reporting the version the database came from and
        /// the one it reached.
        /// </summary>
        protected override void OnAfterUpdate( OnBaseDataContext context, Int64 previousVersion, Int64 currentVersion )
        {
            DiagnosticsLogger.WriteTraceMessage(
                                   "Update complete of offline database for \"{0}\\{1}\" from v{2} to v{3}.",
                                   context.CurrentUser.DataSource, context.CurrentUser.DisplayName, previousVersion, currentVersion
                                );
        }

        /// <summary>
        /// Re-keys the lookup tables on LocalID. It then rebuilds every DisconnectedObject row so
        /// that LINQ-to-SQL stores it under the new key.
        /// </summary>
        private static void Version007_Update( OnBaseDataContext context )
        {
            // Copy the LocalID value from the ID column. We're updating the key on tables where true uniqueness is
            // not a concern (client-side data and non-item objects).
            context.ExecuteCommand("UPDATE [CurrencyFormat] SET [LocalID] = [ID];");

            // Each constraint is added only when GetIndex finds no index of that name, so a rerun
            // after a partial upgrade does not fail on an existing primary key; the UPDATE before
            // it runs either way.
            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_CurrencyFormat").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [CurrencyFormat] ADD CONSTRAINT PK_CurrencyFormat PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [CustomQuery] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_CustomQuery").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [CustomQuery] ADD CONSTRAINT PK_CustomQuery PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [CascadingDataSetValue] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_CascadingDataSetValue").Count == 0 )
            {
                // Only the pair (LocalID, Sequence) has to be unique, so several rows may share
                // the LocalID copied from ID.
                context.ExecuteCommand("ALTER TABLE [CascadingDataSetValue] ADD CONSTRAINT PK_CascadingDataSetValue PRIMARY KEY ([LocalID],[Sequence]);");
            }

            context.ExecuteCommand("UPDATE [DocumentType] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_DocumentType").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [DocumentType] ADD CONSTRAINT PK_DocumentType PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [DocumentTypeGroup] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_DocumentTypeGroup").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [DocumentTypeGroup] ADD CONSTRAINT PK_DocumentTypeGroup PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [EForm] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_EForm").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [EForm] ADD CONSTRAINT PK_EForm PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [FieldApplication] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_FieldApplication").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [FieldApplication] ADD CONSTRAINT PK_FieldApplication PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [FileType] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_FileType").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [FileType] ADD CONSTRAINT PK_FileType PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [FontSettings] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_FontSettings").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [FontSettings] ADD CONSTRAINT PK_FontSettings PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [KeySet] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_KeySet").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [KeySet] ADD CONSTRAINT PK_KeySet PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [KeySetValue] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_KeySetValue").Count == 0 )
            {
                // Five-column key: the LocalID copied from ID only has to be unique together with
                // the set, primary key value and keyword type columns.
                context.ExecuteCommand("ALTER TABLE [KeySetValue] ADD CONSTRAINT PK_KeySetValue PRIMARY KEY ([LocalID], [KeySetID], [PrimaryKeyValue], [KeywordTypeName], [KeywordTypeID]);");
            }

            context.ExecuteCommand("UPDATE [KeywordRecordType] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_KeywordRecordType").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [KeywordRecordType] ADD CONSTRAINT PK_KeywordRecordType PRIMARY KEY ([LocalID], [DocumentTypeID]);");
            }

            context.ExecuteCommand("UPDATE [KeywordType] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_KeywordType").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [KeywordType] ADD CONSTRAINT PK_KeywordType PRIMARY KEY ([LocalID]);");
            }

            context.ExecuteCommand("UPDATE [NoteType] SET [LocalID] = [ID];");

            if( SqlCeInformationSchemaContextProvider<OnBaseDataContext>.GetIndex(context, "PK_NoteType").Count == 0 )
            {
                context.ExecuteCommand("ALTER TABLE [NoteType] ADD CONSTRAINT PK_NoteType PRIMARY KEY ([LocalID]);");
            }

            // Copy the RemoteID from the ID column. We expect that any [remaining] items in the database are
            // an item object synchronized from the server, not an object created in an offline environment.
            context.ExecuteCommand("UPDATE [Document] SET [RemoteID] = [ID];");
            context.ExecuteCommand("UPDATE [Envelope] SET [RemoteID] = [ID];");
            context.ExecuteCommand("UPDATE [Note] SET [RemoteID] = [ID];");
            // Unlike the tables above, FieldAppID takes the value of FieldAppNum rather than ID.
            context.ExecuteCommand("UPDATE [FieldApplicationSetting] SET [FieldAppID] = [FieldAppNum];");

            // Resolve each object present in the database.
            // This has to be done now that we've switched our primary key to LocalID.
            // Changing the key requires that all objects present in the old database
            // be replaced by new objects with the database-generated primary key
            // instead of the server-set primary key.
            MethodInfo resolveMethod = typeof(OnBaseDataContextUpdater).GetMethod("Version7_ResolveItems", BindingFlags.NonPublic | BindingFlags.Static);

            // Tables are visited in table-name order, so the replacements run in the same sequence
            // on each run. IsSubclassOf excludes DisconnectedObject itself and any row type
            // outside that hierarchy.
            foreach( MetaTable table in context.Mapping.GetTables().OrderBy(mt => mt.TableName) )
            {
                if( table.RowType.Type.IsSubclassOf(typeof(DisconnectedObject)) )
                {
                    // The method is closed over each row type at run time because
                    // Version7_ResolveItems takes T as a type argument. The lookup is by name
                    // string, so renaming that method makes GetMethod return null.
                    resolveMethod.MakeGenericMethod(table.RowType.Type).Invoke(null, new Object[] { context });
                }
            }
        }

        /// <summary>
        /// Replaces every row of T with a copy built from all persistent members. The original is
        /// deleted and the copy inserted, with one SubmitChanges per table.
        /// </summary>
        private static void Version7_ResolveItems<T>( OnBaseDataContext context )
            where T : DisconnectedObject, new()
        {
            MetaTable metaTable = context.Mapping.GetTable(typeof(T));
            Table<T> table = context.GetTable<T>();

            // ToList reads all rows first, so the loop does not enumerate the query while delete
            // and insert calls are queued on the same table.
            foreach( T item in table.Select(o => o).ToList() )
            {
                T replacementItem = new T();
                // SetBoxedValue takes its target by ref as Object, so the new entity is passed
                // through this variable; because T is a class, it refers to the same object as
                // replacementItem.
                Object replacementItemObject = replacementItem;

                foreach( MetaDataMember metaMember in metaTable.RowType.PersistentDataMembers )
                {
                    // Every persistent member is copied, the key included, so the replacement
                    // starts with the same column values as the row it replaces.
                    Object memberValue = metaMember.MemberAccessor.GetBoxedValue(item);
                    metaMember.MemberAccessor.SetBoxedValue(ref replacementItemObject, memberValue);
                }

                // Just replacing the entity object with another entity object with the same key in LINQ-to-SQL
                // makes LINQ-to-SQL think we want to do an UPDATE statement instead of a DELETE statement
                // followed by an INSERT statement. We're just going to force it to do that by deleting
                // the original object and inserting the new one.
                table.DeleteOnSubmit(item);
                // Resolve runs on the copy after the delete is queued and before the insert.
                replacementItem.Resolve(context);
                table.InsertOnSubmit(replacementItem);
            }

            // Commits the queued deletes and inserts for this table before the next table is
            // processed.
            context.SubmitChanges();
        }

        /// <summary>
        /// Row shape for ExecuteQuery; the Column names match the two selected columns.
        /// </summary>
        private sealed class Version8_DocumentPageUpdateItem
        {
            [Column(Name = "DocumentID")]
            public Int64 DocumentID { get; set; }

            [Column(Name = "Page")]
            public Int64 Page { get; set; }
        }

        /// <summary>
        /// The Column names match the AS aliases in the rendition query below.
        /// </summary>
        private sealed class Version8_RenditionUpdateInfo
        {
            [Column(Name = "DocumentID")]
            public Int64 DocumentID { get; set; }

            [Column(Name = "DocumentTypeID")]
            public Int64 DocumentTypeID { get; set; }

            [Column(Name = "FileTypeID")]
            public Int64 FileTypeID { get; set; }
        }

        /// <summary>
        /// Copies the current rendition and revision into the Current* columns with version 0, then
        /// fills a RenditionID for each page that still has 0.
        /// </summary>
        private static void Version008_Update( OnBaseDataContext context )
        {
            // NOTE: Any schema modifications, schema renaming, and data transformations made
            // as part of the LocalID index change must be done prior to this routine. The
            // schema version prior to this version will resolve all LocalID-dependent objects,
            // which do not have the correct data in their mapped properties until they are resolved.

            // We've made RenditionID and VersionID non-nullable. The LINQ-to-SQL views of
            // these columns provide non-null or non-zero default values, but the schema did
            // not enforce that.
            context.ExecuteCommand("UPDATE [Document] SET [CurrentRenditionID] = [RenditionID], [CurrentRevisionID] = [RevisionID], [CurrentVersionID] = 0;");

            // Each page row with RenditionID 0 runs the join query for its document, so a document
            // with three such pages is looked up three times.
            foreach( Version8_DocumentPageUpdateItem item in context.ExecuteQuery<Version8_DocumentPageUpdateItem>("SELECT [DocumentID], [Page] FROM [DocumentPage] WHERE [RenditionID] = 0;") )
            {
                // The document is joined to its type and then to each linked file type, so one row
                // comes back per file type linked to that document type.
                foreach( Version8_RenditionUpdateInfo info in context.ExecuteQuery<Version8_RenditionUpdateInfo>(
                                                                                          @"SELECT
                                                                                                D.[LocalID] AS [DocumentID],
                                                                                                DT.[LocalID] AS [DocumentTypeID],
                                                                                                FT.[LocalID] AS [FileTypeID]
                                                                                            FROM
                                                                                                [Document] D
                                                                                            LEFT JOIN
                                                                                                [DocumentType] DT
                                                                                            ON
                                                                                                D.[DocumentTypeID] = DT.[LocalID]
                                                                                            LEFT JOIN
                                                                                                [DocumentTypeFileType] DTFT
                                                                                            ON
                                                                                                DT.[LocalID] = DTFT.[DocumentTypeID]
                                                                                            LEFT JOIN
                                                                                                [FileType] FT
                                                                                            ON
                                                                                                FT.[LocalID] = DTFT.[FileTypeID]
                                                                                            WHERE
                                                                                                D.[LocalID] = @p0;",
                                                                                          item.DocumentID) )
                {
                    // Sets RenditionID to the file type's LocalID on every page of the document,
                    // not only the page found at 0. With file types 3 and 4 linked, the pages keep
                    // the value from whichever row is returned last, since the query has no ORDER
                    // BY.
                    context.ExecuteCommand(
                               @"UPDATE
                                    [DocumentPage]
                                SET
                                    [RenditionID] = @p0
                                WHERE
                                    [DocumentID] = @p1;",
                               info.FileTypeID, info.DocumentID
                            );
                }
            }
        }

        /// <summary>
        /// Row shape for the duplicate check; Timestamp arrives as a bigint so it can be ordered as
        /// a number.
        /// </summary>
        private sealed class Version032_FieldApplicationKeywordSet
        {
            [Column]
            public Int64 FieldAppID { get; set; }
            [Column]
            public Int64 KeysetID { get; set; }
            [Column]
            public Int64 Timestamp { get; set; }
        }

        /// <summary>
        /// Keeps one keyset per field application. Within each FieldAppID group, rows whose
        /// KeysetID differs from that of the highest-timestamp row are passed to
        /// DeleteAllUnchanged.
        /// </summary>
        private static void Version032_Preprocess( OnBaseDataContext context )
        {
            // convert(bigint, ...) turns the Timestamp column into a number that maps to Int64;
            // ToLookup groups the rows by FieldAppID in memory.
            var items = context.ExecuteQuery<Version032_FieldApplicationKeywordSet>("select [FieldAppID], [KeysetID], convert(bigint,[Timestamp]) as [Timestamp] from [FieldApplicationKeywordSet];")
                .ToLookup(faks => faks.FieldAppID);
            using( var enumerator = items.GetEnumerator() )
            {
                while( enumerator.MoveNext() )
                {
                    var faksGrouping = enumerator.Current;
                    // Groups of one have nothing to remove. For example, FieldAppID 9 with keyset
                    // 11 at timestamp 100 and keyset 12 at 250 keeps 12 and selects the row for
                    // 11.
                    if( faksGrouping.Count() > 1 )
                    {
                        var lastInsertedFieldApplicationKeywordSet = faksGrouping.OrderBy(v32faks => v32faks.Timestamp).Last();
                        // This query runs against the mapped table rather than the raw rows read
                        // above. Any row sharing the latest KeysetID is left out.
                        var duplicateFieldApplicationKeywordSets = context.FieldApplicationKeywordSets.Where(faksd => faksd.FieldAppID == faksGrouping.Key)
                                                                          .Where(faksd => faksd.KeysetID != lastInsertedFieldApplicationKeywordSet.KeysetID);
                        context.DeleteAllUnchanged(duplicateFieldApplicationKeywordSets);
                    }
                }
            }

            // A single SubmitChanges after the loop commits the work queued for all groups.
            context.SubmitChanges();
        }

        private class Version033_DocumentTypeFileType
        {
            [Column]
            public Int64 DocumentTypeID { get; set; }
            [Column]
            public Int64 FileTypeID { get; set; }
            [Column]
            public Int64 Timestamp { get; set; }
        }

        /// <summary>
        /// Same pattern as Version032_Preprocess, applied to document type to file type links: for
        /// each DocumentTypeID, only rows carrying the FileTypeID of the highest-timestamp row are
        /// kept out of deletion.
        /// </summary>
        private static void Version033_Preprocess( OnBaseDataContext context )
        {
            var items = context.ExecuteQuery<Version033_DocumentTypeFileType>("select [DocumentTypeID], [FileTypeID], convert(bigint,[Timestamp]) as [Timestamp] from [DocumentTypeFileType]")
                .ToLookup(dtft => dtft.DocumentTypeID);
            using( var enumerator = items.GetEnumerator() )
            {
                while( enumerator.MoveNext() )
                {
                    var dtftGrouping = enumerator.Current;
                    if( dtftGrouping.Count() > 1 )
                    {
                        // Example: DocumentTypeID 4 linked to file type 2 at timestamp 50 and to
                        // file type 7 at 80 keeps the link to 7.
                        var lastInsertedDocumentTypeFileType = dtftGrouping.OrderBy(v33dtft => v33dtft.Timestamp).Last();
                        var duplicateDocumentTypeFileTypes = context.DocumentTypeFileType.Where(dtft => dtft.DocumentTypeID == dtftGrouping.Key)
                                                                    .Where(dtft => dtft.FileTypeID != lastInsertedDocumentTypeFileType.FileTypeID);
                        context.DeleteAllUnchanged(duplicateDocumentTypeFileTypes);
                    }
                }
            }
            context.SubmitChanges();
        }

        /// <summary>
        /// Moves the values held in EncryptedRawValue into RawValue for every row, then removes the
        /// column.
        /// </summary>
        private static void Version046_Update( OnBaseDataContext context )
        {
            // For our encrypted keyword values in the local keyword value tables, they were actually
            // written to the RawValue property as encrypted values and the EncryptedRawValue property was
            // ignored for all writes and reads.
            context.ExecuteCommand("UPDATE [CascadingDataSetValue] SET [RawValue] = [EncryptedRawValue]");
            // The copy must run before the drop, because dropping the column first would lose its
            // values.
            context.ExecuteCommand("ALTER TABLE [CascadingDataSetValue] DROP COLUMN [EncryptedRawValue]");
        }

        private static void Version051_Update( OnBaseDataContext context )
        {
            // For our Folio that need to set IsWorkflowQueueFolio to false
            context.ExecuteCommand("UPDATE [Folio] SET [IsWorkflowQueueFolio] = 'FALSE' WHERE [IsWorkflowQueueFolio] IS NULL");
        }

        /// <summary>
        /// Holds the DisplayType text that Version103_Update converts into a numeric DisplayTypeID,
        /// keyed by LocalID.
        /// </summary>
        private sealed class Version103_FileType
        {
            [Column]
            public string DisplayType { get; set; }
            [Column]
            public Int64 LocalID { get; set; }
        }

        /// <summary>
        /// Fills DisplayTypeID for every file type from its DisplayType text and LocalID. It then
        /// sets Note.UserID and two DocumentType flag columns to 0.
        /// </summary>
        private static void Version103_Update( OnBaseDataContext context )
        {
            var oldFileTypes = context.ExecuteQuery<Version103_FileType>("SELECT [DisplayType], [LocalID] from [FileType]");
            foreach( var oldFileType in oldFileTypes )
            {
                // FileTypeUtilities.GetFileTypeDisplayType performs the mapping; its result is
                // cast to Int64 for the parameter written to DisplayTypeID.
                Int64 displayTypeID = ( Int64 )FileTypeUtilities.GetFileTypeDisplayType(oldFileType.DisplayType, oldFileType.LocalID);
                context.ExecuteCommand("UPDATE [FileType] set [DisplayTypeID] = @p0 WHERE [LocalID] = @p1", displayTypeID, oldFileType.LocalID );
            }
            
            // These UPDATEs have no WHERE clause, so every note and document type row is reset.
            context.ExecuteCommand("Update [Note] set [UserID] = 0");
            context.ExecuteCommand("Update [DocumentType] set [UIFlags] = 0");
            context.ExecuteCommand("Update [DocumentType] set [RevisionFlags] = 0");
            // ExecuteCommand runs each statement immediately; SubmitChanges then commits whatever
            // the context is tracking.
            context.SubmitChanges();
        }
    }
}
