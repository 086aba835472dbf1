using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a scan format.
    /// </summary>
    public class ScanFormat : CoreDataObjectContainerDataSourceBased<scanformat>
    {
        #region Public Properties

        /// <summary>
        /// The ID of the scan format.
        /// </summary>
        /// <value>the ID.</value>
        public long ID
        {
            get { return dataObject.formatnum; }
            set { dataObject.formatnum = value; }
        }

        /// <summary>
        /// The name of the scan format.
        /// </summary>
        /// <value>the name.</value>
        public string Name
        {
            get { return dataObject.formatname; }
            set { dataObject.formatname = value; }
        }

        /// <summary>
        /// The auto rotate option.
        /// </summary>
        public long AutoRotate
        {
            get { return dataObject.autorotate; }
            set { dataObject.autorotate = value; }
        }

        /// <summary>
        /// The bits per pixel option.
        /// </summary>
        public long BitsPerPixel
        {
            get { return dataObject.bitsperpixel; }
            set { dataObject.bitsperpixel = value; }
        }

        /// <summary>
        /// The color grey black and white option.
        /// </summary>
        public long ColorGreyBlackWhite
        {
            get { return dataObject.colorgreybw; }
            set { dataObject.colorgreybw = value; }
        }

        /// <summary>
        /// The dots per inch option.
        /// </summary>
        public long DotsPerInch
        {
            get { return dataObject.dotsperinch; }
            set { dataObject.dotsperinch = value; }
        }

        /// <summary>
        /// The duplex option.
        /// </summary>
        public bool Duplex
        {
            // Any positive stored value counts as true, but the setter only ever writes 1 or 0.
            get { return dataObject.duplex > 0; }
            set { dataObject.duplex = value ? 1 : 0; }
        }

        /// <summary>
        /// The file format option.
        /// </summary>
        public long FileFormat
        {
            get { return dataObject.fileformat; }
            set { dataObject.fileformat = value; }
        }

        /// <summary>
        /// The manual feed option.
        /// </summary>
        public bool ManualFeed
        {
            get { return dataObject.manualfeed > 0; }
            set { dataObject.manualfeed = value ? 1 : 0; }
        }

        /// <summary>
        /// The multiple documents per image option.
        /// </summary>
        public bool MultipleDocuments
        {
            get { return dataObject.multidoc > 0; }
            set { dataObject.multidoc = value ? 1 : 0; }
        }

        /// <summary>
        /// The one document per image option.
        /// </summary>
        public bool OneDocument
        {
            get { return dataObject.onedoc > 0; }
            set { dataObject.onedoc = value ? 1 : 0; }
        }

        /// <summary>
        /// The pages per document option.
        /// </summary>
        public long PagesPerDocument
        {
            get { return dataObject.pagesperdoc; }
            set
            {
                // Zero is stored as one, so a saved format never has zero pages per document;
                // negative values are stored unchanged.
                if (value == 0)
                {
                    dataObject.pagesperdoc = 1;
                }
                else
                {
                    dataObject.pagesperdoc = value;
                }
            }
        }

        /// <summary>
        /// The scan height option.
        /// </summary>
        public long ScanHeight
        {
            get { return dataObject.scanheight; }
            set { dataObject.scanheight = value; }
        }

        /// <summary>
        /// The scan system option.
        /// </summary>
        public long AcquisitionType
        {
            get { return dataObject.scansystem; }
            set { dataObject.scansystem = value; }
        }

        /// <summary>
        /// The scan width option.
        /// </summary>
        public long ScanWidth
        {
            get { return dataObject.scanwidth; }
            set { dataObject.scanwidth = value; }
        }

        /// <summary>
        /// The scan format options, represented as a long.
        /// </summary>
        public long RawOptions
        {
            get { return dataObject.sfoptions; }
            set { dataObject.sfoptions = value; }
        }

        /// <summary>
        /// The XFE Method option.
        /// </summary>
        public long XFEMethod
        {
            get { return dataObject.xfermethod; }
            set { dataObject.xfermethod = value; }
        }

        /// <summary>
        /// The register ID.
        /// </summary>
        public long RegisterID
        {
            get { return dataObject.registernum; }
            set { dataObject.registernum = value; }
        }

        /// <summary>
        /// The contents of the scan format.
        /// </summary>
        public string Contents
        {
            get { return dataObject.kfinicontents; }
            set { dataObject.kfinicontents = value; }
        }

        /// <summary>
        /// The name of the scan source.
        /// </summary>
        public string ScanSource
        {
            get { return dataObject.scansource; }
            set { dataObject.scansource = value; }
        }

        /// <summary>
        /// The name of the disk source.
        /// </summary>
        public string DiskSource
        {
            get { return dataObject.disksource; }
            set { dataObject.disksource = value; }
        }

        /// <summary>
        /// The ID of the OB BLOB.
        /// </summary>
        public long OBBLOBID
        {
            get { return dataObject.obblobnum; }
            set { dataObject.obblobnum = value; }
        }
        #endregion

        #region Properties for Internal Use

        /// <summary>
        /// Use Thumbnails setter/getter.
        /// </summary>
        public bool Thumbnails
        {
            // All flag properties read and write bits of RawOptions, so setting one flag leaves
            // the other bits unchanged.
            get { return RawOptions.IsFlagSet(ScanFormatOptions.Thumbnails); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.Thumbnails, value); }
        }

        /// <summary>
        /// RGB To BGR setter/getter.
        /// </summary>
        public bool RGBToBGR
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.RGBToBGR); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.RGBToBGR, value); }
        }

        /// <summary>
        /// ForcedGlobalScanFormat setter/getter.
        /// </summary>
        public bool ForcedGlobalScanFormat
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.ForcedGlobalScanFormat); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.ForcedGlobalScanFormat, value); }
        }

        /// <summary>
        /// StaleScanFormat setter/getter.
        /// </summary>
        public bool StaleScanFormat
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.StaleScanFormat); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.StaleScanFormat, value); }
        }

        /// <summary>
        /// Require Lossless Compression setter/getter.
        /// </summary>
        public bool RequireLosslessCompression
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.RequireLosslessCompression); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.RequireLosslessCompression, value); }
        }

        /// <summary>
        /// Hardware Compression Disabled setter/getter.
        /// </summary>
        public bool HardwareCompressionDisabled
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.HardwareCompressionDisabled); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.HardwareCompressionDisabled, value); }
        }

        /// <summary>
        /// Adjust Duplex setter/getter.
        /// </summary>
        public bool AdjustDuplex
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.AdjustDuplex); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.AdjustDuplex, value); }
        }

        /// <summary>
        /// Advanced setter/getter.
        /// </summary>
        public bool Advanced
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.Advanced); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.Advanced, value); }
        }

        /// <summary>
        /// Break Every File setter/getter.
        /// </summary>
        public bool BreakEveryFile
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.BreakEveryFile); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.BreakEveryFile, value); }
        }

        /// <summary>
        /// Force Twain UI setter/getter.
        /// </summary>
        public bool ForceTwainUI
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.ForceTwainUI); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.ForceTwainUI, value); }
        }

        /// <summary>
        /// If the capture overrides in this scan format have been migrated to a new format.
        /// This is used for updating import ini files to this object.
        /// </summary>
        public bool INIMigrated
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.INIMigrated); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.INIMigrated, value); }
        }

        /// <summary>
        /// Native Transfer Mode setter/getter.
        /// </summary>
        public bool NativeTransferMode
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.UseNativeTransfer); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.UseNativeTransfer, value); }
        }

        /// <summary>
        /// Is Scan From Disk Format setter/getter.
        /// </summary>
        public bool IsScanFromDiskFormat
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.IsScanFromDiskFormat); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.IsScanFromDiskFormat, value); }
        }

        /// <summary>
        /// Use low Twain Mode setter/getter.
        /// </summary>
        public bool UseLowTwainMode
        {
            get { return RawOptions.IsFlagSet(ScanFormatOptions.UseLowTwainMode); }
            set { RawOptions = RawOptions.SetFlag(ScanFormatOptions.UseLowTwainMode, value); }
        }

        /// <summary>
        /// Whether this scan format is marked as a favorite.
        /// </summary>
        public bool IsFavorite { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a list of all batch scan formats.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <returns>The list of all batch scan formats.</returns>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static ScanFormatList GetBatchScanFormats(Session session)
        {
            // Returns only the formats registered to the session's workstation, which become the
            // local side of the global comparison below.
            return ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .GetBatchScanFormats(
                    session.Workstation.ID
                );
        }

        /// <summary>
        /// Returns a list of all batch scan from disk formats.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <returns>The list of all batch scan from disk formats.</returns>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static ScanFormatList GetBatchScanFromDiskFormats(Session session)
        {
            return ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .GetBatchScanFromDiskFormats(
                    session.Workstation.ID
                );
        }

        /// <summary>
        /// Returns a list of all Global Scan Formats
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <returns>A list of the Global Scan Formats</returns>
        public static ScanFormatList GetGlobalScanFormats(
            Session session)
        {
            return ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .GetGlobalScanFormats();
        }

        /// <summary>
        /// Returns a list of all Global Scan From Disk Formats
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <returns>A list of the Global Scan From Disk Formats</returns>
        public static ScanFormatList GetGlobalScanFromDiskFormats(
            Session session)
        {
            return ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .GetGlobalScanFromDiskFormats();
        }

        /// <summary>
        /// Returns a scan format with the given ID.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <param name="scanFormatID">The requested scan format ID.</param>
        /// <returns>The scan format with the given ID.</returns>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static ScanFormat GetScanFormatByID(
            Session session,
            long scanFormatID)
        {
            return ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .GetScanFormatByID(scanFormatID);
        }

        /// <summary>
        /// Returns a list of all scan formats with the given name.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <param name="formatName">The name of the scan format or formats to
        /// find.</param>
        /// <returns>A list of the scan formats with a matching name.</returns>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static ScanFormatList GetScanFormatsByName(
            Session session,
            string formatName)
        {
            return ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .GetScanFormatsByName(formatName);
        }

        /// <summary>
        /// Returns the ad hoc scan format for a given workstation.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <param name="workstationID">The workstation ID for which the scan
        /// format is returned.</param>
        /// <returns>The scan format associated with the ad hoc SDK format.</returns>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static ScanFormat GetAdhocScanFormat(
            Session session,
            long workstationID)
        {
            return ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .GetAdhocScanFormat(workstationID);
        }

        /// <summary>
        /// Save the given ScanFormat into the database.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <param name="scanFormat">The ScanFormat to save.</param>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static void SaveScanFormat(
            Session session,
            ScanFormat scanFormat)
        {
            ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .SaveScanFormat(scanFormat);
        }

        /// <summary>
        /// Remove the given ScanFormat from the database.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <param name="scanFormat">The ScanFormat to remove.</param>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static void RemoveScanFormat(
            Session session,
            ScanFormat scanFormat)
        {
            ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .RemoveScanFormat(scanFormat);
        }

        /// <summary>
        /// Remove the registered user x scan format from the database.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <param name="scanFormatID">Of the scan format</param>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static void RemoveRegUserXScanFormatByScanFormatID(
            Session session,
            long scanFormatID)
        {
            ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .RemoveRegUserXScanFormatByScanFormatID(scanFormatID);
        }

        /// <summary>
        /// Remove the registered user x scan format from the database.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <param name="workstationID">Of the workstation</param>
        /// <param name="scanQueueID">Of the queue</param>
        /// <remarks>
        /// Authorization - System:Session
        /// </remarks>
        public static void RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(
            Session session,
            long workstationID,
            long scanQueueID)
        {
            ScanFormatDataAccessRegistry.Instance
                .GetService()
                .Create(session)
                .RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(workstationID, scanQueueID);
        }

        /// <summary>
        /// Saves the given Global Scan Format into the local Register Scan
        /// format list on the workstation.
        /// </summary>
        /// <param name="sf">The ScanFormat object to save.</param>
        /// <param name="session">The session under which this operation is
        /// performed. </param>
        /// <returns>True if the scan format is the results of saving the
        /// ScanFormat.</returns>
        private static bool SaveGlobalFormatToWorkstation(
            ScanFormat sf,
            Session session)
        {
            // ID 0 makes the save insert a new row instead of overwriting the global record, and
            // RegisterID ties the copy to this workstation. Both flags are cleared so the local
            // copy is neither stale nor marked as forced.
            sf.ID = 0;
            sf.StaleScanFormat = false;
            sf.ForcedGlobalScanFormat = false;
            sf.RegisterID = session.Workstation.ID;
            SaveScanFormat(session, sf);

            // Always true, so the caller's refresh flag becomes true once any format is copied.
            return true;
        }

        /// <summary>
        /// Checks the status of the ScanFormats with the given workstation
        /// and compares them against the Global Scan Formats.
        /// </summary>
        /// <param name="session">The session under which this operation is
        /// performed.</param>
        /// <param name="scanFromDiskFormatsOnly">Only do for formats this
        /// refers to.</param>
        /// <param name="refreshList">A boolean flag indicating whether to
        /// refresh the Global Scan Format list.</param>
        /// <param name="listOfGlobalFormatChanges">A string containing the log
        /// to write to indicate if a scan format has been added or
        /// removed.</param>
        /// <returns>The list of scan formats associated with the workstation.</returns>
        public static ScanFormatList CheckForPendingGlobalFormatUpdates(
            Session session,
            bool scanFromDiskFormatsOnly,
            out bool refreshList,
            out ElementList listOfGlobalFormatChanges)
        {
            bool refreshListLocal = false;
            var logElementList = new ElementList();
            // The registered and global lists must be of the same kind, disk or scanner, because
            // they are matched by name.
            var registeredFormatList = scanFromDiskFormatsOnly ? GetBatchScanFromDiskFormats(session) : GetBatchScanFormats(session);
            var globalFormatList = scanFromDiskFormatsOnly ? GetGlobalScanFromDiskFormats(session) : GetGlobalScanFormats(session);

            foreach (ScanFormat gf in globalFormatList)
            {
                var logElement = new Element("format");
                // Formats are matched by Name only, so two global formats with the same name map
                // to one local entry.
                var scanFormat = registeredFormatList.Find(gf.Name);

                // if global and local exist and the global has been forced to the
                // local, logic:
                //      true: 'true' and 'true'
                //      false: don't update the local record to the global
                if (scanFormat != null && gf.ForcedGlobalScanFormat)
                {
                    // Global format has changed.
                    if (scanFormat.StaleScanFormat)
                    {
                        // Remove old global that we have saved locally.
                        RemoveScanFormat(session, scanFormat);

                        // Save new global
                        refreshListLocal = SaveGlobalFormatToWorkstation(gf, session);

                        // added is false when an existing local copy was replaced, and true when a
                        // copy was new.
                        logElement["name"] = gf.Name;
                        logElement["added"] = false;
                        logElementList.AddFast(logElement);
                    }
                }
                else if (scanFormat == null)
                {
                    // Save new global
                    refreshListLocal = SaveGlobalFormatToWorkstation(gf, session);

                    logElement["name"] = gf.Name;
                    logElement["added"] = true;
                    logElementList.AddFast(logElement);
                }
            }

            // The returned list was read before any copies were saved, so it does not include
            // them; refreshList tells the caller to reload.
            refreshList = refreshListLocal;
            listOfGlobalFormatChanges = logElementList;
            return registeredFormatList;
        }

        /// <summary>
        /// Makes changes based on the values of the given registered scan format
        /// updates.
        /// </summary>
        /// <param name="session">The database session under which this operation is
        /// performed.</param>
        /// <param name="globalIDs">Selected scan format IDs.</param>
        /// <param name="removedIDs">Removed scan format IDs.</param>
        /// <param name="overwriteFormats">Whether or not to force overwrites.</param>
        /// <remarks>
        /// Authorization - System:ConfigurationClient
        /// </remarks>
        public static void SaveGlobalScanFormatUpdates(
            Session session,
            string globalIDs,
            string removedIDs,
            bool overwriteFormats)
        {
            // Read before any change, so the loop below compares against the global set as it was
            // on entry.
            var globalScanFormats = GetGlobalScanFormats(session);

            // Remove all the current global formats
            if (overwriteFormats)
            {
                // Overwriting deletes every global format first, then treats each selected ID as
                // new, so every selected format is saved again with the forced flag.
                foreach (ScanFormat scanFormat in globalScanFormats)
                {
                    RemoveScanFormat(session, scanFormat);
                }

                globalScanFormats = new ScanFormatList();
            }

            // update the formats that need to be added to the list.
            if (globalIDs != string.Empty)
            {
                // The IDs are comma separated. Entries that fail to parse become 0 and are skipped
                // by the check below, so "5,,x,7" processes only 5 and 7.
                foreach (string format in globalIDs.Split(','))
                {
                    bool formatWasInGlobalList = false;
                    long formatNum;
                    long.TryParse(format, out formatNum);
                    if (formatNum > 0)
                    {
                        ScanFormat selectedScanFormat = GetScanFormatByID(session, formatNum);

                        // if selected format is in the global list, but changed to a non-global.
                        if (globalScanFormats.HasItems())
                        {
                            // Global formats that were selected are removed from the working list,
                            // so a duplicate ID later in the string is treated as new and saved
                            // again.
                            var globalFormatSelected = globalScanFormats.Where(globalFormat => globalFormat.Name == selectedScanFormat.Name).FirstOrDefault();
                            if (globalFormatSelected != null)
                            {
                                formatWasInGlobalList = true;

                                if (globalFormatSelected.ForcedGlobalScanFormat)
                                {
                                    globalFormatSelected.ForcedGlobalScanFormat = false;
                                    SaveScanFormat(session, globalFormatSelected);
                                }

                                globalScanFormats.Remove(globalFormatSelected);
                            }
                        }

                        // If the format selected wasn't originally added to the global list,
                        // add it now.
                        if (!formatWasInGlobalList)
                        {
                            // Update an existing global selection or new selection
                            selectedScanFormat.ID = 0;
                            // ID 0 inserts a new row, and RegisterID 0 marks it as global rather
                            // than tied to a workstation.
                            selectedScanFormat.RegisterID = 0;
                            selectedScanFormat.ForcedGlobalScanFormat = overwriteFormats;
                            SaveScanFormat(session, selectedScanFormat);
                        }

                        // This may happen for non-global workstations, just find all with this name, and
                        // either remove them or mark stale
                        foreach (ScanFormat matchingScanFormat in GetScanFormatsByName(session, selectedScanFormat.Name))
                        {
                            // RegisterID 0 rows are the global records themselves, so only
                            // workstation copies are refreshed or marked here.
                            if (matchingScanFormat.RegisterID != 0)
                            {
                                // The current workstation's copy is refreshed at once, so it is
                                // never left stale.
                                if (matchingScanFormat.RegisterID == session.Workstation.ID)
                                {
                                    // Refresh local
                                    if (matchingScanFormat.StaleScanFormat)
                                    {
                                        matchingScanFormat.StaleScanFormat = false;
                                        SaveScanFormat(session, matchingScanFormat);
                                    }
                                }
                                else if (!matchingScanFormat.StaleScanFormat.Equals(overwriteFormats))
                                {
                                    // Update status to overriden
                                    matchingScanFormat.StaleScanFormat = overwriteFormats;
                                    // Other workstations' copies are marked stale only when
                                    // overwriting, which CheckForPendingGlobalFormatUpdates later
                                    // uses to replace them.
                                    SaveScanFormat(session, matchingScanFormat);
                                }
                            }
                        }
                    }
                }
            }

            // update the formats that need to be removed from the global list
            if (removedIDs != string.Empty)
            {
                foreach (string format in removedIDs.Split(','))
                {
                    long formatNum;
                    long.TryParse(format, out formatNum);
                    if (formatNum > 0)
                    {
                        ScanFormat removedScanFormat = GetScanFormatByID(session, formatNum);

                        // This may happen for non-global workstations, just find all with this name, and
                        // remove them
                        foreach (ScanFormat matchingScanFormat in GetScanFormatsByName(session, removedScanFormat.Name))
                        {
                            // Only the global rows with this name are deleted; workstation copies
                            // are kept and only have their stale mark cleared.
                            if (matchingScanFormat.RegisterID == 0)
                            {
                                RemoveScanFormat(session, matchingScanFormat);
                            }
                            else if (matchingScanFormat.StaleScanFormat)
                            {
                                matchingScanFormat.StaleScanFormat = false;
                                SaveScanFormat(session, matchingScanFormat);
                            }
                        }
                    }
                }
            }
        }
        #endregion Public Methods

        #region Constructor

        /// <summary>
        /// Leaves dataObject as set by the base class; the other constructor wraps an existing row.
        /// </summary>
        public ScanFormat()
        {
        }

        /// <summary>
        /// Creates a ScanFormat class using the specified database object.
        /// </summary>
        /// <param name="scanformat">The database object to populate this object
        /// from.</param>
        public ScanFormat(scanformat scanformat)
        {
            dataObject = scanformat;
        }
        #endregion

        /// <summary>
        /// Each value is a distinct power of two so any combination fits in the one long stored in
        /// sfoptions, for example Thumbnails plus Advanced gives 5.
        /// </summary>
        [System.Flags]
        public enum ScanFormatOptions : long
        {
            /// <summary>
            /// Show thumbnails
            /// </summary>
            Thumbnails = 1,

            /// <summary>
            /// Migration flag for flipping file_->aceritmtyp captures
            /// This flag is set once the file_->aceritmty have been migrated to
            /// the scan format propery and no longer should be considered by
            /// overrides.
            /// </summary>
            INIMigrated = 2,

            /// <summary>
            /// Extended capture options
            /// </summary>
            Advanced = 4,

            /// <summary>
            /// Break for each scanned file
            /// </summary>
            BreakEveryFile = 8,

            /// <summary>
            /// Not implementable in .NET
            /// </summary>
            ForceTwainUI = 16,

            /// <summary>
            /// Duplex adjustment for reverse page feed scanners
            /// </summary>
            AdjustDuplex = 32,

            /// <summary>
            /// Use native image transfer instead of memory city transfer
            /// </summary>
            UseNativeTransfer = 64,

            /// <summary>
            /// Do not request hardware compression.
            /// </summary>
            HardwareCompressionDisabled = 128,

            /// <summary>
            /// Use modeless operation, relevant for twain device 32 bit legacy.
            /// Mostly defunct, since perpetual acquire is improved and built into twain direct.
            /// </summary>
            TwainModeless = 256,

            /// <summary>
            /// Flip pixels in RGB to BGR for color images
            /// </summary>
            RGBToBGR = 512,

            /// <summary>
            /// When a global is changed over another non-global; cached global format
            /// </summary>
            ForcedGlobalScanFormat = 1024,

            /// <summary>
            /// Flag for a scanformat for refreshing.
            /// </summary>
            StaleScanFormat = 2048,

            /// <summary>
            /// in VRS or non-low resolution TIFF G4 output, to require lossless compression
            /// </summary>
            RequireLosslessCompression = 4096,

            /// <summary>
            /// Use this flag to identify these as formats used to drive ScanFromDisk
            /// NOTE... both Scan and ScanFromDisk UIs both read all format types. 
            /// These flags are used to select which are being dealt with.
            /// </summary>
            IsScanFromDiskFormat = 8192,
            
            /// <summary>
            /// Set to use low Twain Mode.
            /// </summary>
            UseLowTwainMode = 16384
        }

    }


}
