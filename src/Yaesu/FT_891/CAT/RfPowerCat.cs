/*
 * Reads and sets the radio's output power level as a three-digit number over the serial CAT link,
 * in blocking and async forms. Read sends Name and Eot, expects exactly CatLength.Answer bytes and
 * parses the digits with the regex. Set writes the new level and then reads it back to confirm it,
 * while Write only sends.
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
    public class RfPowerCat : Generic.CAT.PowerControlCommand
    {
        readonly Regex _readRegex;

        public RfPowerCat(SerialPortStream serialPort) : base(serialPort)
        {
            // Exactly three digits are accepted, so a read yields 0 to 999, and int.Parse drops
            // leading zeros: "050" becomes 50.
            _readRegex = new Regex($"^{Name}(?<power>[0-9]{{3}}){Constants.Eot}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// The query is Name and Eot with no parameter; the set command and the answer both add the
        /// three digits.
        /// </summary>
        public override CatLength CatLength => new CatLength { Set = 6, Read = 3, Answer = 6 };

        public override int Read()
        {
            SerialPort.Write($"{Name}{Constants.Eot}");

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
            return int.Parse(read.Result("${power}"));
        }
        public override async Task<int> ReadAsync(CancellationToken cancellationToken)
        {
            var cmd = Constants.Encoding.GetBytes($"{Name}{Constants.Eot}");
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
            return int.Parse(read.Result("${power}"));
        }

        public override bool Set(int power)
        {
            // The :000 format pads to three digits, so 5 becomes "005"; power must be 0 to 999 for
            // the command to keep its six-byte Set length.
            var t1 = Constants.Encoding.GetBytes($"{Name}{power:000}{Constants.Eot}");
            SerialPort.Write(t1, 0, t1.Length);

            // Returns true only when the read-back level equals the request exactly; a short or
            // unmatched reply throws instead of returning false.
            return Read() == power;
        }
        public override async Task<bool> SetAsync(int power, CancellationToken cancellationToken)
        {
            var t1 = Constants.Encoding.GetBytes($"{Name}{power:000}{Constants.Eot}");
            await SerialPort.WriteAsync(t1, 0, t1.Length, cancellationToken);

            return (await ReadAsync(cancellationToken)) == power;
        }

        public override void Write(int power)
        {
            SerialPort.Write($"{Name}{power:000}{Constants.Eot}");
        }
        public override async Task WriteAsync(int power, CancellationToken cancellationToken)
        {
            var t1 = Constants.Encoding.GetBytes($"{Name}{power:000}{Constants.Eot}");
            await SerialPort.WriteAsync(t1, 0, t1.Length, cancellationToken);
        }
    }
}
