/*
 * Keeps an ordered, index-addressable list of BAPIACTX01 rows on top of CollectionBase, with typed
 * wrappers over its List and helpers that name the row type and build a new empty row.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    [Serializable()]
        [BAPIInformationAttribute(ABAPName="BAPIACTX01")]
	    public class BAPIACTX01Table : System.Collections.CollectionBase, ISAPType
		{
		
	    public Type GetElementType()
		{
			return typeof(SAPTypes.BAPIACTX01);
		}
	    
        /// <summary>
        /// The new row is not added to the list; the caller must pass it to Add.
        /// </summary>
        public object CreateNewRow()
		{
			return new BAPIACTX01();
		}

        public BAPIACTX01 this[int index]
			{
				get
				{
					return (BAPIACTX01)this.List[index];
				}
				set
				{
					this.List[index] = value;
				}
			}		
			
			public int Add(BAPIACTX01 value)
			{
				return this.List.Add(value);
			}
			
			public void Insert(int index, BAPIACTX01 value)
			{
				this.List.Insert(index, value);
			}
			
			/// <summary>
			/// Matches by reference, because BAPIACTX01 does not override Equals: a different row
			/// with identical values gives -1.
			/// </summary>
			public int IndexOf(BAPIACTX01 value)
			{
				return this.List.IndexOf(value);
			}
			
			public bool Contains(BAPIACTX01 value)
			{
				return this.List.Contains(value);
			}
			
			public void Remove(BAPIACTX01 value)
			{
				this.List.Remove(value);
			}
			
			public void CopyTo(BAPIACTX01[] array, int index)
			{
				this.List.CopyTo(array, index);
			}
		}
}
