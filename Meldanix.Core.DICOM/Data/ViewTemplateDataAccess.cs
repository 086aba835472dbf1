namespace Meldanix.Core.DICOM.Data
{
    using System;
    using Meldanix.Common;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;

    /// <summary>
    /// Class that acts as a service locator for creating ViewTemplateDataAccess classes.
    /// </summary>
    public class ViewTemplateDataAccessRegistry
    {
        /// <summary>
        /// Lazy creates a single registry on first access, and the private constructor keeps it the
        /// only one.
        /// </summary>
        private static Lazy<ViewTemplateDataAccessRegistry> _instance =
            new Lazy<ViewTemplateDataAccessRegistry>(() =>
                new ViewTemplateDataAccessRegistry());

        private IViewTemplateDataAccessFactory _factory;

        /// <summary>
        /// Gets the instance of the ViewTemplateDataAccessRegistry
        /// </summary>
        public static ViewTemplateDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }
        /// <summary>
        /// Initializes the DataAccessFactory
        /// </summary>
        /// <param name="factory">
        /// The Service object implementing IViewTemplateDataAccessFactory.
        /// </param>
        public void InitializeFactory(IViewTemplateDataAccessFactory factory)
        {
            // The factory set here replaces any earlier one for the whole process, and passing
            // null restores the default.
            _factory = factory;
        }

        /// <summary>
        /// Get the service from the registry
        /// </summary>
        /// <returns>Returns the initialized service, or the default service if not initialized</returns>
        internal IViewTemplateDataAccessFactory GetService()
        {
            // Until a factory is registered, each call builds a new default factory, so nothing is
            // cached.
            return _factory ?? new ViewTemplateDataAccessFactory();
        }

        /// <summary>
        /// Constructor a new ViewTemplateDataAccessRegistry
        /// </summary>
        private ViewTemplateDataAccessRegistry()
        {
        }
    }

    /// <summary>
    /// Default factory that creates a default ViewTemplateDataAccess
    /// </summary>
    class ViewTemplateDataAccessFactory : IViewTemplateDataAccessFactory
    {
        /// <summary>
        /// Constructor a new ViewTemplateDataAccess.
        /// </summary>
        /// <param name="dataSource">
        /// The datasource to use when executing database queries.
        /// </param>
        /// <returns>
        /// The <see cref="IViewTemplateDataAccess"/>.
        /// </returns>
        public IViewTemplateDataAccess Create(string dataSource)
        {
            // Each call returns a new data access object tied to the given data source.
            return new ViewTemplateDataAccess(dataSource);
        }
    }

    internal class ViewTemplateDataAccess
        : DataAccessBase,
          IViewTemplateDataAccess
    {
        static IQuery _getViewTemplates =
            Select.From<viewtemplate>()
            .EndQuery;

        internal ViewTemplateDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        /// <summary>
        /// gets all view templates
        /// </summary>
        public ViewTemplateList GetViewTemplates()
        {
            // Loads every view template row with no filter.
            return _getViewTemplates.ExecuteListAs<ViewTemplateList>(NewDataOperation());
        }
    }
}
