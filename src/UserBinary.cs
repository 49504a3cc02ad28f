/*
 * Saves and loads the player's UserField to a single file under DirPath, keeping the previous save
 * as a .bak copy. Save first moves the existing file to the backup. It then serializes the field
 * to JSON, encrypts it with AES using the class's static key and iv, and gzips the result. Load
 * reverses those steps, trying the main file first and then the backup. When neither file exists
 * or both fail to read, Load builds a fresh default field. Clear removes both files.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Pathfinding.Serialization.JsonFx;
using Unity.IO.Compression;
using UnityEngine;

public class UserBinary
{
    /// <summary>
    /// Defaults to Application.persistentDataPath; assigning DirPath moves every later save, load
    /// and clear, since filePath is rebuilt on each access.
    /// </summary>
    public static string _dirPath = Application.persistentDataPath;
    public static string DirPath
    {
        set { _dirPath = value; }
        private get { return _dirPath; }
    }

    /// <summary>
    /// Shared by encryption and decryption; a file loads only with the same key and iv it was saved
    /// with, otherwise decrypting fails and Load falls back.
    /// </summary>
    private static byte[] key = System.Text.Encoding.ASCII.GetBytes("YOUR_16_BYTE_KEY");
    private static byte[] iv = new byte[16];
    /// <summary>
    /// DirPath/1.bbb
    /// </summary>
    private static string filePath
    {
        get
        {
            return DirPath + "/1.bbb";
        }
    }
    /// <summary>
    /// Save and Load use the encrypted, compressed format.
    /// </summary>
    public static void Save(UserField field, DateTime now)
    {
        SaveZip(field, now);
    }
    public static UserField Load()
    {
        return LoadZip();
    }

    private static void SaveText(UserField field, DateTime now)
    {
        string backupFilePath = filePath + ".bak";
        if (File.Exists(filePath))
        {
            if (File.Exists(backupFilePath))
            {
                File.Delete(backupFilePath);
            }
            File.Move(filePath, backupFilePath);
        }

        field.OnPreSave(now);
        string text = JsonWriter.Serialize(field);
        using (FileStream stream = new FileStream(filePath, FileMode.Create))
        {
            using (StreamWriter sr = new StreamWriter(stream, new System.Text.UTF8Encoding()))
            {
                sr.Write(text);
                sr.Close();
            }
        }
    }

    private static void SaveZip(UserField field, DateTime now)
    {
        // Only one backup is kept: the previous backup is deleted and the current save becomes the
        // new one before writing, so a failed write still leaves the last save as .bak.
        string backupFilePath = filePath + ".bak";
        if (File.Exists(filePath))
        {
            if (File.Exists(backupFilePath))
            {
                File.Delete(backupFilePath);
            }
            File.Move(filePath, backupFilePath);
        }

        // OnPreSave receives the save time before the field is serialized.
        field.OnPreSave(now);
        // Encryption comes before compression, so LoadZip must decompress first and then decrypt.
        byte[] encryText = EncryptStringToBytes_Aes(JsonWriter.Serialize(field));
        // save
        using (FileStream writeStream = new FileStream(filePath, FileMode.Create))
        {
            using (GZipStream gzipStream = new GZipStream(writeStream, CompressionMode.Compress))
            {
                gzipStream.Write(encryText, 0, encryText.Length);
                gzipStream.Close();
            }
        }
    }

    private static UserField LoadZip()
    {
        string backupFilePath = filePath + ".bak";
        // A new player with neither file gets default data; if only the backup exists, reading the
        // main file throws and the backup is used.
        if (!File.Exists(filePath) && !File.Exists(backupFilePath))
        {
            return New();
        }
        
        UserField tempField = null;
        string debugMessage = string.Empty;
        try
        {
            using (MemoryStream memRead = new MemoryStream(File.ReadAllBytes(filePath)))
            {
                using (GZipStream gZipStream = new GZipStream(memRead, CompressionMode.Decompress))
                {
                    using (MemoryStream memWrite = new MemoryStream())
                    {
                        gZipStream.CopyTo(memWrite);
                        tempField = JsonReader.Deserialize<UserField>(DecryptStringFromBytes_Aes(memWrite.ToArray()));
                    }
                }
            }
            // OnPostLoad runs inside the try, so a failure there also counts as a bad main file.
            tempField.OnPostLoad();
        }
        catch (Exception ex)
        {
            debugMessage = ex.Message;
        }


        // Any failure above, whether a missing file, bad gzip data, a wrong key or malformed JSON,
        // leaves tempField null and moves on to the backup.
        if (tempField == null) // 일단 1개의 백업파일
        {
            debugMessage = string.Empty;
            try
            {
                using (MemoryStream memRead = new MemoryStream(File.ReadAllBytes(backupFilePath)))
                {
                    using (GZipStream gZipStream = new GZipStream(memRead, CompressionMode.Decompress))
                    {
                        using (MemoryStream memWrite = new MemoryStream())
                        {
                            gZipStream.CopyTo(memWrite); 
                            tempField = JsonReader.Deserialize<UserField>(DecryptStringFromBytes_Aes(memWrite.ToArray()));
                        }
                    }
                }
                tempField.OnPostLoad();
            }
            catch (Exception ex)
            {
                debugMessage = ex.Message;
            }

            // When both copies fail, default data is returned; the unreadable files stay on disk
            // until the next Save rotates them.
            if (tempField == null)
            {
                tempField = New();
            }
        }

        return tempField;
    }

    private static UserField LoadText()
    {
        string backupFilePath = filePath + ".bak";
        if (!File.Exists(filePath) && !File.Exists(backupFilePath))
        {
            return New();
        }

        UserField tempField = null;
        string debugMessage = string.Empty;
        try
        {
            using (StreamReader sr = new StreamReader(new FileStream(filePath, FileMode.Open), new System.Text.UTF8Encoding()))
            {
                tempField = JsonReader.Deserialize<UserField>(sr.ReadToEnd());
                sr.Close();
            }
            tempField.OnPostLoad();
        }
        catch (Exception ex)
        {
            debugMessage = ex.Message;
        }

        if (tempField == null) // 일단 1개의 백업파일
        {
            debugMessage = string.Empty;
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(backupFilePath, FileMode.Open), new System.Text.UTF8Encoding()))
                {
                    tempField = JsonReader.Deserialize<UserField>(sr.ReadToEnd());
                }
                tempField.OnPostLoad();
            }
            catch (Exception ex)
            {
                debugMessage = ex.Message;
            }

            if (tempField == null)
            {
                tempField = New();
            }
        }

        return tempField;
    }

    /// <summary>
    /// 유저(계정)탈퇴 할 때 사용됩니다.
    /// </summary>
    public static void Clear()
    {
        // With both copies deleted, the next Load returns default data.
        if (File.Exists(filePath) == true)
        {
            File.Delete(filePath);
        }

        string backupFilePath = filePath + ".bak";
        if (File.Exists(backupFilePath))
        {
            File.Delete(backupFilePath);
        }
    }

    private static UserField New()
    {
        // Default save: resources 1 and 2 at zero, generator 1 at level 1, and tutorial quest id
        // 0, which TutorialProcessor reads as quest 1.
        UserField field = new UserField();
        field.currentUserCostumeId = 0;
        field.tapCount = 0;
        {
            field.userResourceList = new System.Collections.Generic.List<User.UserResource>();
            field.userResourceList.Add(new User.UserResource() { UserResourceKey = 1, ResourceId = 1, Amount = 0, UpdateDate = UserManager.Now });
            field.userResourceList.Add(new User.UserResource() { UserResourceKey = 2, ResourceId = 2, Amount = 0, UpdateDate = UserManager.Now });
        }

        {
            field.userResourceGeneratorList = new System.Collections.Generic.List<User.UserResourceGenerator>();
            field.userResourceGeneratorList.Add(new User.UserResourceGenerator() { ResourceGeneratorId = 1, Level = 1, DoubleIncomeLevel = 0, ResourceId = 1 });
        }

        field.currentTutorialQuestId = 0;
        // A new field goes through the same post-load step as a loaded one.
        field.OnPostLoad();
        return field;
    }

    #region CryptoExtension
    private static byte[] EncryptStringToBytes_Aes(string plainText)
    {
        // Empty text throws as well as null; in SaveZip this happens after the old file has
        // already moved to .bak.
        if (plainText == null || plainText.Length <= 0)
        {
            throw new ArgumentNullException("plainText");
        }
        byte[] encrypted;

        // 지정된 키와 IV로 작업할 Aes 개체 만들기.
        using (Aes aesAlg = Aes.Create())
        {
            // Key and IV come from the static fields, so every file is encrypted the same way.
            aesAlg.Key = key;
            aesAlg.IV = iv;

            // 지정된 키와 IV로 암호를 설정합니다.
            ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            // 암호화 스트림에 사용할 메모리 스트림 만들기
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                // 스트리밍 쓰기를 사용하여 암호화 스트림 만들기
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    // 쓰기를 사용하여 암호화 스트림에 모든 데이터 쓰기
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        //Write all data to the stream.
                        swEncrypt.Write(plainText);
                    }
                    // Read only after disposing the StreamWriter has closed the CryptoStream,
                    // which writes the final padded block; reading earlier would lose it.
                    encrypted = msEncrypt.ToArray();
                }
            }
        }

        // 메모리 스트림으로 반환합니다.
        return encrypted;
    }

    private static string DecryptStringFromBytes_Aes(byte[] cipherText)
    {
        // cipherText가 null이거나 길이가 0인지 확인합니다.
        if (cipherText == null || cipherText.Length == 0)
        {
            // An empty decompressed payload throws here, which LoadZip catches and treats as a
            // failed read.
            throw new ArgumentNullException("cipherText");
        }

        // 복호화된 바이트를 보관할 문자열.
        string plaintext = null;

        using (Aes aesAlg = Aes.Create())
        {
            aesAlg.Key = key;
            aesAlg.IV = iv;

            // 지정된 키와 IV를 사용하여 복호화 자 개체 만들기
            ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            // 복호화 스트림에 사용할 메모리 스트림 만들기
            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                // 읽기 스트리밍을 사용하여 복호화 스트림 만들기
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    // 읽기를 사용하여 복호화 스트림에서 바이트 읽기
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        // Reading to the end strips the padding; a wrong key or damaged data
                        // usually surfaces here as a CryptographicException.
                        plaintext = srDecrypt.ReadToEnd();
                    }
                }
            }
        }

        return plaintext;
    }
    #endregion
}
