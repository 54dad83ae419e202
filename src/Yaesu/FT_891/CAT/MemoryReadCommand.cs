/*
 * Reads one memory channel record from the radio and unpacks it into a MemoryChannel. Read and
 * ReadAsync send the name and the location code, require the full answer length back, decode it
 * and hand the text to Parse. Parse holds the single regex match and all field conversion. The
 * regex is built once in the constructor and reused by every call.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT;

[Radio("Yaesu FT-891")]
public class MemoryReadCommand : Generic.CAT.ReadMemoryChannelCommand {
    private readonly Regex _readRegex;

    public MemoryReadCommand(SerialPortStream serialPort) : base(serialPort) {
        // Layout, the same record as MT: 3-character location, 9-digit frequency, sign, 4-digit
        // offset, clar flag, literal 0, mode code, one ignored digit, CTCSS 0–2, literal 00,
        // phase 0–2, tag flag, text of up to 12 characters, Eot. The answer is 41 bytes.
        _readRegex = new Regex($"^{Name}(?<currentLocation>[0-9PLU]{{3}})(?<frequency>[0-9]{{9}})(?<clarifierDirection>[\\+\\-]{{1}})(?<clarifierOffset>[0-9]{{4}})(?<clar>[01]{{1}})0(?<mode>[123456789ABCD]{{1}})[0-9]{{1}}(?<ctcssMode>[012]{{1}})00(?<phase>[012]{{1}})(?<tag>[01]{{1}})(?<text>[ -~]{{0,12}}){Constants.Eot}$", RegexOptions.Compiled);
    }

    /// <summary>
    /// The six-byte Read covers the three-character location between name and terminator.
    /// </summary>
    public override CatLength CatLength => new CatLength {
        Set = 41,
        Read = 6,
        Answer = 41
    };

    public override Generic.MemoryChannel Read(string location) {
        // The location is sent as given; a code that is not three characters changes the request
        // length away from Read.
        SerialPort.Write($"{Name}{location}{Constants.Eot}");
        var buffer = new byte[CatLength.Answer];
        var read = SerialPort.Read(buffer, 0, CatLength.Answer);
        // A record with fewer bytes throws here, which is why the text must arrive padded to its
        // full twelve characters.
        if (read != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, buffer);
        var input = Constants.Encoding.GetString(buffer);
        return Parse(input);
    }

    public override async Task<Generic.MemoryChannel> ReadAsync(string location, CancellationToken cancellationToken) {
        var buffer = Constants.Encoding.GetBytes($"{Name}{location}{Constants.Eot}");
        await SerialPort.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
        var inBuffer = new byte[CatLength.Answer];
        var read = await SerialPort.ReadAsync(inBuffer, 0, CatLength.Answer, cancellationToken);
        if (read != CatLength.Answer) throw new UnexpectedRadioResponseException(Name, inBuffer);
        var input = Constants.Encoding.GetString(inBuffer);
        return Parse(input);
    }

    private MemoryChannel Parse(string input) {
        var match = _readRegex.Match(input);
        if (!match.Success) throw new UnmatchedRadioResponseException(Name, input);
        // The location from the reply is kept as a string, so codes with P, L or U survive.
        var currentLocation = match.Result("${currentLocation}");
        var frequency = int.Parse(match.Result("${frequency}"));
        // The sign character is cast to ClarifierDirection below; the regex allows only + or -.
        var clarifierDirection = char.Parse(match.Result("${clarifierDirection}"));
        var clarifierOffset = int.Parse(match.Result("${clarifierOffset}"));
        // Clar and tag become true for the digit 1; the regex admits only 0 or 1 for both.
        var clar = int.Parse(match.Result("${clar}")) != 0;
        var mode = char.Parse(match.Result("${mode}"));
        // CTCSS and phase are parsed to integers, the codes that Ctcss and Phase take.
        var ctcssMode = int.Parse(match.Result("${ctcssMode}"));
        var phase = int.Parse(match.Result("${phase}"));
        var tag = int.Parse(match.Result("${tag}")) != 0;
        // The radio pads the text with spaces to 12 characters.
        var text = match.Result("${text}").TrimEnd();

        return new MemoryChannel {
            CurrentLocation = currentLocation,
            Frequency = frequency,
            ClarifierDirection = (ClarifierDirection) clarifierDirection,
            ClarifierOffset = clarifierOffset,
            Clar = clar,
            MemoryRadioMode = new MemoryRadioMode(mode),
            Ctcss = new Ctcss(ctcssMode),
            Phase = new Phase(phase),
            Tag = tag,
            Text = text
        };
    }
}
