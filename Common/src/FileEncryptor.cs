/*
 * Encrypts and decrypts byte arrays and strings with AES-128 in CBC mode with PKCS7 padding, using
 * one key string given to the constructor. The constructor turns that string into bytes that serve
 * as both key and IV for every call. The encrypt methods build their transform from
 * GetCryptoAlgorithm, and the decrypt methods use AesManaged with matching settings, so each
 * decrypt method reads back what the matching encrypt method wrote. The string methods wrap the
 * byte path in UTF-8 and Base64.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace Common
{
public class FileEncryptor
{
    /// <summary>
    /// Shared by every call on this instance. AES needs a 16-byte IV and a key of 16, 24 or 32
    /// bytes, so the key string must encode to exactly 16 UTF-8 bytes, for example 16 ASCII
    /// characters.
    /// </summary>
    private byte[] keyAndIvBytes;
    private Enums.RecordingEncryption EncryptionType { get; set; }

    public FileEncryptor( string key )
    {
        // The slice counts characters, not bytes, so multi-byte characters still change the byte
        // length.
        if ( key.Length > 16 )
        {
            key = key[..16];
        }

        keyAndIvBytes = Encoding.UTF8.GetBytes( key );
    }

    /// <summary>
    /// BitConverter gives uppercase byte pairs joined by dashes. For example, {0x0A, 0xFF} becomes
    /// "0A-FF", and removing the dashes leaves "0AFF".
    /// </summary>
    public static string ByteArrayToHexString( byte[] ba )
    {
        return BitConverter.ToString( ba ).Replace("-", "");
    }

    public byte[] AesDecrypt( byte[] inputBytes )
    {
        byte[] decipherBytes;
        using ( MemoryStream ms = new() )
        {
            AesManaged cryptoAlgorithm = new()
            {
                Key = keyAndIvBytes,
                IV = keyAndIvBytes
            };
            // In write mode, the ciphertext is pushed through the decryptor into ms. Close flushes
            // the last block and removes the PKCS7 padding, so ms holds exactly the plaintext when
            // ToArray runs.
            using ( CryptoStream decryptStream = new( ms, cryptoAlgorithm.CreateDecryptor(), CryptoStreamMode.Write ) )
            {
                decryptStream.Write( inputBytes, 0, inputBytes.Length );
                decryptStream.Close();
            }

            decipherBytes = ms.ToArray();
        }

        return decipherBytes;
    }

    /// <summary>
    /// Encrypts the list as one continuous stream, so the result is the same as encrypting the
    /// arrays joined together. For example, 20 bytes and 5 bytes make 25 bytes of plaintext, padded
    /// to 32 bytes of output. An empty list writes nothing and returns an empty array.
    /// </summary>
    public byte[] AesEncrypt( List<byte[]> inputByteArray )
    {
        int itemNumber = inputByteArray.Count;
        byte[] encryptedBytes = null;

        using MemoryStream ms = new();
        // The key bytes are passed again as key and IV, replacing whatever the algorithm instance
        // generated. The output is read while this stream is still open, after FlushFinalBlock has
        // written the padded last block.
        using ( CryptoStream encryptStream = new( ms, GetCryptoAlgorithm().CreateEncryptor( keyAndIvBytes, keyAndIvBytes ), CryptoStreamMode.Write))
        {
            for ( int i = 0; i < itemNumber; i++ )
            {
                // iterate each byte item of the given list writing it to the stream
                byte[] inputBytes = inputByteArray[i];
                encryptStream.Write( inputBytes, 0 , inputBytes.Length);
                // if more items are waiting to encrypt
                if ( i < itemNumber - 1 )
                {
                    // flush the block, ready to accept more bytes
                    encryptStream.Flush();
                }
                else
                {
                    // inform the stream that we've reached our last byte and no
                    // more input bytes will come
                    encryptStream.FlushFinalBlock();
                }
            }
            // retrieve a byte[] of the many encoded byte blocks we've just processed
            encryptedBytes = ms.ToArray();
        }

        return encryptedBytes;

    }

    /// <summary>
    /// Reverses AesEncryptString: Base64 text goes in and UTF-8 text comes out. Input that is not
    /// valid Base64 makes Convert.FromBase64String throw FormatException.
    /// </summary>
    public string AesDecryptString( string inputStr )
    {
        byte[] inputBytes = Convert.FromBase64String( inputStr );
        byte[] decipherBytes;
        using ( MemoryStream ms = new() )
        {
            AesManaged cryptoAlgorithm = new()
            {
                Key = keyAndIvBytes,
                IV = keyAndIvBytes
            };
            using ( CryptoStream decryptStream = new( ms, cryptoAlgorithm.CreateDecryptor(), CryptoStreamMode.Write ) )
            {
                decryptStream.Write( inputBytes, 0, inputBytes.Length );
                decryptStream.Close();
            }

            decipherBytes = ms.ToArray();
        }

        return Encoding.UTF8.GetString( decipherBytes, 0, decipherBytes.Length );
    }

    /// <summary>
    /// Runs the list-based loop with a single item, so FlushFinalBlock runs on the first pass. For
    /// example, "hello" is 5 bytes, padded to one 16-byte block, which Base64 turns into 24
    /// characters.
    /// </summary>
    public string AesEncryptString( string inputStr )
    {
        List<byte[]> inputBytesArr = [ Encoding.UTF8.GetBytes ( inputStr ) ];
        int itemNumber = inputBytesArr.Count;
        byte[] encryptedBytes = null;

        using ( MemoryStream ms = new() )
        {
            using CryptoStream encryptStream = new ( ms, GetCryptoAlgorithm().CreateEncryptor( keyAndIvBytes, keyAndIvBytes ), CryptoStreamMode.Write );
            for ( int i = 0; i < itemNumber; i++ )
            {
                // iterate each byte item of the given list writing it to the stream
                byte[] inputBytes = inputBytesArr[i];
                encryptStream.Write( inputBytes, 0, inputBytes.Length );
                // if more items are waiting to encrypt
                if ( i < itemNumber - 1 )
                {
                    // flush the block, ready to accept more bytes
                    encryptStream.Flush();
                }
                else
                {
                    // inform the stream that we've reached our last byte and no
                    // more input bytes will come
                    encryptStream.FlushFinalBlock();
                }
            }
            // retrieve a byte[] of the many encoded byte blocks we've just processed
            encryptedBytes = ms.ToArray();
        }

        return Convert.ToBase64String( encryptedBytes );
    }

    /// <summary>
    /// These settings match the CBC mode and PKCS7 padding that AesManaged uses by default in the
    /// decrypt methods. With a 128-bit block size, Rijndael is AES.
    /// </summary>
    public RijndaelManaged GetCryptoAlgorithm()
    {
        // The classic 128-bit AES method, key length can be 128, 192, or 256 bits
        // But block length must ALWAYS be 128! Initialization vector length is 16 bytes(128 bits).
        return new RijndaelManaged
        {
            Padding = PaddingMode.PKCS7,
            Mode = CipherMode.CBC,
            KeySize = 128,
            BlockSize = 128
        };
    }
}
}
