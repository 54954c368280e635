namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Marks a card that a MWP chassis accepts; the configuration editor offers only these cards in
    /// the slots of a MWP.
    /// </summary>
    public interface IMWPSupportCard
    {
    }
}
