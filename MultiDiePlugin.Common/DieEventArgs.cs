using System;

namespace MultiDiePlugin.Common
{
    /// <summary>
    /// Carries the id and label of the die that was clicked.
    /// </summary>
    public class DieEventArgs : EventArgs
    {
        public DieEventArgs(int dieNumber, string label)
        {
            this.DieNumber = dieNumber;
            this.Label = label;
        }

        public int DieNumber
        {
            get;
            private set;
        }

        public string Label
        {
            get;
            private set;
        }
    }
}
