/*
 * Wraps one exported row with the loose files that travel with it and works out which document ids
 * the row references. Document ids come from two places: columns the table's tags mark as
 * Document, and the row's conditional references of type Document. Both are read as longs and kept
 * only when above 100. The document lists are built afresh by LINQ each time they are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared
{
    [DebuggerDisplay("{TableName} - {GlobalId}")]
    public class PackageRow
    {
        public IReadOnlyRow Data { get; }

        public string TableName => Data.TableName;
        public Guid GlobalId => Data.ObjectGuid;
        /// <summary>
        /// A base object is its own base, so its ObjectGuid is returned; otherwise the row's
        /// BaseGuid is used.
        /// </summary>
        public Guid BaseId => Data.IsBaseObject ? Data.ObjectGuid : Data.BaseGuid;

        public IEnumerable<IDocumentColumn> AllDocuments => TableTagManager
            .GetTableTags(TableName)
            .GetTagsOfType(ImportExportTag.Document)
            .Select(c => new DocumentColumn(c.Name, Data.GetColumnAsLong(c.Name)))
            .Where(d => d.DocID > 100)
            .Concat(GetDocumentsForConditionalReferences());

        /// <summary>
        /// This currently returns exactly the same sequence as AllDocuments.
        /// </summary>
        public IEnumerable<IDocumentColumn> ValidDocuments => AllDocuments;

        public IEnumerable<LooseFileDefinition> LooseFiles { get; }

        public PackageRow(IReadOnlyRow data, IEnumerable<LooseFileDefinition> files)
        {
            Data = data;
            LooseFiles = files;
        }

        private IEnumerable<IDocumentColumn> GetDocumentsForConditionalReferences()
        {
            return Data.ConditionalReferences
                       .Where(r => r.ReferencedType == ConditionalReference.ReferenceType.Document)
                       .Select(reference => new {reference, value = Data.GetColumnAsLong(reference.ColumnName)})
                       .Where(a => a.value > 100)
                       .Select(a => new DocumentColumn(a.reference.ColumnName,a.value));
        }
    }


}
