/*
 * Channel up/down command contract, code CH. It only writes a ChannelDirection, synchronously or
 * with a cancellation token, and offers no Set or Read, so nothing confirms that the step took
 * effect.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class ChannelUpDownCommand : Cat {
        // チャンネルアップダウンコントロールワード書き込み
        public abstract void Write(ChannelDirection channelDirection);

        // チャンネルアップダウンコントロールワード書き込み
        public abstract Task WriteAsync(ChannelDirection channelDirection, CancellationToken cancellationToken);

        public ChannelUpDownCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "CH";
        public override string Definition => "CHANNEL UP/DOWN";
    }
}
