using System.Collections.Generic;
using System.Windows.Controls;
using ControlLibrary.ChartControls;
using System.Windows;
using MethodicDescriptionLib;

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

        /// <summary>
        /// Shows each graph component with its data in the chart, and the components in the legend.
        /// </summary>
        public viewGraphResults(Dictionary<GraphComponentDescription, object> graph)
            : this()
        {
            quattroChart.ItemsSource = graph;
            icLegend.ItemsSource = graph.Keys;
        }
    }
}
