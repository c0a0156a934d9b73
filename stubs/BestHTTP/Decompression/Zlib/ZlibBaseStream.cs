// BestHTTP stand-in: Decompression.Zlib's ZlibBaseStream (zlib, deflate or gzip), handed on to System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace BestHTTP.Decompression.Zlib
{
	public enum CompressionLevel
	{
		None = 0,
		BestSpeed = 1,
		Default = 6,
		BestCompression = 9
	}

	internal class ZlibBaseStream : Stream
	{
		readonly Stream m_Stream;

		public ZlibBaseStream(Stream stream, CompressionMode compressionMode, CompressionLevel level, ZlibStreamFlavor flavor, bool leaveOpen)
		{
			if (compressionMode == CompressionMode.Decompress)
			{
				System.IO.Compression.CompressionMode mode = System.IO.Compression.CompressionMode.Decompress;
				if (flavor == ZlibStreamFlavor.GZIP) m_Stream = new GZipStream(stream, mode, leaveOpen);
				else if (flavor == ZlibStreamFlavor.DEFLATE) m_Stream = new DeflateStream(stream, mode, leaveOpen);
				else m_Stream = new ZLibStream(stream, mode, leaveOpen);
			}
			else
			{
				// Every level other than None, BestSpeed and BestCompression becomes Optimal,
				// since .NET has only four levels; the zlib port inside BestHTTP treats each level
				// from 0 to 9 on its own.
				System.IO.Compression.CompressionLevel l =
					level == CompressionLevel.None ? System.IO.Compression.CompressionLevel.NoCompression :
					level == CompressionLevel.BestSpeed ? System.IO.Compression.CompressionLevel.Fastest :
					level == CompressionLevel.BestCompression ? System.IO.Compression.CompressionLevel.SmallestSize :
					System.IO.Compression.CompressionLevel.Optimal;
				if (flavor == ZlibStreamFlavor.GZIP) m_Stream = new GZipStream(stream, l, leaveOpen);
				else if (flavor == ZlibStreamFlavor.DEFLATE) m_Stream = new DeflateStream(stream, l, leaveOpen);
				else m_Stream = new ZLibStream(stream, l, leaveOpen);
			}
		}

		/// <summary>Reads the whole of the decompressing stream (made over the compressed bytes) and closes it.</summary>
		public static byte[] UncompressBuffer(byte[] compressed, Stream decompressor)
		{
			using (MemoryStream output = new MemoryStream())
			{
				using (decompressor)
				{
					decompressor.CopyTo(output);
				}
				return output.ToArray();
			}
		}

		public override bool CanRead { get { return m_Stream.CanRead; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return m_Stream.CanWrite; } }
		public override long Length { get { throw new System.NotSupportedException(); } }
		public override long Position
		{
			get { throw new System.NotSupportedException(); }
			set { throw new System.NotSupportedException(); }
		}

		public override int Read(byte[] buffer, int offset, int count) { return m_Stream.Read(buffer, offset, count); }
		public override void Write(byte[] buffer, int offset, int count) { m_Stream.Write(buffer, offset, count); }
		public override void Flush() { m_Stream.Flush(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
		public override void SetLength(long value) { throw new System.NotSupportedException(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_Stream.Dispose();
			base.Dispose(disposing);
		}
	}
}
