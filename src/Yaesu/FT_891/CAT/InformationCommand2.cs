/*
 * Reads the radio's combined status record in one exchange and unpacks it into an Information
 * object. Read sends the name and terminator, requires exactly 28 bytes back and matches them with
 * the shared InformationRegex. It then converts each captured group to the type the matching
 * Information property takes.
 */
using System.Text;
using System.Text.RegularExpressions;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class InformationCommand2 : Generic.CAT.InformationCommand {
    public InformationCommand2(SerialPortStream serialPort) : base(serialPort) { }

    public override CatLength CatLength => new CatLength {
        Answer = 28,
        Read = 3
    };

    public override Information Read() {
        SerialPort.Write($"{Name}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        // A short read throws before any parsing, so a partial record never reaches the regex.
        if (SerialPort.Read(buffer, 0, CatLength.Answer) != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        var match = Constants.InformationRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        var radioBank = int.Parse(match.Result("${radioBank}"));
        var frequency = int.Parse(match.Result("${frequency}"));
        var clarifierDirection = char.Parse(match.Result("${clarifierDirection}"));
        var clarifierOffset = int.Parse(match.Result("${clarifierOffset}"));
        // Any non-zero digit counts as clarifier on; the character fields stay characters and are
        // cast or wrapped below.
        var clar = int.Parse(match.Result("${clar}")) != 0;
        var mode = char.Parse(match.Result("${mode}"));
        // storage, ctcssMode and phase are codes, so they go to the int forms of the RadioStorage
        // cast and the Ctcss and Phase constructors.
        var storage = int.Parse(match.Result("${storage}"));
        var ctcssMode = int.Parse(match.Result("${ctcssMode}"));
        var phase = int.Parse(match.Result("${phase}"));

        // ClarifierDirection is cast straight from the sign character, and the mode character goes
        // to the RadioMode constructor.
        return new Information {
            RadioBank = radioBank,
            Frequency = frequency,
            ClarifierDirection = (ClarifierDirection) clarifierDirection,
            ClarifierOffset = clarifierOffset,
            Clar = clar,
            RadioMode = new RadioMode(mode),
            Storage = (RadioStorage) storage,
            Ctcss = new Ctcss(ctcssMode),
            Phase = new Phase(phase)
        };
    }
}
