using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Device description sent inside Response.device_info: the 16 Octets in declaration order.
    /// </summary>
    public class DeviceInfo : Marshal
    {
        /// <summary>
        /// Every field starts empty, so a DeviceInfo with only some fields filled still marshals as
        /// sixteen Octets.
        /// </summary>
        public Octets appid = new Octets();
        public Octets client_version = new Octets();
        public Octets client_res_version = new Octets();
        public Octets channel_id = new Octets();
        public Octets sdk_device_id = new Octets();
        public Octets mac = new Octets();
        public Octets ext = new Octets();
        public Octets platform = new Octets();
        public Octets device_model = new Octets();
        public Octets device_name = new Octets();
        public Octets device_type = new Octets();
        public Octets device_unique_identifier = new Octets();
        public Octets operating_system = new Octets();
        public Octets processor_info = new Octets();
        public Octets system_memory_size = new Octets();
        public Octets gpu_info = new Octets();

        /// <summary>
        /// The order of these calls is the wire format; unmarshal must read the same sixteen fields
        /// in the same order, or every field after a change shifts.
        /// </summary>
        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(appid);
            os.marshal(client_version);
            os.marshal(client_res_version);
            os.marshal(channel_id);
            os.marshal(sdk_device_id);
            os.marshal(mac);
            os.marshal(ext);
            os.marshal(platform);
            os.marshal(device_model);
            os.marshal(device_name);
            os.marshal(device_type);
            os.marshal(device_unique_identifier);
            os.marshal(operating_system);
            os.marshal(processor_info);
            os.marshal(system_memory_size);
            os.marshal(gpu_info);
            return os;
        }

        /// <summary>
        /// A short stream makes unmarshal_Octets throw (Protocol.Decode catches its
        /// EndOfStreamException), and the fields read before that keep their new values.
        /// </summary>
        public OctetsStream unmarshal(OctetsStream os)
        {
            appid = os.unmarshal_Octets();
            client_version = os.unmarshal_Octets();
            client_res_version = os.unmarshal_Octets();
            channel_id = os.unmarshal_Octets();
            sdk_device_id = os.unmarshal_Octets();
            mac = os.unmarshal_Octets();
            ext = os.unmarshal_Octets();
            platform = os.unmarshal_Octets();
            device_model = os.unmarshal_Octets();
            device_name = os.unmarshal_Octets();
            device_type = os.unmarshal_Octets();
            device_unique_identifier = os.unmarshal_Octets();
            operating_system = os.unmarshal_Octets();
            processor_info = os.unmarshal_Octets();
            system_memory_size = os.unmarshal_Octets();
            gpu_info = os.unmarshal_Octets();
            return os;
        }
    }
}
