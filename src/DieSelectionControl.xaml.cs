/*
 * Hosts a DieSelectionControl as a demonstration: it registers two legend entries, gives dies 1 to
 * 3 colour keys and one description, and opens an empty window titled with the die number whenever
 * a die is clicked.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MultiDiePlugin.Renlario
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            try
            {
                InitializeComponent();
            }
            catch(Exception ex)
            {
                // A failure while loading the XAML is shown as a stack trace, and construction
                // then continues.
                MessageBox.Show(ex.StackTrace);
            }

            this.bscMultiDie.DieClicked += new MultiDiePlugin.Common.DieClickedHandler(bscMultiDie_DieClicked);
            
            // The legend entries are added before the ColorKey assignments so that those dies get
            // Honeydew and HotPink rather than the yellow fallback.
            this.bscMultiDie.AddLegend("Krone", Colors.Honeydew);
            this.bscMultiDie.AddLegend("Pontic", Colors.HotPink);

            bscMultiDie[1].ColorKey = "Krone";
            bscMultiDie[1].Description = "Patinet 1";
            bscMultiDie[3].ColorKey = "Krone";
            bscMultiDie[2].ColorKey = "Pontic";
        }

        void bscMultiDie_DieClicked(MultiDiePlugin.Common.DieEventArgs e)
        {
            var w = new Window();
            w.Title = "Die " + e.DieNumber;
            w.Show();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
