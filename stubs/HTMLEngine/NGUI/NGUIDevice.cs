// Stand-in for the HTMLEngine rich-text library: its NGUI drawing device.
namespace HTMLEngine.NGUI
{
    public class NGUIDevice : HtDevice
    {
        public NGUIDevice()
        {
        }
    }
}
