/*
 * Delegate type for reporting a die's colour key change, giving the old key, the new key and the
 * die.
 */
namespace MultiDiePlugin.Renlario
{
    internal delegate void DieColorKeyChangedHandler(string oldKey, string newKey, DieControl dieCtrl);
}
