/*
 * Computes a 16-bit CRC over a byte array or a window of a stream, using a 256-entry lookup table
 * built once in the static constructor. Both entry points pass bytes through HashCore, which folds
 * each byte into a running value that starts at PresetValue.
 */
namespace ObsaLix.Core.Extensions
{
	using System;
	using System.IO;
	using System.Threading.Tasks;
	
	/// <summary>
	/// This version of the algorithm is the MODBUS CRC, retrived from this page: http://stackoverflow.com/a/14333437/1804013
	/// </summary>
	public static class CRC16Hash
	{
		private const ushort Polynomial = 0xA001;
		public const ushort PresetValue = 0xFFFF;
		private static ushort[] Table;

		/// <summary>
		/// Each entry is its index shifted right eight times, with Polynomial XORed in whenever the
		/// bit falling out is set.
		/// </summary>
		static CRC16Hash()
		{
			Table = new ushort[256];

			for (ushort i = 0; i < Table.Length; ++i)
			{
				ushort value = 0;
				ushort temp = i;
				for (byte j = 0; j < 8; ++j)
				{
					if (((value ^ temp) & 0x01) != 0)
					{
						value = (ushort)((value >> 1) ^ Polynomial);
					}
					else
					{
						value >>= 1;
					}
					temp >>= 1;
				}
				Table[i] = value;
			}
		}

		/// <summary>
		/// Passing an earlier result as crc continues one checksum across separate chunks.
		/// </summary>
		public static ushort ComputeChecksum(byte[] bytes, int offset, int count, ushort crc = PresetValue)
		{
			HashCore(bytes, offset, count, ref crc);
			return crc;
		}

		private static void HashCore(byte[] bytes, int offset, int count, ref ushort crc)
		{
			for (int i = 0; i < count; ++i)
			{
				byte index = (byte)(crc ^ bytes[offset + i]);
				crc = (ushort)((crc >> 8) ^ Table[index]);
			}
		}

		public static async Task<ushort> ComputeChecksumAsync(Stream stream, int offset, int count)
		{
			ushort crc = PresetValue;
			var initialPosition = stream.Position;
			// The offset is an absolute stream position, so the stream must be seekable; its
			// original position is restored afterwards.
			stream.Position = offset;

			byte[] arrData = new byte[4096]; //a buffer of 4K; 
			var bytesToRead = count;

			var read = int.MaxValue;
			int length = 0;
			// The loop stops after count bytes or when ReadAsync returns 0, so a short stream
			// gives the CRC of the bytes it had.
			while (read > 0 && bytesToRead > 0)
			{
				length = (bytesToRead > arrData.Length ? arrData.Length : bytesToRead);
				read = await stream.ReadAsync(arrData, 0, length);
				HashCore(arrData, 0, read, ref crc);
				bytesToRead -= read;
			}

			stream.Position = initialPosition;

			return crc;
		}
	}
}
