/*
 * Static element serializers that define how objects of each type are written into response
 * elements for named service methods. Each field is linked by its ServiceParameterSerializer
 * attribute to a method name and a parameter name. Most are built with the fluent
 * ElementSerializerFactory chain: AddProperty names a property to emit, RenameTo changes the
 * emitted name, AddValue emits a value computed from the object, and CreateSerializer finishes the
 * chain. The reverse keyset lookup configuration reuses a serializer exposed by its own type
 * instead of building one here.
 */
using System;
using Meldanix.Common.Core.Keywords;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Scanning;
using Meldanix.Common.DataCapture;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Services;
using Meldanix.Types.Serialization;
using Document = Meldanix.Core.Document;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Defines the batch processing service class.
    /// </summary>
    internal partial class BatchProcessService : ServiceClassBase
    {
        /// <summary>
        /// Serializer for Keyword Types
        /// </summary>
        [ServiceParameterSerializer("PerformLookupData", "KeywordType")]
        private static ElementSerializer<KeywordType> _keywordTypeSerializer =
            ElementSerializerFactory.BuildSerializer<KeywordType>()
                .AddProperty("ID")
                .AddValue("Name", kt => kt.NameLocalized)
                .AddValue("DataType", kt => (long)kt.DataType)
                .AddProperty("Mask")
                .AddProperty("Static")
                .AddProperty("FullFieldRequired")
                .AddProperty("DataLength")
                .AddProperty("KeysetID")
                .AddProperty("CurrencyFormatID")
                .AddProperty("UsesDataSet")
                .AddProperty("DropDownList")
                .AddProperty("CaseSensitive")
                .AddProperty("Masked")
                .AddProperty("ForceLeftToRight")
                .CreateSerializer();

        /// <summary>
        /// Serializer for <see cref="ScanBarCodeProcess"/>
        /// </summary>
        [ServiceParameterSerializer("GetBarcodeProcess", "ScanBarcodeProcess")]
        private static ElementSerializer<ScanBarCodeProcess> _barcodeProcessSerializer =
            ElementSerializerFactory.BuildSerializer<ScanBarCodeProcess>()
                .AddProperty("ID").RenameTo("id")
                .AddProperty("Name").RenameTo("name")
                .AddProperty("BarcodeSizeX").RenameTo("barcodesizex")
                .AddProperty("BarcodeSizeY").RenameTo("barcodesizey")
                .AddProperty("CommonIDDataMatch").RenameTo("commoniddatamatch")
                .AddProperty("CommonIDDeltaX").RenameTo("commoniddeltax")
                .AddProperty("CommonIDDeltaY").RenameTo("commoniddeltay")
                .AddProperty("CommonIDTopX").RenameTo("commonidtopx")
                .AddProperty("CommonIDTopY").RenameTo("commonidtopy")
                .AddProperty("Density").RenameTo("density")
                .AddProperty("DiskGroupID").RenameTo("diskgroupid")
                .AddProperty("FileName").RenameTo("filename")
                .AddProperty("MaxBarcodesPerLine").RenameTo("maxbarcodesperline")
                .AddProperty("MaxBarcodesPerPage").RenameTo("maxbarcodesperpage")
                .AddProperty("MinCharactersInCode").RenameTo("mincharactersincode")
                .AddProperty("Quality").RenameTo("quality")
                .AddProperty("RawBarcodeType").RenameTo("rawbarcodetype")
                .AddProperty("RawCommonIDFlags").RenameTo("rawcommonidflags")
                .AddProperty("RawInterpretBarcode").RenameTo("rawinterpretbarcode")
                .AddProperty("RawInUse").RenameTo("rawinuse")
                .AddProperty("RawProcessType").RenameTo("rawprocesstype")
                .AddProperty("RawScanMethod").RenameTo("rawscanmethod")
                .AddProperty("RawSearchDirection").RenameTo("rawsearchdirection")
                .AddProperty("RawSkewness").RenameTo("rawskewness")
                .AddProperty("RawVerifyCheckSum").RenameTo("rawverifychecksum")
                .CreateSerializer();

        /// <summary>
        /// Serializes through the IScanBarcodeField interface rather than a concrete class. Each
        /// output name is the property name in lowercase, except UnityOperationID, which is emitted
        /// as unityoperid.
        /// </summary>
        [ServiceParameterSerializer("GetBarcodeFields", "ScanBarcodeField")]
        private static ElementSerializer<IScanBarcodeField> _barcodeFieldSerializer =
            ElementSerializerFactory.BuildSerializer<IScanBarcodeField>()
                .AddProperty("ID").RenameTo("id")
                .AddProperty("Name").RenameTo("name")
                .AddProperty("BarcodeType").RenameTo("barcodetype")
                .AddProperty("CurrencyMask").RenameTo("currencymask")
                .AddProperty("CurrencySymbol").RenameTo("currencysymbol")
                .AddProperty("DateFormat").RenameTo("dateformat")
                .AddProperty("DataMatch").RenameTo("datamatch")
                .AddProperty("DateSeparator").RenameTo("dateseparator")
                .AddProperty("DecimalPlaces").RenameTo("decimalplaces")
                .AddProperty("DecimalSymbol").RenameTo("decimalsymbol")
                .AddProperty("DeltaX").RenameTo("deltax")
                .AddProperty("DeltaY").RenameTo("deltay")
                .AddProperty("DocumentTypeID").RenameTo("documenttypeid")
                .AddProperty("DocumentTypeRevisionID").RenameTo("documenttyperevisionid")
                .AddProperty("Expect").RenameTo("expect")
                .AddProperty("ScanBarcodeProcessID").RenameTo("scanbarcodeprocessid")
                .AddProperty("ExternalDataForm").RenameTo("externaldataform")
                .AddProperty("GroupDigits").RenameTo("groupdigits")
                .AddProperty("GroupSymbol").RenameTo("groupsymbol")
                .AddProperty("KeyTypeFlag").RenameTo("keytypeflag")
                .AddProperty("KeyTypeID").RenameTo("keytypeid")
                .AddProperty("KeysetID").RenameTo("keysetid")
                .AddProperty("KeywordFlag").RenameTo("keywordflag")
                .AddProperty("MinOccurrences").RenameTo("minoccurrences")
                .AddProperty("Resolution").RenameTo("resolution")
                .AddProperty("TopX").RenameTo("topx")
                .AddProperty("TopY").RenameTo("topy")
                .AddProperty("UnityOperationID").RenameTo("unityoperid")
                .CreateSerializer();

        /// <summary>
        /// Serializer for Reverse Keyset lookup configuration
        /// </summary>
        [ServiceParameterSerializer("GetReverseKeysetLookupConfiguration", "ReverseKeysetLookupConfiguration")]
        private static readonly ElementSerializer<ReverseKeysetLookupConfiguration> _reverseKeysetLookupConfigSerializer =
            ReverseKeysetLookupConfiguration.ReverseKeysetLookupConfigSerializer;

        /// <summary>
        /// Serializer for Reverse Keyset lookup exclusion
        /// </summary>
        [ServiceParameterSerializer("GetReverseKeysetLookupExclusion", "ReverseKeysetLookupExclusion")]
        private static ElementSerializer<ReverseKeysetLookupExclusion> _reverseKeysetLookupExclusionSerializer =
            ElementSerializerFactory.BuildSerializer<ReverseKeysetLookupExclusion>()
                .AddProperty("KeywordTypeID").RenameTo("KTID")
                .AddProperty("ExcludePrimaryKeywordValue").RenameTo("ExcPriKeyValue")
                .AddProperty("ZeroPrimaryKeywordValue").RenameTo("ZeroPriKeyValue")
                .AddProperty("ExcludeSecondaryKeywordValue").RenameTo("ExcSecKeyValue")
                .AddProperty("ZeroSecondaryKeywordValue").RenameTo("ZeroSecKeyValue")
                .CreateSerializer();
    }
}
