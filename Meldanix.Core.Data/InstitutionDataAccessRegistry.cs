/*
 * A process-wide, lazily created singleton that holds an optionally injected factory for
 * institution data access.
 */
using System;

namespace Meldanix.Core.Data
{
    public class InstitutionDataAccessRegistry
    {
        static Lazy<InstitutionDataAccessRegistry> _instance =
            new Lazy<InstitutionDataAccessRegistry>(() => new InstitutionDataAccessRegistry(), true);

        public static InstitutionDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private InstitutionDataAccessRegistry()
        {
        }

        IInstitutionDataAccessFactory _factory;

        public void InitializeFactory(IInstitutionDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IInstitutionDataAccessFactory GetService()
        {
            // Until InitializeFactory is called, each call returns a new default factory; a later
            // InitializeFactory replaces it.
            return _factory ?? new InstitutionDataAccessFactory();
        }
    }
}
