/*
 * Wraps one scanqueueprocess row describing a single image-processing step of a scan queue and
 * turns it into a typed processor configuration. The static lookup fetches a queue's rows through
 * the data-access registry, ordered by sequence number, and stamps each with the queue's
 * revision-replacement setting as it is enumerated. ToConfiguration then builds the
 * processor-specific object from ProcessorType and the raw columns, parsing numeric text with the
 * invariant culture, and fills in the fields every processor shares. Malformed text, missing list
 * parts or unknown type codes surface as exceptions from that build step, not when rows are
 * loaded.
 */
using Meldanix.Common;
using Meldanix.Common.ImageProcessing;
using Meldanix.Core.Batch;
using Meldanix.Core.ImageProcessing.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ImageProcessing
{
    public class ImageProcessingConfig : CoreDataObjectContainerSessionBased<scanqueueprocess>
    { 
        /// <summary>
        /// Marked obsolete as an error, so compiling a direct call fails; only reflection-based
        /// creation reaches it.
        /// </summary>
        [Obsolete("For serialization only.", true)]
        public ImageProcessingConfig()
            : base()
        {
        }

        public long ScanQueueID { get { return dataObject.queuenum; } }
        /// <summary>
        /// The stored code is cast without validation; a code with no matching case is rejected
        /// only later, by the default branch of BuildSpecificConfiguration.
        /// </summary>
        public DBImageProcessorType ProcessorType { get { return (DBImageProcessorType)dataObject.processtype; } }
        public string ProcessorName { get { return dataObject.sqprocessname; } }
        public long SequencePosition { get { return dataObject.seqnum; } }
        public long Flags { get { return dataObject.flags; } }
        public long ExtraInfo { get { return dataObject.extrainfo1; } }
        public long FileTypeID { get { return dataObject.filetypenum; } }
        public string ProcessConfig { get { return dataObject.processconfig; } }
        public string ProcessConfig2 { get { return dataObject.processconfig2; } }

        /// <summary>
        /// Set only by the static queue lookup, from the queue's ImageProcessReplacesRevision;
        /// stays false on instances obtained any other way.
        /// </summary>
        public bool ReplaceRevision { get; private set; }

        /// <summary>
        /// Resolves the queue from the session's data source and delegates to the ScanQueue
        /// overload.
        /// </summary>
        public static IEnumerable<ImageProcessingConfig> GetOrderedImageProcessorConfigsByQueue(Session session, long queueID)
        {
            ScanQueue scanQueue = ScanQueue.FromID(session.DataSourceName, queueID);
            return GetOrderedImageProcessorConfigsByQueue(session, scanQueue);
        }

        /// <summary>
        /// As an iterator, nothing runs until the result is enumerated: the data access is created
        /// and the query executed on the first MoveNext, and each new enumeration repeats the
        /// query.
        /// </summary>
        public static IEnumerable<ImageProcessingConfig> GetOrderedImageProcessorConfigsByQueue(Session session, ScanQueue scanQueue)
        {
            IImageProcessingConfigDataAccess imageProcessingconfigDataAccess = ImageProcessingConfigDataAccessRegistry.Instance.GetService().Create(session);
            IList<ImageProcessingConfig> imageProcessorConfigs = imageProcessingconfigDataAccess.GetOrderedImageProcessorConfigsByQueue(scanQueue.ID);
            foreach (ImageProcessingConfig imageProcessorConfig in imageProcessorConfigs)
            {
                imageProcessorConfig.ReplaceRevision = (scanQueue != null && scanQueue.ImageProcessReplacesRevision);
                yield return imageProcessorConfig;
            }
        }

        /// <summary>
        /// Builds the specific configuration first, then sets the shared fields; CreateRevision is
        /// the inverse of the queue's flag, so a queue that replaces revisions yields
        /// CreateRevision false.
        /// </summary>
        public ImageProcessorConfiguration ToConfiguration(ScanQueue scanQueue)
        {
            Guard.VerifyArgumentNotNull(scanQueue, "scanQueue");

            ImageProcessorConfiguration config = this.BuildSpecificConfiguration();
            config.FileTypeID = this.FileTypeID;
            config.ProcessorName = this.ProcessorName;
            config.CreateRevision = !scanQueue.ImageProcessReplacesRevision;
            return config;
        }

        private ImageProcessorConfiguration BuildSpecificConfiguration()
        {
            switch (ProcessorType)
            {
                case DBImageProcessorType.ConvertToMonochrome:
                    // ExtraInfo holds the dithering mode; the threshold text in ProcessConfig is
                    // parsed only for Threshold dithering, otherwise Threshold stays null.
                    DitheringType ditheringType = (DitheringType)(ExtraInfo);
                    // Convert.ToInt32 on the parsed double rounds to the nearest integer with ties
                    // to even: "127.5" gives 128 and "126.5" gives 126.
                    return new ConvertToMonochromeConfiguration()
                    {
                        DitheringType = ditheringType,
                        Threshold = (ditheringType != DitheringType.Threshold) ? (int?)null : Convert.ToInt32(Convert.ToDouble(ProcessConfig, CultureInfo.InvariantCulture))
                    };

                case DBImageProcessorType.ColorDropout:
                    // ProcessConfig holds two numbers separated by ';', low colour then high;
                    // fewer than two parts throws IndexOutOfRangeException, and a negative value
                    // throws OverflowException in Convert.ToUInt32.
                    string[] colorDropoutCfgStrings = ProcessConfig.Split(new char[] { ';' });
                    uint lowColorBGR = Convert.ToUInt32(Convert.ToDouble(colorDropoutCfgStrings[0].Trim(), CultureInfo.InvariantCulture));
                    uint highColorBGR = Convert.ToUInt32(Convert.ToDouble(colorDropoutCfgStrings[1].Trim(), CultureInfo.InvariantCulture));
                    // Only a Flags value of exactly 1 selects black; 0 and every other value
                    // select white.
                    bool blackTarget = (Flags == 1);
                    return new ColorDropoutConfiguration()
                    {
                        LowColor = ColorFromBGR(lowColorBGR),
                        HighColor = ColorFromBGR(highColorBGR),
                        TargetColor = blackTarget ? System.Drawing.Color.Black : System.Drawing.Color.White
                    };

                case DBImageProcessorType.ImageEnhancement:
                    // For enhancement steps ExtraInfo picks the operation, and ProcessConfig,
                    // where used, carries its numeric parameter.
                    ImageEnhancementType enhancementType = (ImageEnhancementType)ExtraInfo;
                    switch (enhancementType)
                    {
                        case ImageEnhancementType.Rotate:
                            // Rotation keeps the full double, so "90.5" stays 90.5 degrees, unlike
                            // the integer parameters of the other enhancements.
                            return new RotateConfiguration()
                            {
                                DegreesClockwise = Convert.ToDouble(ProcessConfig, CultureInfo.InvariantCulture)
                            };

                        case ImageEnhancementType.AutoDeskew:
                            return new AutoDeskewConfiguration();

                        case ImageEnhancementType.AutoCropBorders:
                            return new AutoCropBordersConfiguration()
                            {
                                MarginInPixels = Convert.ToInt32(Convert.ToDouble(ProcessConfig, CultureInfo.InvariantCulture))
                            };

                        case ImageEnhancementType.Invert:
                            return new InvertConfiguration();

                        case ImageEnhancementType.Equalize:
                            return new EqualizeConfiguration();

                        case ImageEnhancementType.Sharpen:
                            return new SharpenConfiguration()
                            {
                                Sharpness = Convert.ToInt32(Convert.ToDouble(ProcessConfig, CultureInfo.InvariantCulture))
                            };

                        case ImageEnhancementType.Despeckle:
                            return new DespeckleConfiguration()
                            {
                                QualityFactor = Convert.ToInt32(Convert.ToDouble(ProcessConfig, CultureInfo.InvariantCulture))
                            };

                        case ImageEnhancementType.AdjustContrast:
                            // Two comma-separated numbers, contrast then brightness: "20, -10"
                            // gives Contrast 20 and Brightness -10 after trimming.
                            string[] enhanceCfgStrings1 = ProcessConfig.Split(new char[] { ',' });
                            return new AdjustContrastConfiguration()
                            {
                                Contrast = Convert.ToInt32(Convert.ToDouble(enhanceCfgStrings1[0].Trim(), CultureInfo.InvariantCulture)),
                                Brightness = Convert.ToInt32(Convert.ToDouble(enhanceCfgStrings1[1].Trim(), CultureInfo.InvariantCulture))
                            };

                        case ImageEnhancementType.ModifyResolution:
                            return new ModifyResolutionConfiguration()
                            {
                                DotsPerInch = Convert.ToInt32(Convert.ToDouble(ProcessConfig, CultureInfo.InvariantCulture))
                            };

                        default:
                            // Enhancement codes without a case here fail only when the
                            // configuration is built.
                            throw new NotImplementedException(string.Format("Enhancement {0} is not yet implemented.", enhancementType));
                    }
                case DBImageProcessorType.BlankPageSeparation:
                    // At most one blank-page outcome is true: DeleteBlankPages with
                    // MaintainAndSuppressBlankPages gives suppression, DeleteBlankPages alone
                    // gives deletion, and MaintainAndSuppressBlankPages alone gives neither.
                    // Document separation is on unless NoDocSeparation is set, and ExtraInfo
                    // passes through unchanged as the file-size threshold.
                    return new BlankPageSeparationConfiguration()
                    {
                        SeparateDocuments = !FlagUtility.IsFlagSet<BlankPageSeparationFlags>(Flags, BlankPageSeparationFlags.NoDocSeparation),
                        SuppressBlankPages = FlagUtility.IsFlagSet<BlankPageSeparationFlags>(Flags, BlankPageSeparationFlags.DeleteBlankPages) && FlagUtility.IsFlagSet<BlankPageSeparationFlags>(Flags, BlankPageSeparationFlags.MaintainAndSuppressBlankPages),
                        DeleteBlankPages = FlagUtility.IsFlagSet<BlankPageSeparationFlags>(Flags, BlankPageSeparationFlags.DeleteBlankPages) && !FlagUtility.IsFlagSet<BlankPageSeparationFlags>(Flags, BlankPageSeparationFlags.MaintainAndSuppressBlankPages),
                        FileSizeThreshold = ExtraInfo
                    };

                case DBImageProcessorType.ConvertToImage:
                    // Each of the three flags maps independently to its own setting.
                    return new ConvertToImageConfiguration()
                    {
                        PdfOnly = FlagUtility.IsFlagSet<ConvertToImageFlags>(Flags, ConvertToImageFlags.PdfOnly),
                        DeleteOriginalRendition = FlagUtility.IsFlagSet<ConvertToImageFlags>(Flags, ConvertToImageFlags.DeleteOriginalRendition),
                        ForceBitonal = FlagUtility.IsFlagSet<ConvertToImageFlags>(Flags, ConvertToImageFlags.ForceBitonal)
                    };

                case DBImageProcessorType.BatchSplitter:
                    BatchSplitterConfiguration batchSplitterConfig = new BatchSplitterConfiguration();
                    // Flags selects the split mode and ExtraInfo is its parameter; only 0 and 1
                    // are accepted.
                    switch (Flags)
                    {
                        case 0:
                            // Convert.ToInt32 throws OverflowException when ExtraInfo is outside
                            // the int range.
                            batchSplitterConfig.DocumentsPerBatch = Convert.ToInt32(ExtraInfo);
                            break;

                        case 1: // Split dictated by document keyword value (ExtraInfo refers to the keyword type ID).
                            batchSplitterConfig.CommonKeywordTypeID = ExtraInfo;
                            break;

                        default:
                            throw new InvalidConfigurationException("Unrecognized flags value: " + Flags.ToString());
                    }
                    return batchSplitterConfig;

                case DBImageProcessorType.AutoDetectOrientation:
                    return new AutoDetectOrientationConfiguration();

                case DBImageProcessorType.ConvertToTiffPerPage:
                    return new ConvertToTiffPerPageConfiguration();

                case DBImageProcessorType.ConvertToMultiPageTiff:
                    return new ConvertToMultiPageTiffConfiguration();

                case DBImageProcessorType.CombineImageDocuments:
                    return new CombineImageDocumentsConfiguration();

                case DBImageProcessorType.BurstToSinglePages:
                    return new BurstDocumentsToSinglePagesConfiguration();

                default:
                    throw new NotImplementedException(string.Format("Processor {0} is not yet implemented.", ProcessorType));
            }
        }

        /// <summary>
        /// Unpacks a packed colour one byte at a time with shift pairs: the left shift drops the
        /// higher bytes and the right shift by 24 brings the wanted byte down. For 0x00123456 the
        /// steps give 0x56, 0x34 and 0x12; the top byte is ignored.
        /// </summary>
        private static Color ColorFromBGR(uint bgr)
        {
            uint blue = ((bgr << 24) >> 24);
            uint green = ((bgr << 16) >> 24);
            uint red = ((bgr << 8) >> 24);
            // Color.FromArgb takes red, green and blue in that order with alpha 255, so the lowest
            // byte becomes the colour's red component and the third byte its blue.
            return Color.FromArgb((int)blue, (int)green, (int)red);
        }
    }
}
