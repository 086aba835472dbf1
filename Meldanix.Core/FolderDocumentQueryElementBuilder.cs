/*
 * Adds no query elements: Build passes the state, cast to DocumentQueryState, to Guard's not-null
 * check and returns false.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    internal class FolderDocumentQueryElementBuilder : IQueryElementBuilder
    {
        public Boolean Build(Session session, QueryClauseDescription desc, QueryState state, QueryGeneratorState generatorState, QueryElementSet queryElements)
        {
            Guard.VerifyArgumentNotNull(state as DocumentQueryState, "DocumentQueryState");
            return false;
        }
    }
}
