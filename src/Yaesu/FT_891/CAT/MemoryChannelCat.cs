/*
 * Reads and writes one memory channel of the radio as a fixed-width CAT record. Compose turns an
 * FT-891 MemoryChannel, built from the generic channel passed in, into location, nine-digit
 * frequency, clarifier sign, offset and flag, mode code, CTCSS and phase modes, tag and padded
 * text. Parse reverses this with the regex built in the constructor and fills a new MemoryChannel.
 * Read and ReadAsync send Name plus a location and parse exactly CatLength.Answer bytes. Set and
 * SetAsync write the record and read the same location back to confirm it, while Write and
 * WriteAsync only send.
 */
using System;
using System.Runtime.CompilerServices;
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
    public class MemoryChannelCat : Generic.CAT.MemoryTagCommand
    {
        readonly Regex _readRegex;

        public MemoryChannelCat(SerialPortStream serialPort) : base(serialPort)
        {
            // Both the literal 0 after the clarifier flag and the 00 before the phase are fixed in
            // both directions. The digit after the mode is accepted as any digit here but always
            // sent as 1. Text is 0 to 12 printable characters; the space padding that Compose adds
            // comes back as part of it and Parse trims it off.
            _readRegex = new Regex($"^{Name}(?<currentLocation>[0-9PLU]{{3}})(?<frequency>[0-9]{{9}})(?<clarifierDirection>[\\+\\-]{{1}})(?<clarifierOffset>[0-9]{{4}})(?<clar>[01]{{1}})0(?<mode>[123456789ABCD]{{1}})[0-9]{{1}}(?<ctcss>[012]{{1}})00(?<phase>[012]{{1}})(?<tag>[01]{{1}})(?<text>[ -~]{{0,12}}){Constants.Eot}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// The fields Compose places between Name and Eot take 38 characters, which with Name and
        /// Eot give the 41-byte Set and Answer; a read request carries only the three-character
        /// location.
        /// </summary>
        public override CatLength CatLength => new CatLength { Set = 41, Read = 6, Answer = 41 };

        public override Generic.MemoryChannel Read(string location)
        {
            // The location string goes out unchecked; the reply regex then requires three
            // characters from 0-9, P, L or U in that position.
            SerialPort.Write($"{Name}{location}{Constants.Eot}");

            var catResponse = new Byte[CatLength.Answer];
            if(SerialPort.Read(catResponse, 0, CatLength.Answer) != CatLength.Answer)
            {
                //Something went wrong, the answer is not in the right format.
                // Serial port timeout due to radio busy/freeze?
                throw new UnexpectedRadioResponseException(Name, catResponse);
            }
            string result = Constants.Encoding.GetString(catResponse);
            return Parse(result);
        }
        public override async Task<Generic.MemoryChannel> ReadAsync(string location, CancellationToken cancellationToken)
        {
            var cmd = Constants.Encoding.GetBytes($"{Name}{location}{Constants.Eot}");
            await SerialPort.WriteAsync(cmd, 0, cmd.Length, cancellationToken);

            var catResponse = new Byte[CatLength.Answer];
            if(await SerialPort.ReadAsync(catResponse, 0, CatLength.Answer, cancellationToken) != CatLength.Answer)
            {
                //Something went wrong, the answer is not in the right format.
                // Serial port timeout due to radio busy/freeze?
                throw new UnexpectedRadioResponseException(Name, catResponse);
            }
            string result = Constants.Encoding.GetString(catResponse);
            return Parse(result);

        }

		
        public override bool Set(Generic.MemoryChannel channel)
        {
            var cmd = Compose(new MemoryChannel(channel));
            var t = Constants.Encoding.GetBytes(cmd);
            SerialPort.Write(t, 0, t.Length);

            // Equals compares the parsed FT-891 channel with the caller's generic one, so the
            // result depends on that override, and text changed by trimming or padding can make it
            // false.
            return Read(channel.CurrentLocation).Equals(channel);
		}
		
        public override async Task<bool> SetAsync(Generic.MemoryChannel channel, CancellationToken cancellationToken)
        {
            var cmd = Compose(new MemoryChannel(channel));
            var t = Constants.Encoding.GetBytes(cmd);
            await SerialPort.WriteAsync(t, 0, t.Length, cancellationToken);

            return (await ReadAsync(channel.CurrentLocation, cancellationToken)).Equals(channel);
        }
        

        /// <summary>
        /// Example: a Frequency of 7074000 is written as "007074000" and a ClarifierOffset of 50 as
        /// "0050". The -12 alignment pads Text with spaces but never shortens it, so Text must be
        /// at most 12 characters to keep the record at CatLength.Set.
        /// </summary>
        string Compose(MemoryChannel channel) => $"{Name}{channel.CurrentLocation}{channel.Frequency:000000000}{(char)channel.ClarifierDirection}{channel.ClarifierOffset:0000}{(channel.Clar ? 1 : 0)}0{channel.MemoryRadioMode.Code}1{(int)channel.Ctcss.Mode}00{(int)channel.Phase.Mode}{(channel.Tag ? 1 : 0)}{channel.Text,-12}{Constants.Eot}";

        MemoryChannel Parse(string input)
        {
            var read = _readRegex.Match(input);
            if (!read.Success) throw new UnmatchedRadioResponseException(Name, input);
            var currentLocation = read.Result("${currentLocation}");
            // Nine digits are at most 999,999,999, which fits in an int, so this parse cannot
            // overflow.
            var frequency = int.Parse(read.Result("${frequency}"));
            var sign = char.Parse(read.Result("${clarifierDirection}"));
            var clarifierOffset = int.Parse(read.Result("${clarifierOffset}"));
            var clar = int.Parse(read.Result("${clar}")) != 0;
            var mode = char.Parse(read.Result("${mode}"));
            var ctcss = int.Parse(read.Result("${ctcss}"));
            var phase = int.Parse(read.Result("${phase}"));
            var tag = int.Parse(read.Result("${tag}")) != 0;
            var text = read.Result("${text}").TrimEnd();

            return new MemoryChannel
            {
                CurrentLocation = currentLocation,
                Frequency = frequency,
                ClarifierDirection = (ClarifierDirection)sign,
                ClarifierOffset = clarifierOffset,
                Clar = clar,
                MemoryRadioMode = new MemoryRadioMode(mode),
                Ctcss = new Ctcss(ctcss),
                Phase = new Phase(phase),
                Tag = tag,
                Text = text
            };

        }

        public override void Write(Generic.MemoryChannel channel)
        {
            var cmd = Compose(new MemoryChannel(channel));
            var t = Constants.Encoding.GetBytes(cmd);
            SerialPort.Write(t, 0, t.Length);
        }

        public override async Task WriteAsync(Generic.MemoryChannel channel, CancellationToken cancellationToken)
        {
            var cmd = Compose(new MemoryChannel(channel));
            var t = Constants.Encoding.GetBytes(cmd);
            await SerialPort.WriteAsync(t, 0, t.Length, cancellationToken);
        }
    }
}
