/*
 * Memory channel selection contract, code MC, where the channel is a string rather than a number,
 * so its format is left to each radio subclass. Set and Write, each with an async form, differ in
 * that only Set reports success, and Read returns the current channel string.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class MemoryChannelCommand : Cat {
        // マルチメモリーのチャンネルの読み込み
        public abstract string Read();

        // マルチメモリーのチャンネルの読み込み
        public abstract Task<string> ReadAsync(CancellationToken cancellationToken);

        // マルチメモリーのチャンネルの設定
        public abstract bool Set(string channel);

        // マルチメモリーのチャンネルの設定
        public abstract Task<bool> SetAsync(string channel, CancellationToken cancellationToken);

        // マルチメモリーのチャンネルの設定
        public abstract void Write(string channel);

        // マルチメモリーのチャンネルの設定
        public abstract Task WriteAsync(string channel, CancellationToken cancellationToken);

        public MemoryChannelCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "MC";
        public override string Definition => "MEMORY CHANNEL";
    }
}
