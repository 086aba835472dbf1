/*
 * Reads and updates rows of the rmtext table through the shared query builder. A select keyed on
 * text ID is built once in the constructor and reused; GetTextByID wraps the first matching row in
 * a Text object, and Update writes the text and source attribute columns back for a given text ID.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class TextDataAccess : DataAccessBase<rmtext>, ITextDataAccess
    {
        /// <summary>
        /// Built once per instance; its single Value placeholder is bound to the text ID on each
        /// call.
        /// </summary>
        private IQuery _getTextByID;

        public TextDataAccess(IDBCommandDataAccess dbCommandDataAccess) 
            : base(dbCommandDataAccess)
        {
            _getTextByID = Select
                .Columns(rmtext.Columns.All)
                .From<rmtext>()
                .Where
                .Column(rmtext.Columns.TEXTID)
                .Equals
                .Value
            .EndQuery;
        }

        public IText GetTextByID(string dataSourceName, long textID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Only the first row is used if more than one shares the ID.
            AggregateDataObject textAgg = GetNewDatabaseContext(dataSourceName)
                                            .Execute(_getTextByID, textID)
                                            .FirstOrDefault();

            // No matching row gives null rather than an exception.
            if (textAgg == null) { return null; }
            return new Text(dataSourceName, textAgg.GetDataObject<rmtext>());
        }

        public override void Update(IDataObjectContainer<rmtext> dObjContainer)
        {
            Guard.StringIsNotNullOrWhitespace(dObjContainer.DataSourceName, nameof(dObjContainer.DataSourceName));
            DatabaseContext db = GetNewDatabaseContext(dObjContainer.DataSourceName);
            // Placeholders are bound in order: the two SET values first, then the TEXTID in the
            // WHERE clause.
            var query = Update<rmtext>
                            .Set.Column(rmtext.Columns.RMTEXT).Equals.Value
                                .Column(rmtext.Columns.SOURCEATTRID).Equals.Value
                            .Where.Column(rmtext.Columns.TEXTID).Equals.Value
                        .EndQuery;
            // Argument order must match the placeholder order above; swapping them would write the
            // ID into a text column.
            db.Execute(query,
                dObjContainer.GetDataObjectCopy().rmtext_,
                dObjContainer.GetDataObjectCopy().sourceattrid,
                dObjContainer.GetDataObjectCopy().textid);
        }
    }
}
