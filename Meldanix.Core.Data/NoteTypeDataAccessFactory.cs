/*
 * Provides note type data access through a lazily created singleton registry. The registry returns
 * an injected factory when one is set, and otherwise a default factory that builds
 * NoteTypeDataAccess from a data source name or from a session.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for note type data access operations.
    /// </summary>
    public class NoteTypeDataAccessRegistry
    {
        private static Lazy<NoteTypeDataAccessRegistry> _instance = new Lazy<NoteTypeDataAccessRegistry>(
            () => new NoteTypeDataAccessRegistry()
        );

        /// <summary>
        /// The instance of the note type registry.
        /// </summary>
        public static NoteTypeDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        private INoteTypeDataAccessFactory _factory;

        private NoteTypeDataAccessRegistry()
        {
        }

        public void InitializeFactory(INoteTypeDataAccessFactory factory)
        {
            _factory = factory;
        }

        public INoteTypeDataAccessFactory GetService()
        {
            // With no factory injected, a new default factory is returned on every call, and
            // nothing is cached.
            return _factory ?? new NoteTypeDataAccessFactory();
        }
    }

    /// <summary>
    /// Factory for note type data access operations.
    /// </summary>
    internal class NoteTypeDataAccessFactory : INoteTypeDataAccessFactory
    {
        public INoteTypeDataAccess Create(string dataSourceName)
        {
            return new NoteTypeDataAccess(dataSourceName);
        }

        public INoteTypeDataAccess Create(Session session)
        {
            return new NoteTypeDataAccess(session);
        }
    }
}
