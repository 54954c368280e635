namespace ObsaLix.Core.Model
{
	/// <summary>
	/// An output of the DVI-I output card.
	/// </summary>
	public class DVIIOutputConnector : VideoOutputConnector
	{
	}
}
