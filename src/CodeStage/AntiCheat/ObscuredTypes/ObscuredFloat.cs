namespace CodeStage.AntiCheat.ObscuredTypes
{
	using Common;
	using Detectors;
	using System;
	using System.Runtime.InteropServices;
	using UnityEngine;
	using UnityEngine.Serialization;
	using Random = UnityEngine.Random;

	/// <summary>
	/// Drop-in replacement for the float type which holds encrypted value and provides some anti-cheating features.
	/// </summary>
	/// <remarks>Consumes more memory and slower than a regular type, so you'll need to manually use it by replacing regular floats.</remarks>
	[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
	{
		/// <summary>
		/// Default key used for encryption.
		/// </summary>
		private static int cryptoKey = 230887;
		
		[SerializeField] private int currentCryptoKey;
		[SerializeField] private ACTkByte4 hiddenValue;

		/// <summary>
		/// Keeps data saved under the old field name loadable by the serializer; this field is
		/// otherwise unused in the shown code.
		/// </summary>
		[FormerlySerializedAs( "hiddenValue" )]
		[SerializeField] private byte[] hiddenValueOld;
		
		[SerializeField] private bool inited;

		[SerializeField] private float fakeValue;
		[SerializeField] private bool fakeValueActive;

		/// <summary>
		/// Creates obscured float and encrypts passed value with the default crypto key.\n
		/// Keeps a copy of the value for cheating detection while the detector is active.
		/// </summary>
		private ObscuredFloat(float value)
		{
			this.currentCryptoKey = ObscuredFloat.cryptoKey;
			this.hiddenValue = Encrypt(value);
			this.hiddenValueOld = null;

			var detectorActive = ObscuredCheatingDetector.IsInstanceActive;
			// The shadow copy is kept only while the detector runs; otherwise it stays 0 and is
			// never compared.
			this.fakeValue = !detectorActive ? 0f : value;
			this.fakeValueActive = detectorActive;

			this.inited = true;
		}

		/// <summary>
		/// Re-encrypts the field to use the current Cryptokey.
		/// </summary>
		public void RefreshKey()
		{
			if (currentCryptoKey != ObscuredFloat.cryptoKey)
			{
				// Decryption must use the old key, so the key field is updated only after
				// re-encrypting.
				this.hiddenValue = Encrypt(GetDecrypted(), ObscuredFloat.cryptoKey);
				this.currentCryptoKey = ObscuredFloat.cryptoKey;
			}
		}

		/// <summary>
		/// Sets a new default cryptoKey.
		/// </summary>
		public static void SetCryptoKey(int newKey)
		{
			ObscuredFloat.cryptoKey = newKey;
		}

		/// <summary>
		/// Re-encrypts the field to use a random Cryptokey.
		/// </summary>
		public void RandomizeKey()
		{
			// Decrypt before changing the key; the old key is needed to recover the value.
			var decrypted = this.GetDecrypted();

			int newKey;
			do
			{
				// Random.Range with int bounds excludes the upper bound, so int.MaxValue itself is
				// never picked.
				newKey = Random.Range(int.MinValue, int.MaxValue);
			} while (newKey == 0);

			this.currentCryptoKey = newKey;
			this.hiddenValue = Encrypt(decrypted, this.currentCryptoKey);
		}
		
		/// <summary>
		/// Returns the encrypted value.
		/// </summary>
		public int GetHiddenBits()
		{
			// The bits returned are always under the current default key, so a caller can pair
			// them with DecryptFloat.
			this.RefreshKey();
			var result = new FloatLayout();
			result.ByteValue = this.hiddenValue;
			return result.IntValue;
		}

		private float GetDecrypted()
		{
			// A default struct (all fields zero, inited false) decrypts to 0, and the call also
			// initializes the fields in place so later reads go through the normal path.
			if (!inited)
			{
				this.currentCryptoKey = ObscuredFloat.cryptoKey;
				this.hiddenValue = Encrypt(0f);
				
				this.fakeValue = 0f;
				this.fakeValueActive = false;
				this.inited = true;
				
				return 0f;
			}
			
			var real = new FloatLayout();
			real.ByteValue = this.hiddenValue;
			// XOR is its own inverse, so applying the same key used by Encrypt restores the
			// original bit pattern.
			real.IntValue = real.IntValue ^ currentCryptoKey;

			var decrypted = real.FloatValue;

			// Detection fires only when the detector is active and this instance captured a shadow
			// copy; the tolerance absorbs float rounding, so exact equality is not required.
			if (ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && Math.Abs(decrypted - this.fakeValue) > ObscuredCheatingDetector.Instance.ValueTolerance)
				ObscuredCheatingDetector.Instance.OnCheatingDetected();

			return decrypted;
		}

		/// <summary>
		/// Returns the decrypted value.
		/// </summary>
		public float GetCurrentValue()
		{
			return GetDecrypted();
		}

		private static ACTkByte4 Encrypt(float value)
		{
			return ObscuredFloat.Encrypt(value, 0);
		}

		/// <summary>
		/// Method for internal usage only! Do not use it.\n
		/// Decrypts a value encrypted with XorFloatBits() using the default crypto key.
		/// </summary>
		public static float DecryptFloat(int value)
		{
			return DecryptFloatWithKey(value, ObscuredFloat.cryptoKey);
		}

		/// <summary>
		/// Method for internal usage only! Do not use it.\n
		/// Decrypts a value encrypted with XorFloatBits() using the specified crypto key.
		/// </summary>
		public static float DecryptFloatWithKey(int value, int cryptoKey)
		{
			var data = new FloatLayout();
			data.IntValue = value ^ cryptoKey;

			return data.FloatValue;
		}

		/// <summary>
		/// Method for internal usage only! Do not use it.\n
		/// Encrypts float using the default crypto key.
		/// </summary>
		public static int XorFloatBitsDefault(float value)
		{
			return XorFloatBits(value, ObscuredFloat.cryptoKey);
		}
		
		/// <summary>
		/// Method for internal usage only! Do not use it.\n
		/// Encrypts float using the specified crypto key.
		/// </summary>
		public static int XorFloatBits(float value, int cryptoKey)
		{
			var data = new FloatLayout();
			data.FloatValue = value;
			data.IntValue = data.IntValue ^ cryptoKey;

			return data.IntValue;
		}

		private static ACTkByte4 Encrypt(float value, int cryptoKey)
		{
			var key = cryptoKey;
			// Zero means "use the default key"; this is why RandomizeKey rejects zero, since a
			// zero key here would silently encrypt with a different key than the one stored.
			if (key == 0)
				key = ObscuredFloat.cryptoKey;

			var data = new FloatLayout();
			data.FloatValue = value;
			data.IntValue = data.IntValue ^ key;

			return data.ByteValue;
		}

		#region compatibility
		//---------------------------------------
		// compatibility
		//---------------------------------------
		/// <summary>
		/// Converts ObscuredFloat to float.
		/// </summary>
		public static float ToFloat(ObscuredFloat value)
		{
			return value.GetDecrypted();
		}

		/// <summary>
		/// Forcibly sets float to obscure, overriding currently present value.
		/// Can be used to override fake value and re-enable cheating detection if it was previously disabled.
		/// </summary>
		public void SetRawBitsChecked(int value)
		{
			inited = true;

			var data = new FloatLayout();
			data.IntValue = value;
			this.hiddenValue = data.ByteValue;

			// A zero key would make Encrypt fall back to the default key, so an uninitialized key
			// is replaced with the default before the raw bits are interpreted.
			if (this.currentCryptoKey == 0)
				this.currentCryptoKey = ObscuredFloat.cryptoKey;

			if (ObscuredCheatingDetector.IsInstanceActive)
			{
				// Detection is disabled while reading back, so the comparison with a stale shadow
				// copy cannot raise a false alarm before the new shadow is stored.
				this.fakeValueActive = false;
				this.fakeValue = this.GetDecrypted();
				this.fakeValueActive = true;
			}
			else
				this.fakeValueActive = false;
		}
		#endregion
		
		#region type extentions
		//---------------------------------------
		// type extentions
		//---------------------------------------
		/// <summary>
		/// Converts float to ObscuredFloat.
		/// </summary>
		public static ObscuredFloat FromFloatValue(float value)
		{
			return new ObscuredFloat(value);
		}

		public static ObscuredFloat IncrementByOne(ObscuredFloat input)
		{
			var decrypted = input.GetDecrypted();
			decrypted++;

			// The struct is passed by value, so changes land on the copy that is returned, and the
			// caller must assign the result back.
			input.hiddenValue = Encrypt(decrypted, input.currentCryptoKey);

			if (ObscuredCheatingDetector.IsInstanceActive)
			{
				input.fakeValue = decrypted;
				input.fakeValueActive = true;
			}
			else
				input.fakeValueActive = false;

			return input;
		}

		public static ObscuredFloat DecrementByOne(ObscuredFloat input)
		{
			var decrypted = input.GetDecrypted();
			decrypted--;

			input.hiddenValue = Encrypt(decrypted, input.currentCryptoKey);

			if (ObscuredCheatingDetector.IsInstanceActive)
			{
				input.fakeValue = decrypted;
				input.fakeValueActive = true;
			}
			else
				input.fakeValueActive = false;

			return input;
		}
		#endregion

		#region Equals & Co.

		/// <summary>
		/// Equals override for proper value comparison with same type.
		/// </summary>
		public bool Equals(ObscuredFloat obj)
		{
			// Comparing decrypted values means two instances with different keys but the same
			// number are equal; widening to double keeps NaN equal to NaN through Equals.
			return ((double)this.GetDecrypted()).Equals((double)obj.GetDecrypted());
		}

		/// <summary>
		/// Equals override for proper value comparison with any type.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is ObscuredFloat && this.Equals((ObscuredFloat)obj);
		}
		
		/// <summary>
		/// GetHashCode override for proper comparison.
		/// </summary>
		public override int GetHashCode()
		{
			// Hashing the decrypted value keeps the hash consistent with Equals regardless of the
			// key.
			return GetDecrypted().GetHashCode();
		}

		/// <summary>
		/// Returns string representing the value.
		/// </summary>
        public override string ToString()
		{
			return GetDecrypted().ToString();
		}

		/// <summary>
		/// Returns string representing the value.
		/// </summary>
        public string FormatValueWithPattern(string format)
		{
			return GetDecrypted().ToString(format);
		}
		
		/// <summary>
		/// Returns string representing the value.
		/// </summary>
        public string FormatValue(IFormatProvider provider)
		{
			return GetDecrypted().ToString(provider);
		}
		
		/// <summary>
		/// Returns string representing the value.
		/// </summary>
        public string ToString(string format, IFormatProvider provider)
		{
			return GetDecrypted().ToString(format, provider);
		}
		#endregion

		/// <summary>
		/// All three fields share offset 0, so writing one reinterprets the same four bytes as
		/// another type; the XOR works on the int view of the float bits.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		private struct FloatLayout
		{
			[FieldOffset(0)]
			public float FloatValue;

			[FieldOffset(0)]
			public int IntValue;

			[FieldOffset(0)]
			public ACTkByte4 ByteValue;
		}
	}
}
