// The rest of the Roof Lines component (RenreTor.Shared.RoofLines): its outline's segments taken two by two around the loop.
using System.Collections.Generic;
using System.Linq;

namespace RenreTor.Shared
{
    partial class RoofLines
    {
        /// <summary>Each item with the next one, the last with the first.</summary>
        private static IEnumerable<T[]> PairWithNext<T>(IEnumerable<T> items)
        {
            // Copied to a list once so the input is enumerated a single time and can be indexed.
            // Empty input yields no pairs.
            List<T> list = items.ToList();
            // The modulo wraps the last item to the first. Three items give [0,1], [1,2], [2,0],
            // and a single item is paired with itself.
            for (int i = 0; i < list.Count; i++)
                yield return new[] { list[i], list[(i + 1) % list.Count] };
        }
    }
}
