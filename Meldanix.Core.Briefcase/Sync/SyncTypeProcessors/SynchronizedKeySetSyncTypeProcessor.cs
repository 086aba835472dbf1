/*
 * Syncs a keyset and all its value rows to the offline store. A query yields one
 * SynchronizedKeySet holding only the keyset ID. Building looks up the keyset and its primary
 * keyword type in the data source lists and copies their settings, while the configuration
 * dependencies carry the keyset's data. The wrapper's hash code is its keyset ID, so the factory's
 * hash-based loaded-object cache treats two wrappers for the same keyset as one.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.Sync.Actions;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    internal sealed class SynchronizedKeySetSyncTypeProcessor
        : AbstractSyncTypeProcessor<SynchronizedKeySet, Meldanix.Disconnected.Core.KeySet>
    {
        public SynchronizedKeySetSyncTypeProcessor() : base(WrappedObjectType.KeySet) { }

        public override bool ShouldBeCached => true;

        protected override Meldanix.Disconnected.Core.KeySet InnerBuildDisconnectedObject(SyncQuery query, SynchronizedKeySet item)
        {
            KeysetList keysets = Keyset.GetKeysets(Session.DataSourceName);
            Keyset keyset = keysets.Find(item.KeysetID);
            // A missing keyset is logged and yields no object; a missing primary keyword type also
            // yields none, but without logging.
            if (keyset == null)
            {
                _traceWriter.Write("Could not find or user does not have access to keyset with ID={0}", new object[] { item.KeysetID });
                return null;
            }
            KeywordTypeList keywordTypes = KeywordType.GetKeywordTypes(Session.DataSourceName);
            KeywordType keywordType = keywordTypes.Find(keyset.PrimaryKeywordTypeID);
            if (keywordType == null)
            {
                return null;
            }
            return new Meldanix.Disconnected.Core.KeySet
            {
                LocalID = keyset.ID,
                Name = keyset.Name,
                PrimaryKeywordTypeID = keyset.PrimaryKeywordTypeID,
                PrimaryKeywordTypeName = keywordType.Name,
                AllowMultipleSelect = keyset.AllowMultipleSelect,
                ReadOnlySecondaries = keyset.ReadOnlySecondaries
            };
        }

        protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, SynchronizedKeySet item)
        {
            KeysetList keysetList = Keyset.GetKeysets(Session.DataSourceName);
            Keyset ks = keysetList.Find(item.KeysetID);
            if (ks == null)
            {
                yield break;
            }
            // External keysets produce no clear action and no values.
            if (ks.External)
            {
                yield break;
            }
            // The clear action comes first in the sequence, ahead of every value row of this
            // keyset.
            yield return new ClearKeySetValuesAction
            {
                KeySetID = ks.ID
            };
            KeysetDataResults keysetDataList = ks.GetKeysetData(Session);
            foreach (KeysetData keysetData in keysetDataList)
            {
                List<KeysetValue> keysetValues = keysetData.KeysetValues;
                foreach (KeysetValue keysetValue in keysetValues)
                {
                    // Each value in a data row becomes one KeySetValue, and all values of a row
                    // share the row's ID as LocalID and its normalized primary value. Example: a
                    // row with primary value A and two values yields two KeySetValue items, each
                    // followed by its keyword type.
                    yield return new Meldanix.Disconnected.Core.KeySetValue
                    {
                        LocalID = keysetData.ID,
                        KeySetID = ks.ID,
                        PrimaryKeyValue = keysetData.PrimaryValue.GetNormalizedString(),
                        KeywordTypeID = keysetValue.KeywordType.ID,
                        KeywordTypeName = keysetValue.KeywordType.Name,
                        Value = keysetValue.GetNormalizedString()
                    };
                    // The keyword type is yielded once per value, so the same type can appear many
                    // times in the sequence.
                    yield return keysetValue.KeywordType;
                }
            }
        }

        protected override IEnumerable<SynchronizedKeySet> InnerExecuteQuery(SyncQuery query)
        {
            // No lookup happens here; a keyset missing from the data source is only detected when
            // the object is built.
            yield return new SynchronizedKeySet(query.Id);
        }

        private static readonly ContextualTraceLogWriter _traceWriter
          = new ContextualTraceLogWriter("Briefcase", "Sync", "Keyset");
    }

    internal sealed class SynchronizedKeySet
    {
        public SynchronizedKeySet(long keysetnum)
        {
            KeysetID = keysetnum;
        }

        public long KeysetID { get; set; }

        /// <summary>
        /// Only the hash code is overridden; the factory's loaded-object cache stores only hash
        /// codes, so wrappers with the same KeysetID share one entry there.
        /// </summary>
        public override int GetHashCode()
        {
            return KeysetID.GetHashCode();
        }
    }
}
