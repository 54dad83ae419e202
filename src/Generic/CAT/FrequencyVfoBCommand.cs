/*
 * VFO-B frequency command contract, code FB, mirroring the VFO-A command member for member.
 * Frequencies are int, Set and SetAsync return bool, Read returns the value and Write returns
 * nothing. SetAsync names its token parameter cancellation, unlike the other async members.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class FrequencyVfoBCommand : Cat {
        // 現在のVFOBの周波数の設定
        public abstract bool Set(int frequency);

        // 現在のVFOBの周波数の設定
        public abstract Task<bool> SetAsync(int frequency, CancellationToken cancellation);

        // 現在のVFOBの周波数を読み込み
        public abstract int Read();

        // 現在のVFOBの周波数を読み込み
        public abstract Task<int> ReadAsync(CancellationToken cancellationToken);

        // 現在のVFOBの周波数を設定
        public abstract void Write(int frequency);

        // 現在のVFOBの周波数を設定
        public abstract Task WriteAsync(int frequency, CancellationToken cancellationToken);

        public FrequencyVfoBCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "FB";
        public override string Definition => "FREQUENCY VFO-B";
    }
}
