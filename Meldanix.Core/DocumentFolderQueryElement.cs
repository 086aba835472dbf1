/*
 * Restricts a query to the folders that hold one document. The from clause adds the folder-item
 * link table under its own alias. The where clause joins that table's foldernum to the primary
 * element's foldernum and matches its itemnum against DocumentID, which is bound as an integer
 * parameter.
 */
using System;
using System.Text;
using Meldanix;
using Meldanix.Types;
using System.ComponentModel;
using Meldanix.Data;

namespace Meldanix.Core
{
	#region DocumentFolderQueryElement public class
	[Browsable(false)] // so user cannot choose to add this element to a query
	[Serializable]
	internal class DocumentFolderQueryElement : CustomQueryElementBase, IEquatable<DocumentFolderQueryElement>
	{
		private long _docId;

		internal DocumentFolderQueryElement()
		{
		}

		public override object Clone()
		{
			return this.MemberwiseClone();
		}

		public long DocumentID
		{
			get
			{
				return _docId;
			}
			set
			{
				_docId = value;
			}
		}

		public override string TableName
		{
			get
			{
				return "dranerel.folderxitem";
			}
		}

		public override string Alias
		{
			get
			{
				return "fxi";
			}
		}

		public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			queryState.CheckTableAlias(Alias);
			StringBuilder sb = queryState.Builder;
			sb.Append(this.TableName).Append(" ").Append(this.Alias);
			return true;
		}

		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			StringBuilder sb = queryState.Builder;
			// Format slot 0 is this element's alias and slot 1 is the primary element's alias, so
			// for a primary alias p the text reads (p.foldernum = fxi.foldernum) and (fxi.itemnum
			// = ?). The single ? is filled by the parameter added on the next line.
			sb.AppendFormat("({1}.foldernum = {0}.foldernum) and ({0}.itemnum = ?)", this.Alias, PrimaryElement.Alias);
			queryState.AddParameter(DataType.Integer, _docId);
			return true;
		}

		/// <summary>
		/// Two elements are equal, and hash alike, exactly when their DocumentID values match.
		/// </summary>
		public bool Equals(DocumentFolderQueryElement other)
		{
			return _docId == other._docId;
		}

		public override int GetHashCode()
		{
			return _docId.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return CustomQueryElementBase.Equals<DocumentFolderQueryElement>(obj, this);
		}
	}
	#endregion
}
