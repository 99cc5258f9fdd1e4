// Stand-in for Wintellect.PowerCollections' Pair, which NuGet does not serve. A class, so that a
// value changed through a dictionary entry stays changed.
namespace Wintellect.PowerCollections
{
    public class Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
            this.First = first;
            this.Second = second;
        }

        public TFirst First { get; set; }
        public TSecond Second { get; set; }
    }
}
