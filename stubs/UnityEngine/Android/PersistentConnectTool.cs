// Stand-in for the Android side: the launcher's long connection com.dorvera.tools.PersistentConnectTool, answering by message.
namespace UnityEngine.Android
{
    /// Reports "PersistentConnectStatus^ConnectSuccess" when started; while started with an account logged in,
    /// a push from the launcher's server (Push) reaches the app as "PersistentConnectData^<type>".
    public class PersistentConnectTool
    {
        static PersistentConnectTool s_Started;

        /// The account the app logged the connection in with, null when none.
        public static string Account { get { lock (typeof(PersistentConnectTool)) return s_Started == null ? null : s_Started.m_Account; } }

        string m_Account;

        public void OnInit(object activity) { }

        public void StartConnection()
        {
            lock (typeof(PersistentConnectTool)) s_Started = this;
            Launcher.Send("PersistentConnectStatus^ConnectSuccess");
        }

        public void StopConnection()
        {
            lock (typeof(PersistentConnectTool)) if (s_Started == this) s_Started = null;
        }

        public void Login(string accountId) { m_Account = accountId; }
        public void Logout() { m_Account = null; }
        public void OnDestory() { StopConnection(); }

        /// The launcher's server pushes a message of the type to the logged-in account; false when no account is connected.
        public static bool Push(string type)
        {
            if (Account == null) return false;
            Launcher.Send("PersistentConnectData^" + type);
            return true;
        }
    }
}
