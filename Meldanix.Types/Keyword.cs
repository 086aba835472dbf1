/*
 * Represents one keyword as an element whose typed properties each read and write an entry of the
 * inherited Properties store under the property's own name. The getters convert the stored object
 * back to the property type, and the constructor sets Name to "Keyword".
 */
using Meldanix.Public;
using System;

namespace Meldanix.Types
{
    [Serializable]
    public class Keyword : Element, IKeyword
    {
        public Keyword()
        {
            Name = "Keyword";
        }

        public string TypeName
        {
            get
            {
                // The as-cast yields null when the stored value is not a string, instead of
                // throwing.
                return Properties["TypeName"] as string;
            }
            set
            {
                Properties["TypeName"] = value;
            }
        }
        public long TypeId
        {
            get
            {
                // Convert.ToInt64 turns a null entry into 0, so an unset TypeId reads as 0.
                return Convert.ToInt64(Properties["TypeId"]);
            }
            set
            {
                Properties["TypeId"] = value;
            }
        }

        public string Value
        {
            get
            {
                return Properties["Value"] as string;
            }
            set
            {
                Properties["Value"] = value;
            }
        }

        public long CurrencyFormat
        {
            get
            {
                return Convert.ToInt64(Properties["CurrencyFormat"]);
            }
            set
            {
                Properties["CurrencyFormat"] = value;
            }
        }
    }
}
