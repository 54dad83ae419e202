/*
 * Queries the radio's busy indicator over the serial port and turns the answer into a BusyState.
 * Read sends the bare command name with the terminator, reads exactly Answer bytes and matches
 * them against the regex built once in the constructor. Parse applies the same match to a string
 * the caller already has.
 */
using System.Text;
using System.Text.RegularExpressions;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class BusyStatusCommand : Generic.CAT.BusyCommand {
    private readonly Regex _readRegex;

    public BusyStatusCommand(SerialPortStream serialPort) : base(serialPort) {
        // The answer is the name, one state digit, a literal 0 and Eot, five bytes in all;
        // anything else fails the match.
        _readRegex = new Regex($"^{Name}(?<state>[01])0{Constants.Eot}$", RegexOptions.Compiled);
    }

    public override CatLength CatLength => new CatLength {
        Read = 3,
        Answer = 5
    };

    public override BusyState Parse(string input) {
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        var state = int.Parse(match.Result("${state}"));
        return (BusyState) state;
    }

    public override BusyState Read() {
        SerialPort.Write($"{Name}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        if (SerialPort.Read(buffer, 0, CatLength.Answer) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        var state = int.Parse(match.Result("${state}"));
        return (BusyState) state;
    }
}
