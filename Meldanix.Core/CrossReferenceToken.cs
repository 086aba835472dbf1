namespace Meldanix.Core
{
    using System;
	
    using Meldanix;
    using Meldanix.Common;
    using FenteLor;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// Represents a single token in a cross-reference token list
    /// </summary>
    public class CrossReferenceToken : DataObjectContainer<xrefquerytokens>
    {
        /// <summary>
        /// Used to sort tokens by Field3 as a number, so "10" comes after "9"; a null Field3 counts
        /// as 0, and a non-numeric one throws FormatException.
        /// </summary>
        internal static Int32 CompareByField3(CrossReferenceToken cq1, CrossReferenceToken cq2)
        {
            return Convert.ToInt64(cq1.Field3).CompareTo(Convert.ToInt64(cq2.Field3));
        }

        /// <summary>
        /// The first field of a keyword-based, string-based or textsearch-based token
        /// </summary>
        internal String Field1
        {
            get                
            {
                return dataObject.idchar1;
            }
            set
            {
                dataObject.idchar1 = value;
            }
        }
        
        /// <summary>
        /// The second field of a keyword-based, string-based or textsearch-based token
        /// </summary>
        internal String Field2
        {
            get                
            {
                return dataObject.idchar2;
            }
            set
            {
                dataObject.idchar2 = value;
            }
        }
        
        /// <summary>
        /// The third field of a keyword-based or textsearch-based token
        /// </summary>
        internal String Field3
        {
            get                
            {
                return dataObject.idchar3;
            }
            set
            {
                dataObject.idchar3 = value;
            }
        }
        
        /// <summary>
        /// The fourth field of a keyword-based or textsearch-based keyword
        /// </summary>
        internal String Field4
        {
            get                
            {
                return dataObject.idchar4;
            }
            set
            {
                dataObject.idchar4 = value;
            }
        }
        
        /// <summary>
        /// The options for this keyword-based, string-based or textsearch-based token
        /// </summary>
        internal Int64 Flags
        {
            get                
            {
                return dataObject.tokenflags;
            }
            set
            {
                dataObject.tokenflags = value;
            }
        }
        
        /// <summary>
        /// The type of this token
        /// </summary>
        internal CustomQueryToken.TokenType Type
        {
            get                
            {
                // The stored number is cast with no range check.
                return (CustomQueryToken.TokenType)dataObject.tokentype;
            }
            set
            {
                dataObject.tokentype = Convert.ToInt64(value);
            }
        }
        
        /// <summary>
        /// The document type ID for the source document type of the token
        /// </summary>
        internal Int64 SourceDocumentTypeID
        {
            get                
            {
                return dataObject.itemtypenum;
            }
            set
            {
                dataObject.itemtypenum = value;
            }
        }

        internal DisplayItemOrder GetSortOrder()
        {
            // Ascending is chosen only when that flag bit is set; without it, Descending is the
            // default.
            if ((Flags & Convert.ToInt64(CustomQueryToken.TokenFlags.AscendingSort)) > 0)
            {
                return DisplayItemOrder.Ascending;
            }

            return DisplayItemOrder.Descending;
        }

        internal Boolean IsKeyword()
        {
            // True when the KeywordColumn flag bit is set.
            if ((Flags & Convert.ToInt64(CustomQueryToken.TokenFlags.KeywordColumn)) > 0)
            {
                return true;
            }

            return false;
        }
    }
}
