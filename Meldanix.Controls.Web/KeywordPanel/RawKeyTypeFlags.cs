using System;

namespace Meldanix.Controls.Web.KeywordPanel
{
    /// <summary>
    /// The bits of a keyword type's raw keytypeflags that the keyword panel reads and sets, at the
    /// places the keyword type keeps them (Meldanix.Common.Core.Keywords.KeywordType).
    /// </summary>
    [Flags]
    public enum RawKeyTypeFlags : long
    {
        /// <summary>Values must be typed in full.</summary>
        FullField = 8L,
        /// <summary>The keyword is hidden.</summary>
        Invisible = 4096L,
        /// <summary>Values must be unique.</summary>
        MustBeUnique = 131072L,
        /// <summary>Values must already exist.</summary>
        MustExist = 196608L,
        /// <summary>The keyword is shown for information only.</summary>
        Information = 16777216L,
        /// <summary>Values come from the keyword data set.</summary>
        UseSet = 33554432L,
        /// <summary>Values are picked from a server-side drop-down list.</summary>
        Server = 67108864L,
        /// <summary>The keyword is not used for retrieval.</summary>
        NoRetrieval = 134217728L,
    }
}
