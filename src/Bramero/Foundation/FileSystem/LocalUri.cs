using System;

namespace Bramero.Foundation.FileSystem
{
    /// <summary>
    /// A file:// URL taken apart into the local path it names, as MakeFileUrl builds it:
    /// "file:///data/a.bin" gives "/data/a.bin", "file:///C:/a.bin" gives "C:/a.bin".
    /// </summary>
    public class LocalUri
    {
        private const string kFilePrefix = "file://";

        private string localPath;

        public string LocalPath
        {
            get { return localPath; }
        }

        public LocalUri(string uri)
        {
            string path = uri;
            if (path.StartsWith(kFilePrefix, StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(kFilePrefix.Length);
                while (path.StartsWith("//"))
                {
                    path = path.Substring(1);
                }
                // file:///C:/... names a drive path.
                if (path.Length > 2 && path[0] == '/' && path[2] == ':')
                {
                    path = path.Substring(1);
                }
            }
            localPath = Uri.UnescapeDataString(path);
        }
    }
}
