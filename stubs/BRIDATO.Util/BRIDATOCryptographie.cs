// Replacement for the vendor's cryptography helpers (BRIDATO.Util): our own AES-128 cipher and salted
// hashes over System.Security.Cryptography. It reads back only what it wrote; it is not the vendor's cipher.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BRIDATO.Secu;

namespace BRIDATO.Secu
{
    public enum VersionHash
    {
        SHA256 = 0,
        PBKDF2 = 1,
    }
}

namespace BRIDATO.Util
{
    public static partial class BRIDATOCryptographie
    {
        /// <summary>Passphrase of the built-in key (setting NORDAVEX_CLE_CRYPTAGE).</summary>
        public static string CleParDefaut => Environment.GetEnvironmentVariable("NORDAVEX_CLE_CRYPTAGE") ?? "NordaVex-cle-interne";

        private static byte[] Cle(string passphrase)
        {
            using (SHA256 sha = SHA256.Create()) return sha.ComputeHash(Encoding.UTF8.GetBytes(passphrase)).Take(16).ToArray();
        }

        /// <summary>AES-128-CBC with a random IV in front, as base64.</summary>
        public static string Crypter(string texte, string passphrase)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Cle(passphrase);
                aes.GenerateIV();
                byte[] clair = Encoding.UTF8.GetBytes(texte ?? "");
                byte[] chiffre = aes.CreateEncryptor().TransformFinalBlock(clair, 0, clair.Length);
                return Convert.ToBase64String(aes.IV.Concat(chiffre).ToArray());
            }
        }

        /// <summary>Reverse of <see cref="Crypter"/>; throws CryptographicException for a wrong key.</summary>
        public static string Decrypter(string texte, string passphrase)
        {
            byte[] tout = Convert.FromBase64String(texte);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Cle(passphrase);
                aes.IV = tout.Take(16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(tout, 16, tout.Length - 16));
            }
        }

        public static string BRIDATOCrypte(string texte, bool web) => Crypter(texte, CleParDefaut);

        public static string BRIDATODeCrypteWD(string texte, bool web) => Decrypter(texte, CleParDefaut);

        public static string CryptageAES128(string texte) => Crypter(texte, CleParDefaut);

        public static string DecryptageAES128(string texte) => Decrypter(texte, CleParDefaut);

        /// <summary>"version$salt$digest": the version tells ComparerHash how to recompute it.</summary>
        public static string GenererHash(string valeur, VersionHash version)
        {
            byte[] sel = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(sel);
            return (int)version + "$" + Convert.ToBase64String(sel) + "$" + Convert.ToBase64String(Digest(valeur, sel, version));
        }

        public static bool ComparerHash(string hash, string valeur)
        {
            string[] parts = (hash ?? "").Split('$');
            if (parts.Length != 3 || !int.TryParse(parts[0], out int v))
            {
                return false;
            }
            return Convert.ToBase64String(Digest(valeur, Convert.FromBase64String(parts[1]), (VersionHash)v)) == parts[2];
        }

        private static byte[] Digest(string valeur, byte[] sel, VersionHash version)
        {
            byte[] octets = Encoding.UTF8.GetBytes(valeur ?? "");
            switch (version)
            {
                case VersionHash.SHA256:
                    using (SHA256 sha = SHA256.Create()) return sha.ComputeHash(sel.Concat(octets).ToArray());
                case VersionHash.PBKDF2:
                    using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(octets, sel, 10000)) return kdf.GetBytes(32);
                default:
                    throw new ArgumentOutOfRangeException(nameof(version), "Version de hash inconnue : " + (int)version);
            }
        }
    }
}
