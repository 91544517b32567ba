/*
 * Declares the callback signature that receives a clicked die's DieEventArgs.
 */
namespace MultiDiePlugin.Common
{
    public delegate void DieClickedHandler(DieEventArgs e);
}
