/*
 * Reads a byte buffer as UTF-8 text line by line, moving the cursor mOffset forward with each
 * read. ReadDictionary calls ReadLine repeatedly, keeping only key=value lines, until canRead
 * turns false.
 */
using UnityEngine;
using System.Collections.Generic;  

public class ByteReader
{
	byte[] mBuffer;
	int mOffset = 0;

	public ByteReader (byte[] bytes) { mBuffer = bytes; }

	public ByteReader (TextAsset asset) { mBuffer = asset.bytes; }

	public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }

	/// <summary>
	/// Convert the byte array into a string.
	/// </summary>

	static string ReadLine (byte[] buffer, int start, int count)
	{
		return System.Text.Encoding.UTF8.GetString(buffer, start, count);
	}

	/// <summary>
	/// Read a single line from the buffer.
	/// </summary>

	public string ReadLine ()
	{
		int max = mBuffer.Length;

		while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;
		// The loop above skips bytes below 32, so blank lines and leading control characters never
		// produce empty lines.
		int end = mOffset;

		if (end < max)
		{
			for (; ; )
			{
				if (end < max)
				{
					int b = mBuffer[end++];
					if (b != '\n' && b != '\r') continue;
				}
				else ++end;

				string line = ReadLine(mBuffer, mOffset, end - mOffset - 1);
				mOffset = end;
				return line;
			}
		}
		// Moving mOffset to the end makes canRead false.
		mOffset = max;
		return null;
	}

	/// <summary>
	/// Read a key-value pair dictionary from the buffer.
	/// </summary>

	public Dictionary<string, string> ReadDictionary ()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		char[] separator = new char[] { '=' };

		while (canRead)
		{
			string line = ReadLine();
			if (line == null) break;
			
			// A limit of 2 keeps any further '=' in the value; "=x" or "k=" splits to one entry
			// and is skipped.
			string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);
			if (split.Length == 2)
			{
				string key = split[0].Trim();
				string val = split[1].Trim();
				// A later duplicate key overwrites the earlier value.
				dict[key] = val;
			}
		}
		return dict;
	}
}
