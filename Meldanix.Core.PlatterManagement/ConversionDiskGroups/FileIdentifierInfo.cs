/*
 * Gives one file page an identity by value: two instances are equal when item number, revision,
 * page number and path all match.
 */
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class FileIdentifierInfo : IEquatable<FileIdentifierInfo>
    {
        public FileIdentifierInfo(long itemNum, long revisionNum, long itemPageNum, string filePath)
        {
            ItemNum = itemNum;
            RevisionNum = revisionNum;
            ItemPageNum = itemPageNum;
            FilePath = filePath;
        }

        public long ItemNum { get; set; }

        public long RevisionNum { get; set; }

        public long ItemPageNum { get; set; }

        public string FilePath { get; set; }

        public bool Equals(FileIdentifierInfo other)
        {
            // The path comparison uses string equality, which is ordinal and case-sensitive.
            return other != null
                && (ItemNum == other.ItemNum)
                && (RevisionNum == other.RevisionNum)
                && (ItemPageNum == other.ItemPageNum)
                && (FilePath == other.FilePath);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FileIdentifierInfo);
        }

        public override int GetHashCode()
        {
            // The properties are settable, so changing one after the instance is placed in a hash
            // set or used as a dictionary key changes its hash and breaks lookup.
            return (ItemNum, RevisionNum, ItemPageNum, FilePath).GetHashCode();
        }

        public override string ToString()
        {
            // For example, item 5, revision 1, page 0 and path a.tif print as (5, 1, 0, a.tif).
            return (ItemNum, RevisionNum, ItemPageNum, FilePath).ToString();
        }
    }
}
