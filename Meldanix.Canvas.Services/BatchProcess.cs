/*
 * ActionComparer orders integers ascending by delegating to Int32.CompareTo. BatchProcessService
 * is a partial service class with no members in this declaration.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Meldanix;
using Meldanix.Drawing;
using Meldanix.Types;
using Meldanix.BarCodes;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.Services;
using static Meldanix.Core.DocumentPacket;
using Meldanix.Core.Scanning;
using Meldanix.Core.Batch;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Core.Batch.Routing;
using Meldanix.Integrations.LOBBroker.Services;
using Meldanix.WorkView;
using Meldanix.WorkView.InterfaceServices;
using Core = Meldanix.Core;
using CommonCore = Meldanix.Common.Core;

namespace Meldanix.Canvas.Services
{
    public class ActionComparer : IComparer<int>
    {
        /// <summary>
        /// Returns negative, zero or positive in the usual comparer sense: Compare(3, 7) is
        /// negative, so a sort using this comparer puts 3 before 7, and equal values give 0.
        /// </summary>
        public int Compare(int a, int b)
        {
            return a.CompareTo(b);
        }
    }

    internal partial class BatchProcessService : Meldanix.Services.ServiceClassBase
    {

    }
}
