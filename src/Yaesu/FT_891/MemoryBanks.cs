/*
 * Yields 117 FT-891 memory bank names in order: 001 to 099 padded to three digits, then P1L to
 * P9L, then P1U to P9U.
 */
using System.Collections.Generic;
using System.Linq;

using HamBook.Radios.Generic;

namespace HamBook.Radios.Yaesu.FT_891
{
    [Radio("Yaesu FT-891")]
    public class MemoryBanks : Generic.MemoryBanks
    {
        public override IEnumerable<string> GetMemoryBanks()
        {
            foreach (int i in Enumerable.Range(1, 99))
            {
                yield return $"{i:000}";
            }
            foreach (int i in Enumerable.Range(1, 9))
            {
                yield return $"P{i}L";
            }
            foreach (int i in Enumerable.Range(1, 9))
            {
                yield return $"P{i}U";
            }
        }
    }
}
