using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Tile;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Public.Generic;
using String = System.String;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Canvas.Tiles
{
	/// <summary>
	/// Shared tile behaviour: parameter lookup, validity marking and conversion to the client
	/// model.
	/// </summary>
	public abstract class TileBase
	{
		readonly IDictionary<string, string> _parameters; 

		/// <summary>
		/// Gets the name of the class for the tile.
		/// </summary>
		/// <value>The name of the class.</value>
		protected abstract string ClassName { get; }

		internal virtual void SortTiles(ElementList elementList)
		{
			// The list has no Sort of its own, so its elements are sorted in a copy and put back in
			// that order.
			ArrayList sorted = new ArrayList(elementList);
			sorted.Sort(new ElementComparer());
			elementList.Clear();
			foreach (Element element in sorted)
			{
				elementList.Add(element);
			}
		}

		internal class ElementComparer : IComparer
		{
			/// <summary>
			/// Plain string comparison of the "name" values; throws if either element lacks a name.
			/// </summary>
			public virtual int Compare(object x, object y)
			{
				Element xElement = (Element)x;
				Element yElement = (Element)y;
				return xElement["name"].ToString().CompareTo(yElement["name"].ToString());
			}
		}
		
		/// <summary>
		/// Gets the tile data.
		/// </summary>
		/// <value>The tile data.</value>
		internal ITile TileData
		{ get; private set; }
		
		protected TileBase(ITile data)
		{
			TileData = data;
			// Works on a copy of the tile's custom parameters, so SetValue never changes
			// TileData.CustomParameters.
			_parameters = new Dictionary<string, string>(TileData.CustomParameters);
		}

		internal virtual void Initialize(Session session)
		{
		    Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, $"Tile with tileid {TileData.TileId} is initializing.");
		}

		/// <summary>
		/// Gets or sets the default color.
		/// </summary>
		/// <value>The color of the default.</value>
		internal Meldanix.Common.Core.Canvas.TileColor DefaultColor
		{ 
			get; set;
		}
		/// <summary>
		/// Parameters passed to this tile instance.
		/// </summary>
		public IDictionary<string, string> Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Returns default(T) when the parameter is missing or empty; a present value that cannot
		/// convert makes Convert.ChangeType throw.
		/// </summary>
		protected T GetOptionalValue<T>(string param)
		{
			string value = GetValue(param);
			if (string.IsNullOrEmpty(value))
			{
				return default(T);
			}
			Type targetType = typeof(T);
			// Convert.ChangeType uses the current culture, so for example "1,5" and "1.5" can
			// parse differently depending on the server.
			return (T)Convert.ChangeType(value, targetType);
		}

		/// <summary>
		/// A missing or empty value throws TileMissingRequiredParameterException with the tile id
		/// and parameter name.
		/// </summary>
		protected T GetRequiredValue<T>(string param)
		{
			string value = GetValue(param);
			if (string.IsNullOrEmpty(value))
			{
				throw new TileMissingRequiredParameterException(TileData.TileId, param);
			}
			Type targetType = typeof(T);
			return (T)Convert.ChangeType(value, targetType);
		}

		private string GetValue(string param)
		{
			string value;
			// Lookup follows the parameter dictionary's comparer, so key case must match what was
			// stored.
			Parameters.TryGetValue(param, out value);
			return value;
		}

		/// <summary>
		/// Gets the value of a custom parameter; or, if the specified parameter is missing, returns a default value.
		/// </summary>
		/// <param name="param">The parameter name.</param>
		/// <param name="defaultvalue">The default value.</param>
		/// <returns>The value of the parameter.</returns>
		protected T GetRequiredValue<T>(string param, T defaultvalue)
		{
			string value = GetValue(param);
			if (string.IsNullOrEmpty(value))
			{
				return defaultvalue;
			}
			Type targetType = typeof(T);
			return (T)Convert.ChangeType(value, targetType);
		}

		/// <summary>
		/// Sets the value of a custom parameter.
		/// </summary>
		/// <param name="param">The parameter name.</param>
		protected void SetValue(string param, string value)
		{
			_parameters[param] = value;
		}

		private static Assembly _canvasCommonAssembly;
		private static Assembly CommonCoreAssembly
		{ 
			get
			{
				// Loaded lazily, once; concurrent first calls may each load it and the result is
				// the same assembly.
				// Meldanix.Common.Core is built into this one assembly with every other part.
				return _canvasCommonAssembly ?? (_canvasCommonAssembly = typeof(TileBase).Assembly);
			}
		}

		internal void MarkInvalid(string reasonStringConstant, params object[] formatValues)
		{
			// This overload always clears the title.
			MarkInvalid(reasonStringConstant, true, formatValues);
		}

		protected void MarkInvalid(string reasonStringConstant, bool clearTitle, params object[] formatValues)
		{
			TileData.IsValid = false;
			if(clearTitle)
			{
				TileData.Title = String.Empty;
			}
			// The reason text is looked up in the Meldanix.Common.Core assembly, so reason
			// constants must exist there.
			TileData.Description = Strings.GetString(reasonStringConstant, CommonCoreAssembly, formatValues);
		}

		/// <summary>
		/// Converts the Core side tile data to a <see cref="TileModel"/>.
		/// </summary>
		/// <returns></returns>
		public virtual TileModel ToModel()
		{
			TileModel tileModel = new TileModel(TileData.TileId, TileData.TileType)
			{
				Title = TileData.Title,
				Description = TileData.Description,
				IconId = TileData.IconId,
				Row = TileData.Row,
				Column = TileData.Column,
				Color = TileData.Color,
				IsValid = TileData.IsValid,
				Flavor = TileData.Flavor,
				UpdatedTime = TileData.UpdatedTime
			};

			// Parameters come from this tile's copy, including any SetValue changes, not from
			// TileData.CustomParameters.
			foreach (string paramKey in Parameters.Keys)
			{
				tileModel.SetCustomParameter(paramKey, Parameters[paramKey]);
			}
			return tileModel;
		}
	}
}
