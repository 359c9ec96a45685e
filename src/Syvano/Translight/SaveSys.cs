/*
 * Persists game progress in one AES-encrypted file under the app's persistent data path. Save
 * builds a SaveData_Ver1 snapshot and lets World fill its world section. It then serializes it
 * with BinaryFormatter, encrypts the bytes under a fixed key and a fresh random IV, and writes the
 * IV and Base64 ciphertext as length-prefixed blocks. PreLoad reverses that path and restores only
 * types SaveDataBinder accepts. Load hands the result back to World and deletes the file when its
 * save time lies in the future.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;

using UnityEngine;

namespace Syvano.Translight{
  public class SaveSys
  {
    [Serializable]
    public class SaveData_Ver1   // 現在の最大サイズないバージョン
    {
      /// <summary>
      /// Version tag stored inside the data itself; this layout writes 1.
      /// </summary>
      public int saveDataVer = 1;
      
      public CommmonSaveData common = new CommmonSaveData();
      public WorldSaveData worldData = new WorldSaveData();
    }
    
    [Serializable]
    public class CommmonSaveData
    {
      public long lastTime;
    }
    [Serializable]
    public class WorldSaveData
    {
      public int count;
      public int isCompleted;
      /// <summary>
      /// Initialized here so a new snapshot starts with empty dictionaries rather than null ones.
      /// </summary>
      public Dictionary<string, int> stageData = new Dictionary<string, int>();
      public Dictionary<string, int> puzzleData = new Dictionary<string, int>();
      public string lastDate = string.Empty;
      public int postCnt = 2;
    }

    /// <summary>
    /// セーブデータに含まれる型のみ復元を許可する
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
      /// <summary>
      /// Returning null lets the formatter resolve the type itself. Allowed are nested types of
      /// SaveSys (names beginning "Syvano.Translight.SaveSys+"), and, from mscorlib only, generic
      /// collections plus string, int and long. Any other name throws, which aborts Deserialize so
      /// that PreLoad returns null.
      /// </summary>
      public override Type BindToType(string assemblyName, string typeName)
      {
        bool isCore = assemblyName != null && assemblyName.StartsWith("mscorlib", StringComparison.Ordinal);
        if (typeName != null &&
            (typeName.StartsWith(typeof(SaveSys).FullName + "+", StringComparison.Ordinal) ||
             (isCore && (typeName.StartsWith("System.Collections.Generic.", StringComparison.Ordinal) ||
                         typeName == "System.String" || typeName == "System.Int32" || typeName == "System.Int64"))))
        {
          return null;
        }
        throw new SerializationException("Unexpected type in save data: " + typeName);
      }
    }

    #region Save関連
    public static bool Save()
    {
      var sd = new SaveData_Ver1();

      // ToBinary keeps the DateTime kind along with the ticks, so FromBinary in Load gives back a
      // local time comparable with DateTime.Now.
      sd.common.lastTime = System.DateTime.Now.ToBinary();
      World.Save(sd.worldData);

      try
      {
          using (var stream = new MemoryStream())
          {
              // FileMode.Create replaces any existing save file.
              using (var fs = new FileStream(SAVE_FILE_PATH, FileMode.Create, FileAccess.Write))
              {
                  using (var writer = new BinaryWriter(fs))
                  {
                      var formatter = new BinaryFormatter();
                      formatter.Serialize(stream, sd);

                      string iv, base64;
                      EncryptAesBase64(stream.GetBuffer(), out iv, out base64);
                      
                      var enc = System.Text.Encoding.UTF8;
                      var base64Buf = enc.GetBytes(base64);
                      var ivBuf = enc.GetBytes(iv);

                      // File layout, read back in the same order by PreLoad: int32 IV byte count,
                      // IV bytes, int32 Base64 byte count, Base64 bytes, with BinaryWriter writing
                      // the counts little-endian.
                      writer.Write(ivBuf.Length);
                      writer.Write(ivBuf);
                      writer.Write(base64Buf.Length);
                      writer.Write(base64Buf);
                  }
              }
          }
      }
      catch (Exception e)
      {
          Debug.Log(e.Message);
          return false;
      }
      
      return true;
    }
    /// <summary>
    /// Any exception (missing file, bad lengths, bad Base64, wrong key or IV, rejected type) is
    /// logged and swallowed, and the `as` cast yields null for another root type, so callers get
    /// null instead of an exception.
    /// </summary>
    public static SaveData_Ver1 PreLoad()
    {
      try
      {
          string iv, base64;

          byte[] base64Buf = null;
          byte[] ivBuf = null;
          using (var fs = new FileStream(SAVE_FILE_PATH, FileMode.Open, FileAccess.Read))
          {
              using (var reader = new BinaryReader(fs))
              {
                  int ivLen = reader.ReadInt32();
                  ivBuf = reader.ReadBytes(ivLen);
                  int base64Len = reader.ReadInt32();
                  base64Buf = reader.ReadBytes(base64Len);
              }
          }

          var enc = System.Text.Encoding.UTF8;
          base64 = enc.GetString(base64Buf);
          iv = enc.GetString(ivBuf);

          byte[] savedBuf;
          // The IV read from the file must be the one generated when this ciphertext was written,
          // because each Save draws a new one.
          DecryptAesBase64(base64, iv, out savedBuf);
          SaveData_Ver1 sd = null;
          using (var stream = new MemoryStream(savedBuf))
          {
              var formatter = new BinaryFormatter();
              // Restricts which types the stream may instantiate during Deserialize.
              formatter.Binder = new SaveDataBinder();
              sd = formatter.Deserialize(stream) as SaveData_Ver1;
          }
          
          return sd;
      }
      catch (Exception e)
      {
          Debug.Log(e.Message);
      }

      return null;
    }
    /// <summary>
    /// A null argument, such as a failed PreLoad, changes nothing; the method returns true in every
    /// case.
    /// </summary>
    public static bool Load(SaveData_Ver1 sd)
    {
      if(sd != null)
      {
          World.Load (sd.worldData);
          
          DateTime savedTime = System.DateTime.FromBinary(sd.common.lastTime);
          TimeSpan span = System.DateTime.Now.Subtract(savedTime);       
          // A negative span means the stored time is later than the current clock. The file is
          // then deleted, although World has already been loaded from it in this call.
          if(span.Ticks < 0){
              Delete ();
          }
      }
      return true;
    }
    /// <summary>
    /// Loading is PreLoad followed by Load(SaveData_Ver1), so a missing or unreadable file leaves
    /// World untouched.
    /// </summary>
    public static bool Load()
    {
      return Load(PreLoad ());
    }

    /// <summary>
    /// 合わせて使用するBase64文字列とIVを生成する
    /// </summary>
    /// <param name="src">暗号化するバイナリ</param>
    /// <param name="iv">復号化に使用するIV</param>
    /// <param name="base64">暗号化したバイナリのBase64文字列</param>
    public static void EncryptAesBase64(byte[] src, out string iv, out string base64)
    {
        byte[] result;
        // The IV comes back as a string so it can be stored next to the Base64 text and passed to
        // DecryptAes unchanged.
        EncryptAes(src,out iv, out result);
        base64 = Convert.ToBase64String(result);
    }

    /// <summary>
    /// 合わせて使用するIVとBase64文字列を解凍する
    /// </summary>
    /// <param name="base64">暗号化したバイナリのBase64文字列</param>
    /// <param name="iv">復号化に使用するIV</param>
    /// <param name="dst">復号化後のバイナリ</param>
    public static void DecryptAesBase64(string base64, string iv, out byte[] dst)
    {
        byte[] src = Convert.FromBase64String(base64);
        DecryptAes(src, iv, out dst);
    }


    #region IV指定型

    /// <summary>
    /// Rijndael128AES暗号化（IV自動生成）
    /// </summary>
    /// <param name="src">暗号化するバイナリ</param>
    /// <param name="iv">復号化に使用するIV</param>
    /// <param name="dst">暗号化したバイナリ</param>
    public static void EncryptAes(
        byte[] src, //暗号化するデータ
        out string iv, //復号化に使用するIV
        out byte[] dst) //暗号化されたデータ
    {
        //初期化ベクトルの文字列からバイナリを生成する
        iv = CreatePassword(ENCRYPT_PASSWORD_COUNT);

        dst = null;
        using (var rijndael = new RijndaelManaged())
        {
            //Rijndael128AES
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            // KeySize 256 needs ENCRYPT_KEY to encode to 32 UTF-8 bytes. BlockSize 128 needs a
            // 16-byte IV, which the 16 ASCII characters from CreatePassword give.
            rijndael.KeySize = 256;
            rijndael.BlockSize = 128;

            byte[] key = System.Text.Encoding.UTF8.GetBytes(ENCRYPT_KEY);
            byte[] vec = System.Text.Encoding.UTF8.GetBytes(iv);

            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, vec))
            {
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        cs.Write(src, 0, src.Length);
                        // FlushFinalBlock writes the PKCS7-padded last block, so output is always
                        // a whole number of 16-byte blocks: 100 bytes in give 112 out, and 112
                        // give 128.
                        cs.FlushFinalBlock();
                        //暗号化完了
                        dst = ms.ToArray();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rijndael128AES復号化（生成したIVから復号化）
    /// </summary>
    /// <param name="src">暗号化されたバイナリ</param>
    /// <param name="iv">復号化に使用するIV</param>
    /// <param name="dst">復号化されたバイナリ</param>
    public static void DecryptAes(
        byte[] src, //暗号化されたデータ
        string iv, //復号化に使用するIV
        out byte[] dst) //復号化されたデータ
    {
        // Sized to the ciphertext length, which exceeds the plaintext by 1 to 16 padding bytes, so
        // bytes past the decrypted data stay zero.
        dst = new byte[src.Length];

        using (var rijndael = new RijndaelManaged())
        {
            //Rijndael128AES
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = 256;
            rijndael.BlockSize = 128;

            byte[] key = System.Text.Encoding.UTF8.GetBytes(ENCRYPT_KEY);
            byte[] vec = System.Text.Encoding.UTF8.GetBytes(iv);

            using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, vec))
            {
                using (var ms = new MemoryStream(src))
                {
                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        cs.Read(dst, 0, dst.Length);
                        //復号化完了
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    ///  パスワードを自動生成する
    ///  作成可能な文字　数字＋アルファベット（大文字小文字の混在OK）
    /// </summary>
    /// <param name="count">生成したいパスワードの文字数</param>
    /// <returns></returns>
    public static string CreatePassword(int count)
    {
        // Each character is drawn independently from a fresh 4-byte value of a cryptographic
        // random generator.
        StringBuilder sb = new StringBuilder(count);

        using (var rng = RandomNumberGenerator.Create())
        {
            byte[] rnd = new byte[4];
            for (int i = count-1; i >= 0; i--)
            {
                rng.GetBytes(rnd);
                // The 32-bit value is reduced modulo 62 to index the table. For example, 100 % 62
                // = 38, which falls in the upper-case range 36–61, giving 'C'.
                char c = PASSWORD_CHARS[(int)(BitConverter.ToUInt32(rnd, 0) % (uint)PASSWORD_CHARS_LENGTH)];
                sb.Append(c);
            }
        }

        return sb.ToString();
    }
    #endregion

    #region 削除

    /// <summary>
    /// File.Delete does nothing when the file does not exist, so calling this with no save present
    /// does not throw.
    /// </summary>
    public static void Delete()
    {
       System.IO.File.Delete (SAVE_FILE_PATH);
    }
    #endregion

    #region プロパティ
    /// <summary>
    /// Yields persistentDataPath + "/" + company + "." + product + ".save.dat". Save, PreLoad and
    /// Delete all use this single path.
    /// </summary>
    private static readonly string SAVE_FILE_PATH = Application.persistentDataPath + "/" + Application.companyName + "." + Application.productName + ".save.dat";
    private static readonly string ENCRYPT_KEY = "YOUR_32_CHAR_ENCRYPTION_KEY_HERE";
    /// <summary>
    /// Number of characters in each generated IV, matching the 16-byte AES block.
    /// </summary>
    private static readonly int ENCRYPT_PASSWORD_COUNT = 16;
    private static readonly string PASSWORD_CHARS = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    private static readonly int PASSWORD_CHARS_LENGTH = PASSWORD_CHARS.Length;
    #endregion
  }
}
