/*
 * Keeps an ordered, index-addressable list of BAPIACPO00 rows on top of CollectionBase, with typed
 * wrappers over its List and helpers that report the row type and build a new empty row.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    [Serializable()]
        [BAPIInformationAttribute(ABAPName="BAPIACPO00")]
	    public class BAPIACPO00Table : System.Collections.CollectionBase, ISAPType
		{
		
	    public Type GetElementType()
		{
			return typeof(SAPTypes.BAPIACPO00);
		}
	    
        /// <summary>
        /// Returns an empty row without adding it; the caller must pass it to Add.
        /// </summary>
        public object CreateNewRow()
		{
			return new BAPIACPO00();
		}

        public BAPIACPO00 this[int index]
			{
				get
				{
					// Entries added through the untyped IList view are not type-checked, so a
					// foreign object there makes this cast throw.
					return (BAPIACPO00)this.List[index];
				}
				set
				{
					this.List[index] = value;
				}
			}		
			
			public int Add(BAPIACPO00 value)
			{
				return this.List.Add(value);
			}
			
			public void Insert(int index, BAPIACPO00 value)
			{
				this.List.Insert(index, value);
			}
			
			public int IndexOf(BAPIACPO00 value)
			{
				return this.List.IndexOf(value);
			}
			
			public bool Contains(BAPIACPO00 value)
			{
				return this.List.Contains(value);
			}
			
			public void Remove(BAPIACPO00 value)
			{
				this.List.Remove(value);
			}
			
			public void CopyTo(BAPIACPO00[] array, int index)
			{
				this.List.CopyTo(array, index);
			}
		}
}
