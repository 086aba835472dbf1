/*
 * Wraps a stored source record's number, version and display name, passing reads and writes
 * through to its data object. It also adds Code and Modified, which live only on this wrapper.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Unity
{
    internal class SourceInfo
    {
        private unitysourceinfo DatObject;

        public long ID 
        {
            get { return DatObject.unitysourcenum; }
            set { DatObject.unitysourcenum = value; }
        }

        public long Version 
        {
            get { return DatObject.sourceversionnum; }
            set { DatObject.sourceversionnum = value; }
        }

        public string DisplayName 
        {
            get { return DatObject.unitysourcename; }
            set { DatObject.unitysourcename = value; }
        }        

        /// <summary>
        /// Not backed by the data object, so setting it leaves the stored record unchanged.
        /// </summary>
        public string Code { get; set; }

        public bool Modified { get; set; }

        public SourceInfo(unitysourceinfo sourceInfo)
        {
            DatObject = sourceInfo ?? throw new ArgumentNullException("sourceInfo");
        }
    }
}
