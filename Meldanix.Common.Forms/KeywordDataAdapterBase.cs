using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;
using Meldanix.Common.Core.UnityForms.Attachments;

namespace Meldanix.Common.Forms
{
    public abstract class KeywordDataAdapterBase : UnityFormDataAdapter
    {
        /// <summary>The keyword records the form's keyword-bound fields read and write.</summary>
        protected KeywordRecordList _keywordRecordList;

        protected abstract ISession Session { get; }
        protected abstract KeywordRecordTypeList KeywordRecordTypes { get; }
        protected abstract KeywordTypeList KeywordTypes { get; }

        /// <summary>Where the field's value is read from and written to: the source it names.</summary>
        protected virtual FieldSource CalculateEffectiveFieldSource( FormField field )
        {
            return (FieldSource)field.FieldSource;
        }

        protected virtual FieldSource CalculateEffectiveRepeaterFieldSource( RepeaterFormField repeater )
        {
            return (FieldSource)repeater.FieldSource;
        }

        /// <summary>
        /// Whether the keyword's value may be stored: an adapter that can search the data source
        /// checks the keyword types whose values must be unique; this one has none to search.
        /// </summary>
        public virtual bool VerifyKeywordUniqueness( Keyword keyword )
        {
            return true;
        }

        /// <summary>
        /// Sets the keyword from a value in the user's display form (its localized string); a
        /// null or empty value blanks the keyword. False when the text does not parse as the
        /// keyword type's data type.
        /// </summary>
        public static bool TryApplyLocalizedStringToKeyword( Keyword keyword, object value )
        {
            return keyword.TrySetLocalizedString( Convert.ToString( value, System.Globalization.CultureInfo.CurrentCulture ) );
        }

        /// <summary>Sets the keyword from a field's typed value; null blanks it.</summary>
        public static bool TryApplyRawValueToKeyword( Keyword keyword, object value )
        {
            keyword.RawValue = value;
            return true;
        }

        /// <summary>
        /// Writes the value to the first keyword of the type in the record given (every record
        /// when none is given), adding a keyword to the record that holds the type when there is
        /// none. False when the type is not one of the adapter's, the value does not apply, or the
        /// value of a unique keyword type is already taken.
        /// </summary>
        protected bool TrySetKeywordValue( long keywordTypeID, object value, KeywordRecord record, Func<Keyword, object, bool> applyValue, out Keyword keyword )
        {
            keyword = null;
            KeywordType keywordType = KeywordTypes.Find( keywordTypeID );
            if( keywordType == null || _keywordRecordList == null )
            {
                return false;
            }

            KeywordList keywords = record != null ? record.Keywords.GetKeywordsOfType( keywordTypeID ) : _keywordRecordList.Keywords.GetKeywordsOfType( keywordTypeID );
            Keyword target = keywords.Cast<Keyword>().FirstOrDefault();
            bool isNew = target == null;
            if( isNew )
            {
                target = keywordType.CreateKeyword( Session );
            }
            if( !applyValue( target, value ) || ( !target.IsBlank && !VerifyKeywordUniqueness( target ) ) )
            {
                return false;
            }
            if( isNew )
            {
                KeywordRecord owner = record ?? FindOrAddRecordForKeywordType( keywordTypeID );
                if( owner == null || !owner.AddKeyword( target ) )
                {
                    return false;
                }
            }
            keyword = target;
            return true;
        }

        /// <summary>
        /// Writes a repeater's items to the records of its multi-instance keyword group: an item
        /// keyed by a record's ID updates that record, an item without one adds a record, and
        /// records no item names are removed. With a tracker, the changes to the new records wait
        /// there until the records have their IDs. False when the group is not one of the
        /// adapter's or a value does not apply.
        /// </summary>
        protected bool TrySetMultiInstanceRepeaterValue( long keywordRecordTypeID, IEnumerable<RepeaterItem> repeaterItems, RepeaterFieldChangeTracker changeTracker )
        {
            KeywordRecordType recordType = KeywordRecordTypes == null ? null : KeywordRecordTypes.Find( keywordRecordTypeID );
            if( recordType == null || _keywordRecordList == null )
            {
                return false;
            }

            KeywordRecordList records = _keywordRecordList.GetRecordsForGroup( keywordRecordTypeID );
            HashSet<KeywordRecord> kept = new HashSet<KeywordRecord>();
            foreach( RepeaterItem item in ( repeaterItems ?? Enumerable.Empty<RepeaterItem>() ).Where( i => !i.Deleted ) )
            {
                KeywordRecord record = records.Cast<KeywordRecord>().FirstOrDefault( r => r.ID > 0 && r.ID.ToString( System.Globalization.CultureInfo.InvariantCulture ) == item.Key );
                bool isNew = record == null;
                if( isNew )
                {
                    record = recordType.CreateKeywordRecord( Session );
                    _keywordRecordList.Add( record );
                }
                kept.Add( record );
                foreach( RepeaterFieldValue fieldValue in item.Values )
                {
                    FormField field = fieldValue.Field as FormField;
                    if( field == null || (FieldSource) field.FieldSource != FieldSource.Keywords )
                    {
                        continue;
                    }
                    Keyword keyword;
                    if( !TrySetKeywordValue( Convert.ToInt64( field.FieldSourceParameter ), fieldValue.Value == null ? null : fieldValue.Value.Value, record, TryApplyRawValueToKeyword, out keyword ) )
                    {
                        return false;
                    }
                    if( isNew && changeTracker != null )
                    {
                        changeTracker.AddPendingChange( record, new RepeaterFieldChangeInfo( item.Repeater == null ? null : item.Repeater.ID, null, field, null, fieldValue.Value, Actions.Added ) );
                    }
                }
            }

            foreach( KeywordRecord removed in records.Cast<KeywordRecord>().Where( r => !kept.Contains( r ) ).ToList() )
            {
                _keywordRecordList.RemoveExact( removed );
            }
            return true;
        }

        /// <summary>
        /// The record a keyword of the type goes in: the stand-alone record, or the record of the
        /// single-instance group holding the type, made when the list has none.
        /// </summary>
        private KeywordRecord FindOrAddRecordForKeywordType( long keywordTypeID )
        {
            KeywordRecordType recordType = KeywordRecordTypes == null ? null
                : KeywordRecordTypes.Cast<KeywordRecordType>().FirstOrDefault( t => t.Type != Meldanix.Keywords.KeywordStorageType.StandAlone && t.KeywordTypes.Find( keywordTypeID ) != null );
            if( recordType == null )
            {
                KeywordRecord standAlone = _keywordRecordList.GetStandAloneRecord();
                if( standAlone == null )
                {
                    standAlone = new KeywordRecord( KeywordRecordType.StandaloneKeywordRecordType );
                    _keywordRecordList.Add( standAlone );
                }
                return standAlone;
            }
            if( recordType.IsMultiInstance )
            {
                // A multi-instance group's keywords belong to a repeater's items.
                return null;
            }
            KeywordRecord groupRecord = _keywordRecordList.GetRecordsForGroup( recordType.ID ).Cast<KeywordRecord>().FirstOrDefault();
            if( groupRecord == null )
            {
                groupRecord = recordType.CreateKeywordRecord( Session );
                _keywordRecordList.Add( groupRecord );
            }
            return groupRecord;
        }
    }
}
