using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// This class provides access to auto increment keyword types and their next values.
    /// </summary>

    public class AutoIncrementKeywordManager
    {
        /// <summary>
        /// Gets a list of the auto increment keyword types
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>Keyword Type List</returns>

        public static KeywordTypeList GetKeywordTypes(Session session)
        {
            var returnList = new KeywordTypeList();

            // Adds are made inside the writable context, and the list is returned only after that
            // context is disposed.
            using (returnList.WritableContext())
            {
                foreach (KeywordType keywordType in KeywordType.GetKeywordTypes(session.DataSourceName))
                {
                    // Filters the full list of keyword types on each call; nothing is cached here.
                    if (keywordType.IsAutoIncrement)
                    {
                        returnList.Add(keywordType);
                    }
                }
            }

            return returnList;
        }

        /// <summary>
        /// Gets a keyword using the auto increment value for that keyword type.
        /// The value is moved to the next value
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="type">Keyword Type</param>
        /// <returns>Keyword</returns>

        public static Keyword GetNextKeyword(Session session, KeywordType type)
        {
            // Checked before a key is generated, so a wrong type does not advance any counter.
            if (!type.IsAutoIncrement)
            {
                throw new InvalidOperationException("Type is not AutoIncrement " + type.Name);
            }

            Keyword keyword = type.CreateKeyword(session);
            string datasource = session.DataSourceName;
            // Takes the next key for this keyword type, with the ID as the key name; invariant
            // culture keeps that name the same in every locale.
            long value = KeyGenerator.GenerateKey<usermaxnumkeys>(datasource, type.ID.ToString(CultureInfo.InvariantCulture));

            // The counter has already moved by this point, so a type that is neither currency nor
            // numeric still uses up a value before the throw.
            switch (keyword.DataType)
            {
                case KeywordDataType.Currency:
                    // Currency keywords take a decimal; for example a counter value of 42 is
                    // stored as 42m.
                    keyword.SetValue(Convert.ToDecimal(value));
                    break;
                case KeywordDataType.Numeric:
                    keyword.SetValue(value);
                    break;
                default:
                    throw new InvalidOperationException("Keyword type '" + type.Name + "' is not allowed as an auto increment keyword");
            }
            
            return keyword;
        }
    }
}
