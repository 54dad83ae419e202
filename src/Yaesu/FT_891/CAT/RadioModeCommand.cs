/*
 * Reads and sets the operating mode as a single code character. Every exchange carries a literal 0
 * after the command name, so a read sends four bytes and expects five back, and a set sends five.
 * Set and SetAsync write the new code, read the mode back and compare codes. Read and ReadAsync
 * wrap the returned character in a RadioMode.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class RadioModeCommand : Generic.CAT.OperatingModeCommand {
    private readonly Regex _readRegex;

    public RadioModeCommand(SerialPortStream serialPort) : base(serialPort) {
        // The pattern spells out MD0 instead of using Name, so it matches only while Name is MD;
        // mode codes run 1–9 and A–D.
        _readRegex = new Regex($"^MD0(?<mode>[123456789ABCD]){Constants.Eot}$", RegexOptions.Compiled);
    }

    public override CatLength CatLength => new CatLength {
        Set = 5,
        Answer = 5,
        Read = 4
    };

    public override bool Set(Generic.RadioMode radioMode) {
        SerialPort.Write($"{Name}0{radioMode.Code}{Constants.Eot}");
        // Only the codes are compared, not the RadioMode objects, so the result does not depend on
        // how RadioMode compares instances.
        return Read().Code == radioMode.Code;
    }

    public override async Task<bool> SetAsync(Generic.RadioMode radioMode, CancellationToken cancellationToken) {
        var buffer = Constants.Encoding.GetBytes($"{Name}0{radioMode.Code}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
        return (await ReadAsync(cancellationToken)).Code == radioMode.Code;
    }

    public override Generic.RadioMode Read() {
        SerialPort.Write($"{Name}0{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        if (SerialPort.Read(buffer, 0, CatLength.Answer) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        return new RadioMode(char.Parse(match.Result("${mode}")));
    }

    public override async Task<Generic.RadioMode> ReadAsync(CancellationToken cancellationToken) {
        var buffer = Constants.Encoding.GetBytes($"{Name}0{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
        var inBuffer = new byte[CatLength.Answer];
        // inBuffer.Length equals CatLength.Answer here, so this reads the same five bytes as Read.
        if (await SerialPort.ReadAsync(inBuffer, 0, inBuffer.Length, cancellationToken) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, inBuffer);
        var input = Constants.Encoding.GetString(inBuffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        return new RadioMode(char.Parse(match.Result("${mode}")));
    }
}
