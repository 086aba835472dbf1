/*
 * Wraps a keyset data object, exposing its ID from keysettablenum, its name and its primary
 * keyword type ID. Many IKeyset members are implemented explicitly. Those members are reachable
 * only through an IKeyset reference, not through a KeysetImpl variable.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    internal class KeysetImpl : BaseCoreObject<IKeysetDataObject>, IKeyset
    {
        internal KeysetImpl(ICoreContext context, IKeysetDataObject dataObject) : base(context, dataObject)
        {
        }

        public override long ID
        {
            get { return DataObject.keysettablenum; }
        }

        public string Name
        {
            get { return DataObject.keysetname; }
        }

        public string NameLocalized
        {
            // Returns Name unchanged; no localization is applied here.
            get { return Name; }
        }

        public long PrimaryKeywordTypeID
        {
            get { return DataObject.primarykeywordtypeid; }
        }

        ICoreObjectList<IKeywordType> IKeyset.KeywordTypes
        {
            get { throw new NotImplementedException(); }
        }

        IKeysetDataResults IKeyset.FindData(ISession session, IKeyword keyword)
        {
            throw new NotImplementedException();
        }

        IKeysetDataResults IKeyset.FindData(ISession session, string value)
        {
            throw new NotImplementedException();
        }

        IKeysetDataResults IKeyset.FindData(ISession session, IEnumerable<IKeyword> keywordList, bool useWildCards)
        {
            throw new NotImplementedException();
        }

        public IKeysetDataResults FindData(ISession session, long keysetDataNum)
        {
            throw new NotImplementedException();
        }

        IKeysetData IKeyset.CreateKeysetData(ISession session)
        {
            throw new NotImplementedException();
        }

        bool IKeyset.DeleteKeysetData(ISession session, IKeysetData ksd)
        {
            throw new NotImplementedException();
        }

        bool IKeyset.ExpandAllMatches
        {
            get { throw new NotImplementedException(); }
        }

        bool IKeyset.AllowMultipleSelect
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// No constructor here assigns this get-only auto-property, so it reads as false.
        /// </summary>
        public bool External { get; }

        bool IKeyset.Standard
        {
            get { throw new NotImplementedException(); }
        }

        bool IKeyset.MedicalBased
        {
            get { throw new NotImplementedException(); }
        }

        bool IKeyset.FHIRBased
        {
            get { throw new NotImplementedException(); }
        }
    }
}
