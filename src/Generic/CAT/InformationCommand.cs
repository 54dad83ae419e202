/*
 * Information command contract, code IF: a single synchronous Read that returns an Information
 * record of frequency, mode, storage, CTCSS and related fields.
 */
using RJCP.IO.Ports;

namespace HamBook.Radios.Generic.CAT {
    public abstract class InformationCommand : Cat {
        // インフォメーションの状態の読み込み
        public abstract Information Read();

        public InformationCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "IF";
        public override string Definition => "INFORMATION";
    }
}
