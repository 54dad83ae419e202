/*
 * Abstract band-down command with the code BD; its single parameterless Set returns nothing, so
 * callers get no confirmation.
 */
using RJCP.IO.Ports;

namespace HamBook.Radios.Generic.CAT {
    public abstract class BandDownCommand : Cat {
        // 現在運用中のバンドダウン
        public abstract void Set();

        public BandDownCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "BD";
        public override string Definition => "BAND DOWN";
    }
}
