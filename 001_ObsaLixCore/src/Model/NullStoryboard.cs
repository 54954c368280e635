namespace ObsaLix.Core.Model
{
	/// <summary>
	/// Placeholder storyboard (Storyboard.NullStoryboard).
	/// </summary>
	public class NullStoryboard : Storyboard
	{
	}
}
