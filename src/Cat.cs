/*
 * Abstract base for radio command classes: each keeps the serial port it was constructed with,
 * exposes name, definition and length settings, and disposes that port on Dispose.
 */
using System;

using RJCP.IO.Ports;

namespace HamBook.Radios
{
    public abstract class Cat : IDisposable
    {
        public Cat(SerialPortStream serialPort)
        {
            SerialPort = serialPort;
        }

        public SerialPortStream SerialPort { get; }

        public abstract string Name { get; }

        public abstract string Definition { get; }

        public abstract CatLength CatLength { get; }

        public void Dispose()
        {
            SerialPort.Dispose();
        }
    }
}
