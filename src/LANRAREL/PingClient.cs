/*
 * Process-wide single client whose session callbacks only track the current session. OnAddSession
 * stores it, and both OnDelSession and OnAbortSession clear it.
 */
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Holder of the ping callback; it opens no connection of its own.
    /// </summary>
    public class PingClient : NetClient
    {
        /// <summary>
        /// Created once when the class is first used; GetInstance returns this same object every
        /// time.
        /// </summary>
        private static readonly PingClient instance = new PingClient();

        public static PingClient GetInstance()
        {
            return instance;
        }

        protected internal override void OnAddSession(Session session)
        {
            this.session = session;
        }

        protected internal override void OnDelSession(Session session)
        {
            this.session = null;
        }

        protected internal override void OnAbortSession(Session session)
        {
            this.session = null;
        }

        public override string Identification()
        {
            return "PingClient";
        }
    }
}
