/*
 * Defines three MvvmCross messenger messages for redo, undo and clearing redo; each carries its
 * sender and an integer revision given at construction.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices
{
	public class RedoMesssage : MvxMessage
	{
		public RedoMesssage(object sender, int revision) : base(sender)
		{
			Revision = revision;
		}

		/// <summary>
		/// Only the constructor assigns Revision, so subscribers see a fixed value.
		/// </summary>
		public int Revision { get; private set; }
	}

	public class UndoMesssage : MvxMessage
	{
		public UndoMesssage(object sender, int revision) : base(sender)
		{
			Revision = revision;
		}

		public int Revision { get; private set; }
	}

	public class ClearRedoMesssage : MvxMessage
	{
		public ClearRedoMesssage(object sender, int revision) : base(sender)
		{
			Revision = revision;
		}

		public int Revision { get; private set; }
	}

}
