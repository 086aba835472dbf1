/*
 * Base for providers that turn data objects from a data access into core objects. Each subclass
 * supplies CreateCoreObject and GetEnumerator, and the helpers here map a sequence of data objects
 * through that factory. The context, data access and data context are captured once in the
 * constructor and handed to subclasses through protected properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    internal abstract class BaseCoreObjectProvider<TCoreDataAccess, TCoreObject, TCoreDataObject> : ICoreObjectProvider<TCoreObject> where TCoreObject : ICoreObject
    {
        private readonly ICoreContext _context;
        private readonly TCoreDataAccess _dataAccess;
        private readonly ICoreDataContext _dataContext;

        protected abstract TCoreObject CreateCoreObject(TCoreDataObject dataObject);

        protected BaseCoreObjectProvider(ICommonCoreContext context, TCoreDataAccess dataAccess)
        {
            _context = context;
            _dataAccess = dataAccess;
            // The data context is read from the context only here, so later reads of DataContext
            // return this captured instance.
            _dataContext = context.DataContext;
        }


        protected ICoreContext CoreContext
        {
            get { return _context; }
        }

        protected TCoreDataAccess DataAccess
        {
            get { return _dataAccess; }
        }

        protected ICoreDataContext DataContext
        {
            get { return _dataContext; }
        }

        public abstract IEnumerator<TCoreObject> GetEnumerator();

        protected IEnumerable<TCoreObject> GenerateObjectsFromDataObjects(IEnumerable<TCoreDataObject> dataObjects)
        {
            // Select is deferred, so no core object exists until the result is enumerated. Each
            // enumeration calls CreateCoreObject again, so two passes yield distinct wrapper
            // instances for the same data.
            return dataObjects.Select(CreateCoreObject);
        }

        protected IEnumerable<TOtherCoreObject> GenerateObjectsFromDataObjects<TOtherCoreObject, TOtherCoreDataObject>(IEnumerable<TOtherCoreDataObject> dataObjects, Func<TOtherCoreDataObject, TOtherCoreObject> creationFunction)
        {
            // Applies the same deferred mapping to other type pairs, with the caller supplying the
            // factory instead of CreateCoreObject.
            return dataObjects.Select(creationFunction);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration forwards to the subclass's generic enumerator.
            return GetEnumerator();
        }
    }
}
