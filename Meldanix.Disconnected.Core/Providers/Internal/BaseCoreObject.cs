/*
 * Base for read-only wrappers that pair a core context with the raw data object they expose;
 * subclasses map ID and their other properties onto fields of DataObject.
 */
namespace Meldanix.Disconnected.Core.Providers.Internal
{
    public abstract class BaseCoreObject<TDataObject> : ICoreObject
    {
        private readonly ICoreContext _context;
        private readonly TDataObject _dataObject;

        protected BaseCoreObject(ICoreContext context, TDataObject dataObject)
        {
            _context = context;
            _dataObject = dataObject;
        }

        protected ICoreContext CoreContext
        {
            get { return _context; }
        }

        protected TDataObject DataObject
        {
            get { return _dataObject; }
        }

        public abstract long ID { get; }
    }
}
