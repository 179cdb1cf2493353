/*
 * Launcher settings: resource path, string table, target version, pack address and MD5, and a
 * temporary directory.
 */
namespace PatcherSpace
{
	public struct LauncherConfig
	{
		public string resourcePath;
		public StringTable stringTable;
		public int targetVersion;
		public string packAddress;
		public string packMd5;
		public string tempDir;
	}
}
