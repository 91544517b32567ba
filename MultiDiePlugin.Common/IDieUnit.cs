namespace MultiDiePlugin.Common
{
    /// <summary>
    /// One die of a multi-die control, as the host sees it.
    /// </summary>
    public interface IDieUnit
    {
        /// <summary>
        /// Legend key with which the die is coloured.
        /// </summary>
        string ColorKey { get; set; }

        string Description { get; set; }

        object ToolTip { get; set; }
    }
}
