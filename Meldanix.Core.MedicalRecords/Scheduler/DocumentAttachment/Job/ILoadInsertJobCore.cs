/*
 * Single-method contract that loads a job's items and inserts them, using the container and
 * document ID loader bundled in ILoadJobComponents and a timer for elapsed milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal interface ILoadInsertJobCore
    {
        void LoadAndInsertJobItems(ILoadJobComponents components, ITimer jobTimer);
    }
}
