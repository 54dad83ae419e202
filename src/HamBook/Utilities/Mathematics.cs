using System.Collections.Generic;

namespace HamBook.Utilities
{
    public static class Mathematics
    {
        /// <summary>
        /// Yields from, from + step, ... up to and including to.
        /// </summary>
        public static IEnumerable<int> GenerateRange(int from, int to, int step)
        {
            for (var i = from; i <= to; i += step)
            {
                yield return i;
            }
        }
    }
}
