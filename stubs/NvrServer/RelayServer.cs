// Part of the NVR server stand-in: the relay port (NVRServer of system.xml) on 127.0.0.1, where the
// programs connect through the relay library NetRS (stubs/NetRS/netrs.c).
// Frames both ways: "|V4|", int32 length (little-endian) of what follows, int32 command code,
// 2 reserved bytes, then the payload.
//   CMD_LOGIN        "<id>\0<pw>\0<process>\0", checked against user.xml; answered "1" (accepted)
//                    or "0" (refused, then the link is closed)
//   CMD_RELAY        a relay command, 4-digit code + text (UTF-8); answered by the handler
//                    registered for the code in Handlers, with the reply's own 4-digit code first
//   CMD_KILLSERVER   the stop frame of the control window (payload "9999"): the server ends
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NvrServer
{
    /// <summary>
    /// One logged-in program on the relay port.
    /// </summary>
    public class Session
    {
        public int SockIdx;
        public string IP;
        public string UserID;
        public string Process;
        /// <summary>The value of the last "1210" the program sent (the control window sends "1").</summary>
        public string ClientType = "";
        internal TcpClient Client;
        readonly object sendLock = new object();

        /// <summary>
        /// Sends a relay reply (4-digit code + payload) to this program.
        /// </summary>
        public void Send(string reply)
        {
            byte[] data = Encoding.UTF8.GetBytes(reply);
            lock (sendLock)
            {
                try
                {
                    RelayServer.WriteFrame(Client.GetStream(), RelayServer.CMD_RELAY, data);
                }
                catch (Exception ex)
                {
                    Program.Log("send to " + SockIdx + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends a relay reply given as bytes (4-digit code + binary payload).
        /// </summary>
        public void SendBytes(byte[] reply)
        {
            SendFrame(RelayServer.CMD_RELAY, reply);
        }

        /// <summary>
        /// Sends a frame of another kind (live video, Live.cs) to this program.
        /// </summary>
        public void SendFrame(int cmd, byte[] payload)
        {
            lock (sendLock)
            {
                try
                {
                    RelayServer.WriteFrame(Client.GetStream(), cmd, payload);
                }
                catch (Exception ex)
                {
                    Program.Log("send to " + SockIdx + ": " + ex.Message);
                }
            }
        }
    }

    public static class RelayServer
    {
        public const int CMD_LOGIN = 0x01000001;
        public const int CMD_RELAY = 0x01000002;
        public const int CMD_KILLSERVER = 16777216 + 40;

        /// <summary>
        /// Relay command handlers by 4-digit code; each gets the session and the text after the code.
        /// </summary>
        public static readonly Dictionary<int, Action<Session, string>> Handlers = new Dictionary<int, Action<Session, string>>();

        static readonly List<Session> sessions = new List<Session>();
        static int nextSockIdx = 1;

        /// <summary>
        /// The logged-in programs, oldest first.
        /// </summary>
        public static List<Session> Sessions
        {
            get { lock (sessions) return new List<Session>(sessions); }
        }

        public static void Start()
        {
            Listen("relay", NvrFiles.Port("NVRServer", 7500), Serve);
        }

        /// <summary>
        /// Serves the port on 127.0.0.1, each link on its own background thread.
        /// </summary>
        public static void Listen(string name, int port, Action<TcpClient> serve)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            // Mono sets SO_REUSEADDR on its own: a restarted server binds again at once, though links
            // of the last one wait in TIME_WAIT, and a second server on a served port ends here.
            // Setting ReuseAddress would set SO_REUSEPORT as well and let both serve the port.
            listener.Start();
            Program.Log(name + " port 127.0.0.1:" + port);
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Thread session = new Thread(() => serve(client));
                    session.IsBackground = true;
                    session.Start();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        static void Serve(TcpClient client)
        {
            Session session = null;
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                int cmd;
                byte[] payload;
                while (ReadFrame(stream, out cmd, out payload))
                {
                    if (cmd == CMD_KILLSERVER)
                    {
                        Program.Log("stop frame received");
                        Program.Stop();
                        return;
                    }
                    if (cmd == CMD_LOGIN && session == null)
                    {
                        session = Login(client, payload);
                        if (session == null)
                            return;
                    }
                    else if (cmd == CMD_RELAY && session != null)
                    {
                        Dispatch(session, Encoding.UTF8.GetString(payload));
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Log("link: " + ex.Message);
            }
            finally
            {
                if (session != null)
                {
                    lock (sessions) sessions.Remove(session);
                    Program.Log("logout " + session.UserID + " (" + session.SockIdx + ")");
                }
                client.Close();
            }
        }

        static Session Login(TcpClient client, byte[] payload)
        {
            string[] fields = Encoding.UTF8.GetString(payload).Split('\0');
            string id = fields[0];
            string pw = fields.Length > 1 ? fields[1] : "";
            bool ok = NvrFiles.CheckUser(id, pw);
            WriteFrame(client.GetStream(), CMD_LOGIN, Encoding.ASCII.GetBytes(ok ? "1" : "0"));
            if (!ok)
            {
                Program.Log("login refused: " + id);
                return null;
            }
            Session session = new Session
            {
                IP = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString(),
                UserID = id,
                Process = fields.Length > 2 ? fields[2] : "",
                Client = client,
            };
            lock (sessions)
            {
                session.SockIdx = nextSockIdx++;
                sessions.Add(session);
            }
            Program.Log("login " + id + " from " + session.IP + " " + session.Process + " (" + session.SockIdx + ")");
            return session;
        }

        static void Dispatch(Session session, string command)
        {
            int code;
            Action<Session, string> handler;
            if (command.Length < 4 || !int.TryParse(command.Substring(0, 4), out code) || !Handlers.TryGetValue(code, out handler))
            {
                Program.Log("unknown command from " + session.SockIdx + ": " + command);
                return;
            }
            try
            {
                handler(session, command.Substring(4));
            }
            catch (Exception ex)
            {
                Program.Log(command.Substring(0, 4) + ": " + ex.Message);
            }
        }

        public static void WriteFrame(Stream stream, int cmd, byte[] payload)
        {
            byte[] frame = new byte[14 + payload.Length];
            Encoding.ASCII.GetBytes("|V4|").CopyTo(frame, 0);
            BitConverter.GetBytes(6 + payload.Length).CopyTo(frame, 4);
            BitConverter.GetBytes(cmd).CopyTo(frame, 8);
            payload.CopyTo(frame, 14);
            stream.Write(frame, 0, frame.Length);
        }

        public static bool ReadFrame(Stream stream, out int cmd, out byte[] payload)
        {
            cmd = 0;
            payload = null;
            byte[] head = new byte[14];
            if (!ReadAll(stream, head, 8) || Encoding.ASCII.GetString(head, 0, 4) != "|V4|")
                return false;
            int len = BitConverter.ToInt32(head, 4);
            if (len < 6 || !ReadAll(stream, head, 6))
                return false;
            cmd = BitConverter.ToInt32(head, 0);
            payload = new byte[len - 6];
            return ReadAll(stream, payload, payload.Length);
        }

        static bool ReadAll(Stream stream, byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                    return false;
                done += n;
            }
            return true;
        }
    }
}
