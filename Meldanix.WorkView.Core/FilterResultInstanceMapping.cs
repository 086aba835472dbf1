/*
 * An instance mapping whose objects come from a filter chosen by FilterID; the export sets
 * FilterRootXPath to the mapping's XPath before writing the results.
 */
using FenteLor;
using System;

namespace Meldanix.WorkView.Core
{
	public class FilterResultInstanceMapping : InstanceMapping
	{
		public FilterResultInstanceMapping( String dataSourceName, rminstancemapping dObj, ITransferObjectProvider transferObjectProvider )
			: base( dataSourceName, dObj, transferObjectProvider )
		{
		}

		public long FilterID { get; set; }

		public String FilterRootXPath { get; set; }
	}
}
