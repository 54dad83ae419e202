/*
 * VFO-A frequency command contract, code FA, with frequencies as int. Each operation comes in sync
 * and async form: Set returns bool, Read returns the value and Write returns nothing. In the
 * FT-891 commands in this program, Set is a write followed by a read-back comparison, and Write
 * only sends.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class FrequencyVfoACommand : Cat {
        // 現在のVFOAの周波数の設定
        public abstract bool Set(int frequency);

        // 現在のVFOAの周波数の設定
        public abstract Task<bool> SetAsync(int frequency, CancellationToken cancellation);

        // 現在のVFOAの周波数を読み込み
        public abstract int Read();

        // 現在のVFOAの周波数を読み込み
        public abstract Task<int> ReadAsync(CancellationToken cancellationToken);

        // 現在のVFOAの周波数を設定
        public abstract void Write(int frequency);

        // 現在のVFOAの周波数を設定
        public abstract Task WriteAsync(int frequency, CancellationToken cancellationToken);

        public FrequencyVfoACommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "FA";
        public override string Definition => "FREQUENCY VFO-A";
    }
}
