/*
 * Test window that subscribes to die clicks, registers two legend entries, then assigns colour
 * keys to dies 1 to 3 and a description to die 1 on bscMultiDie. Clicking a die opens an empty
 * window titled with its number.
 */
using MultiDiePlugin.Common;
using MultiDiePlugin.Renlario.Properties;
using System;
using System.Windows;
using System.Windows.Media;

namespace MultiDiePlugin.Renlario
{
    public partial class Window1 : Window
    {
        public Window1()
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
            this.bscMultiDie.DieClicked += this.bscMultiDie_DieClicked;


            // Legends come before keys because DieSelectionControl looks up a key's colour when
            // the key is assigned. A key with no legend entry at that moment turns yellow.
            this.bscMultiDie.AddLegend("Krone", Colors.Honeydew);
            this.bscMultiDie.AddLegend("Pontic", Colors.HotPink);
            // DieSelectionControl's indexer takes the number modulo 100, so 1 and 101 reach the
            // same die.
            this.bscMultiDie[1].ColorKey = "Krone";
            this.bscMultiDie[1].Description = "Patinet 1";
            this.bscMultiDie[3].ColorKey = "Krone";
            this.bscMultiDie[2].ColorKey = "Pontic";

        }

        private void bscMultiDie_DieClicked(DieEventArgs e)
        {
            Window w = new Window();
            // The number shown comes from DieEventArgs, which DieSelectionControl fills with the
            // 100-based DieId, such as "Die 101".
            w.Title = "Die " + e.DieNumber;
            w.Show();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
