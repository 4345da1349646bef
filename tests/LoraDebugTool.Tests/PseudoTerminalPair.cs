using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace LoraDebugTool.Tests
{
    /// <summary>
    /// Two linked pseudo-terminals made by socat: the program opens PortPath, the test plays the
    /// device on the other end through Peer.
    /// </summary>
    public sealed class PseudoTerminalPair : IDisposable
    {
        private readonly Process _socat;
        private readonly string _folder;

        public PseudoTerminalPair()
        {
            _folder = Path.Combine(Path.GetTempPath(), "loradebugtool-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            string program = Path.Combine(_folder, "program");
            string device = Path.Combine(_folder, "device");
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={program} pty,raw,echo=0,link={device}") { UseShellExecute = false })!;
            for (int i = 0; i < 100 && !(File.Exists(program) && File.Exists(device)); i++)
            {
                Thread.Sleep(50);
            }
            PortPath = program;
            Peer = new SerialPort(device, 9600) { ReadTimeout = 2000 };
            Peer.Open();
        }

        public string PortPath { get; }

        public SerialPort Peer { get; }

        /// <summary>
        /// Reads count bytes from the device end, or fails after the read timeout.
        /// </summary>
        public byte[] ReadFromPeer(int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count;)
            {
                read += Peer.Read(data, read, count - read);
            }
            return data;
        }

        public void Dispose()
        {
            Peer.Dispose();
            _socat.Kill();
            _socat.WaitForExit();
            Directory.Delete(_folder, true);
        }
    }
}
