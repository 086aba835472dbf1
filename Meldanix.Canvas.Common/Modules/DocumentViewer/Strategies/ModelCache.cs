using System;
using System.Collections.Concurrent;
using Meldanix.Common;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    /// <summary>
    /// Models made once per key by the given conversion and then handed out again, so many
    /// items that share a key (notes of one note type) share one model.
    /// </summary>
    public class ModelCache<TKey, TModel>
    {
        private readonly Func<TKey, TModel> _create;
        private readonly ConcurrentDictionary<TKey, TModel> _models = new ConcurrentDictionary<TKey, TModel>();

        public ModelCache(Func<TKey, TModel> create)
        {
            Guard.VerifyArgumentNotNull(create, nameof(create));

            _create = create;
        }

        /// <summary>
        /// The model cached for the key, made and cached first when there is none.
        /// </summary>
        public TModel GetAndCache(TKey key)
        {
            return _models.GetOrAdd(key, _create);
        }
    }
}
