/*
 * Shows text inside a black one-unit border by making an internal TextBlock the border's only
 * child.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MultiDiePlugin.Common
{
    /// <summary>
    /// Shows a text inside a border.
    /// </summary>
    public class BorderedLabel : Border
    {
        private readonly TextBlock textBlock = new TextBlock();

        public BorderedLabel()
        {
            this.BorderBrush = Brushes.Black;
            this.BorderThickness = new Thickness(1);
            this.Child = this.textBlock;
        }

        /// <summary>
        /// Text keeps no value of its own; reads and writes go straight to the inner TextBlock.
        /// </summary>
        public string Text
        {
            get
            {
                return this.textBlock.Text;
            }
            set
            {
                this.textBlock.Text = value;
            }
        }
    }
}
