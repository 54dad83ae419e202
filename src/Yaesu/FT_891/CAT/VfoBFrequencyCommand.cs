/*
 * Reads and sets the VFO B frequency, using the same 12-byte frames as the VFO A command: name,
 * nine zero-padded digits, terminator. Read and ReadAsync send the name alone and parse the digits
 * from the reply. Set and SetAsync write, read back through Read or ReadAsync and compare
 * integers. Write and WriteAsync send and return without any reply.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class VfoBFrequencyCommand : Generic.CAT.FrequencyVfoBCommand {
    private readonly Regex _readRegex;

    public VfoBFrequencyCommand(SerialPortStream serialPort) : base(serialPort) {
        // Anchored at both ends, so extra or missing digits fail the match and the readers throw
        // UnmatchedRadioResponseException.
        _readRegex = new Regex($"^{Name}(?<frequency>[0-9]{{9}}){Constants.Eot}$", RegexOptions.Compiled);
    }

    public override CatLength CatLength => new CatLength {
        Set = 12,
        Answer = 12,
        Read = 3
    };

    public override bool Set(int frequency) {
        // For 14074000 this gives "014074000", twelve bytes with name and terminator.
        var formattedFrequency = $"{frequency:000000000}";
        SerialPort.Write($"{Name}{formattedFrequency}{Constants.Eot}");
        // The set succeeds only if the read-back integer equals the argument; a mismatch returns
        // false, and a bad reply throws.
        return Read() == frequency;
    }

    public override async Task<bool> SetAsync(int frequency, CancellationToken cancellation) {
        // Same nine-digit formatting as Set; the string, not the int, goes into the frame.
        var frequency2 = $"{frequency:000000000}";
        var buffer = Constants.Encoding.GetBytes($"{Name}{frequency2}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellation);
        return await ReadAsync(cancellation) == frequency;
    }

    public override int Read() {
        SerialPort.Write($"{Name}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        if (SerialPort.Read(buffer, 0, CatLength.Answer) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        return int.Parse(match.Result("${frequency}"));
    }

    public override async Task<int> ReadAsync(CancellationToken cancellationToken) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
        var buffer = new byte[CatLength.Answer];
        // Fewer bytes than the 12-byte answer throws with the raw buffer.
        if (await SerialPort.ReadAsync(buffer, 0, CatLength.Answer, cancellationToken) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        return int.Parse(match.Result("${frequency}"));
    }

    public override void Write(int frequency) {
        var formattedFrequency = $"{frequency:000000000}";
        SerialPort.Write($"{Name}{formattedFrequency}{Constants.Eot}");
    }

    public override async Task WriteAsync(int frequency, CancellationToken cancellationToken) {
        var formattedFrequency = $"{frequency:000000000}";
        var buffer = Constants.Encoding.GetBytes($"{Name}{formattedFrequency}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
    }
}
