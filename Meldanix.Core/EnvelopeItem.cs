/*
 * Wraps one link row between an envelope and a document, giving only core code access to its
 * document, envelope and document-type numbers; EnvelopeItemList holds several such rows.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core
{
	public class EnvelopeItem : DataObjectContainer<FenteLor.envelopexitem>
	{
		internal long DocID
		{
			get
			{
				return dataObject.docnum;
			}
			set
			{
				dataObject.docnum = value;
			}
		}

		internal long EnvelopeID
		{
			get
			{
				return dataObject.envelopenum;
			}
			set
			{
				dataObject.envelopenum = value;
			}
		}

		/// <summary>
		/// Envelope.AddDocument always stores 0 here.
		/// </summary>
		internal long DocumentTypeID
		{
			get
			{
				return dataObject.doctype;
			}
			set
			{
				dataObject.doctype = value;
			}
		}
	}

	#region EnvelopeItemList

	public class EnvelopeItemList : DataObjectList<EnvelopeItem>
	{
	}

	#endregion
}
