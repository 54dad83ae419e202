/*
 * Band-up counterpart of the band-down command, code BU, with a single void Set and no result.
 */
using RJCP.IO.Ports;

namespace HamBook.Radios.Generic.CAT {
    public abstract class BandUpCommand : Cat {
        // 現在運用中のバンドアップ
        public abstract void Set();

        public BandUpCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "BU";
        public override string Definition => "BAND UP";
    }
}
