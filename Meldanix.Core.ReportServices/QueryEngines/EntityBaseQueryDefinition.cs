/*
 * Pairs an entity query definition with the argument values to run it with.
 */
using System;

namespace Meldanix.Core.ReportServices.QueryEngines
{
    public class EntityBaseQueryDefinition
    {
        public EntityBaseQueryDefinition(Entity.QueryDefinition def, params object[] parameters)
        {
            if (def == null)
            {
                throw new ArgumentNullException(nameof(QueryDefinition));
            }

            QueryDefinition = def;
            // A null params array becomes an empty one, so Parameters starts non-null.
            Parameters = parameters ?? new object[0];
        }

        public Entity.QueryDefinition QueryDefinition { get; private set; }

        public object[] Parameters { get; set; }
    }
}
