namespace BravoVel
{
	/// <summary>The hash functions HashGenerator offers.</summary>
	public enum HashingAlgorithm { MD5, SHA1, SHA256, SHA384, SHA512 }

	/// <summary>The protocol a DataPacket belongs to.</summary>
	public enum ProtocolType { Invalid }
}
