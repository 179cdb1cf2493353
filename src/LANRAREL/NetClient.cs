/*
 * Base for objects that own a Session. It supplies the host and port the Session connects to and
 * receives the Session's lifecycle events. It forwards sends, closes and input-security changes to
 * a given Session. Subclasses decide what to keep in OnAddSession, OnDelSession and
 * OnAbortSession, and OnRecvProtocol ignores protocols unless it is overridden.
 */
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;

namespace LANRAREL
{
    /// <summary>
    /// Owner of sessions: connects through Protocol.Client and receives the session events.
    /// </summary>
    public abstract class NetClient
    {
        /// <summary>
        /// Attach only stores a value of this type; nothing in this class calls it.
        /// </summary>
        public delegate int callback_t(object data, LANRAREL.IO.Session session, int iEvent);

        protected Session session;
        protected callback_t m_callback;

        public string HostName { get; set; }
        public int Port { get; set; }

        public void Attach(callback_t callback)
        {
            m_callback = callback;
        }

        protected internal abstract void OnAddSession(Session session);
        protected internal abstract void OnDelSession(Session session);
        protected internal abstract void OnAbortSession(Session session);

        public abstract string Identification();

        public virtual void OnRecvProtocol(Session session, Protocol protocol)
        {
        }

        public bool Send(Session session, Protocol protocol)
        {
            // A null session or protocol gives false rather than an exception, the same result a
            // closed session gives.
            if (session == null || protocol == null)
            {
                return false;
            }
            return session.Send(protocol);
        }

        public void Close(Session session)
        {
            if (session != null)
            {
                session.Close();
            }
        }

        /// <summary>
        /// Sets the transform applied to the bytes the session receives from now on.
        /// </summary>
        public void SetISecurity(Session session, string name, Octets key)
        {
            if (session == null)
            {
                return;
            }
            // A new Security is made by name for each call and given the key before the session
            // starts using it.
            Security security = Security.Create(name);
            security.SetParameter(key);
            session.SetInputSecurity(security);
        }
    }
}
