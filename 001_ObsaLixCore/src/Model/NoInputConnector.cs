/*
 * NoInputConnector is a placeholder input whose name and alias are both NULL and ignore writes.
 */
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.Model
{
	public class NoInputConnector : VideoInputConnector
	{
		public NoInputConnector()
		{ }

		public override string FullName {
			get { return NULL; }
			set { }
		}

		public override string Alias {
			get { return FullName; }
			set { }
		}
	}
}
