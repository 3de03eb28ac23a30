// Replacement for the ZVT library's ZVTAccessGate (no registry serves Wiffzack.Devices.CardTerminals):
// it takes a payment from the card terminal over ZVT on TCP.
using System.IO;
using System.Net.Sockets;

namespace Wiffzack.Devices.CardTerminals
{
    public class ZVTAccessGate
    {
        private readonly string ipAddress;
        private readonly int ipPort;

        public ZVTAccessGate(string ipAddress, int ipPort)
        {
            this.ipAddress = ipAddress;
            this.ipPort = ipPort;
        }

        /// <summary>
        /// Sends Authorization (06 01) and acknowledges each APDU of the terminal up to Completion
        /// (06 0F), true when the result code was 00, or Abort (06 1E), false.
        /// </summary>
        public bool doPayment(int cents)
        {
            using (var client = new TcpClient(ipAddress, ipPort))
            using (var stream = client.GetStream())
            {
                byte[] authorization = { 0x06, 0x01, 0x07, 0x04, 0, 0, 0, 0, 0, 0 };
                for (int i = 9, rest = cents; i > 3; i--, rest /= 100)
                {
                    authorization[i] = (byte)((rest % 100 / 10) << 4 | rest % 10);
                }
                stream.Write(authorization, 0, authorization.Length);

                int resultCode = -1;
                while (true)
                {
                    byte[] header = Read(stream, 3);
                    int length = header[2] == 0xFF ? Read(stream, 1)[0] | Read(stream, 1)[0] << 8 : header[2];
                    byte[] data = Read(stream, length);
                    if (header[0] == 0x80 && header[1] == 0x00)
                    {
                        continue;
                    }
                    stream.Write(new byte[] { 0x80, 0x00, 0x00 }, 0, 3);

                    // The result code (BMP 27) leads the Status Information.
                    if (header[0] == 0x04 && header[1] == 0x0F && data.Length > 1 && data[0] == 0x27)
                    {
                        resultCode = data[1];
                    }
                    else if (header[0] == 0x06 && header[1] == 0x0F)
                    {
                        return resultCode == 0x00;
                    }
                    else if (header[0] == 0x06 && header[1] == 0x1E)
                    {
                        return false;
                    }
                }
            }
        }

        private static byte[] Read(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int offset = 0; offset < count; )
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read == 0)
                {
                    throw new IOException("The card terminal closed the connection.");
                }
                offset += read;
            }
            return buffer;
        }
    }
}
