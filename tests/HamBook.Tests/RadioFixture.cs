using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using HamBook.Radios;
using RJCP.IO.Ports;
using Xunit;

namespace HamBook.Tests
{
    /// <summary>
    /// Runs stubs/ft891.py on a temporary path for the tests of the "Radio" collection, and keeps
    /// the commands it prints on stderr.
    /// </summary>
    public sealed class RadioFixture : IDisposable
    {
        private readonly Process _radio;
        private readonly List<string> _commands = new List<string>();

        public RadioFixture()
        {
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(System.IO.Path.Combine(root.FullName, "stubs", "ft891.py")))
            {
                root = root.Parent;
            }
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"ft891-{Guid.NewGuid():N}");
            _radio = Process.Start(new ProcessStartInfo("python3", $"stubs/ft891.py {Path}")
            {
                WorkingDirectory = root.FullName,
                UseShellExecute = false,
                RedirectStandardError = true
            });
            _radio.ErrorDataReceived += (sender, e) =>
            {
                lock (_commands)
                {
                    _commands.Add(e.Data);
                }
            };
            _radio.BeginErrorReadLine();
            for (var i = 0; i < 100 && !File.Exists(Path); i++)
            {
                Thread.Sleep(100);
            }
            Port = new SerialPortStream(Path);
            Cat = new CatAssemblies(Port, "Yaesu FT-891");
        }

        public string Path { get; }

        public SerialPortStream Port { get; }

        public CatAssemblies Cat { get; }

        public string[] Commands
        {
            get
            {
                lock (_commands)
                {
                    return _commands.ToArray();
                }
            }
        }

        /// <summary>
        /// Sends a signal to the stand-in: STOP freezes it, as a radio that answers nothing, and
        /// KILL takes it away, as a radio that is unplugged.
        /// </summary>
        public void Signal(string signal)
        {
            Process.Start("kill", $"-{signal} {_radio.Id}").WaitForExit();
        }

        public void Dispose()
        {
            Cat.Dispose();
            if (!_radio.HasExited)
            {
                _radio.Kill();
            }
            _radio.WaitForExit();
            File.Delete(Path);
        }
    }

    [CollectionDefinition("Radio")]
    public class RadioCollection : ICollectionFixture<RadioFixture> { }

    /// <summary>
    /// Base of the test classes that talk to the stand-in through the fixture's CatAssemblies.
    /// </summary>
    public abstract class RadioTest
    {
        protected static readonly object[] None = { };

        protected RadioTest(RadioFixture radio)
        {
            Radio = radio;
        }

        protected RadioFixture Radio { get; }

        protected CatAssemblies Cat => Radio.Cat;
    }
}
