/*
 * Lock command contract, code LK, over a LockState value. It has the same six operations as the
 * other stateful commands: Set and SetAsync return bool, Read and ReadAsync return the current
 * state, and Write and WriteAsync send without returning a result.
 */
using HamBook.Radios.Generic;
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class LockCommand : Cat {
        // ロックの状態の設定
        public abstract bool Set(LockState state);

        // ロックの状態の設定
        public abstract Task<bool> SetAsync(LockState state, CancellationToken cancellation);

        // ロックの状態の読み込み
        public abstract LockState Read();

        // ロックの状態の読み込み
        public abstract Task<LockState> ReadAsync(CancellationToken cancellationToken);

        // ロックの状態の設定
        public abstract void Write(LockState state);

        // ロックの状態の設定
        public abstract Task WriteAsync(LockState state, CancellationToken cancellationToken);

        public LockCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "LK";
        public override string Definition => "LOCK";
    }
}
