/*
 * Reads an SAP table by posting a JSON request to an HTTP endpoint instead of making an RFC call,
 * and turns the reply into the base reader's result set. AddQueryField and AddWhereClause collect
 * field names and where-clause texts. Read combines them with the base class's table name,
 * delimiter, row limits and no-data flag into a request and sends it through ExecuteHttpRequest.
 * It then converts the reply's field metadata and raw rows back into the RFC table types, and
 * ProcessResults slices each raw row into named values. Clear should run between reads, because
 * fields, options and results otherwise accumulate.
 */
namespace Meldanix.SAPIntegration.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Net;
	using System.Text;

	using Meldanix.Logging;
	using Meldanix.Logging.Legacy;
	using Meldanix.SAPIntegration.Common.Data;

	using Microsoft.Extensions.Logging;

	using Newtonsoft.Json;

	using global::SAP.Middleware.Connector;

	/// <summary>
	///	Class for table reads via an HTTP service
	/// </summary>
	public class BSP_BBPTableRead : SAPTableReader, IDisposable
	{
		/// <summary>
		/// Supplies the values placed into the request URL and the Basic authorization header; the
		/// base class is given null instead.
		/// </summary>
		private readonly SAPDestination _sapDestination;
		protected TAB512Table _data = new TAB512Table();
		/// <summary>
		/// Before Read this holds only the requested names. Read replaces it with the reply's
		/// fields, whose Offset and Length drive the row slicing.
		/// </summary>
		protected RFC_DB_FLDTable _fields = new RFC_DB_FLDTable();
		protected RFC_DB_OPTTable _options = new RFC_DB_OPTTable();

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="dest">The SAP destination</param>
		public BSP_BBPTableRead(SAPDestination dest)
			: base(null)
		{
			this._sapDestination = dest;
		}

		/// <summary>
		/// Overridden to add the fieldname to the 
		/// collection of fields.
		/// </summary>
		/// <param name="fieldName">The name of the field.</param>
		public override void AddQueryField(String fieldName)
		{
			RFC_DB_FLD field = new RFC_DB_FLD();
			field.Fieldname = fieldName;
			this._fields.Add(field);
		}

		/// <summary>
		/// Overridden to add the clause text to the
		/// collection of where clauses. 
		/// </summary>
		/// <param name="clauseText">A valid where clause.</param>
		public override void AddWhereClause(String clauseText)
		{
			RFC_DB_OPT option = new RFC_DB_OPT();
			option.Text = clauseText;
			this._options.Add(option);
		}

		/// <summary>
		/// Overridden to clear the appropriate collections.
		/// </summary>
		public override void Clear()
		{
			this._data.Clear();
			this._fields.Clear();
			this._options.Clear();
			// _results is inherited, so clearing it here keeps rows from an earlier read out of
			// the next result set.
			this._results.Clear();
		}

		/// <summary>
		/// Overridden to send the request over HTTP.
		/// </summary>
		/// <param name="results">Reference to the resultset.</param>
		/// <returns>A message if no data was found, otherwise null.</returns>
		public override string Read(out ResultSet results)
		{
			string returnValue = null;
			results = null;

			try
			{
				var req = new BBPRequest
				{
					DELIMITER = _delim,
					NO_DATA = _noData,
					QUERY_TABLE = _qTable,
					ROWCOUNT = _rowCount,
					ROWSKIP = _rowSkip,
					FIELDS = this.ConvertFieldsToBBPFields(this._fields),
					OPTIONS = this.ConvertOptionsToBBPOptions(this._options)
				};

				Trace.WriteLineIf(MeldanixTrace.TraceVerbose, "Issuing RFC table read synchronously.");
				var res = this.ExecuteHttpRequest(req);

				// The reply lists are converted into the same RFC table types the RFC readers use,
				// so the base class parsing works unchanged.
				this._data = this.ConvertBBPDataToData(res.DATA);
				this._fields = this.ConvertBBPFieldsToFields(res.FIELDS);

				// With the no-data flag off, an empty reply ends the read early with a message,
				// and the current results are handed back instead of null.
				if (!this.NoData)
				{
					if (this._data == null || this._data.Count == 0)
					{
						Trace.WriteLineIf(MeldanixTrace.TraceVerbose, "No data found.");
						results = this._results;
						return "No data found.";
					}
				}

				// In no-data mode the reply carries field metadata only, so a single row maps each
				// field name to BLANK_DATA; for fields A and B the row is {A: BLANK_DATA, B:
				// BLANK_DATA}.
				if (this.NoData)
				{
					// We still need to populate the results.
					// So add a row with the field names.
					if (this._fields != null)
					{
						Hashtable htCurrentRow = new Hashtable();
						foreach (RFC_DB_FLD field in this._fields)
						{
							htCurrentRow.Add(field.Fieldname, BLANK_DATA);
						}

						this._results.AddRow(htCurrentRow);
					}
				}
				else
				{
					if (this._data != null && this._data.Count > 0)
					{
						Trace.WriteLineIf(MeldanixTrace.TraceVerbose, "Filling results Set.");
						this.ProcessResults();
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLineIf(MeldanixTrace.TraceVerbose, "RFC Exception caught. Unable to issue query.");
				// The logged exception describes the query (the table, each field and each where
				// clause) rather than the cause, and the caught exception is then rethrown
				// unchanged to the caller.
				StringBuilder sb = new StringBuilder();
				sb.Append("Table: " + _qTable);
				if (this._fields != null)
				{
					foreach (RFC_DB_FLD field in this._fields)
					{
						sb.Append("\nFields: " + field.Fieldname);
					}
				}

				foreach (RFC_DB_OPT option in this._options)
				{
					sb.Append("\nOptions: " + option.Text);
				}

				ErrorViewerWriter.Write(new Exception(sb.ToString()), true, null, LogLevel.Error);
				returnValue = e.HResult.ToString();
				throw;
			}

			results = this._results;
			return returnValue;
		}

		private RFC_DB_FLDTable ConvertBBPFieldsToFields(List<BBPField> fields)
		{
			RFC_DB_FLDTable output = new RFC_DB_FLDTable();

			foreach (var f in fields)
			{
				RFC_DB_FLD field = (RFC_DB_FLD)output.CreateNewRow();
				field.Fieldname = f.FIELDNAME;
				field.Fieldtext = f.FIELDTEXT;
				field.Length = f.LENGTH;
				field.Offset = f.OFFSET;
				field.Type = f.TYPE;
				output.Add(field);
			}

			return output;
		}

		private TAB512Table ConvertBBPDataToData(List<BBPData> data)
		{
			TAB512Table output = new TAB512Table();

			foreach (var d in data)
			{
				TAB512 row = (TAB512)output.CreateNewRow();
				row.Wa = d.WA;
				output.Add(row);
			}

			return output;
		}

		private BBPResponse ExecuteHttpRequest(BBPRequest req)
		{
			// The endpoint path is appended to the base BSP URL from GetMainSAPUrl, which already
			// ends with a slash.
			var url = $"{this.GetMainSAPUrl()}zobbsp/BBP_RFC_READ_TABLE";
			WebClient client = new WebClient();
			client.Headers.Add("Content-Type", "application/json");
			client.Headers.Add("Authorization", $"Basic {this.GetAuthString()}");

			string json = JsonConvert.SerializeObject(req);

			Logger.ILogger.LogTraceProfile(LogLevel.Trace, "MAKING POST to: {url}", url);
			string response = client.UploadString(url, "POST", json);
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, "SAP response is {response}", response);

			// A non-empty ERROR field of the response fails the read.
			var bbpResponse = JsonConvert.DeserializeObject<BBPResponse>(response);
			// A reply that deserializes to null passes this check and is returned as null. Any
			// non-blank ERROR text becomes an InvalidOperationException, which Read logs and
			// rethrows.
			if (!string.IsNullOrWhiteSpace(bbpResponse?.ERROR))
			{
				throw new InvalidOperationException(bbpResponse.ERROR);
			}

			return bbpResponse;
		}

		private object GetAuthString()
		{
			// user:pass base64 encoded
			var network = new NetworkCredential(string.Empty, _sapDestination.DecryptedPassword);
			var insecurePassword = network.Password;
			var auth = this._sapDestination.User + ":" + insecurePassword;
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(auth));
		}

		private List<BBPOption> ConvertOptionsToBBPOptions(RFC_DB_OPTTable options)
		{
			// An empty option list is sent as null rather than as an empty list, while FIELDS is
			// always sent as a list.
			if (options.Count == 0)
			{
				return null;
			}

			var output = new List<BBPOption>();

			foreach (RFC_DB_OPT option in options)
			{
				output.Add(
					new BBPOption
					{
						TEXT = option.Text
					});
			}

			return output;
		}

		private List<BBPField> ConvertFieldsToBBPFields(RFC_DB_FLDTable fields)
		{
			var output = new List<BBPField>();

			// Only names go out; offsets, lengths and types come back in the reply.
			foreach (RFC_DB_FLD field in fields)
			{
				output.Add(
					new BBPField
					{
						FIELDNAME = field.Fieldname,
					});
			}

			return output;
		}

		private void ProcessResults()
		{
			// Each raw row becomes one Hashtable keyed by field name. Hashtable.Add throws
			// ArgumentException if the reply lists the same field name twice.
			foreach (TAB512 data in this._data)
			{
				Hashtable htCurrentRow = new Hashtable();
				foreach (RFC_DB_FLD field in this._fields)
				{
					// ParseTableRow, from the base class, cuts this field's value out of the raw
					// row text using the Length and Offset taken from the reply metadata.
					String strFieldValue = this.ParseTableRow(field.Length, field.Offset, data.Wa);
					htCurrentRow.Add(field.Fieldname, strFieldValue);
				}

				this._results.AddRow(htCurrentRow);
			}
		}

		public string GetMainSAPUrl()
		{
			var dest = this._sapDestination;
			var url = dest.HTTPS ? "https://" : "http://";
			url = url + dest.Name.Trim() + ":" + dest.Client.Trim() + "/";
			var lc = "l=en&c=" + dest.System.Trim();
			url = url + "sap(" + Convert.ToBase64String(Encoding.UTF8.GetBytes(lc)) + ")/bc/bsp/sap/";
			return url;
		}

		/// <summary>
		/// Property names are serialized as they stand, so they form the JSON keys of the request
		/// body.
		/// </summary>
		private class BBPRequest
		{
			public string QUERY_TABLE { get; set; }

			public string DELIMITER { get; set; }

			public int? ROWCOUNT { get; set; }

			public int? ROWSKIP { get; set; }

			public string NO_DATA { get; internal set; }

			public List<BBPField> FIELDS { get; set; } = new List<BBPField>();

			public List<BBPOption> OPTIONS { get; set; } = new List<BBPOption>();
		}

		/// <summary>
		/// Besides DATA and FIELDS, only ERROR is inspected, and a non-blank value fails the
		/// request.
		/// </summary>
		private class BBPResponse
		{
			public string QUERY_TABLE { get; set; }

			public string DELIMITER { get; set; }

			public int? ROWCOUNT { get; set; }

			public int? ROWSKIP { get; set; }

			public string ERROR { get; set; }

			public List<BBPField> FIELDS { get; set; } = new List<BBPField>();

			public List<BBPOption> OPTIONS { get; set; } = new List<BBPOption>();

			public List<BBPData> DATA { get; set; } = new List<BBPData>();
		}

		private class BBPField
		{
			public string FIELDNAME { get; set; }

			public string OFFSET { get; set; }

			public string LENGTH { get; set; }

			public string TYPE { get; set; }

			public string FIELDTEXT { get; set; }
		}

		private class BBPOption
		{
			public string TEXT { get; set; }
		}

		/// <summary>
		/// WA holds one raw row as a single string, which ProcessResults slices by field offsets.
		/// </summary>
		private class BBPData
		{
			public string WA { get; set; }
		}
	}
}
