// Stands in for the FLD board's Wi-Fi side: a TCP server on 127.0.0.1 that answers the console's
// commands the way the console's own code expects them (see SetArray in src/LCDES.ImportAndSerial.cs).
//
// Usage: mono FldBoard.exe <firmwareCrc> <tiltAngle> <memoryFile> [port]
//   firmwareCrc  decimal CRC sent back in "FW_V,<crc>,"
//   tiltAngle    text sent back in "XY,<angle>,1,1,"
//   memoryFile   the probes' stored data, one probe payload a line as the console sends it
//                (field 0 is the 0-based probe index); read at start, rewritten after each
//                stored write frame
//   port         TCP port, 23 when omitted
//
// It prints "listening" on stdout once the socket listens, logs the traffic on stderr, serves one
// client at a time and runs until it is killed. It never sends anything that was not asked for.

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace FldBoard
{
    internal static class Program
    {
        private const int ProbeCount = 5;
        private const int TableFirstField = 34;
        private const int TableLastField = 233;

        // Every command the console can send, except the write frame. No token is the start of
        // another one, so the first token that matches the buffer's start is the right one.
        private static readonly string[] Tokens =
        {
            "Nafd5f96c", "afd5f96c", "WIFI_UPDATE_RESET_FLD", "RESET_FLD", "WIFI_CONFIG_START",
            "getFLDFW", "getPR1D", "getPR2D", "getPR3D", "getPR4D", "getPR5D", "getXYANG", "getTIMU",
            "getTRS485", "getTOUTAON", "getTOUTAOFF", "getTOUTBON", "getTOUTBOFF"
        };

        private const string FrameStart = "$$>";
        private const string FrameEnd = "-?]";

        private static string firmwareCrc;
        private static string tiltAngle;
        private static string memoryFile;

        // Stored payload of each probe, indexed by the 0-based probe number; null = nothing stored.
        private static readonly string[] probes = new string[ProbeCount];

        private static readonly uint[] crcTable = BuildCrcTable();

        private static int Main(string[] args)
        {
            int port = 23;
            if (args.Length < 3 || args.Length > 4 || (args.Length == 4 && !int.TryParse(args[3], out port)))
            {
                Console.Error.WriteLine("usage: FldBoard.exe <firmwareCrc> <tiltAngle> <memoryFile> [port]");
                return 2;
            }
            firmwareCrc = args[0];
            tiltAngle = args[1];
            memoryFile = args[2];
            LoadMemory();

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening");
            Console.Out.Flush();

            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    Log("client connected");
                    Serve(client);
                    Log("client gone");
                }
            }
        }

        // Reads until the client closes. Commands have no terminator and may arrive split or
        // joined, so the bytes are gathered in a buffer and cut into commands as they complete.
        private static void Serve(TcpClient client)
        {
            client.NoDelay = true;
            NetworkStream stream = client.GetStream();
            byte[] readBuffer = new byte[4096];
            string pending = "";

            try
            {
                int n;
                while ((n = stream.Read(readBuffer, 0, readBuffer.Length)) > 0)
                {
                    pending += Encoding.ASCII.GetString(readBuffer, 0, n);
                    string command;
                    while ((command = TakeCommand(ref pending)) != null)
                    {
                        string reply = Answer(command);
                        Log("<- " + Shorten(command) + (reply == null ? "" : "   -> " + Shorten(reply.TrimEnd())));
                        if (reply != null)
                        {
                            // One write per reply: the console acts on a marker as soon as it sees it.
                            byte[] bytes = Encoding.ASCII.GetBytes(reply);
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                Log("connection error: " + ex.Message);
            }
            catch (SocketException ex)
            {
                Log("connection error: " + ex.Message);
            }
        }

        // Removes and returns the first complete command at the start of the buffer, or returns
        // null when the buffer holds only the start of one. Bytes that cannot start any command
        // are dropped.
        private static string TakeCommand(ref string buffer)
        {
            while (buffer.Length > 0)
            {
                if (buffer.StartsWith(FrameStart, StringComparison.Ordinal))
                {
                    int end = buffer.IndexOf(FrameEnd, StringComparison.Ordinal);
                    if (end < 0)
                    {
                        return null;
                    }
                    string frame = buffer.Substring(0, end + FrameEnd.Length);
                    buffer = buffer.Substring(end + FrameEnd.Length);
                    return frame;
                }

                bool partial = FrameStart.StartsWith(buffer, StringComparison.Ordinal);
                foreach (string token in Tokens)
                {
                    if (buffer.StartsWith(token, StringComparison.Ordinal))
                    {
                        buffer = buffer.Substring(token.Length);
                        return token;
                    }
                    if (token.StartsWith(buffer, StringComparison.Ordinal))
                    {
                        partial = true;
                    }
                }
                if (partial)
                {
                    return null;
                }

                Log("skipping unknown byte " + ((int)buffer[0]).ToString());
                buffer = buffer.Substring(1);
            }
            return null;
        }

        // The reply to one command, or null when the board says nothing.
        private static string Answer(string command)
        {
            if (command.StartsWith(FrameStart, StringComparison.Ordinal))
            {
                return StoreFrame(command) ? "OK\r\n" : "NOTOK\r\n";
            }
            if (command.StartsWith("getPR", StringComparison.Ordinal))
            {
                int probe = command[5] - '0';
                return Dump(probe);
            }
            switch (command)
            {
                case "WIFI_CONFIG_START":
                    return "WIFI_MODE_LOCKED\r\n";
                case "getFLDFW":
                    return "FW_V," + firmwareCrc + ",\r\n";
                case "getXYANG":
                    return "XY," + tiltAngle + ",1,1,\r\n";
                case "getTIMU":
                    return "XY,0,1,1,\r\n";
                case "getTRS485":
                    return "RS485 TEST SUCCESSFUL..\r\n";
                default:
                    // afd5f96c, Nafd5f96c, RESET_FLD, WIFI_UPDATE_RESET_FLD, getTOUT...
                    return null;
            }
        }

        // Checks a write frame "$$>;<crc>[?-<payload>-?]" and stores its payload. Returns false
        // when the frame is malformed, the CRC does not match or the probe number is not 0..4.
        private static bool StoreFrame(string frame)
        {
            const string head = FrameStart + ";";
            const string open = "[?-";
            int openAt = frame.IndexOf(open, StringComparison.Ordinal);
            int payloadAt = openAt + open.Length;
            if (!frame.StartsWith(head, StringComparison.Ordinal) || openAt < 0
                || payloadAt > frame.Length - FrameEnd.Length)
            {
                return false;
            }
            string crcText = frame.Substring(head.Length, openAt - head.Length);
            string payload = frame.Substring(payloadAt, frame.Length - FrameEnd.Length - payloadAt);

            uint crc;
            if (!uint.TryParse(crcText, out crc) || crc != Crc32(payload))
            {
                return false;
            }

            int probe;
            string first = payload.Split(';')[0];
            if (!int.TryParse(first, out probe) || probe < 0 || probe >= ProbeCount)
            {
                return false;
            }

            probes[probe] = payload;
            SaveMemory();
            return true;
        }

        // The reply to getPR<n>D (n 1-based). The console sends "level,volume" and "a,b,c,d" and a
        // 0-based probe number, but reads ",level,volume," and ",a,b,c,d," and a 1-based number
        // (LCDES.ProbeData.cs ToString vs LCDES.ReadAndExport.cs ReadStringDataFromFLD), so the stored payload is
        // turned into the read layout here.
        private static string Dump(int probe)
        {
            string payload = probes[probe - 1];
            if (payload == null || IsEmptyPayload(payload))
            {
                payload = UnusedPayload(probe - 1);
            }

            List<string> fields = new List<string>(payload.Split(';'));
            // The payload ends with ';', which leaves one empty element at the end.
            if (fields.Count > 0 && fields[fields.Count - 1].Length == 0)
            {
                fields.RemoveAt(fields.Count - 1);
            }
            fields[0] = probe.ToString();
            for (int i = 0; i < fields.Count; i++)
            {
                // The console's parser cannot read an empty field (the next field would take its
                // place), so an empty text such as a blank password is echoed as one space.
                if (fields[i].Length == 0)
                {
                    fields[i] = " ";
                }
                if (i == 4 || (i >= TableFirstField && i <= TableLastField))
                {
                    fields[i] = "," + fields[i] + ",";
                }
            }
            return FrameStart + ";" + string.Join(";", fields) + ";##END##\r\n";
        }

        // "<n>;EMPTY;" is what the console sends for a probe without serial number and spec ID.
        private static bool IsEmptyPayload(string payload)
        {
            string[] fields = payload.Split(';');
            return fields.Length > 1 && fields[1] == "EMPTY";
        }

        // A probe that is not in use, in the layout the console sends: the console's defaults
        // with serial number 0, spec ID 0 and an empty table. The Wi-Fi settings (fields 26-28)
        // belong to the whole board, so they are taken from a stored probe when there is one.
        private static string UnusedPayload(int index)
        {
            string ssid = "FLD-0000-0000";
            string password = "<WIFI_PASSWORD>";
            string wifiState = "0";
            foreach (string stored in probes)
            {
                if (stored != null && !IsEmptyPayload(stored))
                {
                    string[] fields = stored.Split(';');
                    if (fields.Length > 28)
                    {
                        ssid = fields[26];
                        password = fields[27];
                        wifiState = fields[28];
                        break;
                    }
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(index).Append(";2065654154;0;0;8,8,8,8;0;0;85;90;130;125;80;5;90;2000;0;1;9600;");
            sb.Append("0;0;0;0;0;0;0;2;");
            sb.Append(ssid).Append(';').Append(password).Append(';').Append(wifiState).Append(';');
            sb.Append("22;0;0;0;1;");
            for (int i = TableFirstField; i <= TableLastField; i++)
            {
                sb.Append("0,0;");
            }
            sb.Append("0;Probe_Default;1500;0;4800;0;0;0;0;0;");
            return sb.ToString();
        }

        // Same algorithm as MIVORIAVariable.CalculateCrc32 (LCDES.ProbeData.cs): MSB-first table for
        // polynomial 0x04C11DB7, start value 0xFFFFFFFF, ASCII bytes, no final XOR, top bit cleared.
        private static uint[] BuildCrcTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i << 24;
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
                }
                table[i] = crc;
            }
            return table;
        }

        private static uint Crc32(string text)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.ASCII.GetBytes(text))
            {
                crc = (crc << 8) ^ crcTable[((crc >> 24) ^ b) & 0xFF];
            }
            return crc & 0x7FFFFFFF;
        }

        // Each line is one payload; its field 0 says which probe it belongs to.
        private static void LoadMemory()
        {
            if (!File.Exists(memoryFile))
            {
                return;
            }
            foreach (string raw in File.ReadAllLines(memoryFile))
            {
                string line = raw.TrimEnd('\r');
                int probe;
                if (line.Length == 0)
                {
                    continue;
                }
                if (!int.TryParse(line.Split(';')[0], out probe) || probe < 0 || probe >= ProbeCount)
                {
                    Log("memory file: ignoring line " + Shorten(line));
                    continue;
                }
                probes[probe] = line;
            }
        }

        private static void SaveMemory()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string payload in probes)
            {
                if (payload != null)
                {
                    sb.Append(payload).Append('\n');
                }
            }
            try
            {
                File.WriteAllText(memoryFile, sb.ToString());
            }
            catch (Exception ex)
            {
                Log("cannot write " + memoryFile + ": " + ex.Message);
            }
        }

        private static string Shorten(string text)
        {
            return text.Length <= 80 ? text : text.Substring(0, 60) + "..." + text.Substring(text.Length - 17);
        }

        private static void Log(string message)
        {
            Console.Error.WriteLine("FldBoard: " + message);
        }
    }
}
