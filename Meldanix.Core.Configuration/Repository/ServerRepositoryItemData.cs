/*
 * Lets a repository item hold GenericDataObjects, which are bags of column values tagged with a
 * table name, and turns them into typed data objects only when a caller needs them. Each add
 * records whether a generic object has arrived. Getters that find nothing, GetAllDataObjects and
 * the remove methods run ConvertGenericDataObjects first, which swaps every generic object for a
 * typed one and then clears the flag so later calls skip the scan. When written to XML, an
 * unconverted generic object becomes one element named after its table, with a "g" marker and one
 * attribute per column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Meldanix.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository
{
   public class ServerRepositoryItemData : RepositoryItemData
   {
      /// <summary>
      /// Set only by the constructor that takes an ID, so it stays null after the default
      /// constructor.
      /// </summary>
      private long? _primaryID;
      /// <summary>
      /// True while unconverted generic objects may be present; it keeps ConvertGenericDataObjects
      /// from scanning every list when there is nothing to convert.
      /// </summary>
      private bool _containsGenericDataObjects;

      public ServerRepositoryItemData()
      {
      }

      public ServerRepositoryItemData(long primaryID)
      {
         _primaryID = primaryID;
      }

      public long? PrimaryID
      {
         get
         {
            return _primaryID;
         }
      }

      public override void AddDataObject(DataObject dataObject, string tag = "")
      {
         base.AddDataObject(dataObject, tag);
         // The flag is only ever raised here, so adding a typed object later cannot hide an
         // earlier generic one.
         if (!_containsGenericDataObjects)
         {
            _containsGenericDataObjects = dataObject is GenericDataObject;
         }
      }

      public override void AddDataObjects(IEnumerable<DataObject> dataObjectList, string tag = "")
      {
         base.AddDataObjects(dataObjectList, tag);

         if (!_containsGenericDataObjects)
         {
            _containsGenericDataObjects = dataObjectList.OfType<GenericDataObject>().Any();
         }
      }

      public override T GetDataObject<T>(string tag = "")
      {
         T dataObject = base.GetDataObject<T>(tag);
         // A null result may only mean the object is still held in generic form, so convert and
         // look once more; a second null means there really is no such object.
         if (dataObject == null)
         {
            ConvertGenericDataObjects();
            dataObject = base.GetDataObject<T>(tag);
         }
         return dataObject;
      }

      public override IEnumerable<T> GetDataObjects<T>(string tag = "")
      {
         IEnumerable<T> rval = base.GetDataObjects<T>(tag);
         // Same retry as GetDataObject: an empty sequence triggers conversion and a second lookup.
         if (!rval.Any())
         {
            ConvertGenericDataObjects();
            rval = base.GetDataObjects<T>(tag);
         }
         return rval;
      }

      public override System.Collections.Generic.IDictionary<string, System.Collections.Generic.List<DataObject>> GetAllDataObjects()
      {
         // Converting first means callers only ever see typed objects in the returned lists.
         ConvertGenericDataObjects();
         return base.GetAllDataObjects();
      }

      public override bool RemoveDataObject(DataObject dbObject, string tag = "")
      {
         // Converting first lets the removal search the same typed objects that the getters hand
         // out.
         ConvertGenericDataObjects();
         return base.RemoveDataObject(dbObject, tag);
      }

      public override void RemoveDataObjectsOfType<T>(string tag = "")
      {
         ConvertGenericDataObjects();
         base.RemoveDataObjectsOfType<T>(tag);
      }

      protected override void WriteDataObject(XmlWriter xmlWriter, DataObject dataObject, string tag)
      {
         GenericDataObject gdataObject = dataObject as GenericDataObject;
         if (gdataObject != null)
         {
            var tableName = gdataObject.TableDefinition.TableName;
            xmlWriter.WriteStartElement(tableName);
            // The tag attribute is left out for empty or whitespace tags.
            if (!string.IsNullOrWhiteSpace(tag))
            {
               xmlWriter.WriteAttributeString("tag", tag);
            }
            xmlWriter.WriteAttributeString("g", "true");

            // Values are written with the invariant culture, so a column X holding 1.5 is always
            // written as X="1.5", whatever the server locale.
            var cvArray = dataObject.ColumnValues.ToArray();
            for(int i = 0; i < cvArray.Length; ++i)
            {
               xmlWriter.WriteAttributeString(cvArray[i].ColumnName, Convert.ToString(cvArray[i].Value, CultureInfo.InvariantCulture));
            }

            xmlWriter.WriteEndElement();
         }
         else
         {
            base.WriteDataObject(xmlWriter, dataObject, tag);
         }
      }

      private DataObject ConvertGenericDataObject(GenericDataObject gdataObject)
      {
         var tableName = gdataObject.TableDefinition.TableName;

         // The class is found by joining diskgroup's namespace with the table name and loading it
         // from diskgroup's assembly; if no class matches, Type.GetType returns null and
         // CreateInstance throws.
         DataObject rval = (DataObject)System.Activator.CreateInstance(Type.GetType(typeof(diskgroup).Namespace + "." + tableName + ", " + typeof(diskgroup).Assembly.FullName));

         // The new typed object fills its own columns from the generic one through the loader
         // adapter below.
         rval.Load(new DataObjectLoaderImpl(gdataObject));

         return rval;
      }

      private void ConvertGenericDataObjects()
      {
         if (_containsGenericDataObjects)
         {
            foreach (var kvp in base.GetAllDataObjects())
            {
               // Conversions are collected first because adding to or removing from kvp.Value
               // while iterating over it would throw.
               var convertMap = new Dictionary<GenericDataObject, DataObject>();
               foreach (var item in kvp.Value)
               {
                  GenericDataObject gdataObject = item as GenericDataObject;
                  if (gdataObject != null)
                  {
                     convertMap.Add(gdataObject, ConvertGenericDataObject(gdataObject));
                  }
               }
               foreach (var kvp2 in convertMap)
               {
                  // The typed object is appended rather than put in the generic one's place, so
                  // converted objects end up at the end of their tag's list.
                  kvp.Value.Remove(kvp2.Key);
                  kvp.Value.Add(kvp2.Value);
               }
            }

            // Cleared only after every tag's list has been converted.
            _containsGenericDataObjects = false;
         }
      }


      /// <summary>
      /// Adapter that makes a GenericDataObject look like a row source, answering value requests
      /// either by column or by ordinal through SpecifiedColumns.
      /// </summary>
      private class DataObjectLoaderImpl : IDataObjectLoader
      {
         public DataObjectLoaderImpl(GenericDataObject gdataObject)
         {
            _gdataObject = gdataObject;
         }

         private GenericDataObject _gdataObject;

         private List<Tuple<DatabaseColumn, int>> _specifiedColumns;

         public void Load<T>(T dataObject) where T : class
         {
            throw new NotImplementedException();
         }

         public object GetValue(DatabaseColumn columnName)
         {
            object rval;
            // A null column or one the generic object lacks gives null instead of throwing.
            if (columnName == null || !_gdataObject.TryGetValue(columnName, out rval))
            {
               rval = null;
            }

            return rval;
         }

         public object GetValue(int ordinal)
         {
            // Turns the ordinal back into its column; an unknown ordinal gives a null column and
            // so a null value, while two columns with the same ordinal would make SingleOrDefault
            // throw.
            var colName = SpecifiedColumns.Where(c => c.Item2 == ordinal).Select(c => c.Item1).SingleOrDefault();

            return GetValue(colName);
         }

         public string GetName(int ordinal)
         {
            throw new NotImplementedException();
         }

         public int FieldCount
         {
            get { throw new NotImplementedException(); }
         }

         public IEnumerable<DatabaseColumn> Fields
         {
            get { throw new NotImplementedException(); }
         }

         public bool Read()
         {
            throw new NotImplementedException();
         }

         public void Dispose()
         {
         }

         public long GetInt64(int ordinal)
         {
            // Convert turns a null value into 0 here, and into an empty string, 0 or
            // DateTime.MinValue in the getters below, so a missing column reads as a default value
            // instead of failing.
            return Convert.ToInt64(GetValue(ordinal));
         }

         public string GetString(int ordinal)
         {
            return Convert.ToString(GetValue(ordinal));
         }

         public double GetDouble(int ordinal)
         {
            return Convert.ToDouble(GetValue(ordinal));
         }

         public decimal GetDecimal(int ordinal)
         {
            return Convert.ToDecimal(GetValue(ordinal));
         }

         public DateTime GetDateTime(int ordinal)
         {
            return Convert.ToDateTime(GetValue(ordinal));
         }

         public int GetOrdinal(string columnName)
         {
            throw new NotImplementedException();
         }

         public DateTimeOffset GetDateTimeOffset(int ordinal)
         {
            throw new NotImplementedException();
         }

         public System.Data.IDataReader DataReader
         {
            get { throw new NotImplementedException(); }
         }

         public string Prefix
         {
            set { throw new NotImplementedException(); }
         }

         public object Tag
         {
            get { throw new NotImplementedException(); }
         }

         public DataObjectLoaderType LoaderType
         {
            get { throw new NotImplementedException(); }
         }

         public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns
         {
            get 
            {
               // Built on first use and then reused for every ordinal lookup.
               if (_specifiedColumns == null)
               {
                  _specifiedColumns = new List<Tuple<DatabaseColumn, int>>();

                  TableDefinition tdef = TableDefinitionManager.GetTableDefinition<string>(_gdataObject.TableDefinition.TableName, false);

                  foreach (var key in _gdataObject.ColumnNames)
                  {
                     // The table position minus one becomes the ordinal the Get methods take, so a
                     // column at position 3 is read with ordinal 2.
                     int pos = tdef.GetColumnPosition(key) - 1;
                     _specifiedColumns.Add(Tuple.Create(DatabaseColumn.Create(key, tdef), pos));
                  }
               }

               return _specifiedColumns;
            }
         }
      }
   }
}
