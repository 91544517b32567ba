using System.Collections.Generic;
using System.Windows.Media;

namespace MultiDiePlugin.Common
{
    /// <summary>
    /// Maps each legend text to the colour of the dies that carry it as their key.
    /// </summary>
    public class Legend
    {
        public Legend()
        {
            this.LegendPair = new Dictionary<string, Color>();
        }

        public IDictionary<string, Color> LegendPair
        {
            get;
            private set;
        }

        /// <summary>
        /// Throws an ArgumentException when the text is already in the legend.
        /// </summary>
        public void AddLegend(string text, Color color)
        {
            this.LegendPair.Add(text, color);
        }
    }
}
