/*
 * Reads and sets the radio's squelch level over the serial CAT link, in blocking and async forms.
 * Every message is Name, a fixed "0", an optional three-digit level and Eot. Reads expect exactly
 * CatLength.Answer bytes and extract the level with the regex. Set writes the level and reads it
 * back to confirm it, Write only sends, and GetDefault returns Constants.SquelchMinStep.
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
    public class SquelchCat : Generic.CAT.SquelchCommand
    {
        readonly Regex _readRegex;

        public SquelchCat(SerialPortStream serialPort) : base(serialPort)
        {
            // The reply must hold the fixed "0" and then exactly three digits, so a read yields 0
            // to 999.
            _readRegex = new Regex($"^{Name}0(?<squelch>[0-9]{{3}}){Constants.Eot}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// A query is Name, "0" and Eot; the set command and the answer each add the three level
        /// digits.
        /// </summary>
        public override CatLength CatLength => new CatLength { Set = 7, Answer = 7, Read = 4 };

        public override int GetDefault()
        {
            return Constants.SquelchMinStep;
        }
        public override int Read()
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
            return int.Parse(read.Result("${squelch}"));
        }
        public override async Task<int> ReadAsync(CancellationToken cancellationToken)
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
            return int.Parse(read.Result("${squelch}"));
        }

        public override bool Set(int level)
        {
            // The :000 format pads the level, so 25 is sent as "0025" after Name; level must be 0
            // to 999 to keep the seven-byte Set length.
            SerialPort.Write($"{Name}0{level:000}{Constants.Eot}");

            // Returns true only when the read-back level equals the request; a short or unmatched
            // reply throws instead of returning false.
            return Read() == level;
        }
        public override async Task<bool> SetAsync(int level, CancellationToken cancellationToken)
        {
            var t = Constants.Encoding.GetBytes($"{Name}0{level:000}{Constants.Eot}");
            await SerialPort.WriteAsync(t, 0, t.Length, cancellationToken);

            return (await ReadAsync(cancellationToken)) == level;
        }

        public override void Write(int level)
        {
            SerialPort.Write($"{Name}0{level:000}{Constants.Eot}");
        }
        public override async Task WriteAsync(int level, CancellationToken cancellationToken)
        {
            var t = Constants.Encoding.GetBytes($"{Name}0{level:000}{Constants.Eot}");
            await SerialPort.WriteAsync(t, 0, t.Length, cancellationToken);
        }
    }
}
