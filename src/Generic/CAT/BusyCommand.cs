/*
 * Busy command contract, code BY: Read returns a BusyState and Parse converts an answer string
 * into one; neither has an async form.
 */
using HamBook.Radios.Generic;
using RJCP.IO.Ports;

namespace HamBook.Radios.Generic.CAT {
    public abstract class BusyCommand : Cat {
        // Parse
        public abstract BusyState Parse(string input);

        // Busy check
        public abstract BusyState Read();

        public BusyCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "BY";
        public override string Definition => "BUSY";
    }
}
