/*
 * Starts, stops and reads the radio's scan state, with blocking calls only. Read sends Name and
 * Eot and maps the single reply digit 0, 1 or 2 to OFF, UP or DOWN. Set writes the matching digit
 * and then calls Read to confirm it.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using RJCP.IO.Ports;
using HamBook.Radios.Generic;
using HamBook.Radios.Generic.CAT;

namespace HamBook.Radios.Yaesu.FT_891.CAT
{
    [Radio("Yaesu FT-891")]
    public class ScanCat : Generic.CAT.ScanCommand
    {
        readonly Regex _readRegex;

        public ScanCat(SerialPortStream serialPort) : base(serialPort)
        {
            _readRegex = new Regex($"^{Name}(?<state>[012]){Constants.Eot}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// A set command and the answer are Name, one digit and Eot; the query has no digit.
        /// </summary>
        public override CatLength CatLength => new CatLength { Set = 4, Answer = 4, Read = 3 };

        public override ScanState Read()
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
            switch (char.Parse(read.Result("${state}")))
            {
                case '0': return ScanState.OFF;
                case '1': return ScanState.UP;
                case '2': return ScanState.DOWN;
                default: return ScanState.NONE;
            }
        }

        /// <summary>
        /// Only OFF, UP and DOWN send a command; any other state writes nothing, and the result is
        /// just the comparison with the state Read reports.
        /// </summary>
        public override bool Set(ScanState state)
        {
            switch (state)
            {
                case ScanState.OFF: SerialPort.Write($"{Name}0{Constants.Eot}"); break;
                case ScanState.UP: SerialPort.Write($"{Name}1{Constants.Eot}"); break;
                case ScanState.DOWN: SerialPort.Write($"{Name}2{Constants.Eot}"); break;
            }

            return Read() == state;
        }
    }
}
