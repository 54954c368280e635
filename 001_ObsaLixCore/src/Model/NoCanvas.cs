namespace ObsaLix.Core.Model
{
	/// <summary>
	/// Placeholder canvas (Canvas.NoCanvas) for items that are on no canvas; its FullName is NULL and
	/// ignores writes.
	/// </summary>
	public class NoCanvas : Canvas
	{
		public override string FullName {
			get { return NULL; }
			set { }
		}
	}
}
