/*
 * Supplies the markup data access layer through a lazily created singleton registry, which returns
 * a factory set by InitializeFactory or else a default factory that builds a MarkupDataAccess
 * bound to the given session.
 */
using System;

namespace Meldanix.Core
{
    public class MarkupDataAccessRegistry
    {
        /// <summary>
        /// Lazy's default thread-safe mode builds the registry only once, even under concurrent
        /// first access.
        /// </summary>
        private static Lazy<MarkupDataAccessRegistry> _instance =
            new Lazy<MarkupDataAccessRegistry>(() =>
            {
                return new MarkupDataAccessRegistry();
            });

        public static MarkupDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        private IMarkupDataAccessFactory _factory;

        private MarkupDataAccessRegistry()
        {
        }

        public void InitializeFactory(IMarkupDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IMarkupDataAccessFactory GetService()
        {
            // Until InitializeFactory runs, each call creates a new default factory rather than
            // caching one.
            return _factory ?? new MarkupDataAccessFactory();
        }
    }

    internal class MarkupDataAccessFactory : IMarkupDataAccessFactory
    {
        public IMarkupDataAccess Create(Session session)
        {
            return new MarkupDataAccess(session);
        }
    }
}
