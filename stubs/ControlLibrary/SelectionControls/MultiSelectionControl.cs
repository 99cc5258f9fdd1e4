// Stand-in for the maker's MultiSelectionControl, the base class of SimpleEntitySelector2.
using System.Windows.Controls;

namespace ControlLibrary.SelectionControls
{
    public class MultiSelectionControl : UserControl
    {
    }
}
