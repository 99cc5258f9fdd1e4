using System.Windows.Controls;
using ControlLibrary.ChartControls;
using System.Windows;
using Utilities;

namespace EvleZo
{
    /// <summary>
    /// Interaction logic for viewGraphResults.xaml
    /// </summary>
    public partial class viewGraphResults
    {    
        public viewGraphResults()
        {
            
            // Creates quattroChart and icLegend from the XAML, so nothing can use them earlier.
            InitializeComponent();

        }
    }
}
