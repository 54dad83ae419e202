/*
 * Declares the antenna tuner command contract: subclasses bound to a SerialPortStream supply
 * synchronous and asynchronous read, set and write of a TunerState. The base fixes the command
 * code and its description.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class AntennaTunerCommand : Cat {
        // アンテナチューナーの状態の読み込み
        public abstract TunerState Read();

        // アンテナチューナーの状態の読み込み
        public abstract Task<TunerState> ReadAsync(CancellationToken cancellationToken);

        // アンテナチューナーの状態の設定
        public abstract bool Set(TunerState channel);

        // アンテナチューナーの状態の設定
        public abstract Task<bool> SetAsync(TunerState channel, CancellationToken cancellationToken);

        // アンテナチューナーの状態の設定
        public abstract void Write(TunerState channel);

        // アンテナチューナーの状態の設定
        public abstract Task WriteAsync(TunerState channel, CancellationToken cancellationToken);

        public AntennaTunerCommand(SerialPortStream serialPort) : base(serialPort) { }

        /// <summary>
        /// Command code that concrete subclasses can build requests from, as the FT-891 commands in
        /// this program do with Name.
        /// </summary>
        public override string Name => "AC";
        public override string Definition => "ANTENNA TUNER CONTROL";
    }
}
