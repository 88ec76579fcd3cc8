/*
 * Keeps a growable byte list with a read cursor. SetData replaces the contents and rewinds the
 * cursor, SetBytes appends without moving it, and GetBytes copies from the cursor and advances
 * only when move is true.
 */
using System.Collections.Generic;

namespace System
{
	public class PackOperate
	{
		private List<byte> data = new List<byte>();

		private int position;

		public int Length
		{
			get
			{
				return data.Count;
			}
		}

		public void SetData(byte[] bytes)
		{
			data = new List<byte>(bytes);
			position = 0;
		}

		public void SetBytes(byte[] bytes)
		{
			data.AddRange(bytes);
		}

		public byte[] GetBytes(int length, bool move = false)
		{
			// GetRange throws ArgumentException when fewer than length bytes remain past the
			// cursor.
			byte[] result = data.GetRange(position, length).ToArray();
			if (move)
			{
				position += length;
			}
			return result;
		}
	}
}
