namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Marks a card that a C3503 chassis accepts; the configuration editor offers only these cards in
    /// the slots of a C3503.
    /// </summary>
    public interface IC3503SupportCard
    {
    }
}
