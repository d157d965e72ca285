/*
 * Holds one remote call (view, method, channel, target, arguments) and turns it into a tagged
 * binary packet and back. Instances are pooled: Create takes one from a static list or makes a new
 * one, and Recycle returns it. Before sending, TrimMethodParameters swaps player objects for ID
 * stubs. Serialize then writes view, channel, target, method ID and the argument array, each value
 * prefixed by a one-byte type tag, behind a short hash header. Unserialize checks that header and
 * reads the fields back in the same order, and ExpandMethodParameters turns stubs back into
 * players through the network.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

namespace BravoVel {
	[System.Serializable]
	public class RPCData
	{
		/// <summary>
		/// Type tags: each encoded value starts with one of these bytes, and the array decoder
		/// chooses its reader by peeking at it, so each value must stay unique and identical on
		/// both ends.
		/// </summary>
		private const byte ENUM_VALUE 		= 0;
		private const byte INT_VALUE 		= 1;
		private const byte FLOAT_VALUE 		= 2;
		private const byte STRING_VALUE 	= 3;
		private const byte BOOL_VALUE 		= 4;
		private const byte PLAYER_VALUE 	= 5;
		private const byte LONG_VALUE 		= 6;
		private const byte DOUBLE_VALUE 	= 7;
		private const byte ARRAY_VALUE 		= 8;
		private const byte VECTOR_VALUE 	= 9;
		private const byte COLOR_VALUE 		= 10;
		private const byte ENUM_INT_VALUE 	= 11;
		private const byte BYTE_VALUE 		= 12;

		/// <summary>
		/// Shared pool of released instances; Create takes from the front and Recycle appends.
		/// Recycling one instance twice puts it in the list twice, so two later Create calls can
		/// return the same object.
		/// </summary>
		[System.NonSerialized]
		static List<RPCData> cache = new List<RPCData>();

		/// <summary>
		/// Sent as a single byte, so only views 0..255 can be addressed.
		/// </summary>
		public byte viewID;
		public string method = string.Empty;
		public RPCTarget target = RPCTarget.Invalid;
		/// <summary>
		/// Elements must be of a type Encode(object[]) handles; Serialize, ToString and the trim
		/// and expand helpers all read its Length, so it must be set before they run.
		/// </summary>
		public object[] parameters;
		public NetworkChannel channel = NetworkChannel.Invalid;
		public IPlayerInfo owner;

		/// <summary>
		/// Private so that instances come from Create.
		/// </summary>
		private RPCData()
		{
			
		}
		
		/// <summary>
		/// A pooled instance gets viewID, method, target, parameters and channel reset to the same
		/// defaults a new one has.
		/// </summary>
		public static RPCData Create()
		{
			if( cache.Count > 0 )
			{
				RPCData data = cache[0];
				data.viewID = 0;
				data.method = string.Empty;
				data.target = RPCTarget.Invalid;
				data.parameters = null;
				data.channel = NetworkChannel.Invalid;
				cache.RemoveAt(0);
				return data;
			}
			else
			{
				return new RPCData();
			}
		}
		
		/// <summary>
		/// After this call the caller should stop using the instance, since the next Create may
		/// hand it out and reset it.
		/// </summary>
		public void Recycle()
		{
			cache.Add(this);
		}
		
		// Trim the parameters before sending over the network by converting any Player classes into their ID
		public static void TrimMethodParameters( ref RPCData rpcData )
		{
			// A null RPC is ignored; otherwise each IPlayerInfo argument is replaced in place by a
			// stub holding only its PlayerID, the one player form Encode(object[]) can write.
			if( rpcData != null )
			{
				for( int i = 0; i < rpcData.parameters.Length; i++ )
				{
					object param = rpcData.parameters[i];
					if( param is IPlayerInfo )
					{
						RPCPlayerInfoStub stub = new RPCPlayerInfoStub();
						stub.playerID = ((IPlayerInfo)param).PlayerID;
						rpcData.parameters[i] = stub;
					}
				}
			}
		}
		
		// Generate the parameters upon receiveing by getting the Player object referenced by the ID
		public static void ExpandMethodParameters( ref RPCData rpcData, INetwork network )
		{
			// Does nothing unless both are non-null. Each stub is replaced by whatever
			// GetPlayerInfo returns for its ID; other arguments stay as decoded.
			if( rpcData != null && network != null )
			{
				for( int i = 0; i < rpcData.parameters.Length; i++ )
				{
					object param = rpcData.parameters[i];
					if( param is RPCPlayerInfoStub )
					{
						string playerId = ((RPCPlayerInfoStub)param).playerID;
						IPlayerInfo player = network.GetPlayerInfo( playerId );
						rpcData.parameters[i] = player;
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a readable call; e.g. viewID 3, method Fire and arguments {1, null} give
		/// INetworkView[3].Fire(&lt;type name&gt; 1, null) then C and the channel, the type name
		/// coming from CUtils.GetFriendlyTypeName.
		/// </summary>
		public override string ToString()
		{
			string args = string.Empty;
			for( int i = 0; i < parameters.Length; i++ )
			{
				if(i > 0)
				{
					args += ", ";
				}
				if(parameters[i] == null)
				{
					args += "null";
				}
				else
				{		
					args += CUtils.GetFriendlyTypeName(parameters[i].GetType()) + " " + parameters[i];
				}
			}
			return "INetworkView[" + viewID + "]." + method + "(" + args + ") C" + channel;
		}

		/// <summary>
		/// Body layout: BYTE tag and viewID (2 bytes), ENUM tag and channel (2), ENUM tag and
		/// target (2), BYTE tag and method ID (2), then the ARRAY tag, an INT-tagged count (5) and
		/// each element. For parameters {5}: 8 + 1 + 5 + 5 = 19 body bytes.
		/// </summary>
		public byte[] Serialize()
		{
			// Fixed-size scratch space; an encoder that writes past its end throws, so the whole
			// body and the header must each fit in 4096 bytes.
			byte[] buffer = new byte[4096];
			// Each encoder returns the offset just past what it wrote, which feeds the next call.
			// The method ID from NetworkRPCCache is cast to byte, so only its low 8 bits are sent.
			int offset = 0;
			
			//viewID
			offset = Encode(viewID, buffer, offset);

			//NetworkChannel
			offset = EncodeEnum((byte)channel, buffer, offset);

			//RPCTarget
			offset = EncodeEnum((byte)target, buffer, offset);

			//Method ID
			offset = Encode((byte)NetworkRPCCache.instance.GetMethodID(method), buffer, offset);
			
			//Params
			offset = Encode(parameters, buffer, offset);

			// PACK

			// Copy the data we have into a smaller buffer
			byte[] dataBuffer = new byte[offset];
			// The body must be copied out before the header is encoded, because the header is
			// written into the same scratch buffer from offset 0 and overwrites its start.
			Buffer.BlockCopy(buffer, 0, dataBuffer, 0, offset);  

			// Generate data hash using first 4 bytes
			int headerOffset = Encode(DataPacket.GenerateHash(dataBuffer, HashingAlgorithm.SHA256).Substring(0, 4), buffer, 0);

			// Create the final buffer
			byte[] finalBuffer = new byte[offset + headerOffset];
			// Final packet: the first four characters of the body's SHA256 hash string, encoded as
			// a string (tag, 4-byte length, UTF-8 bytes; 9 bytes if they are single-byte
			// characters), followed by the body.
			Buffer.BlockCopy(buffer, 0, finalBuffer, 0, headerOffset);
			Buffer.BlockCopy(dataBuffer, 0, finalBuffer, headerOffset, dataBuffer.Length);
			return finalBuffer;
		}
		
		/// <summary>
		/// Returns null when the header cannot be decoded, the hash does not match or the fixed
		/// fields fail. A failure while reading the arguments is only logged, and the RPC is still
		/// returned.
		/// </summary>
		public static RPCData Unserialize(byte[] hashedData)
		{
			//Decode Hash
			int headerOffset = 0;
			string hash;
			try
			{
				headerOffset = Decode(out hash, hashedData, 0);
			}
			catch(Exception exc)
			{
				Debug.LogError("Error " + exc + " decoding RPC header");
				return null;
			}

			// Copy the data into a temp buffer
			byte[] data = new byte[hashedData.Length-headerOffset];
			Buffer.BlockCopy(hashedData, headerOffset, data, 0, data.Length);

			// Check the hash
			string dataHash = DataPacket.GenerateHash(data, HashingAlgorithm.SHA256);
			// Recomputed the same way as in Serialize, so both sides must keep the same algorithm
			// and prefix length.
			dataHash = dataHash.Substring(0, 4);

			if( dataHash != hash )
			{
				Debug.LogError("Hash mismatch: '" + dataHash + "' from bytes, '" + hash + "' in packet");
				return null;
			}
				
			int offset = 0;
			
			// Taken from the pool; the header error path below hands it back with Recycle before
			// returning null.
			RPCData rpc = RPCData.Create();

			try
			{
				//Decode viewID
				offset = Decode(out rpc.viewID, data, offset);
				

				byte byteChannel;
				offset = DecodeEnum(out byteChannel, data, offset);
				// The byte is cast straight to the enum; an undefined value is not rejected.
				rpc.channel = (NetworkChannel)byteChannel;

				//RPCTarget
				byte byteTarget;
				offset = DecodeEnum(out byteTarget, data, offset);
				rpc.target = (RPCTarget)byteTarget;


				//Method ID
				byte methodID;
				offset = Decode(out methodID, data, offset);
				// Turns the byte ID back into a name through the same NetworkRPCCache used in
				// Serialize, so both ends need matching method tables.
				rpc.method = NetworkRPCCache.instance.GetMethodName(methodID);
			}
			catch(Exception exc)
			{
				Debug.LogError("Error " + exc + " decoding RPC header");
				rpc.Recycle();
				return null;
			}


			//Params
			try 
			{
				// Decoding writes straight into rpc.parameters, so after a failure it may hold a
				// partly filled array or still be null.
				offset = Decode(out rpc.parameters, data, offset);
			}
			catch(Exception exc)
			{
				Debug.LogError("Error " + exc + " decoding RPC PARAMETERS: METHOD: " + rpc.method);
			}

			return rpc;
		}
		
		/// <summary>
		/// Writes ENUM_VALUE then the byte, 2 bytes in all; the endianness check has no effect on a
		/// one-byte array.
		/// </summary>
		static int EncodeEnum(byte e, byte[] buffer, int offset)
		{
			buffer[offset++] = ENUM_VALUE;
			byte[] temp = new byte[]{e};
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			return offset;
		}
		
		/// <summary>
		/// Like every decoder here, a wrong tag is logged but reading goes on, and the next byte is
		/// taken as the value.
		/// </summary>
		static int DecodeEnum(out byte i, byte[] buffer, int offset)
		{
			if(buffer[offset++] != ENUM_VALUE)
			{
				Debug.LogError("Expected ENUM_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			
			int size = 1;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			i = temp[0];
			return offset;
		}
		
		/// <summary>
		/// Writes ENUM_INT_VALUE and the 4 little-endian bytes of the int, 5 bytes in all.
		/// </summary>
		static int EncodeEnum(int e, byte[] buffer, int offset)
		{
			buffer[offset++] = ENUM_INT_VALUE;
			byte[] temp = BitConverter.GetBytes(e);
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			return offset;
		}
		
		static int DecodeEnum(out int i, byte[] buffer, int offset)
		{
			if(buffer[offset++] != ENUM_INT_VALUE)
			{
				Debug.LogError("Expected ENUM_INT_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			
			int size = 1;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			i = BitConverter.ToInt32(temp, 0);
			return offset;
		}

		/// <summary>
		/// Writes BYTE_VALUE and the value, 2 bytes.
		/// </summary>
		static int Encode(byte i, byte[] buffer, int offset)
		{
			buffer[offset++] = BYTE_VALUE;
			byte[] temp = new byte[]{i};
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			return offset;
		}
		
		static int Decode(out byte i, byte[] buffer, int offset)
		{
			if(buffer[offset++] != BYTE_VALUE)
			{
				Debug.LogError("Expected BYTE_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			
			int size = 1;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			i = temp[0];
			return offset;
		}

		/// <summary>
		/// Writes INT_VALUE and 4 bytes, reversed on big-endian hosts so the wire order is always
		/// little-endian; e.g. 5 becomes 01 05 00 00 00.
		/// </summary>
		static int Encode(int i, byte[] buffer, int offset)
		{
			buffer[offset ++] = INT_VALUE;
			byte[] temp = BitConverter.GetBytes(i);
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			return offset;
		}
		
		/// <summary>
		/// Reads the 4 bytes after the tag, reversing them on big-endian hosts to undo the encoder.
		/// </summary>
		static int Decode(out int i, byte[] buffer, int offset)
		{
			if(buffer[offset++] != INT_VALUE)
			{
				Debug.LogError("Expected INT_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			
			int size = 4;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			i = BitConverter.ToInt32(temp, 0);
			return offset;
		}
		
		/// <summary>
		/// LONG_VALUE plus 8 little-endian bytes, 9 in all.
		/// </summary>
		static int Encode(long l, byte[] buffer, int offset)
		{
			buffer[offset ++] = LONG_VALUE;
			byte[] temp = BitConverter.GetBytes(l);
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			return offset;
		}
		
		static int Decode(out long l, byte[] buffer, int offset)
		{
			if(buffer[offset++] != LONG_VALUE)
			{
				Debug.LogError("Expected LONG_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			
			int size = 8;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			l = BitConverter.ToInt64(temp, 0);
			return offset;
		}
		
		/// <summary>
		/// FLOAT_VALUE plus the 4 IEEE 754 bytes, little-endian on the wire.
		/// </summary>
		static int Encode(float f, byte[] buffer, int offset)
		{
			buffer[offset ++] = FLOAT_VALUE;
			byte[] temp = BitConverter.GetBytes(f);
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);	
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			return offset;
		}
		
		static int Decode(out float f, byte[] buffer, int offset)
		{
			if(buffer[offset++] != FLOAT_VALUE)
			{
				Debug.LogError("Expected FLOAT_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			
			int size = 4;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			f = BitConverter.ToSingle(temp, 0);
			return offset;
		}
		
		/// <summary>
		/// DOUBLE_VALUE plus 8 little-endian bytes.
		/// </summary>
		static int Encode(double d, byte[] buffer, int offset)
		{
			buffer[offset ++] = DOUBLE_VALUE;
			byte[] temp = BitConverter.GetBytes(d);
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);	
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			return offset;
		}
		
		static int Decode(out double d, byte[] buffer, int offset)
		{
			if(buffer[offset++] != DOUBLE_VALUE)
			{
				Debug.LogError("Expected DOUBLE_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			
			int size = 8;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			d = BitConverter.ToDouble(temp, 0);
			return offset;
		}
		
		/// <summary>
		/// BitConverter writes a bool as one byte, so this takes 2 bytes; the decoder reads any
		/// nonzero byte as true.
		/// </summary>
		static int Encode(bool b, byte[] buffer, int offset)
		{
			buffer[offset ++] = BOOL_VALUE;
			byte[] temp = BitConverter.GetBytes(b);
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			return offset;
		}
		
		static int Decode(out bool b, byte[] buffer, int offset)
		{
			if(buffer[offset++] != BOOL_VALUE)
			{
				Debug.LogError("Expected BOOL_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			
			int size = 1;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			b = BitConverter.ToBoolean(temp, 0);
			return offset;
		}
		
		/// <summary>
		/// VECTOR_VALUE then x, y and z as 4-byte floats in that order, 13 bytes; the decoder reads
		/// them in the same order.
		/// </summary>
		static int Encode(Vector3 vec, byte[] buffer, int offset)
		{
			buffer[offset ++] = VECTOR_VALUE;
			byte[] tempX = BitConverter.GetBytes(vec.x);
			byte[] tempY = BitConverter.GetBytes(vec.y);
			byte[] tempZ = BitConverter.GetBytes(vec.z);

			if(!BitConverter.IsLittleEndian)
				Array.Reverse(tempX);
			Buffer.BlockCopy(tempX, 0, buffer, offset, tempX.Length);
			offset += tempX.Length;

			if(!BitConverter.IsLittleEndian)
				Array.Reverse(tempY);
			Buffer.BlockCopy(tempY, 0, buffer, offset, tempY.Length);
			offset += tempY.Length;

			if(!BitConverter.IsLittleEndian)
				Array.Reverse(tempZ);
			Buffer.BlockCopy(tempZ, 0, buffer, offset, tempZ.Length);
			offset += tempZ.Length;
			
			return offset;
		}

		static int Decode(out Vector3 vec, byte[] buffer, int offset)
		{
			if(buffer[offset++] != VECTOR_VALUE)
			{
				Debug.LogError("Expected VECTOR_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			// An out struct must be assigned before its fields can be set, so it starts at zero;
			// the one temp array is reused for all three reads.
			vec = Vector3.zero;

			int size = 4;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			vec.x = BitConverter.ToSingle(temp, 0);

			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			vec.y = BitConverter.ToSingle(temp, 0);

			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			vec.z = BitConverter.ToSingle(temp, 0);

			return offset;
		}

		/// <summary>
		/// COLOR_VALUE then r, g, b and a as 4-byte floats, 17 bytes.
		/// </summary>
		static int Encode(Color col, byte[] buffer, int offset)
		{
			buffer[offset ++] = COLOR_VALUE;
			byte[] tempR = BitConverter.GetBytes(col.r);
			byte[] tempG = BitConverter.GetBytes(col.g);
			byte[] tempB = BitConverter.GetBytes(col.b);
			byte[] tempA = BitConverter.GetBytes(col.a);

			if(!BitConverter.IsLittleEndian)
				Array.Reverse(tempR);
			Buffer.BlockCopy(tempR, 0, buffer, offset, tempR.Length);
			offset += tempR.Length;

			if(!BitConverter.IsLittleEndian)
				Array.Reverse(tempG);
			Buffer.BlockCopy(tempG, 0, buffer, offset, tempG.Length);
			offset += tempG.Length;

			if(!BitConverter.IsLittleEndian)
				Array.Reverse(tempB);
			Buffer.BlockCopy(tempB, 0, buffer, offset, tempB.Length);
			offset += tempB.Length;

			if(!BitConverter.IsLittleEndian)
				Array.Reverse(tempA);
			Buffer.BlockCopy(tempA, 0, buffer, offset, tempA.Length);
			offset += tempA.Length;
			
			return offset;
		}

		static int Decode(out Color col, byte[] buffer, int offset)
		{
			if(buffer[offset++] != COLOR_VALUE)
			{
				Debug.LogError("Expected VECTOR_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			col = new Color(0f, 0f, 0f, 0f);

			int size = 4;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			col.r = BitConverter.ToSingle(temp, 0);

			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			col.g = BitConverter.ToSingle(temp, 0);

			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			col.b = BitConverter.ToSingle(temp, 0);

			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			col.a = BitConverter.ToSingle(temp, 0);

			return offset;
		}
		
		/// <summary>
		/// A null stub is sent with the ID "-1". The ID is written as a 4-byte UTF-8 byte count and
		/// then the bytes; e.g. "-1" gives 05 02 00 00 00 2D 31.
		/// </summary>
		static int Encode(RPCPlayerInfoStub player, byte[] buffer, int offset)
		{
			buffer[offset ++] = PLAYER_VALUE;
			string playerId = "-1";
			if(player != null)
			{
				playerId = player.playerID;
			}

			// The count is in UTF-8 bytes rather than characters, because the decoder reads
			// exactly that many bytes.
			byte[] temp = BitConverter.GetBytes(Encoding.UTF8.GetByteCount(playerId));
			if(!BitConverter.IsLittleEndian)
				System.Array.Reverse(temp);
			
			byte[] sString = Encoding.UTF8.GetBytes(playerId);
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(sString);
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			
			Buffer.BlockCopy(sString, 0, buffer, offset, sString.Length);
			offset += sString.Length;
			
			return offset;
		}
		
		static int Decode(out RPCPlayerInfoStub player, byte[] buffer, int offset)
		{
			if(buffer[offset ++] != PLAYER_VALUE)
			{
				Debug.LogError("Expected PLAYER_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			int size = 4;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			
			int length = BitConverter.ToInt32(temp, 0);
			// Rejects a negative count, or one larger than the bytes left, before GetString reads
			// past the buffer.
			CheckLength(length, buffer, offset);
			string playerId = Encoding.UTF8.GetString(buffer, offset, length);
			offset += length;
			player = new RPCPlayerInfoStub();
			player.playerID = playerId;
			return offset;
		}
		
		/// <summary>
		/// Same layout as the player stub but tagged STRING_VALUE; e.g. "ab" gives 03 02 00 00 00
		/// 61 62. A null string makes GetByteCount throw; Encode(object[]) never passes one, since
		/// null elements take the stub path.
		/// </summary>
		static int Encode(string str, byte[] buffer, int offset)
		{
			buffer[offset ++] = STRING_VALUE;
			
			byte[] temp = BitConverter.GetBytes(Encoding.UTF8.GetByteCount(str));
			if(!BitConverter.IsLittleEndian)
				System.Array.Reverse(temp);
			
			byte[] sString = Encoding.UTF8.GetBytes(str);
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(sString);
			
			Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length);
			offset += temp.Length;
			
			Buffer.BlockCopy(sString, 0, buffer, offset, sString.Length);
			offset += sString.Length;
			
			return offset;
		}
		
		static int Decode(out string str, byte[] buffer, int offset)
		{
			if(buffer[offset ++] != STRING_VALUE)
			{
				Debug.LogError("Expected STRING_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}
			int size = 4;
			byte[] temp = new byte[size];
			Buffer.BlockCopy(buffer, offset, temp, 0, size);
			offset += size;
			if(!BitConverter.IsLittleEndian)
				Array.Reverse(temp);
			
			int length = BitConverter.ToInt32(temp, 0);
			CheckLength(length, buffer, offset);
			str = Encoding.UTF8.GetString(buffer, offset, length);
			offset += length;
			return offset;
		}
		
		/// <summary>
		/// Throws ArgumentOutOfRangeException, which Unserialize catches; e.g. with 20 bytes and
		/// offset 10, a length of 10 passes and 11 throws.
		/// </summary>
		private static void CheckLength(int length, byte[] buffer, int offset)
		{
			if(length < 0 || length > buffer.Length - offset)
				throw new ArgumentOutOfRangeException("length", "Length " + length + " exceeds remaining data at " + offset);
		}

		/// <summary>
		/// Each element is written as a type tag followed by its payload, and the decoder
		/// dispatches on that tag. An unsupported type is logged and skipped, so the element count
		/// written up front no longer matches and decoding of the rest of the array goes wrong. A
		/// null element is written as a null player stub.
		/// </summary>
		static int Encode(object[] arr, byte[] buffer, int offset)
		{
			buffer[offset ++] = ARRAY_VALUE;

			// Lenght of the array
			offset = Encode(arr.Length, buffer, offset);
			
			for(int i = 0; i < arr.Length; i++)
			{
				Type type = arr[i] != null ? arr[i].GetType() : typeof(RPCPlayerInfoStub);
				
				if(type.IsEnum)
				{
					// The enum value is converted to a byte, so its value must fit in 0..255.
					offset = EncodeEnum(Convert.ToByte(arr[i]), buffer, offset);
				}
				else if(type.IsArray)
				{
					// Any array, e.g. int[], is copied into object[] (boxing each element) and
					// written as a nested ARRAY_VALUE; it decodes as object[], not the original
					// element type.
					Array a = (Array)arr[i];
					object[] temp = new object[a.Length];
					System.Array.Copy(a, temp, a.Length);
					offset = Encode(temp, buffer, offset);
				}
				else if(type == typeof(float))
				{
					offset = Encode((float)arr[i], buffer, offset);
				}
				else if(type == typeof(int))
				{
					offset = Encode((int)arr[i], buffer, offset);
				}
				else if(type == typeof(bool))
				{
					offset = Encode((bool)arr[i], buffer, offset);
				}
				else if(type == typeof(long))
				{
					offset = Encode((long)arr[i], buffer, offset);
				}
				else if(type == typeof(double))
				{
					offset = Encode((double)arr[i], buffer, offset);
				}
				else if(type == typeof(RPCPlayerInfoStub))
				{
					offset = Encode((RPCPlayerInfoStub)arr[i], buffer, offset);
				}
				else if(type == typeof(string))
				{
					offset = Encode((string)arr[i], buffer, offset);
				}
				else if(type == typeof(Vector3))
				{
					offset = Encode((Vector3)arr[i], buffer, offset);
				}
				else if(type == typeof(Color))
				{
					offset = Encode((Color)arr[i], buffer, offset);
				}
				else
				{
					Debug.LogError("Unable to encode: " + type);
				}
				
			}
			return offset;
		}
		
		/// <summary>
		/// Peeks at each element's tag without advancing, then calls the matching decoder, which
		/// reads the tag again along with the payload. An unknown tag is logged and decoding
		/// returns at once, leaving the remaining entries null.
		/// </summary>
		static int Decode(out object[] arr, byte[] buffer, int offset)
		{			
			if(buffer[offset ++] != ARRAY_VALUE)
			{
				Debug.LogError("Expected ARRAY_VALUE at " + (offset-1) + " got '" + buffer[offset-1] + "'");
			}

			// Lenght of the array
			int numElements = 0;
			offset = Decode(out numElements, buffer, offset);
			// Each element needs at least one byte, so a count above the bytes left cannot be
			// valid and is rejected before the array is allocated.
			CheckLength(numElements, buffer, offset);

			arr = new object[numElements];
			for(int i = 0; i < numElements; i++)
			{
				// Get the type
				byte type = (byte)(buffer[offset]);
				
				if(type == ENUM_VALUE)
				{
					byte val;
					offset = DecodeEnum(out val, buffer, offset);
					// Enums come back as a plain byte, not their enum type, so receivers must
					// convert them.
					arr[i] = val;
				}
				else if(type == ENUM_INT_VALUE)
				{
					int val;
					offset = DecodeEnum(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == ARRAY_VALUE)
				{
					object[] val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == FLOAT_VALUE)
				{
					float val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == INT_VALUE)
				{
					int val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == BOOL_VALUE)
				{
					bool val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == LONG_VALUE)
				{
					long val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == DOUBLE_VALUE)
				{
					double val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == PLAYER_VALUE)
				{
					RPCPlayerInfoStub val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == STRING_VALUE)
				{
					string val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == VECTOR_VALUE)
				{
					Vector3 val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else if(type == COLOR_VALUE)
				{
					Color val;
					offset = Decode(out val, buffer, offset);
					arr[i] = val;
				}
				else
				{
					Debug.LogError("Unable to decode: " + type);
					return offset;
				}
			}
			return offset;
		}
		
	}

}
