/*
 * Pins the byte, hash, compression, number-packing, text, time and serialization helpers, some
 * reached through Core, with xUnit facts checked against fixed vectors or round trips. Each fact
 * stands alone. Sample builds repetitive input for the compression and file facts, and Message is
 * the protobuf contract for the serializer fact.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using Xunit;

namespace Security.Tests
{
	[ProtoContract]
	public class Message
	{
		/// <summary>
		/// With field number 1, Id = 150 encodes as tag 0x08 followed by the varint 0x96 0x01.
		/// </summary>
		[ProtoMember(1)]
		public int Id { get; set; }
	}

	public class CoreTests
	{
		/// <summary>
		/// The "abc" bytes are shared by the digest vectors below.
		/// </summary>
		private static readonly byte[] Abc = "abc".ToBytes();

		[Fact]
		public void Digests()
		{
			// The string and byte-array overloads of Md5 must give the same digest.
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".Md5().ToLowHex());
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Abc.Md5().ToLowHex());
			Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Abc.sha1().ToLowHex());
			Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Core.Sha256(Abc).ToLowHex());
			Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Abc.SHA256().ToLowHex());
			Assert.Equal("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f", Abc.getSHA512().ToLowHex());
			Assert.Equal("66c7f0f462eeedd9d1f2d46bdc10e4e24167c4875cf2f7a2297da02b8f4ba8e0", Abc.EncryptSM3().ToLowHex());
		}

		[Fact]
		public void KeyedHashes()
		{
			byte[] data = "what do ya want for nothing?".ToBytes();
			Assert.Equal("effcdf6ae5eb2fa2d27416d5f184df9c259a7c79", data.HMACSHA1("Jefe".ToBytes()).ToLowHex());
			Assert.Equal("5bdcc146bf60754e6a042426089575c75a003f089d2739839dec58b964ec3843", data.HMACSHA256("Jefe".ToBytes()).ToLowHex());
		}

		[Fact]
		public void Crc32()
		{
			byte[] data = "123456789".ToBytes();
			// GetCRC32 returns lowercase hex, and crc32 returns the same value as four big-endian
			// bytes.
			Assert.Equal("cbf43926", data.GetCRC32());
			Assert.Equal(new byte[] { 0xCB, 0xF4, 0x39, 0x26 }, data.crc32());
		}

		private static byte[] Sample(int length)
		{
			byte[] data = new byte[length];
			for (int i = 0; i < length; i++)
			{
				// The bytes cycle through seven letters, shifted every 100 positions. For example,
				// i = 100 gives 'a' + 2 + 1 = 'd', so the data compresses without being constant.
				data[i] = (byte)('a' + i % 7 + i / 100 % 5);
			}
			return data;
		}

		[Fact]
		public void Gzip()
		{
			byte[] data = Sample(5000);
			byte[] zipped = data.GipCompress();
			// A gzip stream must open with the magic bytes 1F 8B.
			Assert.Equal(new byte[] { 0x1F, 0x8B }, new byte[] { zipped[0], zipped[1] });
			Assert.Equal(data, zipped.GipDecompress());
		}

		[Fact]
		public void Zlib()
		{
			byte[] data = Sample(5000);
			byte[] defaultLevel = data.DeflateCompress();
			byte[] fastest = data.DeflateCompress(1);
			// The zlib header byte 0x78 is followed by 0x9C at the default level and 0x01 at level
			// 1.
			Assert.Equal("789c", defaultLevel.ToLowHex().Substring(0, 4));
			Assert.Equal("7801", fastest.ToLowHex().Substring(0, 4));
			Assert.Equal(data, defaultLevel.DeflateDecompress());
			Assert.Equal(data, fastest.DeflateDecompress());
			// This zlib stream is fixed in hex rather than produced by DeflateCompress.
			Assert.Equal("hello", System.Text.Encoding.UTF8.GetString("789ccb48cdc9c90700062c0215".HexToByte().DeflateDecompress()));
			// One byte over 2^20, so the round trip covers more than a mebibyte.
			byte[] large = Sample(1048577);
			Assert.Equal(large, large.DeflateCompress().DeflateDecompress());
		}

		[Fact]
		public void RawDeflate()
		{
			// MsDeflate takes raw deflate data with no zlib header. Empty input must throw
			// ArgumentException.
			Assert.Equal("hello", System.Text.Encoding.UTF8.GetString("cb48cdc9c90700".HexToByte().MsDeflate()));
			Assert.Throws<ArgumentException>(() => new byte[0].MsDeflate());
		}

		[Fact]
		public void BigEndianNumbers()
		{
			Assert.Equal(new byte[] { 0, 0, 0, 1 }, 1.Int32ToBytes());
			Assert.Equal(new byte[] { 0, 0, 0, 1 }, 1u.UInt32ToBytes());
			Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 }, 1uL.ULongToBytes());
			// Reads are big-endian and not sign-extended: {1,2} gives 258, and {FF,FE} gives 65534
			// rather than a negative value.
			Assert.Equal(0x0102, new byte[] { 1, 2 }.BytesToInt());
			Assert.Equal(0x0102u, new byte[] { 1, 2 }.BytesToUInt());
			Assert.Equal(0x0102uL, Core.BytesToULong(new byte[] { 1, 2 }));
			Assert.Equal(65534, new byte[] { 0xFF, 0xFE }.BytesToInt());
			Assert.Equal(-2L, (-2L).LongToBytes().BytesToLong());
			Assert.Equal(new byte[] { 3, 2, 1 }, new byte[] { 1, 2, 3 }.ReverseBytes());
		}

		[Fact]
		public void NumbersAtAnOffset()
		{
			byte[] data = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
			// From offset 1, bytes 02 03 04 05 read little-endian give 0x05040302, and read
			// big-endian (getRevData) give 0x02030405.
			Assert.Equal(0x05040302u, Core.getDataToUint(data, 1));
			Assert.Equal(0x02030405u, Core.getRevData(data, 1));
			Assert.Equal(0x0908070605040302uL, Core.getData(data, 1));
			Assert.Equal((ushort)0x0403, Core.getShort(data, 2, 2));
			byte[] target = new byte[16];
			// The bytes go at offset 1, the uint goes little-endian at 3 as 0d 0c 0b 0a, and the
			// ulong goes at 7, which gives the 30-character prefix below.
			Core.saveData(ref target, new byte[] { 7, 7 }, 1);
			Core.saveData(ref target, 0x0A0B0C0Du, 3);
			Core.saveData(ref target, 0x0102030405060708uL, 7);
			Assert.Equal("0007070d0c0b0a0807060504030201", target.ToLowHex().Substring(0, 30));
			// Offset 6 leaves only three bytes, so a four-byte read must throw.
			Assert.ThrowsAny<ArgumentException>(() => Core.getDataToUint(data, 6));
		}

		[Fact]
		public void BitFieldsAndRotations()
		{
			// 0xABCD >> 4 = 0xABC, and keeping 8 bits gives 0xBC. A width of 33 exceeds a uint and
			// throws.
			Assert.Equal(0xBCu, Core.UBFX(0xABCDu, 4, 8));
			Assert.Equal(0xBCL, Core.UBFX(0xABCDL, 4, 8));
			Assert.Throws<OverflowException>(() => Core.UBFX(1u, 0, 33));
			// BIC gives 0xFF & ~0x0F = 0xF0. BFI places 0x5 in bits 4–7, and the 64-bit case shows
			// the bits above 32 survive.
			Assert.Equal(0xF0L, Core.BIC(0xFF, 0x0F));
			Assert.Equal(0xFF50L, Core.BFI(0xFF00, 0x5, 4, 4));
			Assert.Equal(0x1FF0000FF50L, Core.BFI(0x1FF0000FF00L, 0x5, 4, 4));
			// LSR8 and LSL8 give the same results as ROR and ROL by 8. A rotation by 64 leaves the
			// value unchanged.
			Assert.Equal(0x0801020304050607uL, Core.LSR8(0x0102030405060708uL));
			Assert.Equal(0x0203040506070801uL, Core.LSL8(0x0102030405060708uL));
			Assert.Equal(0x0203040506070801uL, Core.ROL(0x0102030405060708uL, 8));
			Assert.Equal(0x0801020304050607uL, Core.ROR(0x0102030405060708uL, 8));
			Assert.Equal(5uL, Core.ROL(5uL, 64));
			// Negative odd numbers must count as odd.
			Assert.True(Core.IsOdd(-3));
			Assert.False(Core.IsOdd(4));
		}

		[Fact]
		public void BitOrderInBytes()
		{
			// changbytes swaps nibbles (0x12 to 0x21), and zhuang4 reverses bits (00010010 to
			// 01001000).
			Assert.Equal(new byte[] { 0x21 }, new byte[] { 0x12 }.changbytes());
			Assert.Equal(new byte[] { 0x48 }, new byte[] { 0x12 }.zhuang4());
		}

		[Fact]
		public void Varints()
		{
			byte[] encoded = new byte[] { 0xAC, 0x02 };
			// 300 splits into its low seven bits 0x2C, with the continuation bit set giving 0xAC,
			// then 300 >> 7 = 2.
			Assert.Equal(encoded, 300uL.GetVarintBytes());
			Assert.Equal(encoded, 300u.GetVarintBytes());
			Assert.Equal(encoded, 300.GetVarintBytes());
			Assert.Equal(new byte[] { 0 }, 0uL.GetVarintBytes());
			// A negative int encodes as its 32-bit pattern, so five bytes.
			Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0x0F }, (-1).GetVarintBytes());
			ulong result;
			// The return value is the number of bytes consumed. DecodeVByte32 starts at index 1,
			// after the leading 9.
			Assert.Equal(2, Core.VarintToUInt64(encoded, out result));
			Assert.Equal(300uL, result);
			int value = 0;
			Assert.Equal(2, new byte[] { 9, 0xAC, 0x02 }.DecodeVByte32(1, ref value));
			Assert.Equal(300, value);
			// An unterminated varint must throw rather than return a partial value.
			Assert.Throws<OverflowException>(() => Core.VarintToUInt64(new byte[] { 0x80, 0x80 }, out result));
			Assert.Throws<IndexOutOfRangeException>(() => new byte[] { 0x80, 0x80 }.DecodeVByte32(0, ref value));
		}

		[Fact]
		public void HexText()
		{
			// Case and spaces are accepted, a dangling digit after a line break is dropped, and
			// non-hex input gives null.
			byte[] bytes = "0a 1B".HexToByte();
			Assert.Equal(new byte[] { 0x0A, 0x1B }, bytes);
			Assert.Equal("0a1b", bytes.ToLowHex());
			Assert.Equal("0A 1B", bytes.BytesToHex());
			Assert.Equal(new byte[] { 0x0A }, "0a\r\n1".HexToByte());
			Assert.Null("zz".HexToByte());
			// ToLook breaks after 16 bytes, so 17 bytes give two lines. Null input gives "".
			string[] lines = new byte[17].ToLook(" ").Split("\r\n");
			Assert.Equal(2, lines.Length);
			Assert.Equal("00", lines[1]);
			Assert.Equal("", Core.ToLook(null, " "));
		}

		[Fact]
		public void Text()
		{
			Assert.Equal("a%2Fb+c", "a/b c".UrlEncode());
			Assert.True("123".IsNumeric());
			Assert.False("12a".IsNumeric());
			Assert.True("".IsEmpty());
			Assert.False("a".IsEmpty());
		}

		[Fact]
		public void Ipv4Text()
		{
			Assert.Equal(new byte[] { 192, 0, 2, 7 }, "192.0.2.7".IP2Byte());
			// Only the first four bytes are used, and the fifth is ignored.
			Assert.Equal("192.0.2.7", new byte[] { 192, 0, 2, 7, 9 }.BytesToIP());
		}

		[Fact]
		public void TimeStamps()
		{
			long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			// The argument selects the unit: 1 for seconds, 2 for milliseconds, 3 for
			// microseconds. Any other value, such as 4, gives 0.
			ulong seconds = 1.GetLongTime();
			ulong milliseconds = 2.GetLongTime();
			ulong microseconds = 3.GetLongTime();
			long after = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			Assert.InRange((long)seconds, before / 1000, after / 1000);
			Assert.InRange((long)milliseconds, before, after);
			Assert.InRange((long)microseconds, before * 1000 + 101, after * 1000 + 1999);
			Assert.Equal(0uL, 4.GetLongTime());
			// The value is taken as Unix seconds and returned in local time.
			Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 5, DateTimeKind.Utc).ToLocalTime(), 5uL.ConvertStringToDateTime());
		}

		[Fact]
		public void RegexExtraction()
		{
			// GetRegexstring returns the first match's group, or "" when nothing matches.
			// GetRegexArrayList ignores case, since "ID=42" is found.
			Assert.Equal("42", "id=42;id=7".GetRegexstring("id=(\\d+)"));
			Assert.Equal(new List<string> { "42", "7" }, "ID=42;id=7".GetRegexArrayList("id=(\\d+)"));
			Assert.Equal("", "none".GetRegexstring("id=(\\d+)"));
		}

		[Fact]
		public void RandomBytes()
		{
			// Equal seeds must give equal bytes, so the output depends only on the Random passed
			// in.
			Assert.Equal(new Random(5).NextBytes(12), new Random(5).NextBytes(12));
			Assert.Equal(12, new Random().NextBytes(12).Length);
			Assert.Equal(16, 16.GetRndKey().Length);
		}

		[Fact]
		public void ProtocolBuffers()
		{
			byte[] bytes = new Message { Id = 150 }.SerializeByPb();
			Assert.Equal(new byte[] { 0x08, 0x96, 0x01 }, bytes);
			Assert.Equal(150, bytes.DeserializeByPb<Message>().Id);
		}

		[Fact]
		public void Files()
		{
			string path = Path.GetTempFileName();
			byte[] data = Sample(5000);
			File.WriteAllBytes(path, data);
			try
			{
				// The temp file is deleted in finally even when an assertion fails. GetFileMd5
				// must equal Md5 of the same bytes.
				Assert.Equal(data, Core.ReadFile(path));
				Assert.Equal(data.Md5(), path.GetFileMd5());
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
