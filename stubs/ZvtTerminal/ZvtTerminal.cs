// Stand-in for a ZVT card terminal (a device) on 127.0.0.1: it approves each Authorization above
// 0 cents and aborts one of 0.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace ZvtTerminal
{
    public class ZvtTerminal
    {
        private readonly TcpListener listener;

        public ZvtTerminal(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public int LastAuthorisedCents { get; private set; }

        public static void Main(string[] args)
        {
            new ZvtTerminal(int.Parse(args[0])).Serve();
        }

        public void Serve()
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        Authorise(client.GetStream());
                    }
                    catch (IOException exception)
                    {
                        Console.WriteLine(exception.Message);
                    }
                }
            }
        }

        private void Authorise(Stream stream)
        {
            // 06 01 07 04, then the amount in six bytes BCD.
            byte[] authorization = Receive(stream);
            stream.Write(new byte[] { 0x80, 0x00, 0x00 }, 0, 3);
            int cents = 0;
            // The amount is read at fixed offsets 4 to 9 without checking any tag, so other fields
            // placed first would be misread.
            for (int i = 4; i < 10; i++)
            {
                cents = cents * 100 + (authorization[i] >> 4) * 10 + (authorization[i] & 0x0F);
            }

            if (cents == 0)
            {
                Send(stream, 0x06, 0x1E, 0x01, 0x6C);
                Console.WriteLine("Aborted");
                return;
            }
            LastAuthorisedCents = cents;
            Send(stream, 0x04, 0x0F, 0x09, 0x27, 0x00, 0x04, authorization[4], authorization[5], authorization[6], authorization[7], authorization[8], authorization[9]);
            Send(stream, 0x06, 0x0F, 0x00);
            Console.WriteLine("Authorised {0} cents", cents);
        }

        private static void Send(Stream stream, params byte[] apdu)
        {
            stream.Write(apdu, 0, apdu.Length);
            Receive(stream);
        }

        private static byte[] Receive(Stream stream)
        {
            byte[] apdu = new byte[3];
            Read(stream, apdu, 0);
            Array.Resize(ref apdu, 3 + apdu[2]);
            Read(stream, apdu, 3);
            return apdu;
        }

        private static void Read(Stream stream, byte[] buffer, int offset)
        {
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read == 0)
                {
                    throw new IOException("The connection closed.");
                }
                offset += read;
            }
        }
    }
}
