using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Represents a Fault, or error, that has occurred.  The fault objects container some information to determine
	/// if the error is a warning (read only in some places), to indicate if the error was handled by the processor (for example, your own EIS Gateway operation script)
	/// Etc.
	/// 
	/// Faults /Errors can be SystemErrors - such as the broker cannot talk to SQL, has no more space
	/// They can be DataErrors - this is for the EISGW operation scripts, or by the VB6 type.
	///   Or they can just be warnings, such as - a pending started and stopped, that Unity could not handle.
	/// </summary>
	public class MessageFault
		: DataObjectContainer<eismbfault>, IDataIndexedById, ICoreObjectIndexedById
	{
		/// <summary>
		/// default constructor for a Message Fault
		/// </summary>
		public MessageFault()
		{ }

		/// <summary>
		/// constructor that deserializes a record from the database
		/// </summary>
		/// <param name="fault">the result from the database column</param>
		public MessageFault(eismbfault fault) : base(fault)
		{
			// The row passed in becomes the backing store for this fault. Nothing here copies it,
			// so later changes to that row show through these getters.
			dataObject = fault;
		}

		/// <summary>
		/// The unique identifier for this database record for Client Fault
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.eisfaultnum;
			}
		}

		/// <summary>
		/// The time stamp when this event occurred.
		/// </summary>
		public DateTime FaultDate
		{
			get
			{
				return dataObject.logdate;
			}
		}

		/// <summary>
		/// The unique identifier of the Message instance that this fault is associated with.
		/// </summary>
		public long MessageInstanceNumber
		{
			get
			{
				return dataObject.eismsgnum;
			}
		}

		/// <summary>
		/// A string message, that can either be auto generated from the Message Broker, or can be from an integration process.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return dataObject.errormsg;
			}
		}

		/// <summary>
		/// Some more "details" to add to the message, on a per client basis that is stored as an opaque blob.
		/// </summary>
		public long ErrorBlobNum
		{
			get
			{
				// This holds only a blob number, and the content is not read here. The other
				// numeric keys in these files use 0 for "none", but the shown code does not prove
				// that rule holds for this field.
				return dataObject.obblobnum;
			}
		}

		/// <summary>
		/// Flags for a MessageFault
		/// </summary>
		public enum Flags : long
		{
			/// <summary>
			/// Warning - if this flag is set it means the error is purely informational, and the message may or may not continue through the queue.
			/// </summary>
			Warning = 0x00000001,

			/// <summary>
			/// Handled - A client may set this flag, if they know how to handle the error
			/// </summary>
			Handled = 0x00000002,

			/// <summary>
			/// System Error - A Broker website or dll can signal a System error to the Client, to indicate a "hard failure"
			/// </summary>
			SystemError = 0x00000004,

			/// <summary>
			/// Data Error -  the Message data passed to the Client failed in some way, and is considered a data error.
			/// Could be by failing schema, or failed the transformation and the client can't finish the work.
			/// </summary>
			DataError = 0x00000008
		}
	}

}
