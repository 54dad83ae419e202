/*
 * Asks the radio for its four-digit identification and reports whether it equals one fixed value.
 * Read and ReadAsync both send the name and terminator, require exactly seven bytes back, match
 * them against the anchored regex and compare the captured digits as integers.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class RadioIdCommand : Generic.CAT.IdentificationCommand {
    private readonly Regex _readRegex;

    public RadioIdCommand(SerialPortStream serialPort) : base(serialPort) {
        // Seven bytes: name, four digits, Eot.
        _readRegex = new Regex($"^{Name}(?<id>[0-9]{{4}}){Constants.Eot}$", RegexOptions.Compiled);
    }

    public override CatLength CatLength => new CatLength {
        Answer = 7,
        Read = 3
    };

    public override bool Read() {
        SerialPort.Write($"{Name}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        if (SerialPort.Read(buffer, 0, CatLength.Answer) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        // Both sides are parsed before comparing, so the reply "0650" gives true and any other
        // four digits give false; a reply that fails the regex throws instead of returning false.
        return int.Parse(match.Result("${id}")) == int.Parse("0650");
    }

    public override async Task<bool> ReadAsync(CancellationToken cancellationToken) {
        var buffer = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
        var storage = new byte[CatLength.Answer];
        if (await SerialPort.ReadAsync(storage, 0, CatLength.Answer, cancellationToken) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, storage);
        var input = Constants.Encoding.GetString(storage);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        return int.Parse(match.Result("${id}")) == int.Parse("0650");
    }
}
