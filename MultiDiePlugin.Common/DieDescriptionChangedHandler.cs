namespace MultiDiePlugin.Common
{
    /// <summary>
    /// Raised when the user edits a die's description.
    /// </summary>
    public delegate void DieDescriptionChangedHandler(string newText, IDieUnit dieCntrl);
}
