// Stand-in for the maker's QuattroChart: the chart renderer is not rebuilt, so this control only
// lists the items it is given.
using System.Windows.Controls;

namespace ControlLibrary.ChartControls
{
    public class QuattroChart : ItemsControl
    {
    }
}
