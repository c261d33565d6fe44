// Stand-in for the LED controller on serial port COM4, which these machines do not have: socat makes
// a pseudo-terminal linked as COM4 in the working directory, where EventPlayer opens it, and what the
// program sends there comes out on socat's standard output, which the tests read. ptymodem.c, beside
// this file, lets Mono's SerialPort open the pty. Compiled into the tests project.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace CapstoneEventMusicEditor.Tests
{
    public sealed class LedController : IDisposable
    {
        private readonly Process _socat;

        public LedController()
        {
            _socat = Process.Start(new ProcessStartInfo("socat", "-u pty,link=COM4,raw,echo=0 STDOUT")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            for (int i = 0; i < 100 && !File.Exists("COM4"); i++) Thread.Sleep(50);
        }

        /// <summary>Reads what arrives until it holds at least length characters or a second passes with nothing.</summary>
        public string Receive(int length)
        {
            var received = new StringBuilder();
            var buffer = new char[64];
            while (received.Length < length)
            {
                var read = _socat.StandardOutput.ReadAsync(buffer, 0, buffer.Length);
                if (!read.Wait(1000)) break;
                received.Append(buffer, 0, read.Result);
            }
            return received.ToString();
        }

        public void Dispose()
        {
            _socat.Kill();
            _socat.WaitForExit();
            File.Delete("COM4");
        }
    }
}
