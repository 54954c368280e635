namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Marks a card that has no physical slot, so the configuration editor never offers it for one.
    /// </summary>
    public interface IVirtualCard
    {
    }
}
