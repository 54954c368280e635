namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Marks a card that a C3510 chassis accepts; the configuration editor offers only these cards in
    /// the slots of a C3510.
    /// </summary>
    public interface IC3510SupportCard
    {
    }
}
