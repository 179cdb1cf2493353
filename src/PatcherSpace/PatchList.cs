using System;
using System.Collections.Generic;
using System.Globalization;

namespace PatcherSpace
{
    /// <summary>
    /// The resource version list and the addresses of the update server, in one place.
    ///
    /// The list is plain text, one entry per line ("#" starts a comment):
    ///   version N                      the newest resource version
    ///   patch FROM TO SIZE MD5         the package that takes resources from version FROM to TO
    /// The dir server sends it (DirInfo versionList); without it the patcher downloads it from
    /// {base}/{project}/versionlist.txt. A package is at {base}/{project}/patch_FROM_TO.{packext}:
    /// a zip archive of files relative to the resource path. {base} is the address, then the backup
    /// address, then the address with its host replaced by the backup ip.
    /// </summary>
    public class PatchList
    {
        public const string VersionListFile = "versionlist.txt";

        public class Patch
        {
            public int from;
            public int to;
            public long size;
            public string md5;
        }

        public int newestVersion = -1;
        public readonly List<Patch> patches = new List<Patch>();

        /// <summary>
        /// Parses the list; throws FormatException on a line it does not understand.
        /// </summary>
        public static PatchList Parse(string text)
        {
            PatchList list = new PatchList();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim().TrimStart('\ufeff');
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] == "version" && parts.Length == 2)
                {
                    list.newestVersion = int.Parse(parts[1], CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "patch" && (parts.Length == 4 || parts.Length == 5))
                {
                    Patch p = new Patch();
                    p.from = int.Parse(parts[1], CultureInfo.InvariantCulture);
                    p.to = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    p.size = long.Parse(parts[3], CultureInfo.InvariantCulture);
                    p.md5 = parts.Length == 5 ? parts[4].ToLowerInvariant() : string.Empty;
                    if (p.to <= p.from)
                    {
                        throw new FormatException("patch goes backwards: " + line);
                    }
                    list.patches.Add(p);
                }
                else
                {
                    throw new FormatException("bad version list line: " + line);
                }
            }
            if (list.newestVersion < 0)
            {
                throw new FormatException("version list without version");
            }
            return list;
        }

        /// <summary>
        /// The packages that take version from to the newest version, each from the version the
        /// one before reached, taking the longest step each time; null when there is no such chain.
        /// </summary>
        public List<Patch> ChainFrom(int from)
        {
            List<Patch> chain = new List<Patch>();
            int cur = from;
            while (cur < newestVersion)
            {
                Patch best = null;
                foreach (Patch p in patches)
                {
                    if (p.from == cur && p.to <= newestVersion && (best == null || p.to > best.to))
                    {
                        best = p;
                    }
                }
                if (best == null)
                {
                    return null;
                }
                chain.Add(best);
                cur = best.to;
            }
            return chain;
        }

        /// <summary>
        /// The base addresses to try, in order, without empty or repeated ones.
        /// </summary>
        public static List<string> BaseAddresses(string address, string backupAddress, string backupIP)
        {
            List<string> bases = new List<string>();
            AddBase(bases, address);
            AddBase(bases, backupAddress);
            if (!string.IsNullOrEmpty(backupIP) && !string.IsNullOrEmpty(address))
            {
                Uri uri;
                if (Uri.TryCreate(address, UriKind.Absolute, out uri))
                {
                    UriBuilder b = new UriBuilder(uri);
                    b.Host = backupIP;
                    AddBase(bases, b.Uri.ToString());
                }
            }
            return bases;
        }

        private static void AddBase(List<string> bases, string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return;
            }
            string b = address.TrimEnd('/');
            if (!bases.Contains(b))
            {
                bases.Add(b);
            }
        }

        public static string VersionListUrl(string baseAddress, string project)
        {
            return baseAddress + "/" + project + "/" + VersionListFile;
        }

        public static string PackageFileName(Patch p, string packext)
        {
            return "patch_" + p.from + "_" + p.to + "." + (packext ?? string.Empty).TrimStart('.');
        }

        public static string PackageUrl(string baseAddress, string project, Patch p, string packext)
        {
            return baseAddress + "/" + project + "/" + PackageFileName(p, packext);
        }
    }
}
