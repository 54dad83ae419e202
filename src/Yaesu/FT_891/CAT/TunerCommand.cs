/*
 * Reads, sets and writes the FT-891 tuner state through CAT commands on the serial port. The read
 * methods send the bare query, wait for exactly CatLength.Answer bytes and match them against
 * _readRegex before casting the digit to TunerState. Set and SetAsync send the state after a fixed
 * "00" prefix and then re-read to confirm it; Write and WriteAsync send the same command without
 * reading.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RJCP.IO.Ports;

namespace HamBook.Radios.Yaesu.FT_891.CAT
{
    [Radio("Yaesu FT-891")]
    public class TunerCommand : Generic.CAT.AntennaTunerCommand
    {
        private readonly Regex _readRegex;

        public TunerCommand(SerialPortStream serialPort) : base(serialPort)
        {
            // The reply must be Name, the literal 00, one digit from 0 to 2, and Eot, with nothing
            // before or after.
            _readRegex = new Regex($"^{Name}00(?<state>[012]){Constants.Eot}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// Set and Answer are both 6 because a set command and a reply share the same layout: Name,
        /// 00, a digit, and Eot.
        /// </summary>
        public override CatLength CatLength => new CatLength(){Set = 6, Read = 3, Answer = 6};

        public override Generic.TunerState Read()
        {
            SerialPort.Write($"{Name}{Constants.Eot}");
            var answer = new byte[CatLength.Answer];
            // A short read throws with the raw bytes before any decoding.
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

            return (Generic.TunerState) int.Parse(match.Result("${state}"));
        }

        public override async Task<Generic.TunerState> ReadAsync(CancellationToken cancellationToken)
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

            return (Generic.TunerState) int.Parse(match.Result("${state}"));
        }

        public override bool Set(Generic.TunerState tunerState)
        {
            // For a TunerState of value 1 this encodes Name, "001" and Eot.
            var command = Constants.Encoding.GetBytes($"{Name}00{(int) tunerState}{Constants.Eot}");
            SerialPort.Write(command, 0, command.Length);
            // Returns true only when the state read back matches; a malformed reply throws instead
            // of returning false.
            return Read() == tunerState;
        }

        public override async Task<bool> SetAsync(Generic.TunerState tunerState, CancellationToken cancellationToken)
        {
            var writeBytes = Constants.Encoding.GetBytes($"{Name}00{(int) tunerState}{Constants.Eot}");
            await SerialPort.WriteAsync(writeBytes, 0, writeBytes.Length, cancellationToken);
            return await ReadAsync(cancellationToken) == tunerState;
        }

        public override void Write(Generic.TunerState tunerState)
        {
            // Sends the same command as Set without confirming it.
            SerialPort.Write($"{Name}00{(int) tunerState}{Constants.Eot}");
        }

        public override async Task WriteAsync(Generic.TunerState tunerState, CancellationToken cancellationToken)
        {
            var command = Constants.Encoding.GetBytes($"{Name}00{(int) tunerState}{Constants.Eot}");
            await SerialPort.WriteAsync(command, 0, command.Length, cancellationToken);
        }
    }
}
