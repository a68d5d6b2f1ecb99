// Stand-in for the Unity.IO.Compression asset's GZipStream: hands on to System.IO.Compression.GZipStream.
using System;
using System.IO;

namespace Unity.IO.Compression
{
	/// <summary>
	/// Disposing it finishes the gzip data and closes the stream under it.
	/// </summary>
	public class GZipStream : IDisposable
	{
		readonly System.IO.Compression.GZipStream stream;

		public GZipStream(Stream stream, CompressionMode mode)
		{
			this.stream = new System.IO.Compression.GZipStream(stream, mode == CompressionMode.Compress
				? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress);
		}

		public int Read(byte[] array, int offset, int count)
		{
			return stream.Read(array, offset, count);
		}

		public void Write(byte[] array, int offset, int count)
		{
			stream.Write(array, offset, count);
		}

		public void Dispose()
		{
			stream.Dispose();
		}
	}
}
