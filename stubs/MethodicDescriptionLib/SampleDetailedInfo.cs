// Stand-in for MethodicDescriptionLib's SampleDetailedInfo: the sample captions the result tables read.
namespace MethodicDescriptionLib
{
    public class SampleDetailedInfo
    {
        public string Name { get; set; }
        public string Biomaterial { get; set; }
        public string Positions { get; set; }
    }
}
