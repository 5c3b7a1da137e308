/*
 * Provides password hashing, salted RSA password encryption and the byte helpers they rely on.
 * Stored hashes and encrypted passwords share one layout: a 32-byte random salt followed by a
 * payload. For hashing, the payload is the SHA-256 of salt plus the UTF-16 password; for
 * encryption, the raw UTF-16 password is the payload, before RSA is applied. Validation depends on
 * RetrieveSalt reading the first 32 bytes back, and decryption depends on removeSalt dropping
 * them. An instance also owns a freshly generated RSA key pair whose public parts are exposed as
 * modulus and exponent.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security;
using System;
using System.Text;

namespace Norrizo.Tools.Common
{
    public class SecurityProvider
    {
        public static string AnonymousPassword = "anonymous";
        /// <summary>
        /// One shared generator is used by every static random-byte method.
        /// </summary>
        private static RNGCryptoServiceProvider RNGProvider = new RNGCryptoServiceProvider();

        protected RSACryptoServiceProvider RSAProvider;
        public byte[] PublicKeyModulus;
        public byte[] PublicKeyExponent;

        private bool PublicOnly { get { return RSAProvider.PublicOnly; } }

        /// <summary>
        /// Generates a new key pair and copies only the public parameters out. The private key
        /// stays inside RSAProvider and can only be reached through CreatePublicPrivateKey.
        /// </summary>
        public SecurityProvider()
        {
            RSAProvider = new RSACryptoServiceProvider();
            RSAParameters rsaParameters = RSAProvider.ExportParameters(false);
            PublicKeyModulus = rsaParameters.Modulus;
            PublicKeyExponent = rsaParameters.Exponent;
        }

        public static byte[] CreateChallenge()
        {
            return CreateRandomBytes(32);
        }

        /// <summary>
        /// Counts distinct byte values and throws if there are 8 or fewer. For example, 32 zero
        /// bytes give 1 distinct value and fail. Any array shorter than 9 bytes, including an empty
        /// one, always fails.
        /// </summary>
        public static void CheckRandonness(byte[] randomisedArray)
        {
            Dictionary<byte, object> distinctValues = new Dictionary<byte, object>();
            for (int i = 0; i < randomisedArray.Length; i++)
                if (!distinctValues.ContainsKey(randomisedArray[i]))
                    distinctValues.Add(randomisedArray[i], null);

            if (distinctValues.Count <= 8)
                throw new System.Security.SecurityException("byte array is not random");
        }

        public static byte[] CreateHash(byte[] bytes)
        {
            SHA256Managed hash = new SHA256Managed();
            return hash.ComputeHash(bytes);
        }

        /// <summary>
        /// Returns 32 salt bytes followed by the 32-byte SHA-256 of salt plus password, 64 bytes in
        /// all. ValidatePassword rebuilds this layout from the stored salt.
        /// </summary>
        public static byte[] CreateHashPassword(string password)
        {
            byte[] bytesPassword = ConvertTextToBytes(password);
            byte[] salt = createSalt();

            byte[] saltAndPassword = new byte[salt.Length + bytesPassword.Length];
            salt.CopyTo(saltAndPassword, 0);
            bytesPassword.CopyTo(saltAndPassword, salt.Length);

            byte[] hash = CreateHash(saltAndPassword);
            byte[] saltAndHashedPassword = new byte[salt.Length + hash.Length];
            salt.CopyTo(saltAndHashedPassword, 0);
            hash.CopyTo(saltAndHashedPassword, salt.Length);

            return saltAndHashedPassword;
        }

        public static string CreateStoredHashedPassword(string password)
        {
            byte[] hashedPasswordBytes = CreateHashPassword(password);
            return Base64Encode(hashedPasswordBytes);
        }

        /// <summary>
        /// The salt is prepended before encryption and stripped again by DecryptPassword through
        /// removeSalt. The plaintext is 32 bytes plus 2 per character, and it must fit the PKCS#1
        /// v1.5 limit of the key size in bytes minus 11.
        /// </summary>
        public static string CreateStoredEncryptedPassword(string password, string rsaKeyXml)
        {
            byte[] saltBytes = createSalt();
            byte[] passwordBytes = CreateNonHashPassword(password, saltBytes);
            byte[] encryptedPasswordBytes = EncryptWithRSAPublicKey(passwordBytes, rsaKeyXml);
            return Base64Encode(encryptedPasswordBytes);
        }

        public static string DecryptPassword(string encryptedPassword, string rsaKeyXml)
        {
            byte[] encryptedBytes = Base64Decode(encryptedPassword);
            byte[] decryptedSaltedPasswordBytes = DecryptWithRSAPrivateKey(encryptedBytes, rsaKeyXml);
            byte[] decryptedPasswordBytes = removeSalt(decryptedSaltedPasswordBytes);
            return ConvertBytesToText(decryptedPasswordBytes);
        }

        /// <summary>
        /// Same layout as the overload above, but with a caller-supplied salt, which lets
        /// ValidatePassword reproduce a stored value.
        /// </summary>
        public static byte[] CreateHashPassword(string password, byte[] salt)
        {
            byte[] bytesPassword = ConvertTextToBytes(password);

            byte[] saltAndPassword = new byte[salt.Length + bytesPassword.Length];
            salt.CopyTo(saltAndPassword, 0);
            bytesPassword.CopyTo(saltAndPassword, salt.Length);

            byte[] hash = CreateHash(saltAndPassword);
            byte[] saltAndHashedPassword = new byte[salt.Length + hash.Length];
            salt.CopyTo(saltAndHashedPassword, 0);
            hash.CopyTo(saltAndHashedPassword, salt.Length);

            return saltAndHashedPassword;
        }

        /// <summary>
        /// Concatenates salt and UTF-16 password without hashing; the result is the plaintext for
        /// RSA encryption.
        /// </summary>
        public static byte[] CreateNonHashPassword(string password, byte[] salt)
        {
            byte[] bytesPassword = ConvertTextToBytes(password);

            byte[] saltAndPassword = new byte[salt.Length + bytesPassword.Length];
            salt.CopyTo(saltAndPassword, 0);
            bytesPassword.CopyTo(saltAndPassword, salt.Length);

            return saltAndPassword;
        }

        /// <summary>
        /// Assumes the salt is the first 32 bytes; an input shorter than 32 bytes throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static byte[] RetrieveSalt(byte[] hashedPassword)
        {
            byte[] salt = new byte[32];
            for (int i = 0; i < salt.Length; ++i)
                salt[i] = hashedPassword[i];
            return salt;
        }

        /// <summary>
        /// Uses PKCS#1 v1.5 key-exchange decryption, matching the formatter used by both
        /// EncryptWithRSAPublicKey overloads.
        /// </summary>
        public static byte[] Decrypt(byte[] data, RSACryptoServiceProvider rsaProvider)
        {
            RSAPKCS1KeyExchangeDeformatter rsaDeformatter = new RSAPKCS1KeyExchangeDeformatter(rsaProvider);
            return rsaDeformatter.DecryptKeyExchange(data);
        }

        /// <summary>
        /// Builds a public-only key from a raw modulus and exponent, such as the PublicKeyModulus
        /// and PublicKeyExponent of another instance.
        /// </summary>
        public static byte[] EncryptWithRSAPublicKey(byte[] data, byte[] modulus, byte[] exponent)
        {
            RSAParameters rsaParameters = new RSAParameters();
            rsaParameters.Modulus = modulus;
            rsaParameters.Exponent = exponent;

            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.ImportParameters(rsaParameters);
                RSAPKCS1KeyExchangeFormatter rsaFormatter = new RSAPKCS1KeyExchangeFormatter(rsaProvider);
                return rsaFormatter.CreateKeyExchange(data);
            }

        }

        public static byte[] EncryptWithRSAPublicKey(byte[] data, string rsaKeyXml)
        {
            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.FromXmlString(rsaKeyXml);
                RSAPKCS1KeyExchangeFormatter rsaFormatter = new RSAPKCS1KeyExchangeFormatter(rsaProvider);
                return rsaFormatter.CreateKeyExchange(data);
            }
        }

        /// <summary>
        /// The XML must contain the private parameters, as produced by CreatePublicPrivateKey; a
        /// public-only key cannot decrypt.
        /// </summary>
        public static byte[] DecryptWithRSAPrivateKey(byte[] data, string rsaKeyXml)
        {
            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.FromXmlString(rsaKeyXml);
                RSAPKCS1KeyExchangeDeformatter rsaDeformatter = new RSAPKCS1KeyExchangeDeformatter(rsaProvider);
                return rsaDeformatter.DecryptKeyExchange(data);
            }
        }

        /// <summary>
        /// Two nulls are equal, and a single null is not. Otherwise it compares lengths, then
        /// bytes, returning at the first mismatch.
        /// </summary>
        public static bool AreBytesArrayEquals(byte[] a, byte[] b)
        {
            if (a == null || b == null)
                return a == b;

            if (a.Length != b.Length)
                return false;

            for (int i = 0; i < a.Length; ++i)
                if (a[i] != b[i])
                    return false;

            return true;
        }
        
        /// <summary>
        /// Null and empty text both decode to an empty array, mirroring Base64Encode, which turns a
        /// null or empty array into an empty string.
        /// </summary>
        public static byte[] Base64Decode(string text)
        {
            if (text == null || text.Length == 0)
                return new byte[0];

            return Convert.FromBase64String(text);
        }

        public static string Base64Encode(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return "";

            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// UnicodeEncoding.GetBytes writes UTF-16 little-endian with no byte-order mark, 2 bytes
        /// per char. ConvertBytesToText must use the same encoding to round-trip.
        /// </summary>
        public static byte[] ConvertTextToBytes(string textToConvert)
        {
            UnicodeEncoding  encoder = new UnicodeEncoding();
            return encoder.GetBytes(textToConvert);
        }

        public static string ConvertBytesToText(byte[] bytesToConvert)
        {
            UnicodeEncoding encoder = new UnicodeEncoding();
            return encoder.GetString(bytesToConvert);
        }

        public static byte[] CreateRandomBytes(int length)
        {
            byte[] res = new byte[length];

            RNGProvider.GetBytes(res);

            return res;
        }

        /// <summary>
        /// Rehashes the client password with the stored salt and compares the whole 64-byte result.
        /// The salt is included in the comparison, so the first 32 bytes match by construction.
        /// </summary>
        public static bool ValidatePassword(string clientPassword, byte[] saltAndCryptedServerPassword)
        {
            byte[] salt = RetrieveSalt(saltAndCryptedServerPassword);
            byte[] cryptedClientPassword = CreateHashPassword(clientPassword, salt);
            return AreBytesArrayEquals(cryptedClientPassword, saltAndCryptedServerPassword);
        }

        private static byte[] createSalt()
        {
            return CreateRandomBytes(32);
        }

        /// <summary>
        /// Drops the first 32 bytes; an input shorter than 32 bytes gives a negative array size and
        /// throws.
        /// </summary>
        private static byte[] removeSalt(byte[] saltedPassword)
        {
            byte[] nosaltedPassword = new byte[saltedPassword.Length - 32];
            for (int i = 32; i < saltedPassword.Length; ++i)
                nosaltedPassword[i - 32] = saltedPassword[i];
            return nosaltedPassword;
        }

        /// <summary>
        /// Exports the instance's existing key pair, private parameters included, so repeated calls
        /// return the same key.
        /// </summary>
        public string CreatePublicPrivateKey()
        {
            return RSAProvider.ToXmlString(true);
        }

        /// <summary>
        /// Public-only XML of the same key, usable with the XML overload of
        /// EncryptWithRSAPublicKey.
        /// </summary>
        public string CreatePublicKey()
        {
            return RSAProvider.ToXmlString(false);
        }
    }
}
