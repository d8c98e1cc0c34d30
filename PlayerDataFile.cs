using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Player data file.
/// </summary>
public class PlayerDataFile
{
	// Variables
	private string playerFile;
	/// <summary>
	/// The key and IV are set on algorithm, but the actual transforms come from serviceProvider.
	/// </summary>
	private TripleDES algorithm;
	private TripleDESCryptoServiceProvider serviceProvider;
	
	/// <summary>
	/// TripleDES needs a 24-byte key and an 8-byte IV.
	/// </summary>
	private static readonly int KeyLength = 24;
	private static readonly int IVLength = 8;	
	
	/// <summary>
	/// Initializes a new instance of the <see cref="PlayerDataFile"/> class.
	/// </summary>
	public PlayerDataFile()
	{
		this.playerFile = "config.bytes";
		string data_key = "DATA_KEY_PLACEHOLDER";
		this.algorithm = TripleDES.Create();
		this.algorithm.Key = MakeKey(data_key);
		this.algorithm.IV = MakeIV(data_key);
		this.serviceProvider = new TripleDESCryptoServiceProvider();	
	}
	
	/// <summary>
	/// Loads the player data.
	/// </summary>
	/// <returns>
	/// The player data.
	/// </returns>
	public string LoadPlayerData()
    {
        // Reads the same resource as LoadingJSON but decrypts it; the resource must exist, or data
        // is null and this throws.
        TextAsset data = Resources.Load("Config/config") as TextAsset;
        Stream s = new MemoryStream(data.bytes);
        using (CryptoStream cryptoStream = new CryptoStream(s, serviceProvider.CreateDecryptor(this.algorithm.Key, this.algorithm.IV), CryptoStreamMode.Read))
        {
            using (StreamReader sr = new StreamReader(cryptoStream))
            {
                return sr.ReadToEnd();
            }
        }
    }

    public string LoadPlayerDataWithoutEncry()
    {
        TextAsset data = Resources.Load("Config/config") as TextAsset;
        Stream s = new MemoryStream(data.bytes);
        using (StreamReader sr = new StreamReader(s))
        {
           return sr.ReadToEnd();
        }
    }
	
	/// <summary>
	/// Saves the player data.
	/// </summary>
	/// <param name='content'>
	/// Content.
	/// </param>
	public void SavePlayerData(string content)
	{
		// FileMode.Create replaces any existing file. FlushFinalBlock writes the last padded
		// block, without which the file could not be decrypted.
		using (FileStream fileStream = new FileStream(this.playerFile, FileMode.Create, FileAccess.Write))
		{
			using (CryptoStream cryptoStream = new CryptoStream(fileStream, serviceProvider.CreateEncryptor(this.algorithm.Key, this.algorithm.IV), CryptoStreamMode.Write))
			{
				using (StreamWriter sw = new StreamWriter(cryptoStream))
				{
					sw.Write(content);
					sw.Flush();
                    cryptoStream.FlushFinalBlock();
				}
			}
		}
	}

    public void SavePlayerDataWithouEncry(string content)
    {
        using (FileStream fileStream = new FileStream(this.playerFile, FileMode.Create, FileAccess.Write))
        {
                using (StreamWriter sw = new StreamWriter(fileStream))
                {
                    sw.Write(content);
                    sw.Flush();
                    
                }
        }
    }
	
	/// <summary>
	/// Makes the key.
	/// </summary>
	/// <returns>
	/// The key.
	/// </returns>
	/// <param name='input'>
	/// Input.
	/// </param>
	private Byte[] MakeKey(string input)
	{
		// Pads with '0' or truncates to exactly 24 ASCII characters, so every input gives a key of
		// the right length.
		string key = input.PadRight(KeyLength, '0').Substring(0, KeyLength);
		return Encoding.ASCII.GetBytes(key);
	}
	
	/// <summary>
	/// Makes the IV.
	/// </summary>
	/// <returns>
	/// The IV.
	/// </returns>
	/// <param name='input'>
	/// Input.
	/// </param>
	private Byte[] MakeIV(string input)
	{
		string key = input.PadRight(IVLength, '0').Substring(0, IVLength);
		return Encoding.ASCII.GetBytes(key);
	}
	
	public byte[] EncryptData(byte[] buffer)
    {
        try
        {
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, this.serviceProvider.CreateEncryptor(this.algorithm.Key, this.algorithm.IV), CryptoStreamMode.Write);
            stream2.Write(buffer, 0, buffer.Length);
            stream2.FlushFinalBlock();
            byte[] buffer2 = stream.ToArray();
            stream2.Close();
            stream.Close();
            return buffer2;
        }
        catch(CryptographicException)
        {
            return null;
        }
    }


    public byte[] DecryptData(byte[] buffer)
    {
        try
        {
            MemoryStream stream = new MemoryStream(buffer);
            CryptoStream stream2 = new CryptoStream(stream, this.serviceProvider.CreateDecryptor(this.algorithm.Key, this.algorithm.IV), CryptoStreamMode.Read);
            // Output is sized to the input, which is at least as large as the plaintext. Reads
            // until the stream ends, then trims the array to the bytes read.
            byte[] buffer2 = new byte[buffer.Length];
            int count = 0, n;
            while ((n = stream2.Read(buffer2, count, buffer2.Length - count)) > 0)
                count += n;
            Array.Resize(ref buffer2, count);
            return buffer2;
        }
        catch(CryptographicException e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }
}
