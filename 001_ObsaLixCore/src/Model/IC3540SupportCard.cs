namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Marks a card that a C3540 chassis accepts; the configuration editor offers only these cards in
    /// the slots of a C3540.
    /// </summary>
    public interface IC3540SupportCard
    {
    }
}
