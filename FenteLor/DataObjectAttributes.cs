using System;

namespace FenteLor 
{

    /// <summary>
    /// This attribute indicates that the table represented by the marked 
    /// DataObject should not be created by upgrade scripts. There will be a 
    /// reason provided.
    /// </summary>
    [ AttributeUsage( AttributeTargets.Class ) ] 
    class DoNotCreateTableAttribute : Attribute 
    {
        
        /// <summary>
        /// The reason we should not create the corresponding table
        /// </summary>
        internal string Reason { get; }
      
        /// <summary>
        /// Constructor for this attribute
        /// </summary>
        /// <param name="reason">the reason we should not create the table</param>
        internal DoNotCreateTableAttribute( string reason ) 
        {  
            // The reason is only stored here; the attribute does not stop table creation by
            // itself, so code reading it must check for the attribute.
            Reason = reason;
        }
        
    }

    /// <summary>
    /// This attribute indicates that the table represented by the marked 
    /// DataObject represents a non-unicode(2-byte) table rather than the default 
    /// unicode(4-byte) table. There will be a reason provided.
    /// </summary>
    [ AttributeUsage( AttributeTargets.Class ) ] 
    class NonUnicodeAttribute : Attribute 
    {
        /// <summary>
        /// The reason we should not create the corresponding as unicode
        /// </summary>
        internal string Reason { get; }
      
        /// <summary>
        /// Constructor for this attribute
        /// </summary>
        /// <param name="reason">the reason we should non unicode column</param>
        internal NonUnicodeAttribute( string reason ) 
        {
            // Stored only for the record; the non-unicode choice comes from the attribute's
            // presence on the class, not from this text.
            Reason = reason;
        }
    }

    /// <summary>
    /// This attribute indicates that the table represented by the marked 
    /// DataObject represents a unicode(4-byte) table instead of the default 
    /// non-unicode(2-byte) table. There will be a reason provided.
    /// </summary>
    [ AttributeUsage( AttributeTargets.Class ) ] 
    class UnicodeAttribute : Attribute 
    {
        /// <summary>
        /// The reason we should create the corresponding as unicode
        /// </summary>
        internal string Reason { get; }
      
        /// <summary>
        /// Constructor for this attribute
        /// </summary>
        /// <param name="reason">the reason we should unicode column</param>
        internal UnicodeAttribute( string reason ) 
        {
            // Stored only for the record; the unicode choice comes from the attribute's presence
            // on the class, not from this text.
            Reason = reason;
        }
    }

} // FenteLor
