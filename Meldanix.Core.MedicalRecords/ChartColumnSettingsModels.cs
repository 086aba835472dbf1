/*
 * Exposes one chart list column configuration record as typed properties and loads these settings
 * for a UI context from a named data source. The static loader makes a data access object for the
 * data source and hands it the context. Each property reads or writes a field of the wrapped
 * record held by the base container. The numeric fields cross between stored long values and the
 * healthcare enum types by plain casts.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Core.MedicalRecords;
using Meldanix.Types;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartColumnSettings : Meldanix.Data.Legacy.DataObjectContainer<chtlistcolconfig>
    {
        /// <summary>
        /// Makes a new data access object for the given data source on each call and returns
        /// whatever list that object's query builds for the context, so callers get no shared or
        /// cached list from here.
        /// </summary>
        public static ChartColumnSettingsList GetChartColumnSettingsList(
            Meldanix.Common.Core.Healthcare.UIContextType context,
            string datasource)
        {
            ChartColumnSettingsDataAccess chartcolumnsettings_DA = new ChartColumnSettingsDataAccess(datasource);
           
            return chartcolumnsettings_DA.GetChartColumnSettingsList(context);
        }

        /// <summary>
        /// The stored fieldnum is cast straight to the enum; a number with no named member still
        /// casts without error and passes through unchanged.
        /// </summary>
        public Meldanix.Common.Core.Healthcare.ChartMetaDataType FieldType
        {
            get { return (Meldanix.Common.Core.Healthcare.ChartMetaDataType)this.dataObject.fieldnum; }
            set { this.dataObject.fieldnum = (long)value; }
        }

        /// <summary>
        /// Follows the same cast rule as FieldType: the stored uicontext long becomes the enum on
        /// read and goes back to a long on write.
        /// </summary>
        public Meldanix.Common.Core.Healthcare.UIContextType Context
        {
            get { return (Meldanix.Common.Core.Healthcare.UIContextType)this.dataObject.uicontext; }
            set { this.dataObject.uicontext = (long)value; }
        }

        public long Sequence
        {
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }

        /// <summary>
        /// Holds the stored flags value as is; nothing in this class reads or sets single bits in
        /// it.
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

        /// <summary>
        /// True only for the fourteen deficiency list and deficiency viewer contexts below; any
        /// other context, including an unnamed number cast from storage, falls to the default case
        /// and gives false.
        /// </summary>
        public bool IsDeficiencyUIContext
        {
            get
            {
                bool isDeficiencyUIContext = false;

                switch (this.Context)
                {
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyList:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerToolTip:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerFront:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerBack:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerDataBlock:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerCrosshatch:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerLine:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewer:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerTag:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerLink:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerPin:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerThumbnail:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerTooltipFront:
                    case Meldanix.Common.Core.Healthcare.UIContextType.DeficiencyViewerTooltipBack:
                        isDeficiencyUIContext = true;
                        break;
                    default:
                        break;
                }
                return isDeficiencyUIContext;
            }
        }
        public ChartColumnSettings()
        {
        }
    }

   
    /// <summary>
    /// Holds ChartColumnSettings items; the static loader above returns this type.
    /// </summary>
    public class ChartColumnSettingsList : Meldanix.Data.Legacy.DataObjectList<ChartColumnSettings>
    {
      
        public ChartColumnSettingsList()
            : base()
        {
        }
    }
}
