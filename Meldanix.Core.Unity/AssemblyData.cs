/*
 * Wraps one unityassemblydata row and exposes its columns as typed properties that read and write
 * that row directly, so edits land in the object passed to the constructor.
 */
using FenteLor;
using System;

namespace Meldanix.Core.Unity
{
	public class AssemblyData
	{
		internal unityassemblydata DataObject;

		public AssemblyData()
		{
			DataObject = new unityassemblydata();
		}

		public AssemblyData(unityassemblydata data)
		{
			DataObject = data ?? throw new ArgumentNullException(nameof(data));
		}

		/// <summary>
		/// The unity assembly ID.
		/// </summary>
		/// <seealso cref="AssemblyInfo.ID"/>
		public long AssemblyID
		{
			get { 
				return DataObject.unityassemblynum;
			}
			set
			{ 
				DataObject.unityassemblynum = value;
			}
		}

		/// <summary>
		/// The sequence number of the assembly data.
		/// </summary>
		public long SequenceNumber
		{
			get { 
				return DataObject.seqnum;
			}
			set
			{ 
				DataObject.seqnum = value;
			}
		}

		public AssemblyContentType DataType
		{
			get { 
				// The stored long is narrowed with checked, so a value outside the int range
				// throws OverflowException rather than wrapping into an unrelated enum value.
				return (AssemblyContentType)checked((int)DataObject.datatype);
			}
			set
			{ 
				DataObject.datatype = (long)(int)value;
			}
		}

		public string Data 
		{
			get { 
				return DataObject.assemblydata;
			}
			set
			{ 
				DataObject.assemblydata = value;
			}
		}

		public long DataLength 
		{
			get { 
				return DataObject.datalength;
			}
			set
			{ 
				DataObject.datalength = value;
			}
		}
	}
}
