namespace ObsaLix.Core.Extensions
{
	using System;
	using System.IO;

	/// <summary>
	/// Write-only stream that keeps nothing and folds every byte written into a CRC16Hash checksum,
	/// so an XElement can be saved into it to sign or verify a configuration file.
	/// </summary>
	public class CRC16Stream : Stream
	{
		private long _length;

		public ushort Checksum { get; private set; } = CRC16Hash.PresetValue;

		public override void Write(byte[] buffer, int offset, int count)
		{
			Checksum = CRC16Hash.ComputeChecksum(buffer, offset, count, Checksum);
			_length += count;
		}

		public override bool CanRead => false;
		public override bool CanSeek => false;
		public override bool CanWrite => true;
		public override long Length => _length;

		public override long Position
		{
			get { return _length; }
			set { throw new NotSupportedException(); }
		}

		public override void Flush()
		{
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}
	}
}
