/*
 * Selects and reports the memory channel by its three-character code. Reads send the name and
 * terminator and expect six bytes: the name, three characters drawn from digits and P, L, U, and
 * the terminator. Set and SetAsync write the code, read it back through Read or ReadAsync and
 * compare strings. Write and WriteAsync send the code and return at once.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class MemoryChannelSelectCommand : Generic.CAT.MemoryChannelCommand {
    private readonly Regex _readRegex;

    public MemoryChannelSelectCommand(SerialPortStream serialPort) : base(serialPort) {
        // Only the exact six-byte frame matches, since the pattern is anchored at both ends.
        _readRegex = new Regex($"^{Name}(?<channel>[0-9PLU]{{3}}){Constants.Eot}$", RegexOptions.Compiled);
    }

    public override CatLength CatLength => new CatLength {
        Set = 6,
        Read = 3,
        Answer = 6
    };

    public override string Read() {
        SerialPort.Write($"{Name}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        if (SerialPort.Read(buffer, 0, CatLength.Answer) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        // The channel comes back as the radio sent it, with no trimming or conversion.
        return match.Result("${channel}") ?? "";
    }

    public override async Task<string> ReadAsync(CancellationToken cancellationToken) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
        var buffer = new byte[CatLength.Answer];
        if (await SerialPort.ReadAsync(buffer, 0, CatLength.Answer, cancellationToken) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        return match.Result("${channel}") ?? "";
    }

    public override bool Set(string channel) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{channel}{Constants.Eot}");
        SerialPort.Write(writeBuffer, 0, writeBuffer.Length);
        // The comparison is ordinal string equality, so the caller must pass the three-character
        // form: Set("1") can never return true, because a matched reply always has three
        // characters.
        return Read() == channel;
    }

    public override async Task<bool> SetAsync(string channel, CancellationToken cancellationToken) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{channel}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
        return await ReadAsync(cancellationToken) == channel;
    }

    public override void Write(string channel) {
        // The channel string goes out unchecked; its length is not tied to the six-byte Set
        // length.
        SerialPort.Write($"{Name}{channel}{Constants.Eot}");
    }

    public override async Task WriteAsync(string channel, CancellationToken cancellationToken) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{channel}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
    }
}
