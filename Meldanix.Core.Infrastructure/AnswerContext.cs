using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Context for accessing and maintaining answers in database.
    /// </summary>
    public class AnswerContext : IAnswerContext
    {
        /// <summary>
        /// Shared by every answer operation; it is supplied through Create.
        /// </summary>
        private DatabaseContext _context;

        internal AnswerContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Creates the context.
        /// </summary>
        /// <param name="dataSourceName">The name of the ApplicationServer this context is connecting to</param>
        /// <returns>`new AnswerContext`</returns>
        public static IAnswerContext Create(string dataSourceName)
        {
            // Builds a DatabaseContext for the named data source and reuses the overload below.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates the context.
        /// </summary>
        /// <param name="context">The database context being used to query the database</param>
        public static IAnswerContext Create(DatabaseContext context)
        {
            return new AnswerContext(context);
        }

        /// <summary>
        /// Saves the specified answer.
        /// </summary>
        /// <param name="answer">Answer to be stored in Database</param>
        /// <returns>Returns <c>true</c> on success</returns>
        public bool SaveAnswer(tsanswers answer)
        {
            // Inserts a new row only. Changing an existing answer goes through UpdateAnswer.
            return _context.Insert(answer, false);
        }

        /// <summary>
        /// Updates the specified answer.
        /// </summary>
        /// <param name="answer">Answer to be updated in Database</param>
        /// <returns>Returns number of rows affected</returns>
        public long UpdateAnswer(tsanswers answer)
        {
            // The argument order must match the query below: the four Set columns, then the
            // question number and sequence number used in Where.
            return _context.Execute(_updateAnswer, answer.tsanswertext, answer.tsanswertype, answer.itemnum, answer.tsanswerurl, answer.tsquestionnum, answer.seqnum);
        }

        /// <summary>
        /// The answer row is identified by question number and sequence number. Every row matching
        /// that pair is overwritten, and if none matches, 0 rows are affected.
        /// </summary>
        static IModifierQuery _updateAnswer =
            Update<tsanswers>
                .Set.Column(tsanswers.Columns.TSANSWERTEXT).Equals.Value
                .Column(tsanswers.Columns.TSANSWERTYPE).Equals.Value
                .Column(tsanswers.Columns.ITEMNUM).Equals.Value
                .Column(tsanswers.Columns.TSANSWERURL).Equals.Value
                .Where.Column(tsanswers.Columns.TSQUESTIONNUM).Equals.Value
                    .And.Column(tsanswers.Columns.SEQNUM).Equals.Value
                .EndQuery;
    }
}
