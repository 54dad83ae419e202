/*
 * Reads and changes the radio's lock state over the serial port, in blocking and async forms.
 * Every read sends the name and terminator and expects a four-byte answer carrying a single 0 or 1
 * digit, which is cast to LockState. Write sends the new state without waiting. Set and SetAsync
 * write the same frame and then read the state back, so they cost two exchanges and report whether
 * the radio took the change.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class LockCommand : Generic.CAT.LockCommand {
    private readonly Regex _readRegex;

    public LockCommand(SerialPortStream serialPort) : base(serialPort) {
        // The doubled braces in the interpolated string become the regex quantifier {1}, so
        // exactly one digit sits between name and Eot.
        _readRegex = new Regex($"^{Name}(?<state>[01]{{1}}){Constants.Eot}$", RegexOptions.Compiled);
    }

    public override CatLength CatLength => new CatLength {
        Set = 4,
        Read = 3,
        Answer = 4
    };

    public override LockState Read() {
        SerialPort.Write($"{Name}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        var read = SerialPort.Read(buffer, 0, CatLength.Answer);
        // Any count other than four bytes throws with the raw buffer before decoding.
        if (read != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        var state = int.Parse(match.Result("${state}"));
        return (LockState) state;
    }

    public override async Task<LockState> ReadAsync(CancellationToken cancellationToken) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
        var buffer = new byte[CatLength.Answer];
        var read = await SerialPort.ReadAsync(buffer, 0, CatLength.Answer, cancellationToken);
        if (read != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        var state = int.Parse(match.Result("${state}"));
        return (LockState) state;
    }

    public override bool Set(LockState state) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{(int) state}{Constants.Eot}");
        SerialPort.Write(writeBuffer, 0, writeBuffer.Length);
        // Returns false rather than throwing when the radio answers with the other state, e.g.
        // writing 1 and reading back 0.
        return Read() == state;
    }

    public override async Task<bool> SetAsync(LockState state, CancellationToken cancellationToken) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{(int) state}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
        return await ReadAsync(cancellationToken) == state;
    }

    public override void Write(LockState state) {
        // Unlike Set, no answer is read here, so a state the radio did not take goes unnoticed.
        SerialPort.Write($"{Name}{(int) state}{Constants.Eot}");
    }

    public override async Task WriteAsync(LockState state, CancellationToken cancellationToken) {
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{(int) state}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
    }
}
