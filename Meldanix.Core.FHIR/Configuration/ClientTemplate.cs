/*
 * Exposes one client-template database row as a read-only IClientTemplate. Each property reads a
 * column of the wrapped row at call time, so later changes to that row show through.
 */
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Configuration
{
    public sealed class ClientTemplate : IClientTemplate
    {
        private readonly fhirclienttemplate _db;

        internal ClientTemplate(fhirclienttemplate db)
        {
            Guard.VerifyArgumentNotNull(db, nameof(db));
            this._db = db;
        }

        public long ID => this._db.fhirclienttmplnum;

        public long ClientType => this._db.fhirclienttypenum;

        /// <summary>
        /// The stored number is cast straight to ResourceType without checking that the enum
        /// defines it.
        /// </summary>
        public ResourceType ResourceType => (ResourceType)this._db.fhirresourcetypenum;

        public string ParameterName => this._db.fhirparametername;

        public string BaseUrl => this._db.fhirclientbaseurl;

        public string ResourceTemplate => this._db.fhirresourceendpoint;

        public long TemplateID => this._db.fhirtemplatenum;

        public long AutofillKeywordSetID => this._db.keysettablenum;
    }
}
