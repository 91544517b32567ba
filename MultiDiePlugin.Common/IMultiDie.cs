using System.Collections.Generic;
using System.Windows;

namespace MultiDiePlugin.Common
{
    /// <summary>
    /// The multi-die control that a host program embeds.
    /// </summary>
    public interface IMultiDie
    {
        /// <summary>
        /// The element the host places in its own view.
        /// </summary>
        FrameworkElement VisualElement { get; }

        /// <summary>
        /// Returns those of the given die ids that the control has no die for.
        /// </summary>
        IList<int> GetInvalidDieIds(IList<int> ids);
    }
}
