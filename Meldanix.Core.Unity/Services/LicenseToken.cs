using System;
using System.Security.Cryptography;

namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Class for reading and writing product license tokens.
	/// </summary>
	public class LicenseToken
	{
		private readonly static RSAParameters[] TRUSTED_PUBLIC_KEYS = new RSAParameters[]
		{
			new RSAParameters
			{
				Exponent = new byte[] { 1, 0, 1 },
				// Placeholder: replace with the modulus of the trusted public key.
				Modulus = new byte[SIGNATURE_LENGTH]
			}
		};
		private const int SIGNATURE_LENGTH = 128;

		private long _customProductCode;
		private byte[] _signatureBytes;
		private byte _publicKeyID;
		private byte _tokenVersion = 1;
		private DateTime _validFrom = DateTime.MinValue;
		private DateTime _validTo = DateTime.MaxValue;

		#region ctors

		/// <summary>
		/// Initializes a new instance of the LicenseToken class.
		/// </summary>
		/// <param name="tokenVersion">The version of this license token.</param>
		/// <param name="customProductCode">The product code for which this license token is valid.</param>
		/// <param name="validFrom">The date from which this license token is valid.</param>
		/// <param name="validTo">The date to which this license token is valid.</param>
		/// <param name="signatureBytes">The signature bytes for this license token.</param>
		/// <param name="publicKeyID">The index of the public key used to verify this license token.</param>
		public LicenseToken( byte tokenVersion, long customProductCode, DateTime validFrom, DateTime validTo, byte[] signatureBytes, byte publicKeyID )
		{
			this._tokenVersion = tokenVersion;
			this._customProductCode = customProductCode;
			this._validFrom = validFrom;
			this._validTo = validTo;
			this._signatureBytes = signatureBytes;

			verifyPublicKeyID( publicKeyID );

			this._publicKeyID = publicKeyID;
		}

		/// <summary>
		/// Initializes a new instance of the LicenseToken class.
		/// </summary>
		/// <param name="tokenVersion">The version of this license token.</param>
		/// <param name="customProductCode">The product code for which this license token is valid.</param>
		/// <param name="validFrom">The date from which this license token is valid.</param>
		/// <param name="validTo">The date to which this license token is valid.</param>
		/// <param name="rsa">The RSA private key to use for signing the license.</param>
		public LicenseToken( byte tokenVersion, long customProductCode, DateTime validFrom, DateTime validTo,
		                     RSACryptoServiceProvider rsa )
		{
			this._tokenVersion = tokenVersion;
			this._customProductCode = customProductCode;
			this._validFrom = validFrom;
			this._validTo = validTo;

			byte[] dataToBeSigned = getDataToBeSigned();
			using( rsa ) {
				// first create the public key ID form the private key
				this._publicKeyID = getPublicKeyIndex( rsa.ExportParameters( false ) );

				// now sign the data
				this._signatureBytes = rsa.SignData( dataToBeSigned, getHashAlgorithm() );
			}
		}
		#endregion ctors

		#region properties

		/// <summary>
		/// The product code for which this token is valid.
		/// </summary>
		public long CustomProductCode
		{
			get { return _customProductCode; }
		}

		/// <summary>
		/// The date from which this token is valid.
		/// </summary>
		public DateTime ValidFrom
		{
			get { return _validFrom; }
		}

		/// <summary>
		/// The date to which this token is valid.
		/// </summary>
		public DateTime ValidTo
		{
			get { return _validTo; }
		}
		#endregion properties

		#region construction
		/// <summary>
		/// Parses a license token string and creates a license token
		/// object from it.
		/// </summary>
		/// <param name="token">The license token string.</param>
		public static LicenseToken FromString( string token )
		{
			byte[] tokenBytes = Convert.FromBase64String( token );

			// will need to parse the bytes in this token
			if( token.Length < 1 )
			{
				throw new FormatException( "The License token was not in the correct format. Less than 1 byte." );
			}
			byte tokenVersion = tokenBytes[0];
			if( tokenVersion != 1 || tokenBytes.Length != 1 + 8 + 8 + 8 + SIGNATURE_LENGTH + 1 )
			{
				throw new FormatException( "The License token was not in the correct format." );
			}
			// we have good version
			int index = 1;

			long customProductCode = getLong( tokenBytes, ref index );
			DateTime validFrom = new DateTime( getLong( tokenBytes, ref index ) );
			DateTime validTo = new DateTime( getLong( tokenBytes, ref index ) );

			byte[] signature = getBytes( tokenBytes, ref index, SIGNATURE_LENGTH );
			byte publicKeyId = tokenBytes[index];

			return new LicenseToken( ( byte )tokenVersion, customProductCode, validFrom, validTo, signature, publicKeyId );
		}

		private static void verifyPublicKeyID( byte publicKeyID )
		{
			if( publicKeyID >= TRUSTED_PUBLIC_KEYS.Length || publicKeyID < 0 )
			{
				throw new FormatException( "The License token did not have a valid public key index." );
			}
		}
		#endregion construction

		/// <summary>
		/// Returns the string representation of this license token.
		/// </summary>
		public override string ToString()
		{
			byte[] customProductCodeBytes = BitConverter.GetBytes( this._customProductCode );
			byte[] validFromLongBytes = BitConverter.GetBytes( this._validFrom.Ticks );
			byte[] validToLongBytes = BitConverter.GetBytes( this._validTo.Ticks );

			if( this._signatureBytes.Length != SIGNATURE_LENGTH )
			{
				throw new InvalidOperationException(
					"The signature was not of the expected size. Expected: " + SIGNATURE_LENGTH + " Actual: " +
					this._signatureBytes.Length );
			}

			// := byte + Long + Long + Long + SIGNATURE_LENGTH + byte
			byte[] data = new byte[1 + customProductCodeBytes.Length + validFromLongBytes.Length + validToLongBytes.Length +
			                       _signatureBytes.Length + 1];
			data[0] = this._tokenVersion;

			int index = 1;
			byte[][] byteArrays = new byte[][] { customProductCodeBytes, validFromLongBytes, validToLongBytes, this._signatureBytes };
			foreach( byte[] byteArray in byteArrays )
			{
				Array.Copy( byteArray, 0, data, index, byteArray.Length );
				index += byteArray.Length;
			}

			data[index] = this._publicKeyID;

			string tokenString = Convert.ToBase64String( data );
			return tokenString;
		}

		/// <summary>
		/// Verifies that the signature in this license token is
		/// valid.
		/// </summary>
		/// <returns>True if the signature is valid.</returns>
		public bool VerifyRSASignature()
		{
			bool isValid;
			using( RSACryptoServiceProvider rsa = getRSACSP() )
			{
				byte[] dataToCheck = getDataToBeSigned();
				isValid = rsa.VerifyData( dataToCheck, getHashAlgorithm(), this._signatureBytes );
			}

			return isValid;
		}

		private byte[] getDataToBeSigned()
		{
			byte[] customProductCodeBytes = BitConverter.GetBytes( this._customProductCode );
			byte[] validFromLongBytes = BitConverter.GetBytes( this._validFrom.Ticks );
			byte[] validToLongBytes = BitConverter.GetBytes( this._validTo.Ticks );

			// := byte + Long + Long + Long
			byte[] dataToBeSigned = new byte[1 + customProductCodeBytes.Length + validFromLongBytes.Length + validToLongBytes.Length];
			dataToBeSigned[0] = this._tokenVersion;

			int index = 1;
			byte[][] byteArrays = new byte[][] { customProductCodeBytes, validFromLongBytes, validToLongBytes };

			foreach( byte[] byteArray in byteArrays )
			{
				Array.Copy( byteArray, 0, dataToBeSigned, index, byteArray.Length );
				index += byteArray.Length;
			}

			return dataToBeSigned;
		}

		private RSACryptoServiceProvider getRSACSP()
		{
			CspParameters csp = new CspParameters
			                    {
				                    Flags = CspProviderFlags.UseMachineKeyStore
					                    , KeyNumber = ( int )KeyNumber.Signature
			                    };
			RSACryptoServiceProvider rsa;

			rsa = null;

			try
			{
				// Create a new RSA signing object.                
				rsa = new RSACryptoServiceProvider( csp );

				// import the public key
				rsa.ImportParameters( TRUSTED_PUBLIC_KEYS[this._publicKeyID] );
			}
			catch
			{
				if( rsa != null )
				{
					rsa.Dispose();
				}
				throw;
			}

			return rsa;
		}

		private HashAlgorithm getHashAlgorithm()
		{
			return new SHA1Cng();
		}

		private static long getLong( byte[] data, ref int index )
		{
			long longValue = BitConverter.ToInt64( data, index );
			index += 64 / 8;
			return longValue;
		}

		private static byte[] getBytes( byte[] data, ref int index, int length )
		{
			byte[] dataBytes = new byte[length];
			Buffer.BlockCopy( data, index, dataBytes, 0, length );
			index += length;

			return dataBytes;
		}

		private static byte getPublicKeyIndex( RSAParameters keyUsedInToken )
		{
			// figure out which key was used to sign this token
			byte keyIndex = 0;

			foreach( RSAParameters publicKey in TRUSTED_PUBLIC_KEYS )
			{
				if( compareBytes( publicKey.Exponent, keyUsedInToken.Exponent ) &&
				    compareBytes( publicKey.Modulus, keyUsedInToken.Modulus ) )
				{
					return keyIndex;
				}

				if( keyIndex == byte.MaxValue )
				{
					break;
				}

				keyIndex++;
			}

			throw new InvalidOperationException( "The License Token was signed by a public key that is not trusted." );
		}

		private static bool compareBytes( byte[] array1, byte[] array2 )
		{
			if( array1 != null && array2 != null )
			{
				if( array1.Length != array2.Length )
				{
					return false;
				}

				bool areBytesEqual = true;
				for( int i = 0; i < array1.Length; i++ )
				{
					if( array1[i] != array2[i] )
					{
						areBytesEqual = false;
					}
				}
				return areBytesEqual;
			}

			return false;
		}
	}
}
