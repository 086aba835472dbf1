/*
 * Builds a read-only lookup of every ruletable row in a data source, keyed by rule number, from
 * one unfiltered query run on a fresh database context.
 */
using System.Collections.Generic;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
    /// <inheritdoc />
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IRuleDataAccess))]
    [ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
    internal class RuleDataAccess : DataAccessBase, IRuleDataAccess
    {
        private static readonly IQuery _getAllRules = Select.From<ruletable>()
                                                             .EndQuery;

        public RuleDataAccess()
        {
        }

        /// <inheritdoc/>
        public IReadOnlyDictionary<long, ruletable> GetAllRuleDataObjects(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            Dictionary<long, ruletable> rules = new();

            var dbContext = NewDatabaseContext(dataSourceName);

            var allRuleDataset = dbContext.Execute(_getAllRules);
            foreach (var ruleDataset in allRuleDataset)
            {
                var ruleDO = ruleDataset.GetDataObject<ruletable>();
                // When two rows share a rulenum, the first row read is kept and later ones are
                // skipped, since Dictionary.Add would throw on the duplicate key.
                if (!rules.ContainsKey(ruleDO.rulenum))
                {
                    rules.Add(ruleDO.rulenum, ruleDO);
                }
            }

            // An empty table yields an empty dictionary; the concrete Dictionary is exposed only
            // through the read-only interface.
            return rules;
        }
    }
}
