// Stand-in for Wintellect.PowerCollections' Triple, which NuGet does not serve.
namespace Wintellect.PowerCollections
{
    public class Triple<TFirst, TSecond, TThird>
    {
        public Triple(TFirst first, TSecond second, TThird third)
        {
            this.First = first;
            this.Second = second;
            this.Third = third;
        }

        public TFirst First { get; set; }
        public TSecond Second { get; set; }
        public TThird Third { get; set; }
    }
}
