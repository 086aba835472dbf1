namespace Meldanix.Core.DataAccessAdapter
{
    using System.Data.SqlClient;
    using Meldanix.Common.Core;
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Core.TestsAndSurveys;
    using Meldanix.Data.Legacy.Extensions;
    using FenteLor;

    /// <summary>
    /// Factory to return concrete instances of IAnswerDataAccess
    /// </summary>
    public class AnswerDataAccessAdapterFactory : Meldanix.Core.TestsAndSurveys.IAnswerDataAccessFactory
    {
        /// <summary>
        /// Creates an IAnswerDataAccess instance to manage the answer
        /// </summary>
        /// <param name="dataSource">The data source to use for this instance</param>
        /// <returns>An IAnswerDataAccess instance</returns>
        public IAnswerDataAccess Create(string dataSource)
        {
            // The context is created for the same data source the adapter converts against.
            return Create(dataSource, AnswerContext.Create(dataSource));
        }

        /// <summary>
        /// TDD entry point for creation of an IAnswerDataAccess instance
        /// </summary>
        /// <param name="dataSource">The data source to use for this instance</param>
        /// <param name="context">Our data access context implementation</param>
        /// <returns>An IAnswerDataAccess instance</returns>
        public IAnswerDataAccess Create(string dataSource, Meldanix.Core.Infrastructure.IAnswerContext context)
        {
            return new AnswerDataAccessAdapter(dataSource, context);
        }
    }

    /// <summary>
    /// An IAnswerDataAccess implementation that talks to our database
    /// </summary>
    public class AnswerDataAccessAdapter : Meldanix.Core.TestsAndSurveys.IAnswerDataAccess
    {
        string _dataSourceName;
        IAnswerContext _context;

        /// <summary>
        /// The Factory's TDD entry point
        /// </summary>
        /// <param name="dataSource">The data source to use for this instance</param>
        /// <param name="context">Our data access context implementation</param>
        public AnswerDataAccessAdapter(string dataSource, IAnswerContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }

        /// <summary>
        /// Saves the answer to the database. If the answer is new, will insert it into the database.
        /// Otherwise, if it has changed, will perform an update.
        /// </summary>
        /// <param name="answer">The answer object with up-to-date values</param>
        /// <returns>The answer object</returns>
        public Answer Save(Answer answer)
        {
            // The answer is mapped to its table row before the state checks so both insert and
            // update use the same row.
            tsanswers tsAnswer = answer.As<Answer, tsanswers>();
            // New answers are inserted; an answer that is neither new nor dirty causes no database
            // call.
            if (answer.IsNew)
            {
                _context.SaveAnswer(tsAnswer);
            }
            else if (answer.IsDirty)
            {
                _context.UpdateAnswer(tsAnswer);
            }

            // The same answer instance is returned; its IsNew and IsDirty flags are not changed
            // here.
            return answer;
        }
    }
}
