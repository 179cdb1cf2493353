using System;
using System.IO;
using System.Text;

/// <summary>
/// Header at the start of a game asset-bundle file, in front of the bundle data. Layout
/// (little-endian): int32 option, int32 specialType, int32 dependency count, then per dependency
/// two length-prefixed UTF-8 strings (BinaryWriter.Write(string)): path, name.
/// </summary>
public class ECAssetBundleHeader
{
    [Flags]
    public enum BundleOption
    {
        None = 0,
        SepFile = 1,
        DonotRelease = 2,
    }

    public enum BundleSpecialType
    {
        None = 0,
        Material = 1,
        CustomAssetHolder = 2,
    }

    public struct DepInfo
    {
        public string path;
        public string name;
    }

    public BundleOption option;
    public BundleSpecialType specialType;
    public DepInfo[] deps = new DepInfo[0];

    /// <summary>
    /// Reads the header and leaves the stream just after it. False if the stream ends early or the
    /// header is malformed.
    /// </summary>
    public bool Load(Stream stream)
    {
        try
        {
            using (BinaryReader br = new BinaryReader(stream, Encoding.UTF8, true))
            {
                option = (BundleOption)br.ReadInt32();
                specialType = (BundleSpecialType)br.ReadInt32();
                int count = br.ReadInt32();
                if (count < 0)
                {
                    return false;
                }
                DepInfo[] list = new DepInfo[count];
                for (int i = 0; i < count; i++)
                {
                    list[i].path = br.ReadString();
                    list[i].name = br.ReadString();
                }
                deps = list;
                return true;
            }
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }
}
