using UnityEngine;
using System.Text;
using System.Security.Cryptography;
 
public class HashUtil
{
	/// <summary>
	/// Converts to hash256.
	/// </summary>
	/// <returns>The HAS h256.</returns>
	/// <param name="text">Text.</param>
	/// <param name="salt">Salt.</param>
	public static string toHash256(string text,string salt)
	{
		// The salt is appended after the text before hashing, so callers must pass it in the same
		// order to get a matching hash.
		byte[] bytes = Encoding.UTF8.GetBytes (text + salt);
		SHA256 sha256 = SHA256.Create ();
		byte[] hash = sha256.ComputeHash (bytes);
		sha256.Clear ();
		StringBuilder sb = new System.Text.StringBuilder();
		foreach(byte b in hash){
			// "X2" gives two uppercase hex digits per byte, so a SHA-256 result is always a
			// 64-character uppercase string.
			sb.Append(b.ToString("X2"));
		}

		return sb.ToString ();
	}
}
