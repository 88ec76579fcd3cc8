/*
 * Collects stateless helpers for a binary protocol: hashing (MD5, SHA-1/256/512, SM3, HMAC,
 * CRC32), gzip, raw-deflate and zlib compression, base-128 varints, protobuf serialization, and
 * conversion between byte arrays, integers, hex text and dotted IP strings. Most helpers are
 * extension methods, so calls chain, for example value.GetVarintBytes() or data.Md5().ToLowHex().
 * Multi-byte integers go one of two ways: BitConverter in machine order (saveData, getData), or
 * reversed via ReverseBytes to big-endian on little-endian hosts (Int32ToBytes, BytesToInt).
 * Offset-based readers go through a fresh PackOperate per call.
 */
using Org.BouncyCastle.Crypto.Digests;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using zlib;

namespace System
{
	/// <summary>
	/// There are no static fields; each helper creates its own hashers, streams and PackOperate
	/// instances, so calls share no state.
	/// </summary>
	public static class Core
	{
		public static byte[] HMACSHA256(this byte[] data, byte[] key)
		{
			return new HMACSHA256(key).ComputeHash(data);
		}

		public static byte[] Sha256(byte[] data)
		{
			return System.Security.Cryptography.SHA256.Create().ComputeHash(data);
		}

		/// <summary>
		/// Despite the name, this decompresses raw deflate data, which has no zlib header, using
		/// DeflateStream; null or empty input throws ArgumentException.
		/// </summary>
		public static byte[] MsDeflate(this byte[] compressedData)
		{
			if (compressedData == null || compressedData.Length == 0)
			{
				throw new ArgumentException("Input data cannot be null or empty.", "compressedData");
			}
			using (MemoryStream inputStream = new MemoryStream(compressedData))
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (DeflateStream source = new DeflateStream(inputStream, CompressionMode.Decompress))
					{
						source.CopyTo(memoryStream);
						return memoryStream.ToArray();
					}
				}
			}
		}

		/// <summary>
		/// Encodes one character at a time and uppercases only the characters HttpUtility changed,
		/// so "a b/" becomes "a+b%2F".
		/// </summary>
		public static string UrlEncode(this string temp)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < temp.Length; i++)
			{
				string character = temp[i].ToString();
				string encoded = HttpUtility.UrlEncode(character, Encoding.UTF8);
				if (character == encoded)
				{
					stringBuilder.Append(character);
				}
				else
				{
					stringBuilder.Append(encoded.ToUpper());
				}
			}
			return stringBuilder.ToString();
		}

		public static byte[] sha1(this byte[] data)
		{
			return SHA1.Create().ComputeHash(data);
		}

		/// <summary>
		/// Copies all of data1 into data starting at index; data must already be long enough.
		/// </summary>
		public static void saveData(ref byte[] data, byte[] data1, int index)
		{
			Array.Copy(data1, 0, data, index, data1.Length);
		}

		public static uint getDataToUint(byte[] data, int index)
		{
			// The result of GetBytes(index, true) is discarded; the following GetBytes(4) supplies
			// the bytes, read by BitConverter in machine order.
			PackOperate packOperate = new PackOperate();
			packOperate.SetBytes(data);
			packOperate.GetBytes(index, true);
			return BitConverter.ToUInt32(packOperate.GetBytes(4), 0);
		}

		public static ushort getShort(byte[] data, int index, int len)
		{
			PackOperate packOperate = new PackOperate();
			packOperate.SetBytes(data);
			packOperate.GetBytes(index, true);
			return BitConverter.ToUInt16(packOperate.GetBytes(2), 0);
		}

		/// <summary>
		/// Builds a mask of n one-bits from a binary string, then extracts n bits starting at bit
		/// m; for c=0xABCD, m=4, n=8 the mask is 0xFF and the result is 0xBC.
		/// </summary>
		public static uint UBFX(uint c, int m, int n)
		{
			string ones = "";
			for (int i = 0; i < n; i++)
			{
				ones += "1";
			}
			n = Convert.ToInt32(ones, 2);
			return (uint)((c >> m) & n);
		}

		/// <summary>
		/// Clears in x every bit that is set in m; BIC(0xFF, 0x0F) is 0xF0.
		/// </summary>
		public static long BIC(long x, long m)
		{
			return x & ~m;
		}

		public static uint getRevData(byte[] data, int index)
		{
			PackOperate packOperate = new PackOperate();
			packOperate.SetBytes(data);
			packOperate.GetBytes(index, true);
			// Same read as getDataToUint, but the four bytes are reversed first, so the value is
			// taken big-endian on little-endian hosts.
			return BitConverter.ToUInt32(packOperate.GetBytes(4).ReverseBytes(), 0);
		}

		/// <summary>
		/// Writes sum as four bytes in BitConverter's machine order at index.
		/// </summary>
		public static void saveData(ref byte[] data, uint sum, int index)
		{
			Array.Copy(BitConverter.GetBytes(sum), 0, data, index, 4);
		}

		public static byte[] GipDecompress(this byte[] zippedData)
		{
			// Decompresses in 1,024-byte reads until Read returns zero.
			GZipStream gZipStream = new GZipStream(new MemoryStream(zippedData), CompressionMode.Decompress);
			MemoryStream memoryStream = new MemoryStream();
			byte[] buffer = new byte[1024];
			int count;
			while (true)
			{
				if ((count = gZipStream.Read(buffer, 0, buffer.Length)) <= 0)
				{
					break;
				}
				memoryStream.Write(buffer, 0, count);
			}
			gZipStream.Close();
			return memoryStream.ToArray();
		}

		public static byte[] GipCompress(this byte[] zippedData)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Compress))
				{
					gZipStream.Write(zippedData, 0, zippedData.Length);
				}
				return memoryStream.ToArray();
			}
		}

		public static byte[] getSHA512(this byte[] data)
		{
			SHA512 sha512 = SHA512.Create();
			byte[] result = sha512.ComputeHash(data);
			sha512.Clear();
			return result;
		}

		/// <summary>
		/// Shifts right by 8 and puts the old low byte into bytes[7]; on little-endian hosts this
		/// is a rotate right by 8, so 0x0102030405060708 becomes 0x0801020304050607.
		/// </summary>
		public static ulong LSR8(ulong sum)
		{
			byte[] bytes = BitConverter.GetBytes(sum >> 8);
			byte[] sumBytes = BitConverter.GetBytes(sum);
			bytes[7] = sumBytes[0];
			return BitConverter.ToUInt64(bytes, 0);
		}

		/// <summary>
		/// The mirror of LSR8: on little-endian hosts it rotates left by 8, so 0x0102030405060708
		/// becomes 0x0203040506070801.
		/// </summary>
		public static ulong LSL8(ulong sum)
		{
			byte[] bytes = BitConverter.GetBytes(sum << 8);
			byte[] sumBytes = BitConverter.GetBytes(sum);
			bytes[0] = sumBytes[7];
			return BitConverter.ToUInt64(bytes, 0);
		}

		public static ulong ROL(ulong n, int c)
		{
			// In C# % binds tighter than <<, so this is (n << c%64) | (n >> (64-c)%64); for c=8 it
			// is n<<8 | n>>56.
			return (n << c % 64) | (n >> (64 - c) % 64);
		}

		public static ulong ROR(ulong n, int c)
		{
			return (n >> c % 64) | (n << (64 - c) % 64);
		}

		public static void saveData(ref byte[] data, ulong sum, int index)
		{
			Array.Copy(BitConverter.GetBytes(sum), 0, data, index, 8);
		}

		/// <summary>
		/// Uses the BouncyCastle SM3 digest, which gives a 32-byte hash.
		/// </summary>
		public static byte[] EncryptSM3(this byte[] inputBytes)
		{
			SM3Digest digest = new SM3Digest();
			digest.BlockUpdate(inputBytes, 0, inputBytes.Length);
			byte[] hash = new byte[digest.GetDigestSize()];
			digest.DoFinal(hash, 0);
			return hash;
		}

		public static ulong getData(byte[] data, int index)
		{
			PackOperate packOperate = new PackOperate();
			packOperate.SetBytes(data);
			packOperate.GetBytes(index, true);
			return BitConverter.ToUInt64(packOperate.GetBytes(8), 0);
		}

		public static long UBFX(long c, int m, int n)
		{
			string ones = "";
			for (int i = 0; i < n; i++)
			{
				ones += "1";
			}
			n = Convert.ToInt32(ones, 2);
			return (c >> m) & n;
		}

		/// <summary>
		/// Inserts the low width bits of rn into rd at bit lsb. For rd=0xFF, rn=5, lsb=4, width=3:
		/// mask=0x7, rn becomes 0x50, rd is cleared to 0x8F and the result is 0xDF.
		/// </summary>
		public static long BFI(long rd, long rn, int lsb, int width)
		{
			int mask = (int)(0xFFFFFFFFu >> 32 - width);
			rn = (rn & mask) << lsb;
			mask = ~(mask << lsb);
			rd &= mask;
			rd |= rn;
			return rd;
		}

		/// <summary>
		/// Swaps the two nibbles of each byte in place (0x12 becomes 0x21) and returns the same
		/// array.
		/// </summary>
		public static byte[] changbytes(this byte[] data)
		{
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = (byte)(((data[i] << 4) & 0xF0) | ((data[i] >> 4) & 0xF));
			}
			return data;
		}

		/// <summary>
		/// Three swap stages (adjacent bits, bit pairs, nibbles) reverse each byte's bit order in
		/// place. For 0x01: 0x02, then 0x08, then 0x80.
		/// </summary>
		public static byte[] zhuang4(this byte[] data)
		{
			for (int i = 0; i < data.Length; i++)
			{
				int bitsSwapped = ((data[i] & 0xAA) >> 1) | ((data[i] & 0x55) << 1);
				int pairsSwapped = ((bitsSwapped & 0xCC) >> 2) | ((bitsSwapped & 0x33) << 2);
				data[i] = (byte)((pairsSwapped >> 4) | (pairsSwapped << 4));
			}
			return data;
		}

		public static byte[] crc32(this byte[] bytes)
		{
			CRC32 crc = new CRC32();
			crc.Reset();
			crc.Update(bytes);
			// Formats the checksum as eight lowercase hex digits and parses them back, so the four
			// bytes come out most significant first.
			return crc.Value.ToString("x8").HexToByte();
		}

		public static string GetCRC32(this byte[] bytes)
		{
			CRC32 crc = new CRC32();
			crc.Reset();
			crc.Update(bytes);
			return crc.Value.ToString("x8");
		}

		/// <summary>
		/// Reads the file in 2,048-byte chunks; both branches add exactly count bytes, and the list
		/// is then copied into an array of its final size.
		/// </summary>
		public static byte[] ReadFile(string path)
		{
			List<byte> list = new List<byte>();
			int bufferSize = 2048;
			byte[] buffer = new byte[bufferSize];
			int count = 0;
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				using (BufferedStream bufferedStream = new BufferedStream(stream))
				{
					while ((count = bufferedStream.Read(buffer, 0, bufferSize)) > 0)
					{
						if (count == bufferSize)
						{
							for (int i = 0; i < bufferSize; i++)
							{
								list.Add(buffer[i]);
							}
						}
						else
						{
							for (int j = 0; j < count; j++)
							{
								list.Add(buffer[j]);
							}
						}
					}
				}
			}
			byte[] result = new byte[list.Count];
			for (int k = 0; k < list.Count; k++)
			{
				result[k] = list[k];
			}
			return result;
		}

		public static bool IsEmpty(this string value)
		{
			return string.IsNullOrEmpty(value);
		}

		/// <summary>
		/// Decodes a little-endian base-128 value at offset: each byte with the high bit set adds
		/// its low 7 bits and continues. Returns the number of bytes read; bytes AC 02 give 0x2C +
		/// (2&lt;&lt;7) = 300 and a count of 2.
		/// </summary>
		public static int DecodeVByte32(this byte[] data, int offset, ref int apuValue)
		{
			int count = 0;
			int group = 0;
			int shift = 0;
			int value = 0;
			byte b = data[offset + count++];
			while ((b & 0xFF) >= 128)
			{
				group = (b & 0x7F);
				value += group << shift;
				shift += 7;
				b = data[offset + count++];
			}
			group = b;
			value += group << shift;
			apuValue = value;
			return count;
		}

		/// <summary>
		/// Reads from index 0 with the same encoding; returns bytes consumed, and throws
		/// OverflowException if every byte has its continuation bit set.
		/// </summary>
		public static int VarintToUInt64(byte[] data, out ulong result)
		{
			ulong value = 0uL;
			for (int i = 0; i < data.Length; i++)
			{
				ulong b = data[i];
				value |= ((b & 0x7F) << 7 * i);
				if ((b & 0x80) == 0L)
				{
					result = value;
					return i + 1;
				}
			}
			throw new OverflowException("ReadUInt32Variant Error!");
		}

		/// <summary>
		/// Writes 7 bits per byte, low bits first, setting 0x80 while more bits remain; 300 becomes
		/// AC 02. The do-while loop makes zero encode as a single 00 byte.
		/// </summary>
		public static byte[] GetVarintBytes(this ulong value)
		{
			byte[] buffer = new byte[10];
			int length = 0;
			do
			{
				ulong group = value & 0x7F;
				value >>= 7;
				if (value != 0L)
				{
					group |= 0x80;
				}
				buffer[length++] = (byte)group;
			}
			while (value != 0L);
			byte[] result = new byte[length];
			Buffer.BlockCopy(buffer, 0, result, 0, length);
			return result;
		}

		public static byte[] GetVarintBytes(this uint value)
		{
			byte[] buffer = new byte[10];
			int length = 0;
			do
			{
				ulong group = value & 0x7F;
				value >>= 7;
				if (value != 0L)
				{
					group |= 0x80;
				}
				buffer[length++] = (byte)group;
			}
			while (value != 0L);
			byte[] result = new byte[length];
			Buffer.BlockCopy(buffer, 0, result, 0, length);
			return result;
		}

		public static byte[] GetVarintBytes(this int value)
		{
			byte[] buffer = new byte[10];
			int length = 0;
			do
			{
				int group = value & 0x7F;
				// The unsigned shift makes negative ints encode as 5 bytes; -1 becomes FF FF FF FF
				// 0F.
				value = (int)((uint)value >> 7);
				if (value != 0)
				{
					group |= 0x80;
				}
				buffer[length++] = (byte)group;
			}
			while (value != 0);
			byte[] result = new byte[length];
			Buffer.BlockCopy(buffer, 0, result, 0, length);
			return result;
		}

		public static byte[] SHA256(this byte[] data)
		{
			return System.Security.Cryptography.SHA256.Create().ComputeHash(data);
		}

		public static byte[] HMACSHA1(this byte[] data, byte[] key)
		{
			return new HMACSHA1(key).ComputeHash(data);
		}

		public static byte[] ToBytes(this string key)
		{
			return Encoding.UTF8.GetBytes(key);
		}

		public static byte[] NextBytes(this Random random, int count)
		{
			byte[] array = new byte[count];
			random.NextBytes(array);
			return array;
		}

		/// <summary>
		/// Reads the zlib stream one byte at a time until Read returns -1, then trims output to the
		/// bytes actually written.
		/// </summary>
		public static byte[] DeflateDecompress(this byte[] Buffer)
		{
			int value = 0;
			int endOfStream = -1;
			ZInputStream zInputStream = new ZInputStream(new MemoryStream(Buffer));
			// Output starts in a 1,048,576-byte buffer, which doubles when it is full.
			byte[] output = new byte[1048576];
			int length = 0;
			while (endOfStream != (value = zInputStream.Read()))
			{
				if (length == output.Length)
				{
					Array.Resize(ref output, output.Length * 2);
				}
				output[length] = (byte)value;
				length++;
			}
			zInputStream.Close();
			byte[] result = new byte[length];
			Array.Copy(output, result, length);
			return result;
		}

		public static byte[] DeflateCompress(this byte[] bytes, int type = 0)
		{
			MemoryStream memoryStream = new MemoryStream();
			MemoryStream input = new MemoryStream(bytes);
			// type 0 selects zlib level -1, the library default; any other value selects level 1.
			ZOutputStream zOutputStream = new ZOutputStream(memoryStream, (type == 0) ? (-1) : 1);
			try
			{
				CopyStream(input, zOutputStream);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				zOutputStream.Close();
			}
			// ToArray still works on a closed MemoryStream, so the result is read after Close has
			// made the compressor write its final block.
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Copies in 2,000-byte chunks and flushes the output at the end.
		/// </summary>
		private static void CopyStream(Stream input, Stream output)
		{
			byte[] buffer = new byte[2000];
			int count;
			while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				output.Write(buffer, 0, count);
			}
			output.Flush();
		}

		/// <summary>
		/// Uses protobuf-net; T must be a type that protobuf-net can serialize.
		/// </summary>
		public static byte[] SerializeByPb<T>(this T data)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				ProtoBuf.Serializer.Serialize<T>(memoryStream, data);
				return memoryStream.ToArray();
			}
		}

		public static T DeserializeByPb<T>(this byte[] data) where T : class
		{
			return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(data));
		}

		public static string ToLowHex(this byte[] bytes)
		{
			return BitConverter.ToString(bytes).Replace("-", "").ToLower();
		}

		/// <summary>
		/// Puts the parts in text order, with the first part in result[0]; the byte cast keeps only
		/// the low 8 bits, so a part of 256 becomes 0.
		/// </summary>
		public static byte[] IP2Byte(this string ipStr)
		{
			string[] parts = ipStr.Split('.');
			byte[] result = new byte[4]
			{
				0,
				0,
				0,
				(byte)uint.Parse(parts[3])
			};
			result[2] = (byte)uint.Parse(parts[2]);
			result[1] = (byte)uint.Parse(parts[1]);
			result[0] = (byte)uint.Parse(parts[0]);
			return result;
		}

		/// <summary>
		/// Type 1 gives seconds since the Unix epoch and type 2 milliseconds. Type 3 gives
		/// milliseconds times 1000 plus a random 101 to 999, a microsecond-scale value. Any other
		/// type returns 0.
		/// </summary>
		public static ulong GetLongTime(this int type)
		{
			DateTime utcNow = DateTime.UtcNow;
			switch (type)
			{
			case 1:
				return (ulong)(utcNow - DateTime.Parse("1970-1-1")).TotalSeconds;
			case 2:
				return (ulong)(utcNow - DateTime.Parse("1970-1-1")).TotalMilliseconds;
			case 3:
				return (ulong)((utcNow - DateTime.Parse("1970-1-1")).TotalMilliseconds * 1000.0 + new Random(Guid.NewGuid().GetHashCode()).Next(101, 1000));
			default:
				return 0uL;
			}
		}

		public static byte[] GetFileMd5(this string fileName)
		{
			byte[] result;
			// FileShare.ReadWrite lets the file be hashed while another process holds it open for
			// writing.
			using (FileStream inputStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				result = new MD5CryptoServiceProvider().ComputeHash(inputStream);
			}
			return result;
		}

		/// <summary>
		/// Treats timeStamp as seconds: appending seven zeros multiplies by 10^7 ticks per second,
		/// so 1 becomes 10,000,000 ticks. These are added to the epoch converted to local time.
		/// </summary>
		public static DateTime ConvertStringToDateTime(this ulong timeStamp)
		{
			DateTime dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
			long ticks = long.Parse(timeStamp.ToString() + "0000000");
			TimeSpan value = new TimeSpan(ticks);
			return dateTime.Add(value);
		}

		/// <summary>
		/// Returns capture group 1 of the first case-insensitive match, with '.' also matching
		/// newlines; it is "" when nothing matches.
		/// </summary>
		public static string GetRegexstring(this string inputstr, string pattentstr)
		{
			Regex regex = new Regex(pattentstr, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return regex.Match(inputstr).Groups[1].Value;
		}

		public static List<string> GetRegexArrayList(this string inputstr, string pattentstr)
		{
			List<string> list = new List<string>();
			Regex regex = new Regex(pattentstr, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			foreach (Match item in regex.Matches(inputstr))
			{
				list.Add(item.Groups[1].Value);
			}
			return list;
		}

		public static byte[] Md5(this string cb)
		{
			return new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(cb));
		}

		public static byte[] Md5(this byte[] cb)
		{
			return new MD5CryptoServiceProvider().ComputeHash(cb);
		}

		/// <summary>
		/// Fills the key from the platform's cryptographic random generator, unlike NextBytes
		/// above, which uses System.Random.
		/// </summary>
		public static byte[] GetRndKey(this int len)
		{
			byte[] array = new byte[len];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(array);
			}
			return array;
		}

		/// <summary>
		/// The pattern allows zero digits, so an empty string returns true.
		/// </summary>
		public static bool IsNumeric(this string value)
		{
			return Regex.IsMatch(value, "^[0-9]*$");
		}

		public static string BytesToHex(this byte[] input)
		{
			return BitConverter.ToString(input).Replace("-", " ");
		}

		/// <summary>
		/// Reverses BitConverter's machine-order bytes, so on little-endian hosts 1 becomes 00 00
		/// 00 01.
		/// </summary>
		public static byte[] Int32ToBytes(this int value)
		{
			return BitConverter.GetBytes(value).ReverseBytes();
		}

		public static byte[] UInt32ToBytes(this uint value)
		{
			return BitConverter.GetBytes(value).ReverseBytes();
		}

		public static byte[] ULongToBytes(this ulong value)
		{
			return BitConverter.GetBytes(value).ReverseBytes();
		}

		public static byte[] LongToBytes(this long value)
		{
			return BitConverter.GetBytes(value).ReverseBytes();
		}

		/// <summary>
		/// Reverses the input; if it is shorter than 8 bytes, 8-length zero bytes are passed to
		/// SetBytes before the 8-byte read.
		/// </summary>
		public static ulong BytesToULong(byte[] byteNum)
		{
			PackOperate packOperate = new PackOperate();
			packOperate.SetData(byteNum.ReverseBytes());
			int length = packOperate.Length;
			if (length < 8)
			{
				packOperate.SetBytes(new byte[8 - length]);
			}
			return BitConverter.ToUInt64(packOperate.GetBytes(8), 0);
		}

		public static long BytesToLong(this byte[] byteNum)
		{
			PackOperate packOperate = new PackOperate();
			packOperate.SetData(byteNum.ReverseBytes());
			int length = packOperate.Length;
			if (length < 8)
			{
				packOperate.SetBytes(new byte[8 - length]);
			}
			return BitConverter.ToInt64(packOperate.GetBytes(8), 0);
		}

		public static uint BytesToUInt(this byte[] byteNum)
		{
			PackOperate packOperate = new PackOperate();
			packOperate.SetData(byteNum.ReverseBytes());
			int length = packOperate.Length;
			if (length < 4)
			{
				packOperate.SetBytes(new byte[4 - length]);
			}
			return BitConverter.ToUInt32(packOperate.GetBytes(4), 0);
		}

		public static int BytesToInt(this byte[] byteNum)
		{
			PackOperate packOperate = new PackOperate();
			packOperate.SetData(byteNum.ReverseBytes());
			int length = packOperate.Length;
			if (length < 4)
			{
				packOperate.SetBytes(new byte[4 - length]);
			}
			return BitConverter.ToInt32(packOperate.GetBytes(4), 0);
		}

		/// <summary>
		/// Uses only the first four bytes, joined by dots; TrimEnd removes the trailing dot.
		/// </summary>
		public static string BytesToIP(this byte[] input)
		{
			string text = "";
			for (int i = 0; i < 4; i++)
			{
				text = text + input[i].ToString() + ".";
			}
			return text.TrimEnd('.');
		}

		/// <summary>
		/// Produces uppercase hex pairs joined by split, with CRLF after every 16 bytes except
		/// after the last byte; null input gives "".
		/// </summary>
		public static string ToLook(this byte[] input, string split)
		{
			if (input == null)
			{
				return "";
			}
			string[] array = BitConverter.ToString(input).Split('-');
			string text = "";
			int bytesOnLine = 0;
			for (int i = 1; i < array.Length + 1; i++)
			{
				text = text + array[i - 1] + ((i == array.Length) ? "" : split);
				bytesOnLine++;
				if (bytesOnLine == 16)
				{
					text += ((i == array.Length) ? "" : "\r\n");
					bytesOnLine = 0;
				}
			}
			if (text.EndsWith(split + "\r\n"))
			{
				text = text.Substring(0, text.Length - 1);
			}
			return text;
		}

		/// <summary>
		/// C# % keeps the sign, so -3 % 2 is -1 and negative odd numbers also return true.
		/// </summary>
		public static bool IsOdd(int n)
		{
			if (n % 2 != 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reverses a copy, so the caller's array is left unchanged.
		/// </summary>
		public static byte[] ReverseBytes(this byte[] value)
		{
			byte[] array = new byte[value.Length];
			Array.Copy(value, array, value.Length);
			Array.Reverse(array);
			return array;
		}

		/// <summary>
		/// After spaces and line breaks are removed, the i++ inside Substring plus the loop's own
		/// i++ step two characters at a time. A trailing odd character is ignored ("ABC" gives AB),
		/// and any non-hex pair makes the method return null.
		/// </summary>
		public static byte[] HexToByte(this string input)
		{
			input = input.Replace("\r\n", "").Replace("\n", "").Replace("\r", "")
				.Replace(" ", "");
			int length = input.Length;
			List<string> list = new List<string>();
			for (int i = 0; i < length - 1; i++)
			{
				list.Add(input.Substring(i++, 2));
			}
			byte[] array = new byte[list.Count];
			try
			{
				for (int j = 0; j < array.Length; j++)
				{
					array[j] = Convert.ToByte(list[j], 16);
				}
				return array;
			}
			catch
			{
				return null;
			}
		}
	}
}
