namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// The int XOR that ObscuredVector2Int encrypts its components with.
	/// </summary>
	public struct ObscuredInt
	{
		private static int cryptoKey = 444444;

		/// <summary>
		/// Encrypts the value with the given key, or with the shared key when the key is 0.
		/// </summary>
		public static int Encrypt(int value, int key)
		{
			return (key != 0) ? (value ^ key) : (value ^ ObscuredInt.cryptoKey);
		}

		/// <summary>
		/// XOR is its own inverse, so this undoes Encrypt with the same key.
		/// </summary>
		public static int Decrypt(int value, int key)
		{
			return Encrypt(value, key);
		}
	}
}
