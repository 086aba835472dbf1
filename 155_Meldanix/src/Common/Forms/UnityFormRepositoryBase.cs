using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class UnityFormRepositoryBase
    {
        /// <summary>
        /// A repository of the forms of the session's data source.
        /// </summary>
        protected UnityFormRepositoryBase(ISession session)
        {
            RepositorySession = session;
        }

        /// <summary>The session the repository reads for.</summary>
        protected ISession RepositorySession { get; }

        protected abstract DatasetValueProvider CreateCascadingDatasetValueProvider(FormField field, KeywordType keywordType, long documentTypeID, List<string> parentValues, bool retrieveChildrenAtLevel);
        protected abstract DatasetValueProvider CreateEntityDatasetValueProvider(FormField field);
        protected abstract DatasetValueProvider CreateKeywordDatasetValueProvider(FormField field, KeywordType keywordType, long documentTypeID, string datasetFilterList = "");
        protected abstract DatasetValueProvider CreateKeywordDropDownDatasetValueProvider(FormField field, KeywordType keywordType);
        protected abstract DatasetValueProvider CreateAgendaItemDataSetValueProvider(FormField field, List<string> parentValues);
        protected abstract DatasetValueProvider CreateUnityFormDatasetValueProvider(FormField field);
        protected abstract Meldanix.Core.PageData GetResourceDocumentPageData(long resourceDocumentID);
    }
}
