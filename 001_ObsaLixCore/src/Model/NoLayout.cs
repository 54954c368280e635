namespace ObsaLix.Core.Model
{
	/// <summary>
	/// Placeholder layout (Layout.NoLayout) for outputs that are in no layout; its FullName is NULL and
	/// ignores writes.
	/// </summary>
	public class NoLayout : Layout
	{
		public override string FullName {
			get { return NULL; }
			set { }
		}
	}
}
