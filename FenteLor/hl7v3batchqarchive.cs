/*
 * Declares hl7v3batchqarchive as a serializable DataObject and provides the typed column objects
 * and column-name constants that its mapping code relies on. ColumnNames holds the raw name
 * strings. Columns wraps each name in a typed column bound to the shared table definition, and
 * adds an All list in table order. _tableDef is built by initTableDef during type initialization,
 * and Columns reads it, so the definition exists before the first column object is created.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed partial class hl7v3batchqarchive : DataObject
    {
        /// <summary>
        /// Each column's type matches its definition in initTableDef: IntegerColumn for Integer,
        /// CharColumn for Char and DateTimeColumn for DateTime. Changing a column's type means
        /// changing both places and the C# type of its backing field.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here triggers the outer class's static initialization if it has
            /// not already run, which builds the definition these columns are bound to.
            /// </summary>
            public static readonly IntegerColumn HL7V3BQARCHIVENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3BQARCHIVENUM, _tableDef);
            public static readonly IntegerColumn HL7V3BATCHQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3BATCHQNUM, _tableDef);
            public static readonly CharColumn HL7V3BATCHIDROOT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3BATCHIDROOT, _tableDef);
            public static readonly CharColumn HL7V3BATCHIDEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3BATCHIDEXT, _tableDef);
            public static readonly IntegerColumn HL7V3ENVELOPEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3ENVELOPEID, _tableDef);
            public static readonly IntegerColumn HL7V3TRANSMISSIONQTY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3TRANSMISSIONQTY, _tableDef);
            public static readonly CharColumn HL7V3REFCONTROLID = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3REFCONTROLID, _tableDef);
            public static readonly CharColumn HL7V3INTERACTIONIDEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3INTERACTIONIDEXT, _tableDef);
            public static readonly CharColumn HL7V3INTERACTIONIDROOT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3INTERACTIONIDROOT, _tableDef);
            public static readonly CharColumn HL7V3VERSIONCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3VERSIONCODE, _tableDef);
            public static readonly CharColumn HL7V3RESPONSEMODECODE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3RESPONSEMODECODE, _tableDef);
            public static readonly CharColumn HL7V3ACCACKCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3ACCACKCODE, _tableDef);
            public static readonly CharColumn HL7V3SECURITYTEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3SECURITYTEXT, _tableDef);
            public static readonly CharColumn HL7V3NAME = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3NAME, _tableDef);
            public static readonly IntegerColumn HL7V3ISBATCH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3ISBATCH, _tableDef);
            public static readonly CharColumn HL7V3CHECKSUM = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3CHECKSUM, _tableDef);
            public static readonly CharColumn HL7V3ADAPTERTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3ADAPTERTYPE, _tableDef);
            public static readonly IntegerColumn HL7V3STATUSCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3STATUSCODE, _tableDef);
            public static readonly CharColumn HL7V3ADAPTERURL = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3ADAPTERURL, _tableDef);
            public static readonly CharColumn HL7V3MACHINENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3MACHINENAME, _tableDef);
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CREATEDDATE, _tableDef);
            public static readonly CharColumn CREATEDAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CREATEDAPPNAME, _tableDef);
            public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.UPDATEDDATE, _tableDef);
            public static readonly CharColumn UPDATEDAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.UPDATEDAPPNAME, _tableDef);
            public static readonly DateTimeColumn ARCHIVEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ARCHIVEDDATE, _tableDef);
            public static readonly CharColumn ARCHIVEDAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ARCHIVEDAPPNAME, _tableDef);
            /// <summary>
            /// Lists all twenty-six columns in the same order as the definition's column array and
            /// the map action. A column added elsewhere but not here is left out of this list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                HL7V3BQARCHIVENUM,
                HL7V3BATCHQNUM,
                HL7V3BATCHIDROOT,
                HL7V3BATCHIDEXT,
                HL7V3ENVELOPEID,
                HL7V3TRANSMISSIONQTY,
                HL7V3REFCONTROLID,
                HL7V3INTERACTIONIDEXT,
                HL7V3INTERACTIONIDROOT,
                HL7V3VERSIONCODE,
                HL7V3RESPONSEMODECODE,
                HL7V3ACCACKCODE,
                HL7V3SECURITYTEXT,
                HL7V3NAME,
                HL7V3ISBATCH,
                HL7V3CHECKSUM,
                HL7V3ADAPTERTYPE,
                HL7V3STATUSCODE,
                HL7V3ADAPTERURL,
                HL7V3MACHINENAME,
                CREATEDDATE,
                CREATEDAPPNAME,
                UPDATEDDATE,
                UPDATEDAPPNAME,
                ARCHIVEDDATE,
                ARCHIVEDAPPNAME });
        }

        /// <summary>
        /// These names are used by initTableDef and Columns, and the property setters repeat them
        /// as literals. Being const, they are compiled into every caller, so changing one requires
        /// those callers to be rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string HL7V3BQARCHIVENUM = "hl7v3bqarchivenum";
            public const string HL7V3BATCHQNUM = "hl7v3batchqnum";
            public const string HL7V3BATCHIDROOT = "hl7v3batchidroot";
            public const string HL7V3BATCHIDEXT = "hl7v3batchidext";
            public const string HL7V3ENVELOPEID = "hl7v3envelopeid";
            public const string HL7V3TRANSMISSIONQTY = "hl7v3transmissionqty";
            public const string HL7V3REFCONTROLID = "hl7v3refcontrolid";
            public const string HL7V3INTERACTIONIDEXT = "hl7v3interactionidext";
            public const string HL7V3INTERACTIONIDROOT = "hl7v3interactionidroot";
            public const string HL7V3VERSIONCODE = "hl7v3versioncode";
            public const string HL7V3RESPONSEMODECODE = "hl7v3responsemodecode";
            public const string HL7V3ACCACKCODE = "hl7v3accackcode";
            public const string HL7V3SECURITYTEXT = "hl7v3securitytext";
            public const string HL7V3NAME = "hl7v3name";
            public const string HL7V3ISBATCH = "hl7v3isbatch";
            public const string HL7V3CHECKSUM = "hl7v3checksum";
            public const string HL7V3ADAPTERTYPE = "hl7v3adaptertype";
            public const string HL7V3STATUSCODE = "hl7v3statuscode";
            public const string HL7V3ADAPTERURL = "hl7v3adapterurl";
            public const string HL7V3MACHINENAME = "hl7v3machinename";
            public const string CREATEDDATE = "createddate";
            public const string CREATEDAPPNAME = "createdappname";
            public const string UPDATEDDATE = "updateddate";
            public const string UPDATEDAPPNAME = "updatedappname";
            public const string ARCHIVEDDATE = "archiveddate";
            public const string ARCHIVEDAPPNAME = "archivedappname";
        }

        /// <summary>
        /// Built once by initTableDef during type initialization and shared by all instances. This
        /// initializer is the only call to initTableDef in this code.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
