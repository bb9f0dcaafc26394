namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Implemented by every action struct of an event table entry.
    /// </summary>
    public interface IAction
    {
        ActionType ActionType { get; }
    }
}
