using System;
using System.Collections.Generic;

namespace Meldanix.UserDefinedCustomQuery
{
    /// <summary>
    /// An interface to encapsulate a core keywordRecordType object.
    /// Included in the <see cref="QueryAPI.Modules"/> interface will allow <see cref="CustomQueryModule"/> to gain unmanaged access to the core.
    ///
    /// Combined with the <see cref="ICoreWrapper"/> interface, any object that interacts with default core objects will be
    /// considered a wrapper class and maintain an interface.
    ///
    /// Anything that inherits <see cref="IKeywordRecordTypeWrapper"/> will contain an Object property of provide direct interactions with the core object.
    ///
    /// This class will represent a core keyword record type
    /// </summary>
    public interface IKeywordRecordTypeWrapper
    {
        long ID { get; }
        string Name { get; }
        /// <summary>
        /// Keyword types grouped under this record type.
        /// </summary>
        IEnumerable<IKeywordTypeWrapper> KeywordTypes { get; }
        /// <summary>
        /// Untyped handle on the wrapped core record type; callers must cast it to use it.
        /// </summary>
        object Object { get; }
    }
}
