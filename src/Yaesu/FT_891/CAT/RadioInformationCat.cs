/*
 * Queries one read-only status flag of the radio, chosen by RadioInformationType, and reports
 * whether it is set. Read sends Name with the type's one-character code and Eot, checks that the
 * reply names the same code, and returns true when the state digit is 1. The two P1 overloads
 * translate between the five types and their codes in both directions.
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
    public class RadioInformationCat : Generic.CAT.RadioInformationCommand
    {
        readonly Regex _readRegex;
        public RadioInformationCat(SerialPortStream serialPort) : base(serialPort)
        {
            _readRegex = new Regex($"^{Name}(?<type>[034AB]{{1}})(?<state>[01]{{1}}){Constants.Eot}$", RegexOptions.Compiled);
        }
        /// <summary>
        /// The reply is Name, type code, state digit and Eot, one byte longer than the query.
        /// </summary>
        public override CatLength CatLength => new CatLength { Answer = 5, Read = 4 }; //command can't be set

        public override bool Read(RadioInformationType type)
        {
            SerialPort.Write($"{Name}{P1(type)}{Constants.Eot}");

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
            // A reply for another type, such as 'B' after asking for TX_LED ('A'), throws
            // ArgumentException instead of returning the other flag's state.
            if (P1(char.Parse(read.Result("${type}"))) != type) throw new ArgumentException();
            return int.Parse(read.Result("${state}")) == 1;
        }

        static RadioInformationType P1(char type)
        {
            switch (type)
            {
                case '0': return RadioInformationType.HI_SWR;
                case '3': return RadioInformationType.REC;
                case '4': return RadioInformationType.PLAY;
                case 'A': return RadioInformationType.TX_LED;
                case 'B': return RadioInformationType.RX_LED;
                default: throw new ArgumentException();
            }
        }

        /// <summary>
        /// Must stay the exact inverse of the char overload; a new type needs a case in both and a
        /// matching character in the reply regex.
        /// </summary>
        static char P1(RadioInformationType type)
        {
            switch (type)
            {
                case RadioInformationType.HI_SWR: return '0';
                case RadioInformationType.REC: return '3';
                case RadioInformationType.PLAY: return '4';
                case RadioInformationType.TX_LED: return 'A';
                case RadioInformationType.RX_LED: return 'B';
                default: throw new ArgumentException();
            }
        }
    }
}
