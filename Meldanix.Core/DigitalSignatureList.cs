using System;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using System.Runtime.InteropServices;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a collection of image enabled digital signatures.
	/// </summary>
    [Guid("89D86299-E19E-4203-8E42-98B0C89604BD")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Meldanix.OnBaseObjs.1")]
    [Serializable]
	public class DigitalSignatureList : DataObjectList<DigitalSignature>
	{
		/// <summary>
		/// Initializes a new instance of the DigitalSignatureList class.
		/// </summary>
		public DigitalSignatureList() : base() 
		{}
	}
}
