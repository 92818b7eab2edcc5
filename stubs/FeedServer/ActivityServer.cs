// Stand-in for the activity socket (part of the stand-in feed server), on localhost:8082. Frames
// both ways are a 4-byte little-endian length and that many bytes of zip body; a zero length from
// the program is a keep-alive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;

namespace FeedServer
{
    class ActivityServer
    {
        private FeedData data;
        /// <summary>
        /// Each user's persistent connection (the one whose request said Connect), with the last
        /// request answered on it and the data file's time at that answer.
        /// </summary>
        private Dictionary<string, Connection> connections = new Dictionary<string, Connection>();

        private class Connection
        {
            public NetworkStream Stream;
            public XElement Request;
            public DateTime DataTime;
        }

        public ActivityServer(FeedData data)
        {
            this.data = data;
        }

        public void Run()
        {
            Thread watchThread = new Thread(Watch);
            watchThread.IsBackground = true;
            watchThread.Start();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 8082);
            listener.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(delegate () { Serve(client); });
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// Answers each request on the user's persistent connection; a request that says Connect
        /// makes its own connection the persistent one.
        /// </summary>
        private void Serve(TcpClient client)
        {
            Connection own = new Connection();
            own.Stream = client.GetStream();
            try
            {
                while (true)
                {
                    int length = BitConverter.ToInt32(Read(own.Stream, 4), 0);
                    if (length == 0)
                        continue;
                    XElement request = FeedData.Unzip(Read(own.Stream, length));
                    string user = (string)request.Element(FeedData.Ns + "UserName");
                    Connection connection;
                    lock (connections)
                    {
                        if ((bool)request.Element(FeedData.Ns + "Connect") || !connections.ContainsKey(user))
                            connections[user] = own;
                        connection = connections[user];
                    }
                    lock (connection)
                    {
                        connection.Request = request;
                        Send(connection);
                    }
                }
            }
            catch (Exception)
            {
                lock (connections)
                    foreach (KeyValuePair<string, Connection> pair in connections)
                        if (pair.Value == own)
                        {
                            connections.Remove(pair.Key);
                            break;
                        }
                client.Close();
            }
        }

        /// <summary>
        /// Sends a new answer to the last request of each persistent connection whenever the data
        /// file changes.
        /// </summary>
        private void Watch()
        {
            while (true)
            {
                Thread.Sleep(200);
                List<Connection> list;
                lock (connections)
                    list = new List<Connection>(connections.Values);
                foreach (Connection connection in list)
                    lock (connection)
                        if (connection.Request != null && connection.DataTime != data.LastWriteTime)
                            try
                            {
                                Send(connection);
                            }
                            catch (Exception)
                            {
                                connection.Stream.Close();
                            }
            }
        }

        private void Send(Connection connection)
        {
            connection.DataTime = data.LastWriteTime;
            byte[] body = FeedData.Zip(data.Activity(connection.Request));
            connection.Stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
            connection.Stream.Write(body, 0, body.Length);
        }

        private static byte[] Read(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int offset = 0; offset < count; )
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read == 0)
                    throw new EndOfStreamException();
                offset += read;
            }
            return buffer;
        }
    }
}
