/*
 * Computes a Base64 digest of a byte buffer followed by the bytes of a salt string, using the hash
 * function that a HashingAlgorithm value selects; DataPacket uses it both to create and to check
 * packet hashes.
 */
using System;
using System.Security.Cryptography;

namespace BravoVel
{
    public static class HashGenerator
    {
        public static string GenerateHash(HashingAlgorithm algorithmType, byte[] originalDataBuffer, string salt)
        {
            HashAlgorithm crpt;
            switch (algorithmType)
            {
                case HashingAlgorithm.MD5:
                    crpt = MD5.Create();
                    break;
                case HashingAlgorithm.SHA1:
                    crpt = SHA1.Create();
                    break;
                case HashingAlgorithm.SHA256:
                    crpt = SHA256.Create();
                    break;
                case HashingAlgorithm.SHA384:
                    crpt = SHA384.Create();
                    break;
                case HashingAlgorithm.SHA512:
                    crpt = SHA512.Create();
                    break;
                // Unlisted enum values fall back to MD5 rather than failing.
                default:
                    crpt = MD5.Create();
                    break;
            }

            var saltyBuffer = GetBytes(salt);

            // Data goes first and salt last. For example, 10 data bytes and a 4-character salt
            // make an 18-byte buffer, since each character takes 2 bytes.
            byte[] buffer = new byte[originalDataBuffer.Length + saltyBuffer.Length];
            System.Buffer.BlockCopy(originalDataBuffer, 0, buffer, 0, originalDataBuffer.Length);
            System.Buffer.BlockCopy(saltyBuffer, 0, buffer, originalDataBuffer.Length, saltyBuffer.Length);

            byte[] hash = crpt.ComputeHash(buffer);
            // Base64 text lets DataPacket compare digests with plain string equality; an MD5
            // digest of 16 bytes becomes 24 characters.
            String hashString = Convert.ToBase64String(hash);
            return hashString;
        }

        static byte[] GetBytes(string str)
        {
            // Copies the raw UTF-16 code units in memory order, 2 bytes per character, rather than
            // using a text encoding.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
