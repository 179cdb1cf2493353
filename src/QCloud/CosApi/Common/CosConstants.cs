/*
 * Constants for the COS API: flag bits, HTTP method kinds, insert-only string values and slice
 * sizes in bytes, plus a callback that receives a result string.
 */
namespace QCloud.CosApi.Common
{
	internal static class Flag
	{
		public const int FLAG_BIZ_ATTR = 1;
		public const int FLAG_CUSTOMER_HEADER = 64;
		public const int FLAG_AUTHORITY = 128;
		public const int FLAG_FORBID = 256;
	}

	internal enum HttpMethod
	{
		Get = 0,
		Post = 1
	}

	internal static class InsertOnly
	{
		public const string INSERTONLY_0 = "0";
		public const string INSERTONLY_1 = "1";
	}

	public delegate void PostHandler(string ret);

	internal static class SLICE_SIZE
	{
		/// <summary>
		/// Powers of two in bytes except the 3M size, which is 3 × 1048576 = 3145728.
		/// </summary>
		public const int SLIZE_SIZE_64K = 65536;
		public const int SLIZE_SIZE_512K = 524288;
		public const int SLIZE_SIZE_1M = 1048576;
		public const int SLIZE_SIZE_2M = 2097152;
		public const int SLIZE_SIZE_3M = 3145728;
	}
}
