using System;
using System.Security.Cryptography;
using System.Text;

namespace Zalretec {
    /// <summary>The hashing and ciphers of the HTTP signatures, the scan-login key and the credentials kept in PlayerPrefs.</summary>
    public static class EncryptIssue {
        /// <summary>Lower-case hex MD5 of the UTF-8 text of all parts joined with nothing between them.</summary>
        public static string Md5Sum(params object[] parts) {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(parts)));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>DES-CBC with PKCS7 padding; key and IV are the two halves of the MD5 of the key text, so a key of any length works. Base64 text out.</summary>
        public static string DesEncrypt(string text, string key) {
            byte[] k = MD5.HashData(Encoding.UTF8.GetBytes(key));
            using (DES des = DES.Create()) {
                des.Key = k[..8];
                return Convert.ToBase64String(des.EncryptCbc(Encoding.UTF8.GetBytes(text), k[8..]));
            }
        }

        /// <summary>An empty text (a cleared entry, as the bank's saved second password) stays empty.</summary>
        public static string DesDecrypt(string text, string key) {
            if (text.Length == 0) return text;
            byte[] k = MD5.HashData(Encoding.UTF8.GetBytes(key));
            using (DES des = DES.Create()) {
                des.Key = k[..8];
                return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromBase64String(text), k[8..]));
            }
        }

        /// <summary>Two-key triple DES (K1 K2 = the MD5 of the key text, then K1 again), ECB with PKCS7 padding. Base64 text out.</summary>
        public static string DES3Encrypt(string text, string key) {
            byte[] k = MD5.HashData(Encoding.UTF8.GetBytes(key));
            using (TripleDES des = TripleDES.Create()) {
                des.Key = [.. k, .. k[..8]];
                return Convert.ToBase64String(des.EncryptEcb(Encoding.UTF8.GetBytes(text), PaddingMode.PKCS7));
            }
        }

        /// <summary>The text a Base64 string holds, read with the given code page (0: the default, UTF-8).</summary>
        public static string Base64Decrypt(string text, int codePage = 0) {
            return Encoding.GetEncoding(codePage).GetString(Convert.FromBase64String(text));
        }
    }
}
