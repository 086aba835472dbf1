/*
 * Generates query text for a QueryState through a QueryGenerator that uses a keyword type
 * container description builder plus a custom clause element builder, refusing to run when the
 * state holds no constraint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Types;

namespace Meldanix.Core
{
    /// <summary>
    /// Query implementation for searching for synchronized folders and documents.
    /// </summary>
    public class EntityCoreQuery : QueryBase
    {
        /// <summary>
        /// Builds the query.
        /// </summary>
        /// <param name="session">The OnBase session to use.</param>
        /// <param name="state">The QueryState to generate the query from.</param>
        public EntityCoreQuery(Session session, QueryState state)
            : base(session, state)
        {
        }

        /// <inheritdoc />
        public override List<Meldanix.Data.ParameterInfo> GenerateQuery(StringBuilder queryBuilder)
        {
            // A state with neither a primary element nor any custom element is rejected with an
            // exception instead of producing an unconstrained query.
            if (isValid())
            {
                QueryGenerator<KeywordTypeContainerDescriptionBuilder> gen =
                    new QueryGenerator<KeywordTypeContainerDescriptionBuilder>(Session, State, GeneratorOptions);
                // The custom clause builder is added to the generator's builders before Generate
                // writes the query into queryBuilder and returns its parameter list.
                gen.QueryElementBuilders.Add(new CustomClauseElementBuilder());
                return gen.Generate(queryBuilder);
            }
            else
            {
                throw new MeldanixException("Failed to execute query. No constraints have been applied.", @"WORKITEM_QUERY_NO_CONSTRAINTS", 0L);
            }
        }

        private bool isValid()
        {
            // The custom element count is checked only when there is no primary element.
            bool retVal = (State.PrimaryElement != null);
            if (!retVal)
            {
                retVal = (State.CustomElements.Count > 0);
            }
            return retVal;
        }

        /// <inheritdoc />
        public override void GenerateDynamicQuery(Meldanix.Data.DynamicQuery.DynamicQuery query)
        {
            throw new NotImplementedException();
        }
    }
}
