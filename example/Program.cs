/*
 * Turns the first command-line argument into bytes, prints its MD5, SM3 and CRC-32 values, and
 * reports the zlib size and whether inflating gives back the input.
 */
using System;
using System.Linq;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			// Running with no arguments throws IndexOutOfRangeException here.
			byte[] text = args[0].ToBytes();
			byte[] compressed = text.DeflateCompress();
			Console.WriteLine("MD5:    " + text.Md5().ToLowHex());
			Console.WriteLine("SM3:    " + text.EncryptSM3().ToLowHex());
			Console.WriteLine("CRC-32: " + text.GetCRC32());
			Console.WriteLine("zlib:   " + compressed.Length + " bytes, inflates back: " + compressed.DeflateDecompress().SequenceEqual(text));
		}
	}
}
