/*
 * Reads document composition template data from the database through a DatabaseContext bound to
 * one data source. Each public method runs one of the static prebuilt queries with its id values
 * and wraps the resulting schema rows in shared data types. Single-row lookups return the first
 * match, or null when nothing matches. List lookups return an empty list when no rows match. The
 * queries are built once and shared by all instances, while each instance holds its own context.
 */
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.DocumentComposition.Shared.Data;
using FenteLor;
using Schema = FenteLor;
using Meldanix.DocumentComposition.Data;

namespace Meldanix.DocumentComposition.Core.Data
{
    public class DataAccess : IDataAccess
    {
        #region constructors

        /// <summary>
        /// Accepts an existing context; the public constructor builds a new one from the session's
        /// data source name.
        /// </summary>
        internal DataAccess(DatabaseContext context) => _context = context;

        public DataAccess(ISession session) : this(new DatabaseContext(session.DataSourceName))
        { }

        #endregion constructors

        #region public methods

        public Shared.Data.Template GetTemplate(long templateId)
        {
            // Only the first matching row is used; with no row for the template number the method
            // returns null.
            Schema.dctemplate t = _context.Execute(_getTemplateByIdQuery, templateId).Select(ado => ado.GetDataObject<Schema.dctemplate>()).FirstOrDefault();

            if (t != null)
            {
                return new Shared.Data.Template(t);
            }

            return null;
        }

        public Shared.Data.CategoryTemplate GetCategoryOfTemplate(long templateId)
        {
            // Looks up the category mapping row by template number, taking the first match or
            // null.
            Schema.dccategorytmpl c = _context.Execute(_getTemplateToTemplateGroupMappingQuery, templateId).Select(ado => ado.GetDataObject<Schema.dccategorytmpl>()).FirstOrDefault();

            if (c != null)
            {
                return new Shared.Data.CategoryTemplate(c);
            }

            return null;
        }

        public TemplateFieldList GetFields(Shared.Data.Template template)
        {
            // The list and each field added to it both refer back to the given template.
            TemplateFieldList fields = new TemplateFieldList
            {
                Template = template
            };

            // The template ID is passed twice to fill the query's two value slots, as described at
            // the query definition; rows arrive ordered by field number.
            foreach (AggregateDataObject ado in _context.Execute(_getFieldsForTemplateQuery, template.ID, template.ID))
            {
                Schema.dctemplatefields field = ado.GetDataObject<Schema.dctemplatefields>();
                // Both objects are read from the same joined row, so a field and its format stay
                // paired.
                Schema.dcfieldformat format = ado.GetDataObject<Schema.dcfieldformat>();

                Shared.Data.TemplateField templateField = new Shared.Data.TemplateField(field, format)
                {
                    Template = template
                };

                fields.Add(templateField);
            }

            return fields;
        }

        public FieldClauseList GetFieldClauses(long fieldId)
        {
            // No ordering is applied here, so clauses come back in database order.
            FieldClauseList clauseList = new FieldClauseList();

            foreach (AggregateDataObject ado in _context.Execute(_getAllFieldClausesForFieldQuery, fieldId))
            {
                clauseList.Add(new FieldClause(ado.GetDataObject<Schema.dcfieldclause>()));
            }

            return clauseList;
        }

        public AdvancedFieldClauseList GetAdvancedFieldClauses(long fieldId)
        {
            AdvancedFieldClauseList clauseList = new AdvancedFieldClauseList();

            // Uses the same table and filter as GetFieldClauses but sorts ascending by clause
            // number, and collects the FieldClause items into an AdvancedFieldClauseList.
            foreach (AggregateDataObject ado in _context.Execute(_getAllAdvancedFieldClausesForFieldQuery, fieldId))
            {
                clauseList.Add(new FieldClause(ado.GetDataObject<Schema.dcfieldclause>()));
            }

            return clauseList;
        }

        public Shared.Data.OdbcInput GetOdbcInput(long odbcInputId)
        {
            Schema.dcodbcinput i = _context.Execute(_getOdbcInputByIdQuery, odbcInputId).Select(ado => ado.GetDataObject<Schema.dcodbcinput>()).FirstOrDefault();

            if (i != null)
            {
                // The input object also receives the context's data source name along with the
                // row.
                return new Shared.Data.OdbcInput(i, _context.DataSourceName);
            }

            return null;
        }

        #endregion public methods

        #region private fields

        private readonly DatabaseContext _context;

        /// <summary>
        /// Each query has a value placeholder filled in order by the arguments given to Execute.
        /// </summary>
        private static readonly IQuery _getTemplateByIdQuery = Select.From<Schema.dctemplate>()
                                                    .Where
                                                        .Column(Schema.dctemplate.Columns.DCTEMPLATENUM).Equals.Value
                                                    .EndQuery;

        private static readonly IQuery _getTemplateToTemplateGroupMappingQuery = Select.From<Schema.dccategorytmpl>()
                                                                            .Where
                                                                                .Column(Schema.dccategorytmpl.Columns.DCTEMPLATENUM).Equals.Value
                                                                            .EndQuery;

        /// <summary>
        /// Value order matters: the first value fills the template number in the join condition and
        /// the second fills the where clause. The left outer join keeps template fields that have
        /// no matching format row.
        /// </summary>
        private static readonly IQuery _getFieldsForTemplateQuery = Select.Columns(Schema.dctemplatefields.Columns.All, Schema.dcfieldformat.Columns.All)
                                                                        .From<Schema.dctemplatefields>()
                                                                        .LeftOuterJoin<Schema.dcfieldformat>().On
                                                                            .Column(Schema.dctemplatefields.Columns.DCTEMPLATEFLDNUM).Equals.Column(Schema.dcfieldformat.Columns.DCTEMPLATEFLDNUM)
                                                                                .And
                                                                            .Column(Schema.dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                                                                        .Where
                                                                            .Column(Schema.dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                                                                        .OrderAscendingBy.Column(Schema.dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                                                                        .EndQuery;

        /// <summary>
        /// Filters clauses by template field number only, with no ordering.
        /// </summary>
        private static readonly IQuery _getAllFieldClausesForFieldQuery = Select.From<Schema.dcfieldclause>()
                                                                        .Where
                                                                            .Column(Schema.dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Value
                                                                        .EndQuery;

        /// <summary>
        /// Same filter as the previous query, plus ascending order by clause number.
        /// </summary>
        private static readonly IQuery _getAllAdvancedFieldClausesForFieldQuery = Select.From<Schema.dcfieldclause>()
                                                                .Where
                                                                    .Column(Schema.dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Value
                                                                .OrderAscendingBy.Column(Schema.dcfieldclause.Columns.DCFIELDCLAUSENUM)
                                                                .EndQuery;

        /// <summary>
        /// Looks up one ODBC input by its number.
        /// </summary>
        private readonly static IQuery _getOdbcInputByIdQuery = Select.From<Schema.dcodbcinput>()
                                                                    .Where
                                                                        .Column(Schema.dcodbcinput.Columns.DCODBCINPUTNUM).Equals.Value
                                                                    .EndQuery;

        #endregion private fields
    }
}
