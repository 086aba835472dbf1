/*
 * Converts data between SAP .NET Connector containers (IRfcStructure, IRfcTable) and the ISAPType
 * classes in the SAPTypes assembly, and reads BAPI return tables to decide whether a call
 * succeeded. Incoming structures are matched to a class by the structure's ABAP name through a
 * lazily built dictionary, then each field is copied onto the matching property by reflection.
 * Outgoing objects go the other way: structure metadata is fetched from the destination's
 * repository by ABAP name, and each public property is written to the field of the same ABAP name.
 * Separate helpers convert objects between same-named classes by an XML serialize and deserialize
 * round trip.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using Meldanix.SAPIntegration.Common.SAPTypes;
using System.Text;
using Meldanix.Logging;
using SAP.Middleware.Connector;
using System.Configuration;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Meldanix.SAPIntegration.Data
{
  public static class RFCDataUtil {
    private const string RFC__DATA_NAMESPACE = "Meldanix.SAPIntegration.Common.SAPTypes.";
    private const string RFC__DATA_ASSEMBLY = "Meldanix.SAPIntegration.Common";
    /// <summary>
    /// Read once when the class is first used; a missing setting gives false, while a value that is
    /// not a boolean string makes type initialization throw.
    /// </summary>
    private static bool _isLegacySystem = Convert.ToBoolean(ConfigurationManager.AppSettings["isLegacySAPSystem"]);
    /// <summary>
    /// Cache from ABAP structure name to the CLR type names for its structure and table classes; it
    /// starts empty and is filled on the first lookup.
    /// </summary>
    private static Dictionary<string,RfcTypeInfo> _abapTypes = new Dictionary<string, RfcTypeInfo>();

    public static bool IsLegacySAPSystem
    {
      get { return _isLegacySystem; }
    }

    #region "ProcessRFCErrors Functions"

    /// <summary>
    /// Only the first row's TYPE decides the result: anything but "S" returns false and writes
    /// every row's message to the trace log. With no rows the call counts as success, unless the
    /// key is empty, in which case it throws.
    /// </summary>
    public static bool ProcessRFCErrors(string obj_Key, IRfcTable bapiRet2Table) 
    {
      bool result = true;

      if(!bapiRet2Table.Metadata.LineType.Name.Equals("BAPIRET2")) {
        throw new Exception("Invalid structure");
      }

      if(bapiRet2Table.RowCount > 0) 
      {
          if (!GetFieldValue(bapiRet2Table[0], bapiRet2Table, FieldsBapiret2.TYPE).Equals("S")) {
          result = false;
          ExtractErrorToTrace(bapiRet2Table);
        }
      } 
      else if(obj_Key.Length == 0) 
      {
        throw new Exception("Item created with blank key. Received no error message from SAP");
      }

      return result;
    }

    /// <summary>
    /// Unlike ProcessRFCErrors, this scans every row and fails as soon as any TYPE is "E" or "A";
    /// an empty table returns true.
    /// </summary>
    public static bool AnalyzeCompleteErrorStack(IRfcTable bapiReturnTable) 
    {
      bool result = true;
			
      foreach (IRfcStructure RowRetLine in bapiReturnTable) 
      {
        object type = GetFieldValue(RowRetLine, bapiReturnTable, FieldsBapireturn.TYPE);
        if (type.Equals("E") || type.Equals("A")) 
        {
          result = false;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Each element is serialized with its own type's XmlSerializer and read back as the class of
    /// the same simple name in the SAPTypes namespace, so the target class must accept the XML the
    /// source produces. Output order matches input order.
    /// </summary>
    public static Object[] XIArrayToRFCArray(Object[] table) {
      BAPIRETURN return1 = new BAPIRETURN();
      Type arrayType = table.GetType().GetElementType();
      string arrayTypeName = arrayType.Name;
      Type typeToDeserialize = null;
      if (arrayTypeName == "BAPIRETURN") {
        typeToDeserialize = return1.GetType();
      } else {
        // Type.GetType is given an assembly-qualified name so the SAPTypes assembly is searched;
        // a null result makes MakeArrayType throw.
        typeToDeserialize = Type.GetType(GetRFCTypeFullName(arrayTypeName));
      }

      // Creates an array of the target element type with the same length, filled slot by slot
      // below.
      Object[] newTable = (Object[])Activator.CreateInstance(typeToDeserialize.MakeArrayType(), new object[] { table.Length });

      XmlSerializer fromSerializer = new XmlSerializer(arrayType);
      XmlSerializer toSerializer = new XmlSerializer(typeToDeserialize);
      int i = 0;
      foreach (object o in table){
        using (MemoryStream m = new MemoryStream()) {
          fromSerializer.Serialize(m, o);
          m.Position = 0;
          // A null XmlResolver means external resources referenced from the XML are not fetched
          // while reading.
          XmlReader reader = XmlReader.Create(m, new XmlReaderSettings() { XmlResolver = null });

          newTable[i] = toSerializer.Deserialize(reader);
          i++;
        }
      }
      return newTable;
    }

    /// <summary>
    /// Single-object form of the same XML round trip; the target class is found from the last
    /// dot-separated segment of the source type's name.
    /// </summary>
    public static Object XIObjecttoRFC(Object obj)
    {
      Type fromType = obj.GetType();
      string fromTypeName = GetBaseObjectName(fromType.Name);

      Type typeToDeserialize = Type.GetType(GetRFCTypeFullName(fromTypeName));
      Object newObject = Activator.CreateInstance(typeToDeserialize);

      XmlSerializer fromSerializer = new XmlSerializer(fromType);
      XmlSerializer toSerializer = new XmlSerializer(typeToDeserialize);
      using (MemoryStream m = new MemoryStream()) {
        fromSerializer.Serialize(m, obj);
        m.Position = 0;
        XmlReader reader = XmlReader.Create(m, new XmlReaderSettings() { XmlResolver = null });

        newObject = toSerializer.Deserialize(reader);
      }
      return newObject;
    }

    /// <summary>
    /// Returns the text after the last dot, so "A.B.Foo" gives "Foo" and a name with no dot is
    /// returned unchanged.
    /// </summary>
    public static string GetBaseObjectName(string fullName) {
      int indexOfLastDot = fullName.LastIndexOf('.');
      if (indexOfLastDot == -1) { return fullName; }
      return fullName.Substring(indexOfLastDot + 1);
    }

    /// <summary>
    /// Yields an empty array when the table is empty with a non-empty key, or when the first row's
    /// TYPE is "S". Otherwise every row becomes one entry of prefix plus message, e.g. TYPE "W"
    /// with message "x" gives "SAPWarning: x".
    /// </summary>
    public static string[] FlattenErrors(string obj_Key, IRfcTable bapiRet2Table) 
    {
      string[] logMsg = new string[0];
      if(!bapiRet2Table.Metadata.LineType.Name.Equals("BAPIRET2")) 
      {
        throw new Exception("invalid structure");
      }
			
      if(bapiRet2Table.Count > 0) 
      {
          if (!GetFieldValue(bapiRet2Table[0], bapiRet2Table, FieldsBapiret2.TYPE).Equals("S")) 
        {
          logMsg = new string[bapiRet2Table.Count];
          int i = 0;
          foreach(IRfcStructure RowRetLine in bapiRet2Table) 
          {
              string prefix = GetPrefix((string)GetFieldValue(RowRetLine, bapiRet2Table, FieldsBapiret2.TYPE));
							object message = GetFieldValue(RowRetLine, bapiRet2Table, FieldsBapiret2.MESSAGE);
							// A null message leaves only the prefix, because string concatenation
							// treats null as empty.
							logMsg[i] = prefix + (message == null? null : message.ToString());
            i++;
          }
        }
      } 
      else if(obj_Key.Length == 0) 
      {
        logMsg = new string[1];
        logMsg[0] = "Item created with blank key";
      }

      return logMsg;
    }

    /// <summary>
    /// A null return structure counts as success. TYPE "E" or "A" triggers
    /// BAPI_TRANSACTION_ROLLBACK on the same destination before the message is handed back through
    /// the ref array.
    /// </summary>
    internal static bool ProcessBapiTransactionCommitErrors(IRfcStructure bapiTransactionCommitReturn, RfcDestination _destination, ref String[] bapiTransactionCommitReturnMessage)
    {
      if (bapiTransactionCommitReturn == null) return true;

      if (String.Equals(bapiTransactionCommitReturn.GetString("TYPE"), "E") || String.Equals(bapiTransactionCommitReturn.GetString("TYPE"), "A"))
      {
        // call rollback
        _destination.Repository.CreateFunction("BAPI_TRANSACTION_ROLLBACK").Invoke(_destination);
        bapiTransactionCommitReturnMessage = new string[] { bapiTransactionCommitReturn.GetString("MESSAGE") };
        return false;
      }

      return true;
    }
    #endregion

    #region "Type Conversion Functions"

    #region RfcStructureToRfcType
    /// <summary>
    /// The class mapped to the structure's ABAP name must be exactly T, not a subtype. Each element
    /// is then copied by index; the first field that cannot be set aborts with an exception naming
    /// that field.
    /// </summary>
    public static T RfcStructureToRfcType<T>(this IRfcStructure bapiRfcStructure, bool chkForNoData = true)
        where T : class, ISAPType
    {
        //Return structure
        string message = null;

        //Get sap type
        Type sapType = typeof(ISAPType).Assembly.GetType(GetStructureType(bapiRfcStructure));
        // A null lookup result also fails this check, so an unmapped structure throws here.
        if (sapType != typeof(T))
        {
            throw new Exception("Invalid type");
        }
        T entityType = Activator.CreateInstance(sapType) as T;

        //Map structures
        if (bapiRfcStructure.Count > 0)
        {
            for (int i = 0; i < bapiRfcStructure.ElementCount; i++)
            {
                var Metadata = bapiRfcStructure.GetElementMetadata(i);
                // chkForNoData selects the path: true runs FillType with its empty-value
                // placeholders, false does a plain Convert.ChangeType.
                if (!TrySetStructureProperty(entityType, bapiRfcStructure, Metadata, out message, chkForNoData))
                {
                    throw new Exception($"Unable to set property {Metadata.Name}: Error: {message}");
                }
            }
        }
        return entityType;
    }

    /// <summary>
    /// Builds the list type T and adds each row converted to the line type T1; an empty table gives
    /// an empty T.
    /// </summary>
    public static T RfcTableToRfcTypeTable<T, T1>(IRfcTable bapiRfcTable)
        where T : class, ISAPType, IList
        where T1 : class, ISAPType
    {
        //Return structure
        T returnTable = Activator.CreateInstance(typeof(T)) as T;
        if (bapiRfcTable.RowCount > 0)
        {
            string rfcStructureTypeName = GetRfcTypeNameFromABAPName(
                                            GetABAPName(returnTable), 
                                            RfcType.Structure);
            Type sapStructType = Activator.CreateInstance(typeof(ISAPType).Assembly.GetType(rfcStructureTypeName)) as Type;
            foreach (IRfcStructure bapiRetLine in bapiRfcTable)
            {
                T1 returnLine = RfcStructureToRfcType<T1>(bapiRetLine);
                returnTable.Add(returnLine);
            }
        }
        return returnTable;
    }

    /// <summary>
    /// Returns one T per row in row order, and an empty array for an empty table.
    /// </summary>
    public static T[] RfcTableToRfcArray<T>(this IRfcTable bapiRfcTable)
        where T : class, ISAPType
    {
        //Return structure
        List<T> returnArray = new List<T>();
        if (bapiRfcTable.RowCount > 0)
        {
            returnArray = new List<T>();
            foreach (IRfcStructure bapiRetLine in bapiRfcTable)
            {
                T returnLine = RfcStructureToRfcType<T>(bapiRetLine);
                returnArray.Add(returnLine);
            }
        }
        if (returnArray == null)
        {
            return null;
        }
        return returnArray.ToArray();
    }
    #endregion

    #region RfcTypeToRfcStructure
    /// <summary>
    /// The ABAP name comes from BAPIInformationAttribute on the class, falling back to the class
    /// name. A null destination, or no repository metadata for that name, returns null instead of a
    /// filled structure.
    /// </summary>
    public static IRfcStructure RfcTypeToRfcStructure(this ISAPType rfcType, RfcDestination destination)
    {
      IRfcStructure rfcStructure = null;

      string structureName = GetABAPName(rfcType);
      if (string.IsNullOrWhiteSpace(structureName))
      {
        throw new Exception("RFC Type name not available.");
      }

      if (destination != null)
      {
        rfcStructure = GetRfcStructure(destination, structureName);
        if (rfcStructure != null)
        {
          CopyDataFromRFCTypeToRFCStructure(rfcType, ref rfcStructure);
        }
      }
      return rfcStructure;
    }

    public static IRfcTable RfcTypeArrayToRfcTable(ISAPType[] rfcTypes, RfcDestination destination, string tableName)
    {
        return RfcTypeArrayToRfcTable(new List<ISAPType>(rfcTypes), destination, tableName);
    }

    /// <summary>
    /// tableName must be the ABAP name of the line structure, because the table is built from
    /// structure metadata. Each element becomes one appended row in list order.
    /// </summary>
    public static IRfcTable RfcTypeArrayToRfcTable(List<ISAPType> rfcTypes, RfcDestination destination, string tableName)
    {
      IRfcTable rfcTable = null;

      rfcTable = GetRfcTable(destination, tableName);
      if (rfcTable != null)
      {
        foreach (ISAPType rfcType in rfcTypes)
        {
          rfcTable.Append(RFCDataUtil.RfcTypeToRfcStructure(rfcType, destination));
        }
      }
      return rfcTable;
    }

    /// <summary>
    /// Works only when the object is also an IList; the table is named after the list class's own
    /// ABAP name, and entries that are not ISAPType are skipped. Any other object yields null.
    /// </summary>
    public static IRfcTable RfcTypeArrayToRfcTable(this ISAPType rfcTypeTable, RfcDestination destination)
    {
      IRfcTable rfcTable = null;
      if (rfcTypeTable is IList)
      {
        IList tableAsList = (IList)(Object)rfcTypeTable;
        
        string tableName = GetABAPName(rfcTypeTable);
        rfcTable = RFCDataUtil.GetRfcTable(destination, tableName); 
        if (rfcTable != null)
        {
          foreach (Object typeInList in tableAsList)
          {
            if (typeInList is ISAPType)
            {
              rfcTable.Append(RFCDataUtil.RfcTypeToRfcStructure(typeInList as ISAPType, destination));
            }
          }
        }
      }
      return rfcTable;
    }

    static private IRfcStructure GetRfcStructure(RfcDestination destination, string abapName) 
    {
      IRfcStructure rfcStructure = null;

      // The repository lookup goes through the destination, so the structure's layout comes from
      // the connected SAP system.
      var rfcStructureMetadata = destination.Repository.GetStructureMetadata(abapName);
      if (rfcStructureMetadata != null)
      {
        rfcStructure = rfcStructureMetadata.CreateStructure();
      }
      return rfcStructure;
    }

    static private IRfcTable GetRfcTable(RfcDestination destination, string abapName) 
    {
      IRfcTable rfcStructure = null;

      var rfcStructureMetadata = destination.Repository.GetStructureMetadata(abapName);
      if (rfcStructureMetadata != null)
      {
        // CreateTable on structure metadata yields an empty table whose rows have that structure's
        // layout.
        rfcStructure = rfcStructureMetadata.CreateTable();
      }
      return rfcStructure;
    }
    #endregion

    #endregion

    #region "Support Functions"
    private static void ExtractErrorToTrace(IRfcTable bapiRet2Table) 
    {
      // Messages are written only when the logger's minimum level is exactly Trace; at any other
      // level nothing is logged.
      if (Logger.MinimumLevel == Microsoft.Extensions.Logging.LogLevel.Trace)
        {
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Creating item failed. Writing tracing information to the log");
            foreach (IRfcStructure BAPIRow in bapiRet2Table)
            {
                object message = GetFieldValue(BAPIRow, bapiRet2Table, FieldsBapiret2.MESSAGE);
                Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, message.ToString());
            }
        }      
    }
    
    /// <summary>
    /// Copies every public property, including properties without the attribute, which use the
    /// property name as the field name. Every property therefore needs a matching field in the
    /// structure.
    /// </summary>
    private static void CopyDataFromRFCTypeToRFCStructure(ISAPType rfcType, ref IRfcStructure rfcStructure)
    {
      PropertyInfo[] rfcTypeProperties = rfcType.GetType().GetProperties();
      foreach (PropertyInfo rfcTypeProperty in rfcTypeProperties)
      {
        string structurePropertyName = GetABAPName(rfcTypeProperty);
        rfcStructure.SetValue(structurePropertyName, rfcTypeProperty.GetValue(rfcType));
      }
    }

    #region "Extracting Names"
    #region "ABAP Name"
    /// <summary>
    /// These overloads all prefer BAPIInformationAttribute.ABAPName and fall back to the CLR name
    /// of the property or class.
    /// </summary>
    private static string GetABAPName(PropertyInfo prop)
    {
      return GetABAPNameFromCustomAttribute(prop) ?? prop.Name;
    }

    private static string GetABAPName(ISAPType rfcType)
    {
      return GetABAPNameFromCustomAttribute(rfcType) ?? GetABAPNameFromClassName(rfcType);
    }

    private static string GetABAPName(Type rfcType)
    {
      return GetABAPNameFromCustomAttribute(rfcType) ?? GetABAPNameFromClassName(rfcType);
    }

    private static string GetABAPNameFromClassName(Type rfcType)
    {
      string name = null;
      if (rfcType != null)
      {
        name = rfcType?.Name;
      }
      return name;
    }

    private static string GetABAPNameFromClassName(ISAPType rfcType)
    {
      string name = null;
      if (rfcType != null)
      {
        Type rfcTypeType = rfcType.GetType();
        name = rfcTypeType?.Name;
      }
      return name;
    }

    private static string GetABAPNameFromCustomAttribute(PropertyInfo prop)
    {
      string abapName = null;
      if (prop != null)
      {
        var abapInformation = prop?.GetCustomAttribute<BAPIInformationAttribute>();
        if (abapInformation != null)
        {
          abapName = abapInformation.ABAPName;
        }
      }
      return abapName;
    }

    private static string GetABAPNameFromCustomAttribute(ISAPType rfcType)
    {
      string abapName = null;
      if (rfcType != null)
      {
        Type rfcTypeType = rfcType.GetType();
        var abapInformation = rfcTypeType?.GetCustomAttribute<BAPIInformationAttribute>();
        if (abapInformation != null)
        {
          abapName = abapInformation.ABAPName;
        }
      }
      return abapName;
    }

    private static string GetABAPNameFromCustomAttribute(Type rfcType)
    {
      string abapName = null;
      if (rfcType != null)
      {
        var abapInformation = rfcType?.GetCustomAttribute<BAPIInformationAttribute>();
        if (abapInformation != null)
        {
          abapName = abapInformation.ABAPName;
        }
      }
      return abapName;
    }
    #endregion

    /// <summary>
    /// Case-insensitive match on the attribute's ABAPName; the first matching public instance
    /// property wins, and non-ISAPType objects always give null.
    /// </summary>
    private static PropertyInfo GetPropertyFromABAPName(object line, string name)
    {
      PropertyInfo prop = null;
      if (line != null && line is ISAPType)
      {
        PropertyInfo[] properties = line.GetType().GetProperties(BindingFlags.Public| BindingFlags.Instance);
        foreach (PropertyInfo prpty in properties)
        {
          var abapName = prpty.GetCustomAttribute<BAPIInformationAttribute>();
          if (abapName != null && String.Equals(abapName.ABAPName, name, StringComparison.InvariantCultureIgnoreCase))
          {
            prop = prpty;
            break;
          }
        }
      }
      return prop;
    }

    /// <summary>
    /// Looks up a property by the field name (case-insensitive) first, then by attribute ABAP name.
    /// A missing or read-only property is silently skipped and still returns true; any exception is
    /// caught, its text goes to message, and false is returned.
    /// </summary>
    private static bool TrySetStructureProperty(object line, IRfcStructure structure, RfcElementMetadata metadata, out string message, bool chkForNoData)
    {
        bool returnValue = false;
        message = string.Empty;
        try
        {
            string fieldName = metadata.Name;
            Object fieldValue = structure.GetValue(fieldName);

            PropertyInfo prop = line.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
            if (prop == null)
            {
                prop = GetPropertyFromABAPName(line, fieldName);
            }
            if (prop != null && prop.CanWrite && (chkForNoData != false))
            {
                FillType(metadata, prop, fieldValue, line);
            }
            else if (prop != null && prop.CanWrite && (chkForNoData == false))
            {
                prop.SetValue(line, Convert.ChangeType(fieldValue, prop.PropertyType));
            }

            returnValue = true;
        }
        catch (Exception ex)
        {
            message = ex.Message;
            returnValue = false;
        }
        return returnValue;
    }
    
    /// <summary>
    /// Converts the field value with Convert.ChangeType into the property type, except that empty
    /// NUM, DATE and TIME strings get placeholder strings, which requires a string property.
    /// </summary>
    private static void FillType(RfcElementMetadata metadata, PropertyInfo prop, Object value, Object line)
    {
        int fieldLength = 0;
        String val = "";
        switch (metadata.DataType)
        {
            case RfcDataType.CHAR:
                {
                    val = value as String;
                    // to resolve CI item amount 0 issue
                    double amt = 0;
                    if (double.TryParse(val, out amt)&& val.Length==0)
                    {
                        val = "0";
                        prop.SetValue(line, val, null);
                        break;
                    }

                    prop.SetValue(line, Convert.ChangeType(value, prop.PropertyType));
                    break;
                }
            case RfcDataType.NUM:
            case RfcDataType.DATE:
            case RfcDataType.TIME:
                {
                    // NucLength is the field's length in the connector's non-Unicode layout and
                    // decides the placeholder below.
                    fieldLength = metadata.NucLength;
                    val = value as String;

                    // this is to make sure customization for sapuser length not impacted for RFC::NUM type
                    if (val != null && val.Length == 0 && fieldLength > 6)
                    {
                        val = "NO_DATA";
                        prop.SetValue(line, val, null);
                    }
                    // this is to make sure cibspdate is impacted with 1 char mandatory date length
                    else if (val != null && val.Length == 0)
                    {
                        // Shorter empty fields get a single space, so the property holds a
                        // one-character value instead of an empty string.
                        val = " ";
                        prop.SetValue(line, val, null);
                    }
                    else
                    {
                        prop.SetValue(line, Convert.ChangeType(value, prop.PropertyType));
                    }
                    break;
                }
            default:
                {
                    prop.SetValue(line, Convert.ChangeType(value, prop.PropertyType));
                    break;
                }
        }
    }

    // Get structure name 
    private static string GetStructureType(IRfcDataContainer _bapiRfcDataContainer, bool mapFromAbapToRfcTypeName = true)
    {
      string abapStructureName = GetRfcStructureName(_bapiRfcDataContainer);
      if (!mapFromAbapToRfcTypeName)
      {
        return GetRFCTypeFullName(abapStructureName);
      }
      return GetRfcTypeNameFromABAPName(abapStructureName);
    }

    /// <summary>
    /// Fills the cache if it is empty, then returns the table class name or the structure class
    /// name registered for that ABAP name.
    /// </summary>
    private static string GetRfcTypeNameFromABAPName(string rfcStructureName, RfcType retrievalType = RfcType.Structure)
    {
      string result = null;
      RfcTypeInfo rfcTypeInfo = null;
      LoadRfcTypeInformation(rfcTypeInfo);
      if (_abapTypes != null)
      {
        _abapTypes.TryGetValue(rfcStructureName, out rfcTypeInfo);
        if (retrievalType == RfcType.Table)
        {
          result = rfcTypeInfo.RfcTypeTableName;
        }
        else
        {
          result = rfcTypeInfo.RfcTypeName;
        }
      }
      return result;
    }

    /// <summary>
    /// Scans the SAPTypes assembly once, when the cache is empty, registering every class that
    /// implements ISAPType.
    /// </summary>
    private static void LoadRfcTypeInformation(RfcTypeInfo rfcTypeInfo)
    {
      if (_abapTypes == null || !_abapTypes.Any())
      {
        //Lets load all rfctypes
        IEnumerable<Type> allSAPTypes = typeof(ISAPType).Assembly.GetTypes().Where(c => c.IsClass && (typeof(ISAPType).IsAssignableFrom(c)));
        if (allSAPTypes != null && allSAPTypes.Any())
        {
          _abapTypes = new Dictionary<string, RfcTypeInfo>();
          foreach (var sapType in allSAPTypes)
          {
            //Load up types
            SetRfcTypeInfoFromRfcType(sapType);
          }
        }
      }
    }

    /// <summary>
    /// Types without an ABAP name are ignored. Classes derived from CollectionBase fill the table
    /// slot and the rest fill the structure slot, so a structure class and a collection class with
    /// the same ABAP name share one entry holding both names.
    /// </summary>
    private static void SetRfcTypeInfoFromRfcType(Type sapType)
    {
      RfcTypeInfo rfcTypeInfo = null;

      //First, ensure we have a valid
      string structureName = GetABAPName(sapType);
      if (!string.IsNullOrWhiteSpace(structureName))
      {
        // For example, a collection class and its row class both named "X" by the attribute end up
        // as a single entry for "X" with both slots filled.
        bool isTable = typeof(CollectionBase).IsAssignableFrom(sapType);
        bool rfcStructureFound = _abapTypes.TryGetValue(structureName, out rfcTypeInfo);
        if (rfcTypeInfo == null)
        {
          rfcTypeInfo = new RfcTypeInfo();
        }
        rfcTypeInfo?.SetName(sapType.ToString(), isTable);
        if (rfcStructureFound)
        {
          _abapTypes[structureName] = rfcTypeInfo;
        }
        else
        {
          _abapTypes.Add(structureName, rfcTypeInfo);
        }
      }
    }

    /// <summary>
    /// Backslashes are removed from the result before it is returned.
    /// </summary>
    private static string GetRFCTypeFullName(string structureName)
    {
      // Yields an assembly-qualified name, such as "Meldanix.SAPIntegration.Common.SAPTypes.X,
      // Meldanix.SAPIntegration.Common".
      return $"{RFC__DATA_NAMESPACE}{structureName}, {RFC__DATA_ASSEMBLY}".Replace(@"\", "");
    }

    /// <summary>
    /// Returns the line type name for a table, the structure's own name for a structure, and an
    /// empty string for any other container.
    /// </summary>
    private static string GetRfcStructureName(IRfcDataContainer _bapiRfcDataContainer)
    {
      string objectName = string.Empty;
      if (_bapiRfcDataContainer is IRfcTable)
      {
        objectName = (_bapiRfcDataContainer as IRfcTable).Metadata.LineType.Name;
      }
      else if (_bapiRfcDataContainer is IRfcStructure)
      {
        objectName = (_bapiRfcDataContainer as IRfcStructure).Metadata.Name;
      }
      return objectName;
    }
    #endregion

    /// <summary>
    /// Maps a BAPI message type to a log prefix; unknown codes and null fall through to "SAPError:
    /// ".
    /// </summary>
    private static string GetPrefix(string returnType) 
    {
      string prefix = "";
      switch (returnType) 
      {
        case "A" :
          prefix = "SAPAbort: ";
          break;
        case "I" :
          prefix = "SAPInfo: ";
          break;
        case "W" :
          prefix = "SAPWarning: ";
          break;
        case "E" :
          prefix = "SAPError: ";
          break;
        case "S" :
          prefix = "SAPSuccess: ";
          break;
        default: 
          prefix = "SAPError: ";
          break;
      }

      return prefix;
    }

    /// <summary>
    /// The enum's numeric value is the element's position in the table's line metadata; that
    /// position gives the field name, which is then read from the row. The enum values must
    /// therefore follow the field order of the structure.
    /// </summary>
    private static Object GetFieldValue(IRfcStructure row, IRfcTable table, Enum fieldName)
    {
        var fieldNameMetadata = table.GetElementMetadata(Convert.ToInt32(fieldName));
        string returnFieldName = fieldNameMetadata.Name;
        return row.GetValue(returnFieldName);
    }
    #endregion

    /// <summary>
    /// Holds the structure and table class names for one ABAP name; SetName fills only one slot per
    /// call.
    /// </summary>
    private class RfcTypeInfo
    {
      public string RfcTypeName { get; set; }

      public string RfcTypeTableName { get; set; }

      public void SetName(string name, bool isTable)
      {
        if (isTable)
        {
          RfcTypeTableName = name;
          return;
        }
        RfcTypeName = name;
      }
    }

    private enum RfcType
    {
      Structure = 0,
      Table = 1,
      None = 2
    }
  }
}
