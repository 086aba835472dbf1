/*
 * Lazily created singleton that hands out the merge item data access factory; InitializeFactory
 * swaps in a replacement, and otherwise a default is used.
 */
using System;
namespace Meldanix.Core
{
    public class MergeItemDataAccessRegistry
    {
        public static MergeItemDataAccessRegistry Instance => _instance.Value;
        static Lazy<MergeItemDataAccessRegistry> _instance = new Lazy<MergeItemDataAccessRegistry>(() => new MergeItemDataAccessRegistry());
        IMergeItemDataAccessFactory _factory;
        private MergeItemDataAccessRegistry()
        {
            
        }

        public void InitializeFactory(IMergeItemDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IMergeItemDataAccessFactory GetService()
        {
            // Without an injected factory, a new default factory is created on every call.
            return (_factory == null) ? new MergeItemDataAccessFactory() : _factory;
        }
    }
}
