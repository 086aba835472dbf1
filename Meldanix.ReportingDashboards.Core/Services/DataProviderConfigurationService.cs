/*
 * Converts data provider configuration values to and from rptdataproviderprops rows, which store
 * each value as a string along with a type code and a sequence number. SaveConfiguration walks a
 * property bag, gets each value's type code from the property-bag service and inserts one row for
 * a scalar, or one row per element for a list, numbered from 0. GetValue goes the other way for a
 * caller stepping through rows: it converts the current row by its type code and advances the
 * enumerator. It reports through enumerHasMoreItems whether a row remains. Lists are rebuilt from
 * consecutive rows that share a property name, so rows must come grouped by name and in sequence
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Services;
using FenteLor;

namespace Meldanix.ReportingDashboards.Core.Services;

public class DataProviderConfigurationService : IDataProviderConfigurationService
{
    /// <summary>
    /// The enumerator must already point at a row. On return it points at the first row after the
    /// value it consumed, if any row remains.
    /// </summary>
    public object GetValue(IEnumerator<rptdataproviderprops> enumerator, out bool enumerHasMoreItems)
    {
        switch ((ConfigurationPropertyTypeCode)enumerator.Current.propertytype)
        {
            case ConfigurationPropertyTypeCode.BooleanType:
            {
                var newObject = Convert.ChangeType(enumerator.Current.propertyvalue, typeof(bool));
                enumerHasMoreItems = enumerator.MoveNext();
                return newObject;
            }
            case ConfigurationPropertyTypeCode.IntegerType:
            {
                var newObject = Convert.ChangeType(enumerator.Current.propertyvalue, typeof(long));
                enumerHasMoreItems = enumerator.MoveNext();
                return newObject;
            }
            case ConfigurationPropertyTypeCode.StringType:
            {
                // String values are returned as stored, with no conversion.
                var newObject = enumerator.Current.propertyvalue;
                enumerHasMoreItems = enumerator.MoveNext();
                return newObject;
            }
            case ConfigurationPropertyTypeCode.DateTimeType:
            {
                var newObject = Convert.ChangeType(enumerator.Current.propertyvalue, typeof(DateTime));
                enumerHasMoreItems = enumerator.MoveNext();
                return newObject;
            }
            case ConfigurationPropertyTypeCode.DoubleType:
            {
                var newObject = Convert.ChangeType(enumerator.Current.propertyvalue, typeof(double));
                enumerHasMoreItems = enumerator.MoveNext();
                return newObject;
            }
            case ConfigurationPropertyTypeCode.BoolList:
                return getValueList<bool>(enumerator, out enumerHasMoreItems);
            case ConfigurationPropertyTypeCode.DateTimeList:
                return getValueList<DateTime>(enumerator, out enumerHasMoreItems);
            case ConfigurationPropertyTypeCode.DoubleList:
                return getValueList<double>(enumerator, out enumerHasMoreItems);
            case ConfigurationPropertyTypeCode.IntegerList:
                return getValueList<long>(enumerator, out enumerHasMoreItems);
            case ConfigurationPropertyTypeCode.StringList:
                return getValueList<string>(enumerator, out enumerHasMoreItems);
            default:
                // Unknown type codes throw without advancing the enumerator.
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Rows (A,"1"),(A,"2"),(B,"x") read as long give [1,2], with the enumerator left on B and
    /// enumerHasMoreItems true; if the rows end after A, the flag is false.
    /// </summary>
    private static object getValueList<T>(IEnumerator<rptdataproviderprops> enumerator, out bool enumerHasMoreItems)
        where T : IConvertible
    {
        var list = new List<T>();
        // Stays true when the loop ends because the name changed, since the enumerator is then
        // still on a valid row.
        enumerHasMoreItems = true;

        var propName = enumerator.Current.propertyname;
        // Only the name is compared; propertyseq is ignored, so element order is simply row order.
        while (enumerator.Current.propertyname == propName)
        {
            var item = (T)Convert.ChangeType(enumerator.Current.propertyvalue, typeof(T));
            list.Add(item);

            if (!enumerator.MoveNext())
            {
                enumerHasMoreItems = false;
                break;
            }
        }

        return list;
    }

    public void SaveConfiguration(string dataSourceName, long dataProviderId, IDataProviderDataAccess da,
        IConfigurationPropertyBag configurationPropertyBag)
    {
        IConfigurationPropertyBagService propBagService =
            ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
        
        foreach (var prop in configurationPropertyBag)
        {
            // Null values write no rows, so the property is absent when read back.
            if (prop.Value is null)
            {
                continue;
            }
            
            // Rows are inserted one at a time as the lazy iterator yields them.
            foreach (var dbObject in createDbObjects(propBagService, dataProviderId, prop.Key, prop.Value))
            {
                da.Insert(dataSourceName, dbObject);
            }
        }
    }

    private static IEnumerable<rptdataproviderprops> createDbObjects(IConfigurationPropertyBagService propBagService, long dataProviderId, string propName, object value)
    {
        // The type code comes from the runtime type of the value, not from a declared type.
        var type = value.GetType();
        ConfigurationPropertyTypeCode propTypeCode = propBagService.GetConfigurationPropertyTypeCode(type);
        
        switch (propTypeCode)
        {
            case ConfigurationPropertyTypeCode.BooleanType:
            case ConfigurationPropertyTypeCode.DateTimeType:
            case ConfigurationPropertyTypeCode.DoubleType:
            case ConfigurationPropertyTypeCode.IntegerType:
            case ConfigurationPropertyTypeCode.StringType:
            {
                // Convert.ToString here and Convert.ChangeType on read both use the current
                // culture for dates and doubles.
                string stringVal = Convert.ToString(value)!;

                yield return new rptdataproviderprops
                {
                    rptprovidernum = dataProviderId,
                    propertyname = propName,
                    propertyvalue = stringVal,
                    propertytype = (long)propTypeCode,
                    propertyseq = 0 // leaving this at zero because if it's not a list, this item isn't a part of a sequence
                };
                break;
            }
            case ConfigurationPropertyTypeCode.BoolList:
            case ConfigurationPropertyTypeCode.DateTimeList:
            case ConfigurationPropertyTypeCode.DoubleList:
            case ConfigurationPropertyTypeCode.IntegerList:
            case ConfigurationPropertyTypeCode.StringList:
            // Any code not listed above also lands here, and the value is then cast to
            // IEnumerable.
            default:
            {
                var dataEnum = (System.Collections.IEnumerable)value;

                int propSeq = 0;
                foreach (object item in dataEnum)
                {
                    // Each element runs through the scalar path, then its type and sequence are
                    // overwritten. For example, [true,false] yields rows "True" seq 0 and "False"
                    // seq 1, both with the BoolList code.
                    var dbObject = createDbObjects(propBagService, dataProviderId, propName, item).First();
                    dbObject.propertytype = (long)propTypeCode;
                    dbObject.propertyseq = propSeq++;

                    yield return dbObject;
                }

                break;
            }
        }
    }
}
