/*
 * Builds the query that the factory returns for DocumentSourceType.Perceptive. Its Execute walks
 * every document type group collected by the base class and each constraint inside it, then
 * returns a new empty CoreObjectList. Execute is not an override, so only a reference typed as
 * PerceptiveDocumentQuery reaches it; a UniversalDocumentQuery reference runs the throwing base
 * version.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Providers;
using Meldanix.WorkView.Fake;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.UniversalDocument
{
    public class PerceptiveDocumentQuery : UniversalDocumentQuery
    {
        internal PerceptiveDocumentQuery(ISession session, IDocumentSource documentSource, IProviderAccess providerAccess, Meldanix.Providers.IDocumentTypeProvider documentTypeProvider , ISessionDiagnosticsHelper loggingHelper)
            :base(session, documentSource, providerAccess, documentTypeProvider, loggingHelper)
        { }

        /// <returns>List of documents based on teh search</returns>
        public ICoreObjectList<IObjectDocument> Execute()
        {
            foreach (UniversalDocumentQueryGroup group in GroupedConstraints)
            {
                foreach (UniversalDocumentQueryConstraint constraint in group.Constraints)
                {
                }
            }

            return new CoreObjectList<IObjectDocument>();
        }
    }
}
