/*
 * Describes one display column of a filter view, reading heading, type, precision, length and
 * flags from the wrapped filter view attribute. Group, sequence, sort, visibility, width and
 * wrapping can be overridden per column. Each of these is held in a nullable field and falls back
 * to a default until set. ApplyOverride copies a saved user layout into those fields and marks the
 * column as overridden.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Common.Canvas;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
	public class FilterDisplayColumn : IFilterDisplayColumn, ISequencable
	{
		private IFilterViewAttribute _filterViewAttribute;

		/// <summary>
		/// A null field means no override. Group and Sort then read 0, Visible and TextWrapping
		/// read true, Sequence reads the attribute's SequenceID, and Width falls back as described
		/// on Width.
		/// </summary>
		private long? _group;
		private long? _sequence;
		private long? _sort;
		private bool? _visible;
		private long? _width;
		private bool? _wrapping;
		private readonly ISession _session;

		public FilterDisplayColumn(ISession session, IFilterViewAttribute filterViewAttribute)
		{
			_session = session;
			_filterViewAttribute = filterViewAttribute;

		}

		public IFilterViewAttribute FilterViewAttribute
		{
			get { return _filterViewAttribute; }
		}

		public AttributeType AttributeType { get { return _filterViewAttribute.AttributeType; } }

		public string Heading { get { return _filterViewAttribute.HeadingNameLocalized; } }

		public bool SpecifyFloatPrecision { get { return _filterViewAttribute.SpecifyFloatPrecision; } }

		public long MaximumFloatPrecision { get { return _filterViewAttribute.MaximumFloatPrecision; } }

		public long MinimumFloatPrecision { get { return _filterViewAttribute.MinimumFloatPrecision; } }

		public long MaxLength { get { return _filterViewAttribute.MaxLength; } }

		public CoreAbsHorizontalAlignment HorizontalAlignment
		{
			get
			{
				// Center is tested first, so when both HorizontalCenter and HorizontalRight are
				// set the column is centered; with neither flag set it stays Left.
				CoreAbsHorizontalAlignment alignment = CoreAbsHorizontalAlignment.Left;

				if (FlagUtility.IsFlagSet(_filterViewAttribute.Flags, FilterViewAttributeFlags.HorizontalCenter))
				{
					alignment = CoreAbsHorizontalAlignment.Center;
				}
				else if (FlagUtility.IsFlagSet(_filterViewAttribute.Flags, FilterViewAttributeFlags.HorizontalRight))
				{
					alignment = CoreAbsHorizontalAlignment.Right;
				}

				return alignment;
			}
		}

		public FilterViewAttributeFlags Flags { get { return _filterViewAttribute.Flags; } }

		public long ID { get { return _filterViewAttribute.ID; } }

		public long Group
		{
			get
			{
				return _group == null ? 0 : _group.Value;
			}

			set
			{
				_group = value;
			}
		}

		public long Sequence
		{
			get
			{
				return _sequence == null ? _filterViewAttribute.SequenceID : _sequence.Value;
			}

			set
			{
				_sequence = value;
			}
		}

		public long Sort
		{
			get
			{
				return _sort == null ? 0 : _sort.Value;
			}

			set
			{
				_sort = value;
			}
		}

		public bool Visible
		{
			get
			{
				return _visible == null ? true : _visible.Value;
			}

			set
			{
				_visible = value;
			}
		}

		public long Width
		{
			get
			{
				// Once an override is set it is returned even when it is 0. Without one, an
				// attribute width of 0 means a default width is computed from the column's
				// attribute.
				if (_width != null)
					return _width.Value;

				if (_filterViewAttribute.Width == 0)
				{
					return calculateWidth();
				}
				else
					return _filterViewAttribute.Width;

			}

			set
			{
				_width = value;
			}
		}

		public bool TextWrapping
		{
			get
			{
				return _wrapping == null ? true : _wrapping.Value;
			}

			set
			{
				_wrapping = value;
			}
		}

		private long calculateWidth()
		{

			// When the attribute can't be resolved, wvDataNone and a length of 0 are passed along
			// with the heading to get the default width.
			var attr = _filterViewAttribute.GetAttribute();
			long dataLen = 0;
			AttributeType attributeType = AttributeType.wvDataNone;

			if (attr != null)
			{
				dataLen = attr.DataLen;
				attributeType = attr.Type;
			}

			int defaultWidth = WorkViewUtilities.GetDefaultColumnWidth(attributeType, Heading, dataLen);

			return defaultWidth;			
		}

		public bool OverrideApplied { get; private set; }

		public void ApplyOverride(IFilterUserOverride userOverride)
		{
			Guard.VerifyArgumentNotNull(userOverride, "userOverride");

			Group = userOverride.Groupnum;
			Width = userOverride.ColumnWidth;
			// Any non-zero Visible value counts as visible; neither overload touches TextWrapping.
			Visible = userOverride.Visible == 0 ? false : true;
			Sequence = userOverride.Sequencenum;
			Sort = userOverride.Sortnum;

			OverrideApplied = true;
		}

		public void ApplyOverride(IFilterUserOverrideModel overrideModel)
		{
			Guard.VerifyArgumentNotNull(overrideModel, "overrideModel");

			Group = overrideModel.GroupNum;
			Visible = overrideModel.Visible;
			Sequence = overrideModel.SequenceNum;
			Sort = overrideModel.SortNum;
			// Writes the saved flags into the wrapped filter view attribute object itself, so
			// HorizontalAlignment and Flags change for every holder of that attribute.
			_filterViewAttribute.Flags = overrideModel.Flags;
			Width = overrideModel.ColumnWidth;

			OverrideApplied = true;
		}
	}
}
