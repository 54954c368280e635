/*
 * Computes the CRC of a stream window; a count of -1 covers everything from offset to the stream's
 * end.
 */
namespace ObsaLix.Core.Extensions
{
	using System.IO;
	using System.Threading.Tasks;
	
	public static class StreamExtensions
	{
		public static Task<ushort> CRC16Async(this Stream stream, int offset = 0, int count = -1)
		{
			if (count == -1)
			{
				count = (int)stream.Length - offset;
			}

			return CRC16Hash.ComputeChecksumAsync(stream, offset, count);
		}
	}
}
