// Stand-in for QuickSave (CI.QuickSave): only the members the game's scripts call; one JSON file per root, optionally AES-encrypted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace CI.QuickSave
{
    public enum SecurityMode { None, Aes }

    public class QuickSaveSettings
    {
        public SecurityMode SecurityMode { get; set; }
        public string Password { get; set; }
    }

    public class QuickSaveBase
    {
        static readonly byte[] Salt = Encoding.UTF8.GetBytes("QuickSaveStandIn.Salt");
        const int Iterations = 10000;
        protected static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

        protected readonly string root;
        protected readonly QuickSaveSettings settings;
        protected readonly Dictionary<string, JsonElement> items;

        protected QuickSaveBase(string root, QuickSaveSettings settings)
        {
            this.root = root;
            this.settings = settings;
            items = Load(root, settings);
        }

        public static bool RootExists(string root)
        {
            return File.Exists(GetPath(root));
        }

        protected static string GetPath(string root)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            return Path.Combine(Application.persistentDataPath, root + ".json");
        }

        // Reads the root's key/value map; an absent file gives an empty map.
        protected static Dictionary<string, JsonElement> Load(string root, QuickSaveSettings settings)
        {
            string path = GetPath(root);
            if (!File.Exists(path)) return new Dictionary<string, JsonElement>();
            byte[] bytes = File.ReadAllBytes(path);
            if (settings.SecurityMode == SecurityMode.Aes) bytes = Decrypt(bytes, settings.Password);
            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(bytes, JsonOptions);
        }

        // Writes the whole key/value map of the root in one go.
        protected static void Save(string root, QuickSaveSettings settings, Dictionary<string, JsonElement> items)
        {
            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(items, JsonOptions);
            if (settings.SecurityMode == SecurityMode.Aes) bytes = Encrypt(bytes, settings.Password);
            File.WriteAllBytes(GetPath(root), bytes);
        }

        // The random IV is written in front of the ciphertext.
        static byte[] Encrypt(byte[] data, string password)
        {
            using Aes aes = Aes.Create();
            aes.Key = DeriveKey(password);
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(data, aes.IV);
            byte[] result = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(result, 0);
            cipher.CopyTo(result, aes.IV.Length);
            return result;
        }

        static byte[] Decrypt(byte[] data, string password)
        {
            using Aes aes = Aes.Create();
            aes.Key = DeriveKey(password);
            int ivLength = aes.BlockSize / 8;
            return aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength));
        }

        static byte[] DeriveKey(string password)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password ?? "", Salt, Iterations, HashAlgorithmName.SHA256, 32);
        }
    }

    public class QuickSaveWriter : QuickSaveBase
    {
        QuickSaveWriter(string root, QuickSaveSettings settings) : base(root, settings)
        {
        }

        public static QuickSaveWriter Create(string root, QuickSaveSettings settings)
        {
            return new QuickSaveWriter(root, settings);
        }

        public QuickSaveWriter Write<T>(string key, T value)
        {
            items[key] = JsonSerializer.SerializeToElement(value, JsonOptions);
            return this;
        }

        public void Commit()
        {
            Save(root, settings, items);
        }
    }

    public class QuickSaveReader : QuickSaveBase
    {
        QuickSaveReader(string root, QuickSaveSettings settings) : base(root, settings)
        {
        }

        public static QuickSaveReader Create(string root, QuickSaveSettings settings)
        {
            return new QuickSaveReader(root, settings);
        }

        public bool Exists(string key)
        {
            return items.ContainsKey(key);
        }

        public T Read<T>(string key)
        {
            if (!items.TryGetValue(key, out JsonElement value))
                throw new KeyNotFoundException($"Key '{key}' does not exist in root '{root}'");
            return value.Deserialize<T>(JsonOptions);
        }
    }
}
