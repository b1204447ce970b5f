using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace LORNEFEN.Tests
{
    /// <summary>
    /// The board stand-in (stubs/FldBoard) run for one test on 127.0.0.1, port 23. Its log lines
    /// ("&lt;- command -&gt; reply") tell what the console sent.
    /// </summary>
    internal sealed class Board : IDisposable
    {
        /// <summary>
        /// A firmware CRC that the tests' firmware_versions.csv names as version 7.2.
        /// </summary>
        public const string Firmware72 = "305419896";

        /// <summary>
        /// The tests' output folder (AppDomain's base folder is not set yet when Mono runs the
        /// module initializer of the test program that job 18 starts; the runner may run a
        /// shadow copy of the assembly).
        /// </summary>
        public static readonly string Output = Path.GetDirectoryName(new Uri(typeof(Board).Assembly.CodeBase).LocalPath);

        public static readonly string Root = Path.GetFullPath(Path.Combine(Output, "..", "..", "..", "..", ".."));

        private readonly Process process;
        private readonly List<string> log = new List<string>();

        /// <summary>
        /// Points the console at this machine and at the stand-ins before any test runs, and adds
        /// the tests' firmware row to the output folder's firmware_versions.csv.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Setup()
        {
            Environment.SetEnvironmentVariable("FLD_WIFI_IP", "127.0.0.1");
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            string csv = Path.Combine(Output, "firmware_versions.csv");
            string row = uint.Parse(Firmware72).ToString("X8") + ";V7_2;Test firmware";
            if (!File.ReadAllText(csv).Contains(row))
                File.AppendAllText(csv, row + "\n");
        }

        public Board(string firmware = Firmware72, string tilt = "2.5", params string[] memory)
        {
            MemoryFile = Path.GetTempFileName();
            File.WriteAllLines(MemoryFile, memory);
            ProcessStartInfo start = new ProcessStartInfo("mono")
            {
                Arguments = "\"" + Path.Combine(Root, "stubs", "FldBoard", "bin", "Debug", "net48", "FldBoard.exe") + "\" " + firmware + " " + tilt + " \"" + MemoryFile + "\"",
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            process = Process.Start(start);
            process.ErrorDataReceived += (s, e) =>
            {
                lock (log)
                {
                    if (e.Data != null)
                        log.Add(e.Data);
                }
            };
            process.BeginErrorReadLine();
            if (process.StandardOutput.ReadLine() != "listening")
                throw new InvalidOperationException("The board stand-in did not start.");
        }

        public string MemoryFile { get; }

        /// <summary>
        /// The commands the board has received so far, in order.
        /// </summary>
        public List<string> Received
        {
            get
            {
                lock (log)
                {
                    return log.Where(l => l.StartsWith("FldBoard: <- ")).Select(l => l.Substring(13)).ToList();
                }
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
            File.Delete(MemoryFile);
        }
    }
}
