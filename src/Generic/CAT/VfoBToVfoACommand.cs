/*
 * Reverse of the A-to-B command, code BA, copying VFO-B to VFO-A through a single void Set.
 */
using RJCP.IO.Ports;

namespace HamBook.Radios.Generic.CAT {
    public abstract class VfoBToVfoACommand : Cat {
        // VFOB to VFOA
        public abstract void Set();

        public VfoBToVfoACommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "BA";
        public override string Definition => "VFO-B TO VFO-A";
    }
}
