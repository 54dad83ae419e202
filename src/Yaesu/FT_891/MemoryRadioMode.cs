/*
 * Maps FT-891 operating modes between display names and single-character codes in both directions,
 * and lists all twelve. Each constructor fills both properties from one of them, and unknown input
 * throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace HamBook.Radios.Yaesu.FT_891
{
    [Radio("Yaesu FT-891")]
    [XmlRoot(Namespace = "Yaesu FT-891")]
    public class MemoryRadioMode : Generic.MemoryRadioMode
    {
        /// <summary>
        /// Parameterless, as XmlSerializer requires; Code and Name stay unset.
        /// </summary>
        public MemoryRadioMode()
        {
        }

        /// <summary>
        /// Example: "FM-N" gives Code 'B'; a name outside the list, including one in different
        /// case, throws ArgumentException.
        /// </summary>
        public MemoryRadioMode(string name)
        {
            Name = name;
            Code = NameToCode(name);
        }

        public MemoryRadioMode(char code)
        {
            Code = code;
            Name = CodeToName(code);
        }

        /// <summary>
        /// Codes and Names list the same modes in the same order, so position i of one matches
        /// position i of the other; 'A' is not among the codes.
        /// </summary>
        public override IEnumerable<char> Codes
        {
            get
            {
                foreach (char c in new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', 'B', 'C', 'D' })
                {
                    yield return c;
                }
            }
        }

        public override IEnumerable<string> Names
        {
            get
            {
                foreach (string s in new string[] { "LSB", "USB", "CW", "FM", "AM", "RTTY-LSB", "CW-R", "DATA-LSB", "RTTY-USB", "FM-N", "DATA-USB", "AM-N" })
                {
                    yield return s;
                }
            }
        }

        public override char Code { get; set; }

        public override string Name { get; set; }

        public override char NameToCode(string name)
        {
            return name switch
            {
                "LSB" => '1',
                "USB" => '2',
                "CW" => '3',
                "FM" => '4',
                "AM" => '5',
                "RTTY-LSB" => '6',
                "CW-R" => '7',
                "DATA-LSB" => '8',
                "RTTY-USB" => '9',
                "FM-N" => 'B',
                "DATA-USB" => 'C',
                "AM-N" => 'D',
                _ => throw new ArgumentException()
            };
        }

        /// <summary>
        /// Inverse of NameToCode: '9' gives "RTTY-USB", and any other character, including 'A' or a
        /// lowercase letter, throws.
        /// </summary>
        public override string CodeToName(char code)
        {
            return code switch
            {
                '1' => "LSB",
                '2' => "USB",
                '3' => "CW",
                '4' => "FM",
                '5' => "AM",
                '6' => "RTTY-LSB",
                '7' => "CW-R",
                '8' => "DATA-LSB",
                '9' => "RTTY-USB",
                'B' => "FM-N",
                'C' => "DATA-USB",
                'D' => "AM-N",
                _ => throw new ArgumentException()
            };
        }
    }
}
