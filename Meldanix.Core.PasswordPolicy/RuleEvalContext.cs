/*
 * Captures the subject and the data source's current time once at construction, so date-based
 * rules compare against the same database timestamp for the whole life of the context.
 */
using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.PasswordPolicy
{
    public class RuleEvalContext : DataAccessBase
    {
        public PolicySubject _subject;
        public DateTime _dbnow;

        public RuleEvalContext(string dataSourceName, PolicySubject subject)
            : base(dataSourceName)
        {
            _subject = subject;
            _dbnow = DataSource.GetDataSourceTime(dataSourceName);
        }

    } // class RuleEvalContext 
} // namespace  Meldanix.Core.PasswordPolicy
