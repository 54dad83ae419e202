/*
 * Reads and writes numbered menu settings: the menu number always goes out as four digits and the
 * parameter as the plain decimal text of the int. Read and ReadAsync send name, menu and
 * terminator, fill a 12-byte buffer and pull the parameter out with a regex. Set and SetAsync
 * write, then read the same menu back and compare integers. Write and WriteAsync only send.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class MenuParameterCommand : Generic.CAT.MenuCommand {
    private readonly Regex _readRegex;

    public MenuParameterCommand(SerialPortStream serialPort) : base(serialPort) {
        // No end anchor follows the terminator, and the lazy parameter group stops at the first
        // Eot, so any bytes after it in the buffer, such as zeros left from a shorter answer, are
        // ignored.
        _readRegex = new Regex($"^{Name}(?<menu>[0-9]{{4}})(?<parameter>[0-9\\+\\-]+?){Constants.Eot}", RegexOptions.Compiled);
    }

    public override CatLength CatLength => new CatLength {
        Set = 12,
        Answer = 12,
        Read = 7
    };

    public override bool Set(int menu, int parameter) {
        // Menu 5 becomes "0005"; the format pads but does not cut, so 12345 would give five
        // digits.
        var formattedMenu = $"{menu:0000}";
        var formattedParameter = $"{parameter}";
        SerialPort.Write($"{Name}{formattedMenu}{formattedParameter}{Constants.Eot}");
        // Comparison is numeric, so a reply of "005" still equals a parameter of 5.
        return Read(menu) == parameter;
    }

    public override async Task<bool> SetAsync(int menu, int parameter, CancellationToken cancellation) {
        var formattedMenu = $"{menu:0000}";
        var formattedParameter = $"{parameter}";
        var buffer = Constants.Encoding.GetBytes($"{Name}{formattedMenu}{formattedParameter}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellation);
        return await ReadAsync(menu, cancellation) == parameter;
    }

    public override int Read(int menu) {
        var formattedMenu = $"{menu:0000}";
        SerialPort.Write($"{Name}{formattedMenu}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        if (SerialPort.Read(buffer, 0, CatLength.Answer) > CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        // A parameter made only of signs, such as "+", matches the regex but makes int.Parse throw
        // FormatException.
        return int.Parse(match.Result("${parameter}"));
    }

    public override async Task<int> ReadAsync(int menu, CancellationToken cancellationToken) {
        var formattedMenu = $"{menu:0000}";
        var writeBuffer = Constants.Encoding.GetBytes($"{Name}{formattedMenu}{Constants.Eot}");
        await SerialPort.WriteAsync(writeBuffer, 0, writeBuffer.Length, cancellationToken);
        var buffer = new byte[CatLength.Answer];
        if (await SerialPort.ReadAsync(buffer, 0, CatLength.Answer, cancellationToken) > CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        return int.Parse(match.Result("${parameter}"));
    }

    public override void Write(int menu, int parameter) {
        var formattedMenu = $"{menu:0000}";
        var formattedParameter = $"{parameter}";
        SerialPort.Write($"{Name}{formattedMenu}{formattedParameter}{Constants.Eot}");
    }

    /// <summary>
    /// Same frame as Write, encoded to bytes first for the async stream call.
    /// </summary>
    public override async Task WriteAsync(int menu, int parameter, CancellationToken cancellationToken) {
        var formattedMenu = $"{menu:0000}";
        var formattedParameter = $"{parameter}";
        var output = $"{Name}{formattedMenu}{formattedParameter}{Constants.Eot}";
        var buffer = Constants.Encoding.GetBytes(output);
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
    }
}
