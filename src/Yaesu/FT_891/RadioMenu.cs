/*
 * Describes the FT-891 menu. Indices lists every menu number it knows, grouped by hundreds from
 * 101 to 1623, and MenuToCAT turns a menu's displayed value into the number for that menu. For
 * most menus that number is the value's position in an ordered option list, so the first option
 * gives 0 and a value not in the list gives -1 rather than an error. Menus with no case of their
 * own take the value as a plain integer. Matching uses exact, case-sensitive strings, so callers
 * must pass values spelled as the lists spell them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using HamBook.Radios.Generic;
using HamBook.Utilities;

namespace HamBook.Radios.Yaesu.FT_891
{
    [Radio("Yaesu FT-891")]
    [XmlRoot(Namespace = "Yaesu FT-891")]
    public class RadioMenu : Generic.RadioMenu
    {
        /// <summary>
        /// The property builds a new array on each read, so a caller can change the returned array
        /// without affecting later reads.
        /// </summary>
        public override int[] Indices => new[]
        {
            101, 102, 103,
            201, 202, 203, 204, 205, 206, 207,
            301, 302,
            401, 402, 403, 404, 405, 406, 407, 408, 409, 410, 411,
            501, 502, 503, 505, 506, 507, 508, 509, 510, 511, 512, 513, 514, 515, 516, 517, 518, 519, 520,
            601, 602, 603, 604, 605, 606, 607,
            701, 702, 703, 704, 705, 706, 707, 708, 709, 710, 711, 712, 713,
            801, 802, 803, 804, 805, 806, 807, 808, 809, 810, 811, 812,
            901, 902, 903, 904, 905, 906,
            1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1010, 1011,
            1101, 1102, 1103, 1104, 1105, 1106, 1107, 1108, 1109,
            1201, 1202, 1203, 1204,
            1301, 1302,
            1401, 1402, 1403, 1404, 1405, 1406, 1407,
            1501, 1502, 1503, 1504, 1505, 1506, 1507, 1508, 1509, 1510, 1511, 1512, 1513, 1514, 1515, 1516, 1517, 1518,
            1601, 1602, 1603, 1604, 1605, 1606, 1607, 1608, 1609, 1610, 1611, 1612, 1613, 1614, 1615, 1616, 1617, 1618, 1619, 1620, 1621, 1622, 1623
        };

        /// <summary>
        /// Formats each element with the invariant culture and returns the position of the exact
        /// string match, or -1. Numbers therefore carry no trailing zeros: in a double list holding
        /// 5 and 6.25, the value "6.25" matches, while "5.0" or "6,25" gives -1.
        /// </summary>
        private static int IndexOf<T>(IEnumerable<T> values, string value)
        {
            return Array.IndexOf(values.Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)).ToArray(), value);
        }

        /// <summary>
        /// Each case rebuilds its option list on every call and returns the index of value in it;
        /// ranges from Mathematics.GenerateRange are compared after string conversion.
        /// </summary>
        public override int MenuToCAT(int menu, string value)
        {
            switch (menu)
            {
                 case 205:
                     // OFF gives 0 and 2.0 gives 3.
                     return Array.IndexOf(new[] { "OFF", "0.5", "1.0", "2.0" }, value);
                case 206:
                case 508:
                case 509:
                case 510:
                case 511:
                case 512:
                case 515:
                case 1623:
                    // Every menu here shares the same two options, so DISABLE gives 0 and ENABLE
                    // gives 1.
                    return Array.IndexOf(new[] { "DISABLE", "ENABLE" }, value);
                case 207:
                    return Array.IndexOf(new[] { "UPPER", "LOWER" }, value);
                case 401:
                    return Array.IndexOf(new[] { "OFF", "BUG", "ELEKEY-A", "ELEKEY-B", "ELEKEY-Y", "ACS" }, value);
                case 402:
                case 1006:
                case 1007:
                    return Array.IndexOf(new[] { "NOR", "REV" }, value);
                case 403:
                    // The list is built by stepping a double by 0.1. The decimal cast and the f1
                    // format round away the summing error, so the keys read 2.0, 2.1 and so on,
                    // and "2.5" gives 5.
                    var range = new List<string>();
                    for (double i = 2; i <= 4.5; i += 0.1)
                    {
                        var key = $"{(decimal) i:f1}";
                        range.Add(key);
                    }
                    return range.IndexOf(value);
                case 404:
                    // OFF sits at index 0 and shifts every generated number up by one place.
                    return Array.IndexOf(new[] {"OFF"}.Concat(Mathematics.GenerateRange(1, 690, 1).Select(o => o.ToString())).ToArray(), value);
                case 405:
                    return Array.IndexOf(new[] { "1290", "AUNO", "AUNT", "A2NO", "A2NT", "12NO", "12NT" }, value);
                case 407:
                case 408:
                case 409:
                case 410:
                case 411:
                    return Array.IndexOf(new[] { "TEXT", "MESSAGE" }, value);
                case 501:
                    // Returns the position, not the number: "3" gives 1 and "10" gives 2.
                    return IndexOf(new[] {1, 3, 10}, value);
                case 502:
                    return IndexOf(new[] {10, 30, 50}, value);
                case 505:
                    return Array.IndexOf(new[] { "RF", "SQL" }, value);
                case 506:
                    // Here "9600" gives 1 and "38400" gives 3.
                    return IndexOf(new[] {4800, 9600, 19200, 38400}, value);
                case 507:
                    return IndexOf(new[] {10, 100, 1000, 3000}, value);
                case 513:
                    // Negative entries are matched with their leading minus sign, and the result
                    // is a position in the range, never the signed value itself.
                    return IndexOf(Mathematics.GenerateRange(-20, 20, 1).ToArray(), value);
                case 514:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(1, 30, 1).Select(o => o.ToString())).ToArray(), value);
                case 516:
                    return Array.IndexOf(new[] { "PAUSE", "TIME" }, value);
                case 517:
                    return IndexOf(Mathematics.GenerateRange(-25, 25, 1).ToArray(), value);
                case 518:
                    return Array.IndexOf(new[] { "RX", "TX", "TRX" }, value);
                case 519:
                    return Array.IndexOf(new[] { "OFF", "1", "2", "4", "6", "8", "10", "12" }, value);
                case 520:
                    return Array.IndexOf(new[] { "NORMAL", "CONTEST" }, value);
                case 601:
                    // OFF gives 0, and the numbers from the range follow it, so each listed
                    // number's index is one more than its place in the range.
                    return Array.IndexOf(new[] {"OFF"}.Concat(Mathematics.GenerateRange(100, 1000, 50).Select(o => o.ToString())).ToArray(), value);
                case 602:
                case 604:
                case 702:
                case 704:
                case 806:
                case 808:
                case 1002:
                case 1004:
                case 1102:
                case 1104:
                    // These ten menus share a two-entry list: "6" gives 0 and "18" gives 1.
                    return IndexOf(new[] { 6, 18 }, value);
                case 603:
                    return Array.IndexOf(new[] {"OFF"}.Concat(Mathematics.GenerateRange(700, 4000, 50).Select(o => o.ToString())).ToArray(), value);
                case 605:
                case 809:
                case 901:
                case 1105:
                    return Array.IndexOf(new[] { "MIC", "REAR" }, value);
                case 607:
                case 810:
                case 903:
                case 1108:
                    // DAKY gives 0, RTS gives 1 and DTR gives 2 for all four menus.
                    return Array.IndexOf(new[] { "DAKY", "RTS", "DTR" }, value);
                case 701:
                    return Array.IndexOf(new[] {"OFF"}.Concat(Mathematics.GenerateRange(100, 1000, 50).Select(o => o.ToString())).ToArray(), value);
                case 703:
                    return Array.IndexOf(new[] {"OFF"}.Concat(Mathematics.GenerateRange(700, 4000, 50).Select(o => o.ToString())).ToArray(), value);
                case 706:
                    // OFF gives 0, 50M gives 1 and ON gives 2.
                    return Array.IndexOf(new[] { "OFF", "50M", "ON" }, value);
                case 707:
                case 1107:
                    return Array.IndexOf(new[] { "USB", "LSB", "AUTO" }, value);
                case 708:
                    return Array.IndexOf(new[] { "SEMI", "FULL" }, value);
                case 709:
                    // Numbers are compared as invariant strings, so the value must be a whole
                    // number with no unit or separator, such as "30".
                    return IndexOf(Mathematics.GenerateRange(30, 3000, 10).ToArray(), value);
                case 710:
                    // The first slot is an empty string, so "2" gives 1 and "4" gives 2.
                    return Array.IndexOf(new[] { string.Empty, "2", "4" }, value);
                case 711:
                    return Array.IndexOf(new[] { "FREQ", "PITCH" }, value);
                case 712:
                    // Unlike menu 607, this list starts with OFF, so DAKY gives 1 here.
                    return Array.IndexOf(new[] { "OFF", "DAKY", "RTS", "DTR" }, value);
                case 713:
                    return IndexOf(new[] { 15, 20, 25, 30 }, value);
                case 801:
                    return Array.IndexOf(new[] { "PSK", "OTHERS" }, value);
                case 802:
                    return IndexOf(new[] {1000, 1500, 2000}, value);
                case 803:
                    return IndexOf(Mathematics.GenerateRange(-3000, 3000, 10).ToArray(), value);
                case 804:
                    return IndexOf(Mathematics.GenerateRange(-3000, 3000, 10).ToArray(), value);
                case 805:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(100, 1000, 50).Select(o => o.ToString())).ToArray(), value);
                case 807:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(700, 4000, 50).Select(o => o.ToString())).ToArray(), value);
                case 812:
                case 1011:
                    return Array.IndexOf(new[] { "USB", "LSB" }, value);
                case 904:
                    return IndexOf(Mathematics.GenerateRange(0, 1000, 10).ToArray(), value);
                case 905:
                    return IndexOf(Mathematics.GenerateRange(0, 4000, 10).ToArray(), value);
                case 906:
                    // Case matters: "Tn-Riv" gives 1, but "TN-RIV" gives -1.
                    return Array.IndexOf(new[] { "Tn-Rn", "Tn-Riv", "Tiv-Rn", "Tiv-Riv" }, value);
                case 1001:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(100, 1000, 50).Select(o => o.ToString())).ToArray(), value);
                case 1003:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(700, 4000, 50).Select(o => o.ToString())).ToArray(), value);
                case 1005:
                    return Array.IndexOf(new[] { "SHIFT", "DTR", "RTS" }, value);
                case 1009:
                    // Here "425" gives 2.
                    return IndexOf(new[] {170, 200, 425, 850}, value);
                case 1010:
                    return IndexOf(new[] {1275, 2125}, value);
                case 1101:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(100, 1000, 50).Select(o => o.ToString())).ToArray(), value);
                case 1103:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(700, 4000, 50).Select(o => o.ToString())).ToArray(), value);
                case 1109:
                    // Each option is matched as a whole string; "200-2800" gives 2 without its
                    // bounds being parsed.
                    return Array.IndexOf(new[] { "100-3000", "100-2900", "200-2800", "300-2700", "400-2600" }, value);
                case 1201:
                    return Array.IndexOf(new[] { "NARROW", "MEDIUM", "WIDE" }, value);
                case 1202:
                    return IndexOf(Mathematics.GenerateRange(-40, 20, 1).ToArray(), value);
                case 1204:
                    return Array.IndexOf(new[] { "NARROW", "WIDE" }, value);
                case 1301:
                    // These are strings, not numbers: "OFF" gives 0 and "5" gives 2.
                    return Array.IndexOf(new[] { "OFF", "3", "5", "10" }, value);
                case 1302:
                    // Entries are doubles, so "37.5" gives 0 and "75" gives 1, while "75.0"
                    // matches nothing.
                    return IndexOf(new[] {37.5, 75, 150, 375, 750}, value);
                case 1401:
                    return IndexOf(new[] {50, 100, 500}, value);
                case 1402:
                    return IndexOf(new[] {2, 5, 10}, value);
                case 1403:
                case 1404:
                    // Menus 1402 to 1405 use the same list, so "5" gives 1 in each.
                    return IndexOf(new[] {2, 5, 10}, value);
                case 1405:
                    return IndexOf(new[] {2, 5, 10}, value);
                case 1406:
                    // Fractional steps match as written: "12.5" gives 4.
                    return IndexOf(new[] {2.5, 5, 9, 10, 12.5, 25}, value);
                case 1407:
                    // Here "5" gives 0 and "6.25" gives 1.
                    return IndexOf(new[] {5, 6.25, 10, 12.5, 15, 20, 25}, value);
                case 1501:
                    // Ranges with OFF first, as here and in 1504, 1507, 1510, 1513 and 1516, shift
                    // every number up by one index.
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(100, 700, 100).Select(o => o.ToString())).ToArray(), value);
                case 1504:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(700, 1500, 100).Select(o => o.ToString())).ToArray(), value);
                case 1505:
                case 1508:
                case 1511:
                case 1514:
                    // These four menus share a range whose low end is -20, so signed values such
                    // as "-3" must keep their minus sign.
                    return IndexOf(Mathematics.GenerateRange(-20, 10, 1).ToArray(), value);
                case 1507:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(1500, 3200, 100).Select(o => o.ToString())).ToArray(), value);
                case 1510:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(100, 700, 100).Select(o => o.ToString())).ToArray(), value);
                case 1513:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(700, 1500, 100).Select(o => o.ToString())).ToArray(), value);
                case 1515:
                    return IndexOf(Mathematics.GenerateRange(1, 10, 1).ToArray(), value);
                case 1516:
                    return Array.IndexOf(new[] { "OFF" }.Concat(Mathematics.GenerateRange(1500, 3200, 100).Select(o => o.ToString())).ToArray(), value);
                case 1601:
                case 1603:
                case 1604:
                case 1606:
                case 1607:
                case 1608:
                case 1609:
                case 1610:
                case 1611:
                case 1612:
                case 1613:
                case 1614:
                    // All twelve menus here share one numeric range, and the result is the value's
                    // position in it, not the value.
                    return IndexOf(Mathematics.GenerateRange(5, 100, 1).ToArray(), value);
                case 1602:
                case 1605:
                    return IndexOf(Mathematics.GenerateRange(5, 40, 1).ToArray(), value);
                case 1615:
                    // OFF gives 0 and LAMP gives 3.
                    return Array.IndexOf(new[] {"OFF", "EXTERNAL", "ATAS", "LAMP"}, value);
                case 1616:
                    return Array.IndexOf(new[] { "MIC", "DATA" }, value);
                case 1618:
                    return IndexOf(Mathematics.GenerateRange(30, 3000, 10).ToArray(), value);
                case 1619:
                case 1620:
                case 1622:
                    // Menus 1619, 1620 and 1622 share one list, and the result is the value's
                    // position in it.
                    return IndexOf(Mathematics.GenerateRange(0, 100, 1).ToArray(), value);
                case 1621:
                    return IndexOf(Mathematics.GenerateRange(30, 3000, 1).ToArray(), value);
                default:
                    // Menus without a case of their own, such as 101, pass the value through as an
                    // integer, so "12" gives 12. A value that does not parse, including null,
                    // throws an ArgumentException with no message.
                    if (!int.TryParse(value, out var number))
                    {
                        throw new ArgumentException();
                    }

                    return number;
            }
        }
    }
}
