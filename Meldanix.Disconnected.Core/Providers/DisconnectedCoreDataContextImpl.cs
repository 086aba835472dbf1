using System;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Data.Briefcase;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.DataObjects;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Common.Forms;
using Meldanix.Disconnected.Core.UnityForms;

namespace Meldanix.Disconnected.Core.Providers
{
    /// <summary>
    /// Every property here builds a new data-access object over the current data context on each
    /// read, so two reads never return the same instance.
    /// </summary>
    internal sealed class DisconnectedCoreDataContextImpl : ICoreDataContext
    {
        /// <summary>
        ///     Gets DocumentTypeProviderDataAccess.
        /// </summary>
        public IDocumentTypeProviderDataAccess DocumentTypeProviderDataAccess => new DocumentTypeProviderDataAccessImpl(OnBaseDataContext.Current);

        /// <summary>
        ///     Gets IDocumentTypeGroupProviderDataAccess.
        /// </summary>
        public IDocumentTypeGroupProviderDataAccess DocumentTypeGroupProviderDataAccess => new DocumentTypeGroupProviderDataAccess(OnBaseDataContext.Current);

        /// <summary>
        ///     Gets IBriefcaseProviderDataAccess.
        /// </summary>
        public IBriefcaseProviderDataAccess BriefcaseProviderDataAccess => new BriefcaseProviderDataAccess(OnBaseDataContext.Current);

        /// <summary>
        ///     Gets IKeywordTypeProviderDataAccess.
        /// </summary>
        public IKeywordTypeProviderDataAccess KeywordTypeProviderDataAccess => throw new NotImplementedException();
        
        /// <summary>
        ///     Gets IUserDataObject.
        /// </summary>
        public IUserDataObject CurrentUserDataObject => OnBaseDataContext.Current.CurrentUser.ConvertToDataObject();

        /// <summary>
        ///     Gets IKeysetProviderDataAccess.
        /// </summary>
        public IKeysetProviderDataAccess KeysetProviderDataAccess => throw new NotImplementedException();

        /// <summary>
        ///     Gets the folio data access.
        /// </summary>
        public IFolioDataAccess FolioDataAccess => new Data.FolioDataAccess();

        /// <summary>
        ///     Creates the data access.
        /// </summary>
        /// <typeparam name="T">The class to create.</typeparam>
        /// <returns>An instance of the class.</returns>
        public T CreateDataAccess<T>()
            where T : class
        {
            // The check is on the exact type, so only IUnityFormRepository itself is served;
            // asking for FormRepository or another related type falls through to the exception.
            if (typeof(T) == typeof(IUnityFormRepository))
            {
                return new FormRepository() as T;
            }
            // Unsupported types throw instead of returning null, so a caller cannot probe for
            // support with a null check.
            throw new NotSupportedException("Cannot create data access class of type " + typeof(T).FullName);
        }

        /// <summary>
        /// Determines whether the specified <see cref="DateTime"/> is valid to use for queries against the current provider, especially relevant in EPM environments.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>If the current data source supports the given <see cref="DateTime"/>, true; otherwise, false.</returns>
        public bool IsDateValidForDatabaseProvider(DateTime date)
        {
            // The local store puts no limit on dates, so every value is accepted, including
            // DateTime.MinValue and DateTime.MaxValue.
            return true;
        }
    }
}
