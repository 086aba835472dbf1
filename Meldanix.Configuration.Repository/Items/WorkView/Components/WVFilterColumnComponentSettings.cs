using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
	/// <summary>
	///     A class that contains all the possible values that the
	///     <see cref="WVFilterColumnComponent" /> supports. Each property can serve as a potential override,
	///     but none of them are required. This class can be used to simplify the creation of a filter column.
	///     in wizards.
	/// </summary>
	public class WVFilterColumnComponentSettings : IConfigDataPresenterFilterColumnComponent
	{
		private readonly AttributeType _attributeType;
		private readonly WVClass.AttributeInfo _baseAttribute;

		/// <summary>
		/// Construct a <see cref="WVFilterColumnComponentSettings"/> from a legacy filter display column.
		/// </summary>
		/// <param name="repository">The repository to reference the <see cref="WVAttribute"/> if this not of the data address.</param>
		/// <param name="wvFilterDisplayColumn">The legacy display column object.</param>
		public WVFilterColumnComponentSettings(Repository repository,
			WVFilterDisplayColumn wvFilterDisplayColumn)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(wvFilterDisplayColumn);
			Meldanix.Common.Guard.VerifyArgumentNotNull(repository);

			// The legacy data address is converted to its string form first, because
			// GetBaseAttribute parses that string.
			DataAddress = RepositoryUtils.ConvertDataAddressToString(wvFilterDisplayColumn.DataAddress);
			_baseAttribute = GetBaseAttribute(repository,
				DataAddress,
				wvFilterDisplayColumn.Heading,
				out _attributeType);
			// Guid attributes are forced read-only and never shown as a drop-down.
			IsReadOnly = _attributeType == AttributeType.Guid;
			IsRequired = false;
			ValueDataSourceID = ItemID.None;
			// -1 is cast to RepositoryItemType to mark that there is no value data source type,
			// next to ItemID.None.
			ValueDataSourceType = (RepositoryItemType)(-1);
			AllowCreate = false;
			DataSourceType = RepositoryItemType.Attribute;
			// The column's data source is the last element of the legacy data address, read as an
			// attribute; an empty address gives default(long).
			DataSourceID = new ItemID(RepositoryItemType.Attribute, wvFilterDisplayColumn.DataAddress.LastOrDefault());
			IsMultiFieldAutoComplete = false;
			// For a stock attribute _baseAttribute.Attribute is null, so the drop-down stays off
			// even when the type is not Guid.
			ShowAsDropDown = _attributeType != AttributeType.Guid && _baseAttribute.Attribute != null && _baseAttribute.Attribute.HasDataset;
		}

		/// <summary>
		///     Builds the attribute info given a data address and heading.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="dataAddress">The attribute ID.</param>
		/// <param name="heading">The heading to for the display column.</param>
		/// <param name="attributeType">The type of the attribute that was retrieved.</param>
		private static WVClass.AttributeInfo GetBaseAttribute(Repository repository,
			string dataAddress,
			string heading,
			out AttributeType attributeType)
		{
			WVClass.AttributeInfo baseAttribute = null;
			// Only the part before the first dot is parsed as the attribute ID, for example
			// "12.345" gives 12; a non-numeric part makes Convert.ToInt64 throw.
			int index = dataAddress.IndexOf('.');
			long attributeId = Convert.ToInt64(index == -1 ? dataAddress : dataAddress.Substring(0, index));

			// IDs 1 to 999 are treated as stock system attributes and get their data type from
			// SystemAttributeType without a repository lookup; every other ID, including 0 and
			// negatives, is loaded from the repository.
			if (attributeId > 0 && attributeId <= 999)
			{
				// The TryGetStockAttribute result and the stockAttribute it returns are never used
				// here.
				WVAttribute.StockAttributes.TryGetStockAttribute(attributeId, out WVAttribute.StockAttribute stockAttribute);
				SystemAttributeType dataSource = (SystemAttributeType)attributeId;
				attributeType = dataSource.GetDataType();
				baseAttribute = new WVClass.AttributeInfo(true,
					attributeId,
					heading,
					null);
			}
			else
			{
				WVAttribute attribute = WVAttribute.FromID(repository, new ItemID(RepositoryItemType.Attribute, attributeId));
				attributeType = attribute.DataType;
				baseAttribute = new WVClass.AttributeInfo(false,
					attributeId,
					heading,
					attribute);
			}
			return baseAttribute;
		}

		#region IConfigDataPresenterFilterColumnComponent

		/// <inheritdoc/>
		public bool AllowCreate { get; set; }

		/// <inheritdoc/>
		public string DataAddress { get; set; }

		/// <inheritdoc/>
		public ItemID DataSourceID { get; set; }

		/// <inheritdoc/>
		public RepositoryItemType DataSourceType { get; set; }

		/// <inheritdoc/>
		public bool IsMultiFieldAutoComplete { get; set; }

		/// <inheritdoc/>
		public bool IsReadOnly { get; set; }

		/// <inheritdoc/>
		public bool IsRequired { get; set; }

		/// <inheritdoc/>
		public ItemID ValueDataSourceID { get; set; }

		/// <inheritdoc/>
		public RepositoryItemType ValueDataSourceType { get; set; }

		/// <summary>
		///		Gets the attribute information for the filter column component.
		/// </summary>
		public WVClass.AttributeInfo BaseAttribute => _baseAttribute;

		/// <inheritdoc/>
		public bool DisplayAsFilter { get; set; }

		/// <inheritdoc/>
		public bool ShowAsDropDown { get; set; }
		
		/// <inheritdoc/>
		public bool AutoComplete { get; set; }

		#endregion IConfigDataPresenterFilterColumnComponent
	}
}
