/*
 * Reads and sets the VFO A frequency as a nine-digit integer field. Reads send the bare name and
 * terminator and expect 12 bytes: name, nine digits, terminator. Set and SetAsync write the
 * frequency, read it back and compare integers, so they report whether the radio holds the exact
 * value. Write and WriteAsync send without reading.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class VfoAFrequencyCommand : Generic.CAT.FrequencyVfoACommand {
    private readonly Regex _readRegex;

    public VfoAFrequencyCommand(SerialPortStream serialPort) : base(serialPort) {
        _readRegex = new Regex($"^{Name}(?<frequency>[0-9]{{9}}){Constants.Eot}$", RegexOptions.Compiled);
    }

    public override CatLength CatLength => new CatLength {
        Set = 12,
        Answer = 12,
        Read = 3
    };

    public override bool Set(int frequency) {
        // Zero-padding to nine digits turns 7074000 into "007074000". The field fits 0 to
        // 999,999,999; larger values print ten digits and negatives gain a minus sign, so the
        // frame no longer matches the 12-byte Set length.
        var formattedFrequency = $"{frequency:000000000}";
        SerialPort.Write($"{Name}{formattedFrequency}{Constants.Eot}");
        // Returns false, not an exception, when the read-back value differs from the one written.
        return Read() == frequency;
    }

    public override async Task<bool> SetAsync(int frequency, CancellationToken cancellation) {
        var f = $"{frequency:000000000}";
        var buffer = Constants.Encoding.GetBytes($"{Name}{f}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellation);
        return await ReadAsync(cancellation) == frequency;
    }

    public override int Read() {
        SerialPort.Write($"{Name}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        var read = SerialPort.Read(buffer, 0, CatLength.Answer);
        // Any count but 12 throws before decoding, so the regex never sees a partial frame.
        if (read != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        // Nine digits always fit in an int, so this parse cannot overflow.
        return int.Parse(match.Result("${frequency}"));
    }

    public override async Task<int> ReadAsync(CancellationToken cancellationToken) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
        var readBuffer = new byte[CatLength.Answer];
        var read = await SerialPort.ReadAsync(readBuffer, 0, CatLength.Answer, cancellationToken);
        if (read != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, readBuffer);
        var input = Constants.Encoding.GetString(readBuffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        return int.Parse(match.Result("${frequency}"));
    }

    /// <summary>
    /// No read-back, so nothing confirms the radio applied the value.
    /// </summary>
    public override void Write(int frequency) {
        var f = $"{frequency:000000000}";
        SerialPort.Write($"{Name}{f}{Constants.Eot}");
    }

    public override async Task WriteAsync(int frequency, CancellationToken cancellationToken) {
        var f = $"{frequency:000000000}";
        var buffer = Constants.Encoding.GetBytes($"{Name}{f}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
    }
}
