/*
 * Protocol constants for the FT-891 command classes, with a compiled pattern that checks and
 * splits an information response.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace HamBook.Radios.Yaesu.FT_891
{
    public class Constants
    {
        public static Encoding Encoding => Encoding.ASCII;

        public const int BufferSize = 4096;

        public static char Eot = ';';

        public const char UnknownCommandResponse = '?';

        public const int PowerOnDelay = 1_500;

        public const int TimeToWarm = 5_000;

        public const string Id = "0650";

        public const int MaxTagCharacters = 12;

        public static int SquelchMinStep = 5;

        /// <summary>
        /// Eot is interpolated here, so it must be initialised first, which static field order
        /// ensures; the anchored pattern captures bank, frequency, clarifier fields, mode, storage,
        /// CTCSS mode and phase.
        /// </summary>
        public static Regex InformationRegex = new Regex($"^IF(?<radioBank>[0-9PLU]{{3}})(?<frequency>[0-9]{{9}})(?<clarifierDirection>[\\+\\-]{{1}})(?<clarifierOffset>[0-9]{{4}})(?<clar>[01]{{1}})0(?<mode>[123456789ABCD]{{1}})(?<storage>[0125]{{1}})(?<ctcssMode>[012]{{1}})00(?<phase>[012]{{1}}){Eot}$", RegexOptions.Compiled);
    }
}
