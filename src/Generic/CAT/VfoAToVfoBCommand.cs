/*
 * VFO-A to VFO-B copy command contract, code AB, with a single void Set and no async form.
 */
using RJCP.IO.Ports;

namespace HamBook.Radios.Generic.CAT {
    public abstract class VfoAToVfoBCommand : Cat {
        // VFOA to VFOB
        public abstract void Set();

        public VfoAToVfoBCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "AB";
        public override string Definition => "VFO-A TO VFO-B";
    }
}
