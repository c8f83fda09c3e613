/*
 * Converts strings to byte arrays and logs byte contents as comma-separated lists.
 */
using UnityEngine;

public class ServerUtil  {

	public static byte[] GetByteArray (string str) {
		byte[] array = new byte[str.Length];
		for (int i = 0; i < str.Length; i++) {
			// Keeps only each character's low 8 bits, so 'A' gives 65 and U+0141 gives 0x41.
			array [i] = (byte)str [i];
		}
		return array;
	}
	
	public static void LogBytes (string str) {
		string b = "Bytes (" + str.Length + "):";
		for (int i = 0; i < str.Length; i++) {
			// This overload lists the characters themselves, not their codes.
			b += string.Empty + str [i] + ",";
		}
		Logger.Log (b);
	}
	
	public static void LogBytes (byte[] bytes) {
		string b = "Bytes (" + bytes.Length + "):";
		for (int i = 0; i < bytes.Length; i++) {
			b += string.Empty + bytes [i] + ",";
		}
		Logger.Log (b);
	}
	
	public static void LogBytes (InputStream stream) {
		LogBytes (stream.GetByteArray ());
	}
}
