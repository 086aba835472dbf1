/*
 * Wraps a DataBuilder so that default objects for a table have every null or empty Char and
 * VarChar column set to a single space before they reach that table's SetData; both SetDefaultData
 * overloads return the same instance so calls can be chained.
 */
using Meldanix.ADCU;
using Meldanix.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteLor
{
    internal class OnBaseDataBuilder
    {
        private DataBuilder _dataBuilder;

        internal OnBaseDataBuilder(DataBuilder dataBuilder)
        {
            _dataBuilder = dataBuilder;
        }

        internal OnBaseDataBuilder SetDefaultData<T>(params T[] dataObjects) where T : DataObject, new()
        {
            SetCharColumnsToSingleSpace(dataObjects);
            _dataBuilder.Table<T>().SetData(dataObjects);
            return this;
        }

        internal OnBaseDataBuilder SetDefaultData<T>(IEnumerable<T> dataObjects) where T : DataObject, new()
        {
            var dataArray = dataObjects.ToArray();
            SetCharColumnsToSingleSpace(dataArray);
            // The enumerable is walked once by ToArray, so the padded objects are the ones stored
            // even when a lazy sequence is passed.
            _dataBuilder.Table<T>().SetData(dataArray);
            return this;
        }

        internal static void SetCharColumnsToSingleSpace(IEnumerable<DataObject> dataObjects)
        {
            foreach (var dataObject in dataObjects)
            {
                SetCharColumnsToSingleSpace(dataObject.DatabaseColumns);
            }
        }

        internal static void SetCharColumnsToSingleSpace(IEnumerable<DatabaseColumn> columns)
        {
            foreach (var column in columns)
            {
                // Convert.ToString yields an empty string for a null value, so null and empty are
                // both padded, while a value that is already non-empty, even one made only of
                // whitespace, is kept as it is.
                if ((column.DataType == DataType.Char || column.DataType == DataType.VarChar) &&
                    String.IsNullOrEmpty(Convert.ToString(column.GetValue())))
                {
                    column.SetValue(" ");
                }
            }
        }
    }
}
