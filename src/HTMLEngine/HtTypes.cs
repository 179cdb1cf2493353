/*
 * Log severity levels rising from Debug to Error, and a callback signature that receives a pooled
 * object.
 */
namespace HTMLEngine
{
	public enum HtLogLevel
	{
		Debug = 0,
		Info = 1,
		Warning = 2,
		Error = 3
	}

	internal delegate void ObjectPoolHandler(PoolableObject obj);
}
