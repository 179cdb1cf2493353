/*
 * Serialization to and from an OctetsStream, and an observer callback that receives the source and
 * one argument.
 */
namespace LANRAREL.Common
{
	public interface Marshal
	{
		OctetsStream marshal(OctetsStream os);

		OctetsStream unmarshal(OctetsStream os);
	}

	public interface Observer
	{
		void update(Observable o, object arg);
	}
}
