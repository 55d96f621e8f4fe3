/*
 * Stand-in for SQL Server, which can't be had here: listens on 127.0.0.1 at the port it is given and
 * accepts a TDS login (PRELOGIN without encryption, then LOGIN7), so that a real SqlConnection.Open()
 * succeeds against it. Every later request is answered with DONE alone; it holds no data.
 * Start: dotnet run --project stubs/SqlServerStandIn -- PORT
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Syrofen.Stubs.SqlServerStandIn
{
    public class SqlServerStandIn
    {
        private const byte PreLogin = 0x12;
        private const byte Login7 = 0x10;
        private const byte TabularResult = 0x04;

        private readonly TcpListener m_listener;

        public SqlServerStandIn(int port)
        {
            // Binds only to the loopback address, whereas SQL Server can also be reached from
            // other hosts.
            m_listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            m_listener.Start();
            Task.Run(AcceptClients);
        }

        public void Stop()
        {
            m_listener.Stop();
        }

        public static void Main(string[] args)
        {
            SqlServerStandIn server = new SqlServerStandIn(int.Parse(args[0]));
            server.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        private async Task AcceptClients()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await m_listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte messageType;
                    while ((messageType = ReadMessage(stream)) != 0)
                    {
                        // Any message other than PRELOGIN or LOGIN7 gets a bare DONE, so a query
                        // sent after login returns no rows and no error, where SQL Server would
                        // run it.
                        byte[] answer = messageType == PreLogin ? PreLoginAnswer() : messageType == Login7 ? LoginAnswer() : Done();
                        byte[] header = { TabularResult, 0x01, (byte)((answer.Length + 8) >> 8), (byte)(answer.Length + 8), 0, 0, 1, 0 };
                        stream.Write(header, 0, header.Length);
                        stream.Write(answer, 0, answer.Length);
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        /// <summary>
        /// Reads the packets of one message and gives its type, or 0 at the end of the stream.
        /// </summary>
        private static byte ReadMessage(Stream stream)
        {
            byte[] header = new byte[8];
            do
            {
                if (stream.ReadAtLeast(header, header.Length, false) < header.Length)
                {
                    return 0;
                }
                int payloadLength = ((header[2] << 8) | header[3]) - header.Length;
                if (stream.ReadAtLeast(new byte[payloadLength], payloadLength, false) < payloadLength)
                {
                    return 0;
                }
            }
            while ((header[1] & 0x01) == 0);
            return header[0];
        }

        /// <summary>
        /// Offers no encryption, so only a client that accepts an unencrypted connection can log
        /// in; SQL Server itself can negotiate TLS.
        /// </summary>
        private static byte[] PreLoginAnswer()
        {
            return new byte[]
            {
                0x00, 0x00, 0x0B, 0x00, 0x06,       // VERSION at 11, 6 bytes
                0x01, 0x00, 0x11, 0x00, 0x01,       // ENCRYPTION at 17, 1 byte
                0xFF,
                0x10, 0x00, 0x00, 0x00, 0x00, 0x00, // version 16.0
                0x02,                               // encryption not supported
            };
        }

        /// <summary>
        /// Every LOGIN7 is accepted without checking the user name or password, where SQL Server
        /// would reject a bad login.
        /// </summary>
        private static byte[] LoginAnswer()
        {
            List<byte> answer = new List<byte>();

            byte[] packetSize = Text("4096");
            answer.Add(0xE3);
            answer.AddRange(LittleEndian16(1 + 2 * packetSize.Length));
            answer.Add(4);
            answer.AddRange(packetSize);
            answer.AddRange(packetSize);

            byte[] programName = Text("SQL Server stand-in");
            answer.Add(0xAD);
            answer.AddRange(LittleEndian16(1 + 4 + programName.Length + 4));
            answer.Add(1);
            answer.AddRange(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            answer.AddRange(programName);
            answer.AddRange(new byte[] { 16, 0, 0, 0 });

            answer.AddRange(Done());
            return answer.ToArray();
        }

        private static byte[] Done()
        {
            byte[] done = new byte[13];
            done[0] = 0xFD;
            return done;
        }

        /// <summary>
        /// A char count byte and the UTF-16LE text.
        /// </summary>
        private static byte[] Text(string text)
        {
            List<byte> bytes = new List<byte> { (byte)text.Length };
            bytes.AddRange(Encoding.Unicode.GetBytes(text));
            return bytes.ToArray();
        }

        private static byte[] LittleEndian16(int value)
        {
            return new byte[] { (byte)value, (byte)(value >> 8) };
        }
    }
}
