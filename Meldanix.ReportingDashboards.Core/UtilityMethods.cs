/*
 * Holds internal extension helpers for the core assembly. They turn lock types into localized
 * display strings and report data type codes into CLR types, and test whether an XmlReader sits at
 * the end of a named element. They also map input parameters to data provider input columns, merge
 * two input definitions into the stricter one, and pull typed data objects out of aggregate query
 * results.
 */
using Meldanix;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Meldanix.ReportingDashboards.Core
{
    internal static class UtilityMethods
    {
        /// <summary>
        /// Looks up the localized label for each of the four handled lock types through the string
        /// resource service.
        /// </summary>
        public static string AsString( this ConfigLockType type, ICoreAbsStrings coreAbsStrings )
        {
            switch ( type )
            {
                case ConfigLockType.CATEGORY:
                    return coreAbsStrings.GetString( "STR_RS_CATEGORY" );
                case ConfigLockType.DASHBOARD:
                    return coreAbsStrings.GetString( "STR_RS_DASHBOARD" );
                case ConfigLockType.DATA_PROVIDER:
                    return coreAbsStrings.GetString( "STR_RS_DATAPROVIDER" );
                case ConfigLockType.REPORT:
                    return coreAbsStrings.GetString( "STR_RS_REPORT" );
                // Any other lock type value throws NotImplementedException instead of returning a
                // label.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Converts the ReportDataTypeCode to a Type
        /// </summary>
        /// <param name="dataTypeCode"></param>
        /// <returns>Returns <see cref="Type"/> that corresponds to the provided
        /// <see cref="ReportDataTypeCode"/>.  Returns null for <see cref="ReportDataTypeCode.RDT_BLOB"/></returns>
        /// <exception cref="ArgumentException">Throws when the ReportDataTypeCode is not handled</exception>
        public static Type ToType( this ReportDataTypeCode dataTypeCode )
        {
            // Date, time and datetime codes all map to DateTime, so the type alone cannot tell
            // them apart.
            switch ( dataTypeCode )
            {
                case ReportDataTypeCode.RDT_BOOLEAN:
                    return typeof(bool);
                case ReportDataTypeCode.RDT_CURRENCY:
                    return typeof(decimal);
                case ReportDataTypeCode.RDT_DATE:
                case ReportDataTypeCode.RDT_TIME:
                case ReportDataTypeCode.RDT_DATETIME:
                    return typeof(DateTime);
                case ReportDataTypeCode.RDT_FLOAT:
                    return typeof(double);
                case ReportDataTypeCode.RDT_INTEGER:
                    return typeof(long);
                case ReportDataTypeCode.RDT_STRING:
                    return typeof(string);
                case ReportDataTypeCode.RDT_BLOB:
                    // BLOB has no mapped type, so callers get null and must handle it before using
                    // the result.
                    return null;
                default:
                    throw new ArgumentException( "Unknown data type code" );
            }
        }

        /// <summary>
        /// True only when the reader's Name matches exactly with ordinal, case-sensitive comparison
        /// and the node is either a self-closing element or an end tag; an ordinary start tag with
        /// content returns false.
        /// </summary>
        public static bool IsEndElement( this XmlReader xmlReader, string elementName )
        {
            if ( string.Equals( xmlReader.Name, elementName, StringComparison.Ordinal ) )
            {
                if ( xmlReader.IsEmptyElement || xmlReader.NodeType == XmlNodeType.EndElement )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one column per parameter, in enumeration order, all tied to the same data
        /// provider ID.
        /// </summary>
        public static List<IDataProviderInputColumn> ConvertToDataProviderInputColumn( this IEnumerable<InputParameter> inputValues, long dataProviderId )
        {
            List<IDataProviderInputColumn> inputColumns = new List<IDataProviderInputColumn>();

            // Sequence starts at 0 and goes up by one per parameter, so three parameters get
            // sequences 0, 1 and 2.
            int i = 0;

            foreach ( InputParameter provider in inputValues )
            {
                DataProviderInputColumn column = new DataProviderInputColumn( new rptdataproviderxcols() )
                {
                    DataProviderID = dataProviderId,
                    Sequence = i++,
                    ColumnID = provider.ID,
                    LogicalOperator = provider.LogicalOperator,
                    BinaryOperator = provider.BinaryOperator
                };

                // A null value is not passed to SetValue, so that column keeps whatever value its
                // new rptdataproviderxcols starts with.
                if ( provider.Value != null )
                {
                    column.SetValue( provider.DataType, provider.Value );
                }

                inputColumns.Add( column );
            }

            return inputColumns;
        }

        /// <summary>
        /// Given a current input definition and an additional input definition, evaluates if the additional has a more
        /// restrictive value for any setting and updates the current definition to the more restrictive setting.
        /// </summary>
        /// <param name="currentDefinition"></param>
        /// <param name="additionalDefinition"></param>
        internal static void UpdateSettingsMostRestrictive( this InputDefinition currentDefinition, 
            InputDefinition additionalDefinition )
        {
            // Permission-style options are combined with AND, so either definition can switch them
            // off; requirement-style options below use OR, so either can switch them on.
            currentDefinition.AllowMultipleInstanceBinaryOp &= additionalDefinition.AllowMultipleInstanceBinaryOp;
            currentDefinition.AllowMultipleSelections &= additionalDefinition.AllowMultipleSelections;
            currentDefinition.AllowSelectibleLogicalOperator &= additionalDefinition.AllowSelectibleLogicalOperator;
            currentDefinition.EnableMultipleInstances &= additionalDefinition.EnableMultipleInstances;
            currentDefinition.CaseSensitive |= additionalDefinition.CaseSensitive;
            currentDefinition.InputRequired |= additionalDefinition.InputRequired;
            currentDefinition.PromptForValuesDomain |= additionalDefinition.PromptForValuesDomain;
            currentDefinition.RestrictUserInputToDomain |= additionalDefinition.RestrictUserInputToDomain;
            // The smaller limit wins: a current MaxLength of 50 merged with an additional 20 gives
            // 20.
            currentDefinition.MaxLength = Math.Min( additionalDefinition.MaxLength, currentDefinition.MaxLength );
        }

        internal static TDataObject GetSingleResult<TDataObject>( this IEnumerable<AggregateDataObject> executedQuery ) where TDataObject :DataObject, new()
        {
            // A null or empty result gives default (null for these reference types); more than one
            // row makes SingleOrDefault throw InvalidOperationException.
            return executedQuery?.SingleOrDefault()?.GetDataObject<TDataObject>() ?? default;
        }

        internal static IEnumerable<TDataObject> GetMultipleResults<TDataObject>( this IEnumerable<AggregateDataObject> executedQuery ) where TDataObject : DataObject, new()
        {
            // A null query gives an empty sequence; otherwise the projection is lazy, so
            // GetDataObject runs only as the caller enumerates.
            return executedQuery?.Select( ado => ado.GetDataObject<TDataObject>() ) ?? Enumerable.Empty<TDataObject>();
        }
    }
}
