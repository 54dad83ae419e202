/*
 * Sends the channel up or down command to the radio without waiting for any answer; Write and
 * WriteAsync both build the same frame of name, direction code and terminator.
 */
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class ChannelDirectionCommand : Generic.CAT.ChannelUpDownCommand {
    public ChannelDirectionCommand(SerialPortStream serialPort) : base(serialPort) { }

    public override CatLength CatLength => new CatLength {
        Set = 4
    };

    public override void Write(ChannelDirection channelDirection) {
        // The enum is written as its integer, so the four-byte Set length holds only for codes of
        // a single digit.
        SerialPort.Write($"{Name}{(int) channelDirection}{Constants.Eot}");
    }

    public override async Task WriteAsync(ChannelDirection channelDirection, CancellationToken cancellationToken) {
        var buffer = Constants.Encoding.GetBytes($"{Name}{(int) channelDirection}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
    }
}
