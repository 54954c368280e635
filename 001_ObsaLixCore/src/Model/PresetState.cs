namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Values of PresetItem.CurrentState: Current marks the preset last taken, Default every other.
    /// </summary>
    public static class PresetState
    {
        public const int Default = 0;
        public const int Current = 1;
    }
}
