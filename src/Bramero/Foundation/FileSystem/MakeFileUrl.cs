using System.IO;

namespace Bramero.Foundation.FileSystem
{
    public static class MakeFileUrl
    {
        /// <summary>
        /// A local path as a file:// URL ("/data/a/" gives "file:///data/a/"; a relative path is
        /// made full first). A URL that already has a scheme, such as Android's "jar:file://",
        /// stays as it is.
        /// </summary>
        public static string Rebuild(string path)
        {
            if (path.Contains("://"))
                return path;

            if (!Path.IsPathRooted(path))
                path = Path.GetFullPath(path);

            path = path.Replace('\\', '/');
            if (!path.StartsWith("/"))
                path = "/" + path;

            return "file://" + path;
        }
    }
}
