using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.PasswordPolicy
{
    ///<summary>
    /// Represents a collection of <see cref="pswdrule"/> objects.
    ///</summary>
    ///<remarks>
    ///This class has the same functionality as <see cref="DataObjectList{DataObjectType}">DataObjectList&lt;pswdrule&gt;</see>
    ///</remarks>
    public class pswdruleList : DataObjectList<pswdrule>
    {
        /// <summary>
        /// Creates a new instance of pswdruleList 
        /// </summary>
        public pswdruleList() : base()
        {
        }
    } // class pswdruleList


    ///<summary>
    /// Represents a collection of <see cref="passwordhistory"/> objects.
    ///</summary>
    ///<remarks>
    ///This class has the same functionality as <see cref="DataObjectList{DataObjectType}">DataObjectList&lt;passwordhistory&gt;</see>
    ///</remarks>
    public class passwordhistoryList : DataObjectList<passwordhistory>
    {
        /// <summary>
        /// Creates a new instance of passwordhistoryList 
        /// </summary>
        public passwordhistoryList() : base()
        {
        }
    } // class passwordhistoryList


    ///<summary>
    /// Represents a collection of <see cref="pinhistory"/> objects.
    ///</summary>
    ///<remarks>
    ///This class has the same functionality as <see cref="DataObjectList{DataObjectType}">DataObjectList&lt;pinhistory&gt;</see>
    ///</remarks>
    public class pinhistoryList : DataObjectList<pinhistory>
    {
        /// <summary>
        /// Creates a new instance of pinhistoryList 
        /// </summary>
        public pinhistoryList() : base()
        {
        }
    } // class pinhistoryList

} // namespace  Meldanix.Core.PasswordPolicy
