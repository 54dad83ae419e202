// Stand-in for the RJCP.SerialPortStream package, which no registry here serves. It holds only
// the members HamBook calls and does the real I/O by opening the port's device as a file. The
// line settings (raw mode, read timeout) belong to the device: set them with stty on a real port;
// the radio stand-in stubs/ft891.py sets them on its pseudo-terminal.
using System;
using System.IO;
using System.Text;

namespace RJCP.IO.Ports
{
    public class SerialPortStream : Stream
    {
        private readonly string _port;
        private FileStream _device;

        public SerialPortStream(string port)
        {
            _port = port;
        }

        public bool IsOpen => _device != null;

        public override bool CanRead => IsOpen;

        public override bool CanWrite => IsOpen;

        public override bool CanSeek => false;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public void Open()
        {
            _device = new FileStream(_port, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        }

        /// <summary>
        /// Closes the device but not this object, which can be opened again.
        /// </summary>
        public override void Close()
        {
            _device?.Dispose();
            _device = null;
        }

        protected override void Dispose(bool disposing)
        {
            Close();
        }

        public void Write(string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            Write(bytes, 0, bytes.Length);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            Device.Write(buffer, offset, count);
            Device.Flush();
        }

        /// <summary>
        /// Returns once count bytes have arrived, or with what came before the device's read
        /// timeout passed with nothing more (0 when nothing came).
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            var total = 0;
            while (total < count)
            {
                var read = Device.Read(buffer, offset + total, count - total);
                if (read == 0)
                {
                    break;
                }
                total += read;
            }
            return total;
        }

        public override void Flush()
        {
            _device?.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        private FileStream Device => _device ?? throw new InvalidOperationException("The port is not open.");
    }
}
