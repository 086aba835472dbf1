using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using sc = FenteLor;
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;

namespace Meldanix.Core.TestsAndSurveys
{
    #region Question Category DataAccess

    /// <summary>
    /// Dependency injection registry for Question Category data access (queries and updates) to the data layer.
    /// By default, this utilizes Meldanix.Data calls directly 
    /// </summary>
    public class QuestionCategoryDataAccessRegistry
    {
        private IQuestionCategoryDataAccessFactory _factory;
        /// <summary>
        /// Lazy gives one shared registry per process, created on first use.
        /// </summary>
        private static Lazy<QuestionCategoryDataAccessRegistry> _instance 
            = new Lazy<QuestionCategoryDataAccessRegistry>(() => new QuestionCategoryDataAccessRegistry());
        public static QuestionCategoryDataAccessRegistry Instance { get { return _instance.Value; } }
        private QuestionCategoryDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the Question Category Data Access layer.
        /// </summary>
        /// <param name="factory">The new factory to send queries to the data layer.</param>
        public void InitializeFactory(IQuestionCategoryDataAccessFactory factory)
        {
            // Replaces the factory for every later call; passing null restores the default
            // factory.
            this._factory = factory;
        }

        internal IQuestionCategoryDataAccessFactory GetService()
        {
			// Without an injected factory, a new default factory is built on each call, so every
			// access goes straight to the data layer.
			return _factory ?? new QuestionCategoryDataAccessFactory();
        }
    }
    #endregion // QuestionCategory Data Access

    #region Question DataAccess

    /// <summary>
    /// Dependency injection registry for Question data access (queries and updates) to the data layer.
    /// </summary>
    public class QuestionDataAccessRegistry
    {
        private IQuestionDataAccessFactory _factory;
        private static Lazy<QuestionDataAccessRegistry> _instance 
            = new Lazy<QuestionDataAccessRegistry>(() => new QuestionDataAccessRegistry());
        public static QuestionDataAccessRegistry Instance { get { return _instance.Value; } }
        private QuestionDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the Question Data Access layer.
        /// </summary>
        /// <param name="factory">The new factory to send queries to the data layer.</param>
        public void InitializeFactory(IQuestionDataAccessFactory factory)
        {
            this._factory = factory;
        }

        internal IQuestionDataAccessFactory GetService()
        {
			// Falls back to the default factory when none is injected, the same way the category
			// registry does.
			return _factory ?? new QuestionDataAccessFactory();
        }
    }

    internal class QuestionDataAccessFactory : IQuestionDataAccessFactory
    {
        public IQuestionDataAccess Create(string dataSource)
        {
            return new QuestionDataAccess(dataSource);
        }
    }
    #endregion // Question Data Access
}
