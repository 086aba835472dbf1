/*
 * Provides read access to the provider specialty table for the medical records layer. The only
 * query is a static, filterless select sorted by specialty name, built once and shared by every
 * instance. An instance made with a session also passes that session to the objects it attaches,
 * so loaded specialties carry it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class SpecialtyDataAccess : DataAccessBase
    {
        internal SpecialtyDataAccess(string datasource)
            : base(datasource)
        {
        }

        internal SpecialtyDataAccess(Session session)
            : base(session.DataSourceName)
        {
            this._session = session;
        }

        protected Session Session => this._session;

        /// <summary>
        /// Runs when an object's session state is attached. The session is handed on only when this
        /// instance was built from a session; with the datasource-name constructor, _session stays
        /// null and the object's session is left untouched.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        internal SpecialtyList GetSpecialties()
        {
            // Each call gets a fresh data operation and returns every specialty row, mapped into a
            // SpecialtyList.
            return _getSpecialties.ExecuteListAs<SpecialtyList>(this.NewDataOperation());
        }

        /// <summary>
        /// A static query built once for the type and run with no parameters, so it returns all
        /// rows in ascending order of PROVSPECIALTYNAME.
        /// </summary>
        private static IQuery _getSpecialties = Select
                                                .From<providerspecialty>()
                                                .OrderAscendingBy.Column(
                                                    providerspecialty.Columns.PROVSPECIALTYNAME)
                                                .EndQuery;

        private Session _session;
    }
}
