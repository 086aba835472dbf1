using System;

namespace Meldanix.UserDefinedCustomQuery
{
    /// <summary>
    /// An interface to encapsulate a core keywordType object.
    /// Included in the <see cref="QueryAPI.Modules"/> interface will allow <see cref="CustomQueryModule"/> to gain unmanaged access to the core.
    ///
    /// Combined with the <see cref="ICoreWrapper"/> interface, any object that interacts with default core objects will be
    /// considered a wrapper class and maintain an interface.
    ///
    /// Anything that inherits <see cref="IKeywordTypeWrapper"/> will contain an Object property of provide direct interactions with the core object.
    ///
    /// This class will represent a core keyword type
    /// </summary>
    public interface IKeywordTypeWrapper
    {
        /// <summary>
        /// Indicates if this is an encrypted keyword type
        /// </summary>
        bool IsEncrypted { get; }
        long ID { get; }
        /// <summary>
        /// Untyped handle on the wrapped core keyword type for calls the interface does not expose;
        /// callers must cast it.
        /// </summary>
        object Object { get; }
    }
}
