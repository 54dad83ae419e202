/*
 * Reads and changes an on/off state of the radio by exchanging command strings on the serial port
 * held by the base class, with a blocking and an async form of each call. Every message is Name, a
 * fixed "0", an optional state digit and Eot. Read and ReadAsync send the query, take exactly
 * CatLength.Answer bytes back and extract the digit with a regex. Set and SetAsync send the new
 * state and then call the matching read to confirm it, while Write and WriteAsync only send.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RJCP.IO.Ports;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;

namespace HamBook.Radios.Yaesu.FT_891.CAT
{
    [Radio("Yaesu FT-891")]
    public class IpoCat : Generic.CAT.PreAmpIpoCommand
    {
        /// <summary>
        /// Built once per instance and anchored at both ends, so the reply must be exactly Name,
        /// "0", one 0 or 1 digit and Eot, with nothing before or after.
        /// </summary>
        readonly Regex _readRegex;

        public IpoCat(SerialPortStream serialPort) : base(serialPort)
        {
            _readRegex = new Regex($"^{Name}0(?<state>[01]){Constants.Eot}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// Lengths in bytes: a query is Name, "0" and Eot, while a set command and the reply each
        /// add one state digit, so Answer is one longer than Read.
        /// </summary>
        public override CatLength CatLength => new CatLength { Set = 5, Read = 4, Answer = 5 };

        public override IpoState Read()
        {
            SerialPort.Write($"{Name}0{Constants.Eot}");

            var catResponse = new Byte[CatLength.Answer];
            if(SerialPort.Read(catResponse, 0, CatLength.Answer) != CatLength.Answer)
            {
                //Something went wrong, the answer is not in the right format.
                // Serial port timeout due to radio busy/freeze?
                throw new UnexpectedRadioResponseException(Name, catResponse);
            }
            string result = Constants.Encoding.GetString(catResponse);

            var read = _readRegex.Match(result);
            if (!read.Success) throw new UnmatchedRadioResponseException(Name, result);
            // The digit is cast straight to IpoState, so the enum's numeric values must equal the
            // radio's digits; a reply of Name, "01" and Eot becomes (IpoState)1.
            return (IpoState)int.Parse(read.Result("${state}"));
        }
        public override async Task<IpoState> ReadAsync(CancellationToken cancellationToken)
        {
            var cmd = Constants.Encoding.GetBytes($"{Name}0{Constants.Eot}");
            await SerialPort.WriteAsync(cmd, 0, cmd.Length, cancellationToken);

            var catResponse = new Byte[CatLength.Answer];
            if(await SerialPort.ReadAsync(catResponse, 0, CatLength.Answer, cancellationToken) != CatLength.Answer)
            {
                //Something went wrong, the answer is not in the right format.
                // Serial port timeout due to radio busy/freeze?
                throw new UnexpectedRadioResponseException(Name, catResponse);
            }
            string result = Constants.Encoding.GetString(catResponse);

            var read = _readRegex.Match(result);
            if (!read.Success) throw new UnmatchedRadioResponseException(Name, result);
            return (IpoState)int.Parse(read.Result("${state}"));
        }

        public override bool Set(IpoState ipoState)
        {
            // The (int) cast sends the enum's numeric value, which must be a single digit to keep
            // the command at CatLength.Set bytes.
            var t = Constants.Encoding.GetBytes($"{Name}0{(int)ipoState}{Constants.Eot}");
            SerialPort.Write(t, 0, t.Length);

            // Returns true only when the read-back state equals the request; a short or unmatched
            // reply throws instead of returning false.
            return Read() == ipoState;
        }
        public override async Task<bool> SetAsync(IpoState ipoState, CancellationToken cancellationToken)
        {
            var t = Constants.Encoding.GetBytes($"{Name}0{(int)ipoState}{Constants.Eot}");
            await SerialPort.WriteAsync(t, 0, t.Length, cancellationToken);

            return (await ReadAsync(cancellationToken)) == ipoState;
        }

        public override void Write(IpoState ipoState)
        {
            SerialPort.Write($"{Name}0{(int)ipoState}{Constants.Eot}");
        }
        public override async Task WriteAsync(IpoState ipoState, CancellationToken cancellationToken)
        {
            var t = Constants.Encoding.GetBytes($"{Name}0{(int)ipoState}{Constants.Eot}");
            await SerialPort.WriteAsync(t, 0, t.Length, cancellationToken);
        }
    }
}
