using System.Linq;
using static Meldanix.Unity.Diagnostics;

namespace Meldanix.Unity
{
    /// <summary>
    /// Defines the &quot;key&quot; entries associated with a <see cref="Keyset" />, and can be automatically copied to other Keywords.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For example, suppose a keyset has two entries, &quot;last name&quot; and &quot;street&quot;. Keyset data for this mapping entry could include the
    /// entry values &quot;Doe&quot; and &quot;Some Street&quot;. When users type &quot;Doe&quot; in Last Name on a document-type search
    /// screen or document index screen, the &quot;Some Street&quot; value appears automatically in the Street Name field.
    /// </para>
    /// </remarks>
    public sealed class KeysetData : UnityObject
    {
        #region Properties
        /// <summary>
        /// Zero or less means the record has not been stored; Keyset.Create treats such a result as
        /// no record.
        /// </summary>
        internal long ID { get; set; }

        /// <summary>The group of <see cref="Keyset" /> to which these <see cref="Keyword"/>s belong.</summary>
        public Keyset Keyset { get; set; }

        /// <summary>
        /// Gets the <see cref="Keyword" />s (&quot;key entries&quot;) associated with this
        /// <see cref="KeysetData" />.
        /// </summary>
        public KeywordList Keywords { get; internal set; }

        /// <summary>
        /// Gets the first <see cref="Keyword"/> in the <see cref="KeysetData"/>.
        /// </summary>
        public Keyword PrimaryKeyword
        {
            get
            {
                // Returns null when Keywords is empty, and throws if Keywords has never been
                // assigned.
                return this.Keywords.FirstOrDefault();
            }
        }
        #endregion Properties

        #region Constructors
        internal KeysetData(Application application)
            : base(application)
        { }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Takes the other object's Keywords list by reference rather than copying it, so both
        /// objects share one list afterwards. A null argument leaves this object unchanged.
        /// </summary>
        internal void Clone(KeysetData other)
        {
            if (other != null)
            {
                this.ID = other.ID;
                this.Keyset = other.Keyset;
                this.Keywords = other.Keywords;
            }
        }
        #endregion //Methods
    }
}
