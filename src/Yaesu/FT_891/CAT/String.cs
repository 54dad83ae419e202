/*
 * Implements FT-891 versions of four CAT commands over a SerialPortStream: split, VFO swap,
 * transmit state and VFO-to-memory. Requests are the command's Name, an optional single-digit
 * value, and Constants.Eot. The split and transmit commands read a fixed-length answer, check its
 * length, match it against a compiled per-instance regex and then parse the digit. Their Set
 * methods send the new value and call Read to compare what the radio reports, while Write only
 * sends. The swap and memory commands only send and never read.
 */
using HamBook.Radios.Generic.CAT;
using RJCP.IO.Ports;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Yaesu.FT_891.CAT {
    /// <summary>
    /// Split command: the answer must be Name, one digit from 0 to 2, then Eot, and the digit
    /// becomes a SplitState through its int conversion.
    /// </summary>
    [Radio("Yaesu FT-891")]
    public class Ft891SplitCommand : HamBook.Radios.Generic.CAT.SplitCommand {
        private readonly Regex _readRegex;

        [SuppressMessage("Style", "IDE0090:new を簡略化できます", Justification = "<保留中>")]
        public Ft891SplitCommand(SerialPortStream serialPort) : base(serialPort) {
            // The pattern is built once per instance from Name and Constants.Eot and anchored at
            // both ends, so any extra or missing character makes the match fail.
            _readRegex = new Regex($"^{Name}(?<state>[012]){Constants.Eot}$",
                RegexOptions.Compiled);
        }

        /// <summary>
        /// Answer is the byte count Read requests from the port; CatLength.Set and CatLength.Read
        /// are not used within this class.
        /// </summary>
        public override CatLength CatLength => new CatLength { Set = 4, Answer = 4, Read = 3 };

        public override Generic.SplitState Read() {
            SerialPort.Write($"{Name}{Constants.Eot}");
            var answer = new byte[CatLength.Answer];
            // A single port Read may return fewer bytes than asked if the answer arrives in
            // pieces; any short count is treated as a bad response and throws with the raw bytes.
            if (SerialPort.Read(answer, 0, CatLength.Answer) != CatLength.Answer) {
                throw new UnexpectedRadioResponseException(Name, answer);
            }

            var catValue = Constants.Encoding.GetString(answer);
            var match = _readRegex.Match(catValue);
            // A full-length answer that does not fit the pattern, such as a reply to another
            // command, throws UnmatchedRadioResponseException with the decoded text.
            if (!match.Success) {
                throw new UnmatchedRadioResponseException(Name, catValue);
            }

            // Example: a matched digit "2" parses to 2 and converts implicitly to a SplitState
            // whose string form is "+5kHz".
            return int.Parse(match.Result("${state}"));
        }

        /// <summary>
        /// Same exchange as Read, but it encodes the request explicitly with Constants.Encoding and
        /// passes the cancellation token to both the write and the read.
        /// </summary>
        public override async Task<Generic.SplitState> ReadAsync(CancellationToken cancellationToken) {
            var request = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
            await SerialPort.WriteAsync(request, 0, request.Length, cancellationToken);
            var answer = new byte[CatLength.Answer];
            if (await SerialPort.ReadAsync(answer, 0, CatLength.Answer, cancellationToken) !=
                CatLength.Answer) {
                throw new UnexpectedRadioResponseException(Name, answer);
            }

            var catValue = Constants.Encoding.GetString(answer);
            var match = _readRegex.Match(catValue);
            if (!match.Success) {
                throw new UnmatchedRadioResponseException(Name, catValue);
            }

            return int.Parse(match.Result("${state}"));
        }

        public override bool Set(Generic.SplitState state) {
            // (int)state goes through SplitState's int conversion, so the radio receives the raw
            // code. Read then sends a fresh query and compares the reported code with the
            // requested one, so true means the radio confirmed the change. The string goes to the
            // port's own Write, which encodes it with the port's Encoding setting.
            SerialPort.Write($"{Name}{(int)state}{Constants.Eot}");
            return Read().State == state.State;
        }

        public override async Task<bool> SetAsync(Generic.SplitState state, CancellationToken cancellationToken) {
            var request = Constants.Encoding.GetBytes($"{Name}{(int)state}{Constants.Eot}");
            await SerialPort.WriteAsync(request, 0, request.Length, cancellationToken);
            return (await ReadAsync(cancellationToken)).State == state.State;
        }

        /// <summary>
        /// Sends the same request as Set but reads nothing back, so it reports neither success nor
        /// failure.
        /// </summary>
        public override void Write(Generic.SplitState state) => SerialPort.Write($"{Name}{(int)state}{Constants.Eot}");

        public override async Task WriteAsync(Generic.SplitState state, CancellationToken cancellationToken) {
            var request = Constants.Encoding.GetBytes($"{Name}{(int)state}{Constants.Eot}");
            await SerialPort.WriteAsync(request, 0, request.Length, cancellationToken);
        }
    }

    /// <summary>
    /// Swap command: sends only Name and Eot and reads nothing, so CatLength gives only the request
    /// length.
    /// </summary>
    [Radio("Yaesu FT-891")]
    public class Ft891SwapCommand : HamBook.Radios.Generic.CAT.SwapVfoCommand {
        public Ft891SwapCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override CatLength CatLength => new CatLength { Set = 3 };

        public override void Set() => SerialPort.Write($"{Name}{Constants.Eot}");

        public override async Task WriteAsync(CancellationToken cancellationToken) {
            var request = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
            await SerialPort.WriteAsync(request, 0, request.Length, cancellationToken);
        }
    }

    /// <summary>
    /// Transmit state command: same exchange as the split command, but the answer digit may be 0 to
    /// 9 and is cast directly to TxState rather than checked against a table.
    /// </summary>
    [Radio("Yaesu FT-891")]
    public class Ft891TransmitCommand : HamBook.Radios.Generic.CAT.TxWattCommand {
        private readonly Regex _readRegex;

        [SuppressMessage("Style", "IDE0090:new を簡略化できます", Justification = "<保留中>")]
        public Ft891TransmitCommand(SerialPortStream serialPort) : base(serialPort) {
            _readRegex = new Regex($"^{Name}(?<state>[0-9]){Constants.Eot}$",
                RegexOptions.Compiled);
        }

        public override CatLength CatLength => new CatLength { Set = 4, Read = 3, Answer = 4 };

        public override Generic.TxState Read() {
            SerialPort.Write($"{Name}{Constants.Eot}");
            var answer = new byte[CatLength.Answer];
            if (SerialPort.Read(answer, 0, CatLength.Answer) != CatLength.Answer) {
                throw new UnexpectedRadioResponseException(Name, answer);
            }

            var catValue = Constants.Encoding.GetString(answer);
            var match = _readRegex.Match(catValue);
            if (!match.Success) {
                throw new UnmatchedRadioResponseException(Name, catValue);
            }

            return (Generic.TxState)int.Parse(match.Result("${state}"));
        }

        public override async Task<Generic.TxState> ReadAsync(CancellationToken cancellationToken) {
            var request = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
            await SerialPort.WriteAsync(request, 0, request.Length, cancellationToken);
            var answer = new byte[CatLength.Answer];
            if (await SerialPort.ReadAsync(answer, 0, CatLength.Answer, cancellationToken) !=
                CatLength.Answer) {
                throw new UnexpectedRadioResponseException(Name, answer);
            }

            var catValue = Constants.Encoding.GetString(answer);
            var match = _readRegex.Match(catValue);
            if (!match.Success) {
                throw new UnmatchedRadioResponseException(Name, catValue);
            }

            return (Generic.TxState)int.Parse(match.Result("${state}"));
        }

        public override bool Set(Generic.TxState state) {
            // Unlike the split command's synchronous Set, this encodes the request with
            // Constants.Encoding and writes bytes, so the sync and async paths send identically
            // encoded requests.
            var stateDisplay = Constants.Encoding.GetBytes($"{Name}{(int)state}{Constants.Eot}");
            SerialPort.Write(stateDisplay, 0, stateDisplay.Length);

            // Read issues its own query, and the result is true only when the TxState the radio
            // reports equals the one just sent.
            return Read() == state;
        }

        public override async Task<bool> SetAsync(Generic.TxState state, CancellationToken cancellationToken) {
            var request = Constants.Encoding.GetBytes($"{Name}{(int)state}{Constants.Eot}");
            await SerialPort.WriteAsync(request, 0, request.Length, cancellationToken);
            return await ReadAsync(cancellationToken) == state;
        }

        /// <summary>
        /// Unlike Set in this class, Write hands the string to the port's Write and does not read
        /// back.
        /// </summary>
        public override void Write(Generic.TxState state) => SerialPort.Write($"{Name}{(int)state}{Constants.Eot}");

        public override async Task WriteAsync(Generic.TxState state, CancellationToken cancellationToken) {
            var request = Constants.Encoding.GetBytes($"{Name}{(int)state}{Constants.Eot}");
            await SerialPort.WriteAsync(request, 0, request.Length, cancellationToken);
        }
    }

    /// <summary>
    /// VFO-to-memory command: a bare request of Name and Eot with no reply read, shaped like the
    /// swap command.
    /// </summary>
    [Radio("Yaesu FT-891")]
    public class Ft891VfoToMemoryCommand : HamBook.Radios.Generic.CAT.VfoToMemoryCommand {
        public Ft891VfoToMemoryCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override CatLength CatLength => new CatLength { Set = 3 };

        public override void Set() => SerialPort.Write($"{Name}{Constants.Eot}");

        public override async Task WriteAsync(CancellationToken cancellationToken) {
            var request = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
            await SerialPort.WriteAsync(request, 0, request.Length, cancellationToken);
        }
    }
}
