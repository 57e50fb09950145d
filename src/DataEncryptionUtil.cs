using System;
using System.Text;
using System.Security.Cryptography;		// AES利用のため
using LitJson;
using UnityEngine;

/// <summary>
/// 概要：文字列暗号・複号クラス
/// </summary>
public static class DataEncryptionUtil
{
	// 任意の文字列で構成されたpassword文字列（アスキー文字列）
	private const string PASS = "PLACEHOLDER_PASSWORD";

	// 任意の文字列（３文字以上推奨）
	private const string SALT_ADD = "PLACEHOLDER_SALT";

	/// <summary>
	/// 暗号化文字列取得（塩指定なし）
	/// </summary>
	/// <returns>暗号文字列</returns>
	/// <param name="sourceString">原文(UTF8限定)</param>
	public static string EncryptString(string sourceString)
	{
		return EncryptString(sourceString, string.Empty);
	}
	
	/// <summary>
	/// 暗号化文字列取得
	/// </summary>
	/// <returns>暗号文字列(BASE64文字列形式)</returns>
	/// <param name="sourceString">原文(UTF8限定)</param>
	/// <param name="optionsalt">塩</param>
	public static string EncryptString(string sourceString, string optionsalt)
	{
		// 暗号化アルゴリズム:RijndaelManagedクラス　AESベースのメソッドとして使われている
		RijndaelManaged cipher = new RijndaelManaged();

		// KeyとBlockからなんやら生成する
		byte[] key, iv;
		// The key and IV are re-derived on every call from the same password and salt. The same
		// input therefore always gives the same ciphertext, and decryption works only with the
		// same optionsalt.
		GenerateKeyFromPassword(cipher.KeySize, out key, cipher.BlockSize, out iv, optionsalt);

		cipher.Key = key;
		cipher.IV = iv;

		// バイト列へ変換
		byte[] sourceBytes = Encoding.UTF8.GetBytes(sourceString);

		// バイト列を暗号化
		ICryptoTransform encryptor = cipher.CreateEncryptor();
		// TransformFinalBlock handles the whole input in one call, with the default padding
		// applied.
		byte[] encryptedBytes = encryptor.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
		encryptor.Dispose();

		// Base64に変換して表示
		return Convert.ToBase64String(encryptedBytes);
	}

	/// <summary>
	/// 複号文字列取得（塩指定なし）
	/// </summary>
	/// <returns>複号文字列</returns>
	/// <param name="sourceString">暗号文</param>
	public static string DecryptString(string sourceString)
	{
		return DecryptString(sourceString, string.Empty);
	}
	
	/// <summary>
	/// 複号文字列取得
	/// </summary>
	/// <returns>複号文字列</returns>
	/// <param name="sourceString">暗号文</param>
	/// <param name="optionsalt">塩</param>
	public static string DecryptString(string sourceString, string optionsalt)
	{
		// 暗号アルゴリズム:RijndaelManagedクラス　AESベースのメソッドとして使われている
		RijndaelManaged cipher = new RijndaelManaged();

		// KeyとBlockからなんやら生成する
		byte[] key, iv;
		GenerateKeyFromPassword(cipher.KeySize, out key, cipher.BlockSize, out iv, optionsalt);

		cipher.Key = key;
		cipher.IV = iv;

		// Base64形式から変換
		byte[] sourceBytes = Convert.FromBase64String(sourceString);

		// バイト列を複号
		ICryptoTransform decryptor = cipher.CreateDecryptor();
		// A wrong salt or corrupted data makes this throw a CryptographicException, not an
		// IOException.
		byte[] descryptedBytes = decryptor.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
		decryptor.Dispose();

		// バイト列を文字列へ変換して表示
		return Encoding.UTF8.GetString(descryptedBytes);
	}

	/// <summary>
	///  パスワードからハッシュ値を作成する
	/// </summary>
	/// <param name="keySize">暗号鍵のBitサイズ</param>
	/// <param name="key">作成された暗号鍵</param>
	/// <param name="blockSize">ブロック長</param>
	/// <param name="iv">作成された初期化ベクタ</param>
	/// <param name="optionsalt">追加塩</param>
	static void GenerateKeyFromPassword(int keySize, out byte[] key, int blockSize, out byte[] iv, string optionsalt)
	{
		// The fixed salt is joined with optionsalt. An empty optionsalt leaves only the fixed
		// part.
		byte[] saltBytes = Encoding.UTF8.GetBytes("PLACEHOLDER_SALT_VALUE" + optionsalt);
		Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(PASS, saltBytes);
		deriveBytes.IterationCount = 1000;

		// Key and IV come from one derive stream, so the IV bytes follow the key bytes. Changing
		// the order or the sizes changes both.
		key = deriveBytes.GetBytes(keySize / 8);	// 暗号鍵のアルゴリズム
		iv = deriveBytes.GetBytes(blockSize / 8);	// 初期化ベクタのアルゴリズム
	}
}
