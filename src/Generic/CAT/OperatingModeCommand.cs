/*
 * Operating mode command contract, code MD, carrying a RadioMode object whose Code char and Name
 * come from a per-radio subclass, which RadioMode.Create can build for a given radio name. Only
 * Set and Read exist, each with an async form.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class OperatingModeCommand : Cat {
        // 動作モードの設定
        public abstract bool Set(RadioMode radioMode);

        // 動作モードの設定
        public abstract Task<bool> SetAsync(RadioMode radioMode, CancellationToken cancellationToken);

        // 動作モードの読み込み
        public abstract RadioMode Read();

        // 動作モードの読み込み
        public abstract Task<RadioMode> ReadAsync(CancellationToken cancellationToken);

        public OperatingModeCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "MD";
        public override string Definition => "OPERATING MODE";
    }
}
