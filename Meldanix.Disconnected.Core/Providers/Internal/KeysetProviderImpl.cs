/*
 * Provides keysets by wrapping keyset data objects in KeysetImpl instances. It offers two sources,
 * the current user's keysets and the data source's keysets. Plain enumeration of the provider
 * yields the user's set.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    internal sealed class KeysetProviderImpl : BaseCoreObjectProvider<IKeysetProviderDataAccess, IKeyset, IKeysetDataObject>, IKeysetProvider
    {
        public KeysetProviderImpl(ICommonCoreContext context) : base(context, context.DataContext.KeysetProviderDataAccess)
        {
        }
        public IEnumerable<IKeyset> GetKeysetsForUser()
        {
            return GenerateObjectsFromDataObjects(DataAccess.GetKeysetDataObjectsForUser());
        }
        public IEnumerable<IKeyset> GetKeysetsForDataSource()
        {
            // Draws on the data access's GetSetDataObjectsForDataSource, a separate list from the
            // user-scoped one.
            return GenerateObjectsFromDataObjects(DataAccess.GetSetDataObjectsForDataSource());
        }

        protected override IKeyset CreateCoreObject(IKeysetDataObject dataObject)
        {
            return new KeysetImpl(this.CoreContext, dataObject);
        }

        public override IEnumerator<IKeyset> GetEnumerator()
        {
            // Enumerating the provider yields the user-scoped keysets, not the data source's. Each
            // enumeration calls GetKeysetDataObjectsForUser again through GetKeysetsForUser.
            return GetKeysetsForUser().GetEnumerator();
        }

        public IKeyset Find(long keysetId)
        {
            throw new NotImplementedException();
        }

        public IKeyset Find(string keysetName)
        {
            throw new NotImplementedException();
        }
    }
}
