// Stand-in for the zlib.net package's ZInputStream and ZOutputStream, which no registry here
// serves; SharpZipLib's zlib streams do the work, header and Adler-32 trailer included.
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace zlib
{
	public class ZInputStream : InflaterInputStream
	{
		public ZInputStream(Stream input) : base(input)
		{
		}

		public int Read()
		{
			return ReadByte();
		}
	}

	public class ZOutputStream : DeflaterOutputStream
	{
		public ZOutputStream(Stream output, int level) : base(output, new Deflater(level))
		{
		}
	}
}
