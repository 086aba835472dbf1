/*
 * Exposes one cell element, with its row, column name and column value, through the WorkView
 * wrapper interface, reading each one from the element on access.
 */
using System.Collections.Generic;
using Meldanix.Types;
using IModifiedCellElementWrapper
	= Meldanix.WorkView.Unity.ElementWrappers.IModifiedCellElementWrapper;

namespace Meldanix.Core.Workview
{
	class ModifiedCellElementWrapper : IModifiedCellElementWrapper
	{
		private readonly Element _element;

		public static List<IModifiedCellElementWrapper> CreateFromElementList(
			ElementList elements)
		{
			var rtn = new List<IModifiedCellElementWrapper>();

			foreach (var element in elements)
			{
				rtn.Add(new ModifiedCellElementWrapper(element));
			}

			return rtn;
		}

		public ModifiedCellElementWrapper(Element element)
		{
			this._element = element;
		}

		public int Row
		{
			// This is an unboxing cast, so the row must be stored as a boxed int; a long or a
			// string throws InvalidCastException.
			get { return (int) _element.GetProperty("row"); }
		}

		public string ColumnName
		{
			get { return (string) _element.GetProperty("columnName"); }
		}

		public object ColumnValue
		{
			get { return _element.GetProperty("columnValue"); }
		}
	}
}
