/*
 * Handles classes whose objects are identified by composite keys. The component values are joined
 * into a key mash string, which can be split back into parts. Object IDs are found, created or
 * generated in bulk from these keys. A key mash can also be turned into WHERE clause text or
 * parameters.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of CompositeKeyService that its callers use.
    /// </summary>
    public interface ICompositeKeyService
    {
        /// <summary>
        /// The source is typed as object, so any value holding the key components can be passed;
        /// the result is the mash string.
        /// </summary>
        string CreateCompositeKeyMash(Meldanix.WorkView.IClass wvClass, object source);
        bool AllCompositeKeyComponentsExist(Meldanix.WorkView.IClass wvClass, Meldanix.Data.Legacy.GenericDataObject gdo);
        void SetCompositeKeyValue(Meldanix.Data.Legacy.GenericDataObject rdo, Meldanix.WorkView.IClass wvClass);
        /// <summary>
        /// returnNegative is false unless the caller passes true.
        /// </summary>
        long GetExternalObjectID(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, string objectComponentKeys, bool returnNegative = false);
        /// <summary>
        /// The WHERE values come back through the out dictionary, keyed by string, with each value
        /// paired with its Meldanix.Data.DataType.
        /// </summary>
        void PrepareWhereClauseParamsFromKeyMash(out IDictionary<string, (object, Meldanix.Data.DataType)> whereParams, string dataSourceName, Meldanix.WorkView.IClass wvClass, string objectCompositeKeyMash, bool useExternalColumnNames = false);
        /// <summary>
        /// Writes into the caller's StringBuilder instead of returning text, and returns the
        /// ParameterInfo array for what was appended.
        /// </summary>
        Meldanix.Data.ParameterInfo[] AppendWhereClauseFromKeyMash(string dataSourceName, System.Text.StringBuilder sb, Meldanix.WorkView.IClass wvClass, string objectCompositeKeyMash, bool useExternalColumnNames = false, bool useParameters = false);
        List<string> GetCompositeKeyMashParts(string source);
        /// <summary>
        /// Takes a count and returns a single long rather than a list of IDs.
        /// </summary>
        long GenerateBulkIDsForCompositeKeyClass(string dataSourceName, Meldanix.WorkView.IClass wvClass, long count);
        long GetOrCreateExternalObjectBaseID(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, string objectComponentKeys);
        /// <summary>
        /// objectID defaults to 0 when it is not given.
        /// </summary>
        long CreateNewCompositeKeyReference(string dataSourceName, Meldanix.WorkView.IClass wvClass, string objectComponentKeys, long objectID = 0, bool useParameters = false);
        void FixGDOListForCompositeKeyIDs(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, Meldanix.Data.Legacy.GenericDataObjectList gdoList);
        IDictionary<long, string> GetKeyComponentsForExternalObject(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, long objectId);
        string BuildJoinWithKeysWhereClause(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass, long objectID, bool useInstPrefix = true);
        /// <summary>
        /// Returns nothing, so results can only come back through the CompositeKeyModel objects in
        /// the list.
        /// </summary>
        void GetOrCreateExternalObjectIDs(Meldanix.ISession session, List<Meldanix.WorkView.Shared.Models.CompositeKeyModel> compositeKeyModels);
    }
}
