/*
 * Wraps an object in a hash-checked envelope so it can be turned into bytes and rebuilt on the
 * other side, using BinaryFormatter with surrogates for Unity Color, Vector3 and Steamworks
 * CSteamID values. The sender calls GenerateAndSerialize, which serializes the object, hashes
 * those bytes plus the shared salt, stores both in a DataPacket and serializes that packet. The
 * receiver calls RegeneratePacket on the incoming bytes to rebuild the DataPacket. It then calls
 * Deserialize, which recomputes the hash and returns the inner object only when it matches the
 * stored one. Both sides rely on the same static salt and on HashGenerator.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace BravoVel
{
    [Serializable]
    public class DataPacket
    {
        /// <summary>
        /// Appended to the data before every hash on both ends, so sender and receiver must hold
        /// the same value or every packet fails the integrity check.
        /// </summary>
        [NonSerialized] public static readonly string saltString = "SALT_PLACEHOLDER";
        public byte[] data;
        public HashingAlgorithm hashAlgorithm;
        /// <summary>
        /// Base64 digest of data plus salt, set by GenerateAndSerialize and compared against a
        /// fresh digest in Deserialize.
        /// </summary>
        protected string saltedHash;
        public string packetType = String.Empty;
        public ProtocolType networkProtocolType = ProtocolType.Invalid;

        public DataPacket(ProtocolType protocolType,
            byte[] serializedObjectBuffer, string packetType, string saltedHash,
            HashingAlgorithm hashAlgorithm)
        {
            networkProtocolType = protocolType;
            data = serializedObjectBuffer;
            this.packetType = packetType;
            this.saltedHash = saltedHash;
            this.hashAlgorithm = hashAlgorithm;
        }

        /// <summary>
        /// Hashes a buffer with the same salt that packets use, so callers can reproduce a packet's
        /// saltedHash.
        /// </summary>
        public static string GenerateHash(byte[] buffer, HashingAlgorithm hashAlgorithm)
        {
            return HashGenerator.GenerateHash(hashAlgorithm, buffer, saltString);
        }

        /// <summary>
        /// Returns the bytes of a serialized DataPacket whose data field holds forObject's own
        /// serialized bytes; the hash algorithm defaults to MD5.
        /// </summary>
        public static byte[] GenerateAndSerialize(ProtocolType protocolType, object forObject, string packetType,
            HashingAlgorithm hashAlgorithm = HashingAlgorithm.MD5)
        {
            BinaryFormatter bf = new BinaryFormatter();
            var surrogateSelector = new SurrogateSelector();

            // The same three surrogates are registered in Deserialize and RegeneratePacket, so a
            // value written through one of them can be read back.
            surrogateSelector.AddSurrogate(typeof(Color), new StreamingContext(StreamingContextStates.All),
                new ColorSerializationSurrogate());
            surrogateSelector.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All),
                new Vector3SerializationSurrogate());
            surrogateSelector.AddSurrogate(typeof(Steamworks.CSteamID), new StreamingContext(StreamingContextStates.All),
                new CSteamIDSerializationSurrogate());
            bf.SurrogateSelector = surrogateSelector;

            string hashString = String.Empty;
            byte[] serializedObjectBuffer = null;

            try
            {
                using (MemoryStream objectDataStream = new MemoryStream())
                {
                    bf.Serialize(objectDataStream, forObject);
                    // GetBuffer returns the stream's whole underlying array, which can be longer
                    // than the bytes written. The hash and the stored data use that same array,
                    // and Deserialize hashes packet.data as stored, so the two digests still
                    // match.
                    hashString = HashGenerator.GenerateHash(hashAlgorithm, objectDataStream.GetBuffer(), saltString);
                    serializedObjectBuffer = objectDataStream.GetBuffer();

                    using (MemoryStream serializedPacketStream = new MemoryStream())
                    {
                        DataPacket dataPacket = new DataPacket(protocolType, serializedObjectBuffer, packetType,
                            hashString, hashAlgorithm);
                        // The outer serialization runs with the same formatter, so its surrogates
                        // also apply to the packet's own fields.
                        bf.Serialize(serializedPacketStream, dataPacket);
                        return serializedPacketStream.GetBuffer();
                    }
                }
            }
            catch (SerializationException e)
            {
                Debug.LogError(e.Message);
                // The error is logged and then rethrown, so callers still see the
                // SerializationException.
                throw;
            }
        }

        public static object Deserialize(DataPacket packet)
        {
            BinaryFormatter bf = new BinaryFormatter();
            var surrogateSelector = new SurrogateSelector();
            surrogateSelector.AddSurrogate(typeof(Color), new StreamingContext(StreamingContextStates.All),
                new ColorSerializationSurrogate());
            surrogateSelector.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All),
                new Vector3SerializationSurrogate());
            surrogateSelector.AddSurrogate(typeof(Steamworks.CSteamID), new StreamingContext(StreamingContextStates.All),
                new CSteamIDSerializationSurrogate());
            bf.SurrogateSelector = surrogateSelector;
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Uses the algorithm recorded in the packet itself, so a packet built with
                    // SHA256 is checked with SHA256.
                    string hashString = HashGenerator.GenerateHash(packet.hashAlgorithm, packet.data, saltString);
                    if (packet.saltedHash.Equals(hashString))
                    {
                        memoryStream.Write(packet.data, 0, packet.data.Length);
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        return bf.Deserialize(memoryStream);
                    }

                    Debug.Log("Data integrity failed");
                    // A digest mismatch returns null instead of throwing, so callers must check
                    // for null before using the result.
                    return null;
                }
            }
            catch (SerializationException e)
            {
                Debug.LogError(e.Message);
                throw;
            }
        }

        public static DataPacket RegeneratePacket(byte[] data)
        {
            BinaryFormatter bf = new BinaryFormatter();
            var surrogateSelector = new SurrogateSelector();
            surrogateSelector.AddSurrogate(typeof(Color), new StreamingContext(StreamingContextStates.All),
                new ColorSerializationSurrogate());
            surrogateSelector.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All),
                new Vector3SerializationSurrogate());
            surrogateSelector.AddSurrogate(typeof(Steamworks.CSteamID), new StreamingContext(StreamingContextStates.All),
                new CSteamIDSerializationSurrogate());
            bf.SurrogateSelector = surrogateSelector;
            // Restricts the outer packet to the types PacketBinder accepts.
            bf.Binder = new PacketBinder();
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    memoryStream.Write(data, 0, data.Length);
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    // The cast fails with InvalidCastException if the bytes hold some other root
                    // object; that catch block handles only SerializationException.
                    return (DataPacket) bf.Deserialize(memoryStream);
                }
            }
            catch (SerializationException e)
            {
                Debug.LogError(e.Message);
                throw;
            }
        }

        private sealed class PacketBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(DataPacket).FullName) return typeof(DataPacket);
                if (typeName == typeof(HashingAlgorithm).FullName) return typeof(HashingAlgorithm);
                if (typeName == typeof(ProtocolType).FullName) return typeof(ProtocolType);
                // Any other type name aborts deserialization; RegeneratePacket's catch then logs
                // the message and rethrows it.
                throw new SerializationException("Unexpected type in packet: " + typeName);
            }
        }
    }
}
