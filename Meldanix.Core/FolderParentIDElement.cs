/*
 * Restricts a query to folders whose parent is ParentFolderID by appending (ft.parentfoldernum =
 * ?) to the where clause, with the ID bound as an integer parameter. It adds no from clause or
 * ordering and reports the primary element's table as its own.
 */
using System;
using System.Text;
using Meldanix;
using Meldanix.Types;
using Meldanix.Data;
using System.ComponentModel;

namespace Meldanix.Core
{
	[Browsable(false)] // so user cannot choose to add this element to a query
    [Serializable]
    internal class FolderParentIDElement : CustomQueryElementBase, IEquatable<FolderParentIDElement>
    {
        #region private

        private long _parentFolderId;
        private Session _session;

        #endregion

        public FolderParentIDElement()
        {
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        internal long ParentFolderID
        {
            get
            {
                return _parentFolderId;
            }
            set
            {
                _parentFolderId = value;
            }
        }

		public override string TableName
		{
			get
			{
				return PrimaryElement.TableName;
			}
		}

        internal Session Session
        {
            get
            {
                return _session;
            }
            set
            {
                _session = value;
            }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        /// <summary>
        /// Always appends the test and returns true, so an element whose ParentFolderID was never
        /// set still filters on parent 0.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {

            StringBuilder sb = queryState.Builder;
            sb.Append("(ft.parentfoldernum = ?)");
            queryState.AddParameter(DataType.Integer, _parentFolderId);

            return true;
        }

        public override bool GetOrderByClause(QueryGeneratorState queryState)
        {
            return false;
        }

		/// <summary>
		/// Hashing and equality both use only ParentFolderID.
		/// </summary>
		public override int GetHashCode()
		{
			return _parentFolderId.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return CustomQueryElementBase.Equals<FolderParentIDElement>(obj, this);
		}

		public bool Equals(FolderParentIDElement other)
		{
			return _parentFolderId == other._parentFolderId;
		}
    }
}
