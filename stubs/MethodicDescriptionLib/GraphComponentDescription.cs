// Stand-in for MethodicDescriptionLib's GraphComponentDescription: the key of a graph component,
// shown in the graph legend by its name.
namespace MethodicDescriptionLib
{
    public class GraphComponentDescription
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
