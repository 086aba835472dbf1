namespace PRExternalService
{
    /// <summary>
    /// Constants used by the external service.
    /// </summary>
    public class PRConstants {      
        
        /// <summary>
        /// Constants if you are needing to add address information to the Project.
        /// </summary>
        public struct Address
        {
            /// <summary>
            /// Address Number
            /// </summary>
            public const string ADDRESSNUMBER = "addressnumber";

            /// <summary>
            /// Physical Address
            /// </summary>
            public const string ADDRESS1 = "address1";

            /// <summary>
            /// Mailing Address
            /// </summary>
            public const string ADDRESS2 = "address2";

            /// <summary>
            /// City
            /// </summary>
            public const string CITY = "city";

            /// <summary>
            /// State
            /// </summary>
            public const string STATE = "state";

            /// <summary>
            /// ZipCode
            /// </summary>
            public const string ZIPCODE = "zipcode";

            /// <summary>
            /// Country
            /// </summary>
            public const string COUNTRY = "country";
        }

        /// <summary>
        /// Company Constants
        /// </summary>
        public struct Company
        {
            /// <summary>
            /// Company Name
            /// </summary>
            public const string NAME = "name";
        }

        /// <summary>
        /// Used for the Type and Value in the Contact Information.
        /// </summary>
        public struct Contact
        {
            /// <summary>
            /// Type
            /// </summary>
            public const string TYPE = "type";

            /// <summary>
            /// Value
            /// </summary>
            public const string VALUE = "value";
        }

        /// <summary>
        /// Location Constants
        /// </summary>
        public struct Location
        {
            /// <summary>
            /// Location Type
            /// </summary>
            public const string LOCATIONTYPE = "locationtype";
            /// <summary>
            /// Parcel Identifier
            /// </summary>
            public const string PARCELIDENTIFIER = "parcelidentifier";
        }

        /// <summary>
        /// Project Constants
        /// </summary>
        public struct Project
        {
            /// <summary>
            /// Project Name
            /// </summary>
            public const string NAME = "name";
            /// <summary>
            /// Project Identifier
            /// </summary>
            public const string IDENTIFIER = "identifier";
            /// <summary>
            /// Project date
            /// </summary>
            public const string DATE = "date";
            /// <summary>
            /// Project Review Type
            /// </summary>
            public const string REVIEWTYPE = "reviewtype";
        }

        /// <summary>
        /// User Constants
        /// </summary>
        public struct User
        {
            /// <summary>
            /// User first name
            /// </summary>
            public const string FIRSTNAME = "firstname";
            /// <summary>
            /// User middle name
            /// </summary>
            public const string MIDDLENAME = "middlename";
            /// <summary>
            /// User last name
            /// </summary>
            public const string LASTNAME = "lastname";
            /// <summary>
            /// User role
            /// </summary>
            public const string ROLE = "role";
        }
    }
}
