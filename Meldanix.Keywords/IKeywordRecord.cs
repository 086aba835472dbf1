/*
 * Declares one keyword record with its record type, storage type, long ID, optional Guid instance
 * ID and keywords. Adding, setting and removing a keyword each return a bool, and
 * KeywordsForComparison is a second keyword sequence kept beside Keywords.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Keywords
{
    public interface IKeywordRecord : ICoreObject
    {
        IKeywordRecordType KeywordRecordType { get; }

        IEnumerable<IKeyword> Keywords { get; }

        IEnumerable<IKeyword> KeywordsForComparison { get; }

        long ID { get; }

        KeywordStorageType Type { get; }

        bool IsBlank { get; }

        Guid? InstanceID { get; set; }

        bool AddKeyword(IKeyword key);

        bool SetKeyword(IKeyword key);

        bool RemoveKeyword(IKeyword key);
    }
}
