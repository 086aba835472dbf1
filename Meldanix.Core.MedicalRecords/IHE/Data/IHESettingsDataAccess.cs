/*
 * Loads every IHE settings row, wraps each in IHESettings and indexes the results by community ID
 * through one query on the injected DatabaseContext.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    internal class IHESettingsDataAccess : ISettingsDataAccess
    {
        public IHESettingsDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }
        public ILookup<long, IHESettings> GetAllSettings()
        {
            // A lookup, not a dictionary, so a community may have several settings rows. Asking
            // for a community with no rows returns an empty sequence rather than throwing.
            return _databaseContext.Execute(_selectAllSettings)
                            .Select(ado => new IHESettings(ado.GetDataObject<ihesettings>()))
                            .ToLookup(grp => grp.CommunityID);
        }

        #region private fields
        private static readonly IQuery _selectAllSettings = Select.From<ihesettings>()
       .EndQuery;
        private readonly DatabaseContext _databaseContext;
        #endregion
    }
}
