/*
 * Reads, sets and writes the FT-891 auto-information state over the serial port, and parses
 * information strings into Generic.Information. Read writes the bare query, reads exactly
 * CatLength.Answer bytes, decodes them with Constants.Encoding and matches them against
 * _readRegex; ReadAsync does the same with cancellation. Set and SetAsync send the state digit and
 * then call the matching read to confirm it, while Write and WriteAsync only send. Parse works on
 * a string the caller already holds and never touches the port.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT
{
    [Radio("Yaesu FT-891")]
    public class InformationCommand : Generic.CAT.AutoInformationCommand
    {
        private readonly Regex _readRegex;

        public InformationCommand(SerialPortStream serialPort) : base(serialPort)
        {
            // Anchored at both ends, so the whole answer must be Name, one digit 0 or 1, and Eot;
            // any extra or missing character fails the match.
            _readRegex = new Regex($"^{Name}(?<state>[01]){Constants.Eot}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// Answer is the byte count each read waits for, and it must equal the length of a reply
        /// matching _readRegex, which is one character more than the Read query.
        /// </summary>
        public override CatLength CatLength => new CatLength(){Set = 4, Read = 3, Answer = 4};

        public override Generic.InformationState Read()
        {
            SerialPort.Write($"{Name}{Constants.Eot}");
            var answer = new byte[CatLength.Answer];
            // A read that returns fewer than Answer bytes throws with the partial buffer rather
            // than parsing it.
            if (SerialPort.Read(answer, 0, CatLength.Answer) != CatLength.Answer)
            {
                throw new UnexpectedRadioResponseException(Name, answer);
            }

            var response = Constants.Encoding.GetString(answer);
            var match = _readRegex.Match(response);
            if (!match.Success)
            {
                throw new UnmatchedRadioResponseException(Name, response);
            }

            // The captured digit is cast straight to the enum, so "1" yields the InformationState
            // whose value is 1.
            return (Generic.InformationState) int.Parse(match.Result("${state}"));
        }

        public override async Task<Generic.InformationState> ReadAsync(CancellationToken cancellationToken)
        {
            var writeBytes = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
            await SerialPort.WriteAsync(writeBytes, 0, writeBytes.Length, cancellationToken);
            var buffer = new byte[CatLength.Answer];
            if (await SerialPort.ReadAsync(buffer, 0, CatLength.Answer, cancellationToken) != CatLength.Answer)
            {
                throw new UnexpectedRadioResponseException(Name, buffer);
            }

            var input = Constants.Encoding.GetString(buffer);
            var match = _readRegex.Match(input);
            if (!match.Success)
            {
                throw new UnmatchedRadioResponseException(Name, input);
            }

            return (Generic.InformationState) int.Parse(match.Result("${state}"));
        }

        public override bool Set(Generic.InformationState state)
        {
            SerialPort.Write($"{Name}{(int) state}{Constants.Eot}");
            // Confirms with a second round trip. It returns true only when the state read back
            // equals the one requested, and a bad reply throws from Read instead of returning
            // false.
            return Read() == state;
        }

        public override async Task<bool> SetAsync(Generic.InformationState state, CancellationToken cancellationToken)
        {
            var writeBytes = Constants.Encoding.GetBytes($"{Name}{(int) state}{Constants.Eot}");
            await SerialPort.WriteAsync(writeBytes, 0, writeBytes.Length, cancellationToken);
            return await ReadAsync(cancellationToken) == state;
        }

        public override Generic.Information Parse(string input)
        {
            var match = Constants.InformationRegex.Match(input);
            if (!match.Success)
            {
                throw new UnmatchedRadioResponseException(Name, input);
            }

            var radioBank = int.Parse(match.Result("${radioBank}"));
            var frequency = int.Parse(match.Result("${frequency}"));
            var clarifierDirection = char.Parse(match.Result("${clarifierDirection}"));
            var clarifierOffset = int.Parse(match.Result("${clarifierOffset}"));
            // Any nonzero value counts as on, so 0 gives false and 1 gives true.
            var clar = int.Parse(match.Result("${clar}")) != 0;
            var mode = char.Parse(match.Result("${mode}"));
            var storage = int.Parse(match.Result("${storage}"));
            var ctcssMode = int.Parse(match.Result("${ctcssMode}"));
            var phase = int.Parse(match.Result("${phase}"));
            // ClarifierDirection takes the raw character as its enum value. Storage takes the
            // code through the int conversion. An unknown mode character throws in the RadioMode
            // constructor.
            var information = new Generic.Information
            {
                RadioBank = radioBank,
                Frequency = frequency,
                ClarifierDirection = (Generic.ClarifierDirection) clarifierDirection,
                ClarifierOffset = clarifierOffset,
                Clar = clar,
                RadioMode = new RadioMode(mode),
                Storage = (Generic.RadioStorage) storage,
                Ctcss = new Generic.Ctcss(ctcssMode),
                Phase = new Generic.Phase(phase)
            };
            return information;
        }

        /// <summary>
        /// Sends the same bytes as Set but returns without reading, so nothing confirms that the
        /// radio took the state.
        /// </summary>
        public override void Write(Generic.InformationState state)
        {
            SerialPort.Write($"{Name}{(int) state}{Constants.Eot}");
        }

        public override async Task WriteAsync(Generic.InformationState state, CancellationToken cancellationToken)
        {
            var command = Constants.Encoding.GetBytes($"{Name}{(int) state}{Constants.Eot}");
            await SerialPort.WriteAsync(command, 0, command.Length, cancellationToken);
        }
    }
}
