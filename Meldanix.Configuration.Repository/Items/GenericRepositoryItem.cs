/*
 * Provides two thin generic bases that only forward constructor arguments. GenericRepositoryItem
 * sits on RepositoryItem for DataObject rows and takes the ID and name column names, with or
 * without getter and setter delegates. GenericRepositoryItem_Object sits on RepositoryItem_Object
 * for IDataIndexed objects, with or without ID and name setters. Neither class adds state or
 * behaviour of its own.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Configuration.Repository.Items
{
    public class GenericRepositoryItem<Tdataobject> : RepositoryItem<Tdataobject>
        where Tdataobject : DataObject, new()
    {
        /// <summary>
        /// This overload passes no accessors; types such as AgendaTextType and DiskGroup use the
        /// overload below and supply their own delegates.
        /// </summary>
        public GenericRepositoryItem(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData, string idColumnName, string nameColumnName) : base(repository, repositoryItemType, itemData, idColumnName, nameColumnName)
        { }

        /// <summary>
        /// The delegates must read and write the same fields that idColumnName and nameColumnName
        /// name.
        /// </summary>
        public GenericRepositoryItem(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData, String idColumnName, String nameColumnName, Func<Tdataobject, long> fnGetID, Action<Tdataobject, long> fnSetID, Func<Tdataobject, string> fnGetName, Action<Tdataobject, string> fnSetName)
            : base(repository, repositoryItemType, itemData, idColumnName, nameColumnName, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }
    }

    public class GenericRepositoryItem_Object<Tobject> : RepositoryItem_Object<Tobject>
        where Tobject : IDataIndexed, new()
    {
        public GenericRepositoryItem_Object(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
            : base(repository, repositoryItemType, itemData)
        { }

        /// <summary>
        /// Takes setters only; this overload has no getter delegates.
        /// </summary>
        public GenericRepositoryItem_Object(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData, Action<Tobject, long> fnSetID, Action<Tobject, string> fnSetName)
            : base(repository, repositoryItemType, itemData, fnSetID, fnSetName)
        {
        }
    }
}
