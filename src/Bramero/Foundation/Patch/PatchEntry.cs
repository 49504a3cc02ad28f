/*
 * Describes one file in a patch list: its path, plain and compressed sizes and checksums,
 * platform, on-demand flag and a list of key/value tags. The ContainsTag overloads scan that list
 * from the start.
 */
using System.Security.Cryptography;

namespace Bramero.Foundation.Patch
{
    public class PatchFileEntryTag
    {
        public string Key;
        public string Value;
    }

    public class PatchFileEntry
    {
        public string FilePath { get; set; }

        public bool Compressed { get; set; }
        public long FileSize { get; set; }
        public Hash Checksum { get; set; }

        public long CompressedFileSize { get; set; }
        public Hash CompressedChecksum { get; set; }

        public bool AcquireOnDemand { get; set; }
        public PatchPlatform Platform { get; set; }
        public System.Collections.Generic.List<PatchFileEntryTag> Tags { get; set; }

        public bool ContainsTag(string tagKey)
        {
            // A null tag list counts as having no tags rather than throwing.
            if (Tags == null)
                return false;
            foreach (var tag in Tags)
            {
                // Keys compare with string ==, which is ordinal and case-sensitive; with duplicate
                // keys the first one in list order is the one found.
                if (tagKey == tag.Key)
                    return true;
            }
            return false;
        }

        public bool ContainsTag(string tagKey, out PatchFileEntryTag outTag)
        {
            if (Tags == null)
            {
                outTag = null;
                return false;
            }

            foreach (var tag in Tags)
            {
                if (tagKey == tag.Key)
                {
                    outTag = tag;
                    return true;
                }
            }
            outTag = null;
            return false;
        }
    }
}
