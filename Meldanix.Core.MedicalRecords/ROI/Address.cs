using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// Address Class
	/// </summary>
	public class Address
	{
		string _line1 = string.Empty;
		string _line2 = string.Empty;
		string _city = string.Empty;
		string _state = string.Empty;
		string _zip = string.Empty;
		string _country = string.Empty;

		/// <summary>
		/// Initializing with parameters constructor.
		/// </summary>
		/// <param name="line1">Address Line 1.</param>
		/// <param name="line2">Address Line 2.</param>
		/// <param name="line3">Address Line 3 in the form of city;state;country;zip.</param>
		public Address(string line1, string line2, string line3)
		{
			Guard.VerifyArgumentNotNull(line1, nameof(line1));
			Guard.VerifyArgumentNotNull(line2, nameof(line2));
			Guard.VerifyArgumentNotNull(line3, nameof(line3));

			this.Line1 = line1;
			this.Line2 = line2;
			// The split must give exactly four parts in the order city;state;country;zip. Any
			// other count, such as "A;B;C", leaves all four fields empty without raising an error.
			string[] strArray = line3.Split(new[] { ";" }, StringSplitOptions.None);
			if (strArray.Length == 4)
			{
				this.City = strArray[0];
				this.State = strArray[1];
				this.Country = strArray[2];
				this.Zip = strArray[3];
			}
		}

		/// <summary>
		/// Initializing with out parameters
		/// </summary>
		public Address()
		{
		}

		/// <summary>
		/// Get or set the first line of the address.
		/// </summary>
		public string Line1
		{
			get { return _line1; }
			set { _line1 = value; }
		}

		/// <summary>
		/// Get or set the second line of the address.
		/// </summary>
		public string Line2
		{
			get { return _line2; }
			set { _line2 = value; }
		}

		/// <summary>
		/// Gets on sets the city.
		/// </summary>
		public string City
		{
			get { return _city; }
			set { _city = value; }
		}

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		public string State
		{
			get { return _state; }
			set { _state = value; }
		}

		/// <summary>
		/// Gets or sets the country.
		/// </summary>
		public string Country
		{
			get { return _country; }
			set { _country = value; }
		}

		/// <summary>
		/// Gets or sets the zip.
		/// </summary>
		public string Zip
		{
			get { return _zip; }
			set { _zip = value; }
		}

		/// <summary>
		/// Gets the address in the form of City;State;Country;Zip.
		/// </summary>
		public string Line3
		{
			get
			{
				string[] strArray = new[] { this.City, this.State, this.Country, this.Zip };
				// Rebuilds the same four-part order the constructor parses, so an address
				// round-trips through Line3 when no part contains a semicolon.
				return String.Join(";", strArray); ;
			}
		}

		/// <summary>
		/// Overrides the ToString() method in object.
		/// </summary>
		/// <returns>The line 1 and line 2 addresses followed by the city, state, country, and zip.</returns>
		public override string ToString()
		{
			StringBuilder address = new StringBuilder();

			// Blank or whitespace-only lines are left out entirely instead of producing empty
			// lines.
			if (!string.IsNullOrWhiteSpace(this.Line1))
			{
				address.AppendLine(this.Line1);
			}
			
			if (!string.IsNullOrWhiteSpace(this.Line2))
			{
				address.AppendLine(this.Line2);
			}

			if (!string.IsNullOrWhiteSpace(this.City))
			{
				address.Append(this.City);
				// A separator is added only when a later part follows, so City="Austin", State=""
				// and Country="US" gives "Austin, US".
				if (!string.IsNullOrWhiteSpace(this.State) || !string.IsNullOrWhiteSpace(this.Country))
				{
					address.Append(", ");
				}
			}
			if (!string.IsNullOrWhiteSpace(this.State))
			{
				address.Append(this.State);
				if (!string.IsNullOrWhiteSpace(this.Country))
				{
					address.Append(", ");
				}
			}
			address.Append(this.Country);
			// The space before Zip is added whenever any of city, state or country is non-blank,
			// even if Zip is empty, so the result can end with a trailing space.
			if (!string.IsNullOrWhiteSpace(this.City) || !string.IsNullOrWhiteSpace(this.State) || !string.IsNullOrWhiteSpace(this.Country))
			{
				address.Append(" ");
			}
			address.Append(this.Zip);

			return address.ToString();
		}


	}
}
