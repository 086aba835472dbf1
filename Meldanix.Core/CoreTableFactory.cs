using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Builds the database objects behind keyword sets, keyword types, keyword data sets and
    /// cascading data sets. Each public entry point opens its own transaction, and every table is
    /// created, granted rights and then indexed.
    /// </summary>
    public static class CoreTableFactory
    {
        private static HashSet<Type> _keywordTypes;

        /// <summary>
        /// Accepts only the keyword item data object types listed here. CreateKeywordTable uses it
        /// to reject any other DataObject type.
        /// </summary>
        private static bool IsKeywordType<T>()
        {
            //Save the type name list on first access
            if(_keywordTypes == null)
            {
                // The set is filled once and reused for later calls. The check and the fill are
                // not locked against each other.
                _keywordTypes = new HashSet<Type>();
                _keywordTypes.Add(typeof(keyitembig));
                _keywordTypes.Add(typeof(keyitemchar));
                _keywordTypes.Add(typeof(keyitemcharcs));
                _keywordTypes.Add(typeof(keyitemcurr));
                _keywordTypes.Add(typeof(keyitemdate));
                _keywordTypes.Add(typeof(keyitemcurr2));
                _keywordTypes.Add(typeof(keyitemfloat));
                _keywordTypes.Add(typeof(keyitemsmall));
                _keywordTypes.Add(typeof(keyitemtime));
                _keywordTypes.Add(typeof(keyitemtod));
                _keywordTypes.Add(typeof(keyxitemchar));
            }

            // The type is matched exactly, so a subclass of a listed type is not accepted.
            return _keywordTypes.Contains(typeof(T));
        }



        /// <summary>
        /// Creates a table in the Database for a keyword set
        ///     Table::&lt;tablenum&gt;
        ///     FolderTable::&lt;tablenum&gt;
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="keywordsetObject">The keyword set object.</param>
        public static void CreateKeywordSetTable(string dataSourceName, keywordset keywordsetObject, IEnumerable<keytypetable> keywordTypes)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);

            using (DatabaseTransaction tx = context.BeginTransaction())
            {
                // Keyword Set tables
                // Standalone keywordsets (independent of folders)
                long flags = keywordsetObject.flags;
                // Bit 64 of the keyword set flags marks the set as vital, and bit 1 marks it as
                // deleted. For example, flags 65 sets both bits.
                bool vital = (flags & 64L) == 64L;
                bool deleted = (flags & 1L) == 1L;
                // iskeytypegroup is cast straight to the enum, so its stored number must match a
                // KeywordSetType value.
                KeywordSetType keysetType = (KeywordSetType)keywordsetObject.iskeytypegroup;
                long tablenum = keywordsetObject.keysettablenum;

                // The standalone table is always created, whatever the set type. The folder table
                // below is added only for set types other than StandAlone.
                KeywordSetTable distinctTable = new KeywordSetTable(tablenum, keywordTypes, keysetType, vital, deleted);
                //Order is very important.  Create Table before creating Indexes.
                Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTable(context, distinctTable.TableDefinition);
                // Rights are granted right after the table exists and before any index is built on
                // it.
                Meldanix.Data.DatabaseTableFactory.TableFactory.GrantRights(context, distinctTable.TableDefinition);
                foreach(IndexDefinition dIndex in distinctTable.Indexes) Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(context, dIndex);

                //Dependendent keywordsets(folders)
                if(keysetType != KeywordSetType.StandAlone)
                {
                    // This folder table takes no deleted flag, unlike the standalone table.
                    FolderKeywordSetTable folderTable = new FolderKeywordSetTable(tablenum, keywordTypes, keysetType, vital);
                    Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTable(context, folderTable.TableDefinition);
                    Meldanix.Data.DatabaseTableFactory.TableFactory.GrantRights(context, folderTable.TableDefinition);
                    foreach(IndexDefinition fIndex in folderTable.Indexes) Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(context, fIndex);
                }

                // Nothing is kept unless Commit runs. An exception before this point leaves the
                // using block without committing.
                tx.Commit();
            }
        }

        /// <summary>
        /// Creates a table in the Database for a keyword type
        ///     KeywordTable::&lt;tablenum&gt;
        ///     FolderTable::&lt;tablenum&gt;
        ///         Also creates
        ///     KwTable::&lt;tablenum&gt;
        ///     to hold the calculated keywords if the type is a history keyword,  note that
        ///     it does not create the document table that holds raw change details.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="keytypetableObject">The keytypetable object.</param>
        public static void CreateKeywordTable<T>(string dataSourceName, keytypetable keytypetableObject)
            where T : DataObject, new()
        {
            // Only this overload checks the data source name. The context overload expects an
            // already built context.
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");

            DatabaseContext context = new DatabaseContext(dataSourceName);
            using(DatabaseTransaction tx = context.BeginTransaction())
            {
                // Runs inside this transaction. The context overload never commits, so a caller
                // passing its own context must commit that context itself.
                CreateKeywordTable<T>(context, keytypetableObject);
                tx.Commit();
            }
        }

        /// <summary>
        /// Creates a table in the Database for a keyword type
        ///     KeywordTable::&lt;tablenum&gt;
        ///     FolderTable::&lt;tablenum&gt;
        ///         Also creates
        ///     KwTable::&lt;tablenum&gt;
        ///     to hold the calculated keywords if the type is a history keyword,  note that
        ///     it does not create the document table that holds raw change details.
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <param name="keytypetableObject">The keytypetable object.</param>
        public static void CreateKeywordTable<T>(DatabaseContext context, keytypetable keytypetableObject)
            where T : DataObject, new()
        {
            Guard.VerifyArgumentNotNull(keytypetableObject);
            Guard.VerifyArgumentNotNull(context);
            // The type check happens before any table is created, so a wrong T leaves nothing half
            // built.
            if (!IsKeywordType<T>())
                throw new ArgumentException("Type T is not a valid KeywordType type");

            //In the special case of these two data types also create the sub table that holds the longer data
            //  for x keywords the sub table is not longer then 255 chars
            if (keytypetableObject.datatype == ((long)KeywordDataType.Char))
            {
                // A Char keyword type also gets a keytablechar table, created before the main
                // table for T.
                KeywordTable<keytablechar> charTable = new KeywordTable<keytablechar>(keytypetableObject);
                Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTable(context, charTable.TableDefinition);
                Meldanix.Data.DatabaseTableFactory.TableFactory.GrantRights(context, charTable.TableDefinition);
                foreach (IndexDefinition cIndex in charTable.Indexes) Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(context, cIndex);
            }
            if (keytypetableObject.datatype == ((long)KeywordDataType.Cs))
            {
                // A Cs keyword type also gets a keytablecharcs table. This branch and the Char
                // branch are separate checks on datatype.
                KeywordTable<keytablecharcs> table = new KeywordTable<keytablecharcs>(keytypetableObject);
                Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTable(context, table.TableDefinition);
                Meldanix.Data.DatabaseTableFactory.TableFactory.GrantRights(context, table.TableDefinition);
                foreach (IndexDefinition csIndex in table.Indexes) Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(context, csIndex);
            }

            //Instance the table object of type T and create it
            KeywordTable<T> keywordTable = new KeywordTable<T>(keytypetableObject);
            Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTable(context, keywordTable.TableDefinition);
            Meldanix.Data.DatabaseTableFactory.TableFactory.GrantRights(context, keywordTable.TableDefinition);
            foreach(IndexDefinition kIndex in keywordTable.Indexes) Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(context, kIndex);

            //Create the folder table
            FolderTable<T> folderTable = new FolderTable<T>(keytypetableObject.keytypenum, keytypetableObject.keytypelen);
            Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTable(context, folderTable.TableDefinition);
            Meldanix.Data.DatabaseTableFactory.TableFactory.GrantRights(context, folderTable.TableDefinition);
            foreach(IndexDefinition fIndex in folderTable.Indexes) Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(context, fIndex);
        }

        /// <summary>
        /// Creates a table in the database for the newly created keyword data set.
        ///     KeywordDataSetTable::&lt;tablenum&gt;
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="keytypetableObject">The keytypetable object.</param>
        public static void CreateKeywordDataSetTable(string dataSourceName, keytypetable keytypetableObject)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            using (DatabaseTransaction tx = context.BeginTransaction())
            {

                //Create it
                KeywordDataSetTable kwdsTable = new KeywordDataSetTable(keytypetableObject);
                Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTable(context, kwdsTable.TableDefinition);
                Meldanix.Data.DatabaseTableFactory.TableFactory.GrantRights(context, kwdsTable.TableDefinition);
                foreach (IndexDefinition kwdsIndex in kwdsTable.Indexes) Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(context, kwdsIndex);

                tx.Commit();
            }
        }

        /// <summary>
        /// Creates a table in the Database for a cascading keyword data set
        ///     CasDataSetTable::&lt;col-name-of-type-1&gt;
        ///     Stores the recursion path of a Cascading keyword set
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public static void CreateCascadingDataSetTable(string dataSourceName, long keysettablenum)
        {
            // The name is checked before the context is built. keysettablenum is not checked here.
            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");

            DatabaseContext context = new DatabaseContext(dataSourceName);
            using(DatabaseTransaction tx = context.BeginTransaction())
            {
                CascadingDataSetTable table = new CascadingDataSetTable(keysettablenum);
                Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTable(context, table.TableDefinition);
                Meldanix.Data.DatabaseTableFactory.TableFactory.GrantRights(context, table.TableDefinition);
                foreach(IndexDefinition index in table.Indexes) Meldanix.Data.DatabaseTableFactory.TableFactory.CreateIndex(context, index);

                tx.Commit();
            }
        }
    }
}
