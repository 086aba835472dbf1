/*
 * Holds one signer's details as plain settable properties, plus two lists of long values.
 * AddKeytype and AddSignatureID append to these lists without checking for duplicates.
 * CICSignerInfoList is a DataObjectList of these objects and adds no members.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class CICSignerInfo
	{
		private string _signaturename = string.Empty;
		private string _signeremail = string.Empty;
		private string _signerid = string.Empty;
		private long _cicsignaturenum;
		private long _id;
        public long id {
            get { return this._id;}
            set { this._id = value; }
		}

		public void AddKeytype(long _keytype)
		{
			this.KeyTypes.Add(_keytype);
		}

		public void AddSignatureID(long _sigid)
		{
			this.SignatureIds.Add(_sigid);
		}

		public string signername
		{
			get { return this._signaturename; }
			set { this._signaturename = value; }
		}

		public string signeremail
		{
			get { return this._signeremail; }
			set { this._signeremail = value; }
		}

		public string signerid
		{
			get { return this._signerid; }
			set { this._signerid = value; }
		}

		public long cicsignaturenum
		{
			get { return this._cicsignaturenum; }
			set { this._cicsignaturenum = value; }
		}

		/// <summary>
		/// These public fields are created with each instance, so they start empty rather than
		/// null, and callers can also change them directly.
		/// </summary>
		public List<long> KeyTypes = new List<long>();
		public List<long> SignatureIds = new List<long>();
	}
		
	public class CICSignerInfoList : DataObjectList<CICSignerInfo>
	{
		public CICSignerInfoList() { }
	}
}
