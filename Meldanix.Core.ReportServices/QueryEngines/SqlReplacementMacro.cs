/*
 * Defines named SQL replacement macros and the context they are evaluated in. A subclass supplies
 * help text and an Evaluate method that turns a context plus typed string arguments into a string.
 * The base runs the name through InputDefinition.GuardValidateID. The context is a sealed,
 * read-only bundle of data source name, session, query engine, SQL configuration and a
 * parameter-value lookup, built only inside this assembly with every argument checked for null.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;
using Meldanix.Types;
using Meldanix.Workflow.Shared;

namespace Meldanix.Core.ReportServices.QueryEngines
{
    /// <summary>
    /// Describes a SQL macro
    /// </summary>
    public abstract class SqlReplacementMacro
    {
        public abstract string HelpText { get; }

        public abstract string Evaluate(
            SqlReplacementMacroEvaluationContext context,
            IEnumerable<KeyValuePair<MacroArgumentType, string>> args);

        protected SqlReplacementMacro(string macroName)
        {
            // Keeps the value GuardValidateID returns, so the name goes through the same ID check
            // as input definitions before the macro exists.
            MacroName = InputDefinition.GuardValidateID(macroName);
        }

        public string MacroName { get; private set; }

        public override string ToString()
        {
            // The macro name alone serves as its text form.
            return MacroName;
        }
    }

    public sealed class SqlReplacementMacroEvaluationContext
    {
        readonly string _reportingDataSource;
        readonly ISession _session;
        readonly QueryEngine _queryEngine;
        readonly ISqlQueryXmlConfig _configuration;
        readonly Func<string, IEnumerable<object>> _getParameterValuesFunc;

        internal SqlReplacementMacroEvaluationContext(string reportingDataSource, ISession session, QueryEngine queryEngine, ISqlQueryXmlConfig configuration, Func<string, IEnumerable<object>> getParameterValuesFunc)
        {
            // Each check is labelled with the name of the property that later exposes the value.
            reportingDataSource.VerifyArgumentNotNull("ReportingDataSource");
            session.VerifyArgumentNotNull("Session");
            queryEngine.VerifyArgumentNotNull("QueryEngine");
            configuration.VerifyArgumentNotNull("Configuration");
            getParameterValuesFunc.VerifyArgumentNotNull("GetParameterValuesFunc");

            _reportingDataSource = reportingDataSource;
            _session = session;
            _queryEngine = queryEngine;
            _configuration = configuration;
            _getParameterValuesFunc = getParameterValuesFunc;
        }

        public string ReportingDataSource { get { return _reportingDataSource; } }

        public ISession Session { get { return _session; } }

        public QueryEngine QueryEngine { get { return _queryEngine; } }

        public ISqlQueryXmlConfig Configuration { get { return _configuration; } }

        /// <summary>
        /// Hands out the delegate itself; callers invoke it with a string to get a sequence of
        /// values.
        /// </summary>
        public Func<string, IEnumerable<object>> GetParameterValues { get { return _getParameterValuesFunc; } }
    }
}
