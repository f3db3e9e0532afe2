using System;
using System.Runtime.InteropServices;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.Common;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// <para>Protects decimal value in memory.</para>
	/// <para>Can drop-in replace the decimal type, but not vice versa.</para>
	/// </summary>
	/// <remarks>
	/// WARNING! Conversion operation is not safe for floating point types! Precision error is very likely!
	/// </remarks>
	[Serializable]
	public struct ObscuredDecimal : IEquatable<ObscuredDecimal>, IFormattable
	{
		private static long cryptoKey = 209208L;
		
		[UnityEngine.SerializeField]
		private long currentCryptoKey;

		[UnityEngine.SerializeField]
		private ACTkByte16 hiddenValue;
		
		[UnityEngine.SerializeField]
		private bool inited;

		// used only for internal detection
		private decimal fakeValue;

		[UnityEngine.SerializeField]
		private bool fakeValueActive;

		private ObscuredDecimal(decimal value)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = InternalEncrypt(value);

			var detectorRunning = ObscuredCheatingDetector.IsInstanceActive;
			// The plain copy exists only while the detector runs; otherwise it stays 0 and is not
			// compared.
			fakeValue = detectorRunning ? value : 0m;
			fakeValueActive = detectorRunning;
			inited = true;
		}

		/// <summary>
		/// <para>Sets crypto key for all new decimal values.</para>
		/// <para>If you wish you can set it to any other long value,</para> 
		/// <para>but don't forget to set it before initializing any ObscuredDecimal.</para>
		/// <para>Warning: changing crypto key during the app execution will make previously encoded values being decoded incorrectly.</para>
		/// </summary>
		/// <param name="newKey">Any unique long</param>
		public static void SetCryptoKey(long newKey)
		{
			cryptoKey = newKey;
		}

		/// <summary>
		/// Encrypts passed value using the current global crypto key.
		/// </summary>
		public static decimal EncryptDefault(decimal value)
		{
			return EncryptWithKey(value, cryptoKey);
		}

		/// <summary>
		/// Encrypts passed value using the passed crypto key.
		/// </summary>
		public static decimal EncryptWithKey(decimal value, long key)
		{
			// XOR with the same key is its own inverse, so encrypting and decrypting are the same
			// operation. For example, bits 0b1010 with key 0b0110 give 0b1100, and XOR again gives
			// 0b1010.
			var obj = new DecimalLongLayout();
			obj.decVal = value;
			// Both 8-byte halves of the 16-byte decimal get the same key.
			obj.longVal1 ^= key;
			obj.longVal2 ^= key;

			return obj.decVal;
		}

		/// <summary>
		/// Decrypts passed value using the current global crypto key.
		/// </summary>
		public static decimal DecryptDefault(decimal value)
		{
			return DecryptWithKey(value, cryptoKey);
		}

		/// <summary>
		/// Decrypts passed value using the passed crypto key.
		/// </summary>
		public static decimal DecryptWithKey(decimal value, long key)
		{
			var obj = new DecimalLongLayout();
			obj.decVal = value;
			obj.longVal1 ^= key;
			obj.longVal2 ^= key;

			return obj.decVal;
		}

		/// <summary>
		/// Re-encrypts the value with the current global crypto key if it was changed.
		/// </summary>
		public void RefreshCryptoKey()
		{
			if (currentCryptoKey != cryptoKey)
			{
				// Decrypt with the old instance key before it is replaced, or the value is lost.
				hiddenValue = InternalEncrypt(InternalDecrypt(), cryptoKey);
				currentCryptoKey = cryptoKey;
			}
		}
		
		/// <summary>
		/// <para>Creates a new random crypto key and re-encrypts the value with it.</para>
		/// </summary>
		public void RandomizeKey()
		{
			var value = InternalDecrypt();

			// Loop until the key is non-zero, because InternalEncrypt would quietly swap a 0 key
			// for the global key while InternalDecrypt would still XOR with 0.
			do
			{
				// The int result widens to long, so the upper 32 bits are all sign bits.
				currentCryptoKey = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
			}
			while (currentCryptoKey == 0);

			hiddenValue = InternalEncrypt(value, currentCryptoKey);
		}

		/// <summary>
		/// Returns the encrypted value, re-encrypted with the current global crypto key if needed.
		/// </summary>
		public decimal GetEncrypted()
		{
			RefreshCryptoKey();

			// This returns the scrambled bits reinterpreted as a decimal, not the real value.
			var obj = new DecimalLongLayout();
			obj.val = hiddenValue;

			return obj.decVal;
		}

		/// <summary>
		/// Sets the already encrypted value.
		/// </summary>
		public void SetEncrypted(decimal encrypted)
		{
			inited = true;

			var obj = new DecimalLongLayout();
			obj.decVal = encrypted;
			hiddenValue = obj.val;

			// A key of 0 means no instance key has been set, so fall back to the global key. An
			// existing instance key is kept, so the encrypted input must match it.
			if (currentCryptoKey == 0)
			{
				currentCryptoKey = cryptoKey;
			}

			if (ObscuredCheatingDetector.IsInstanceActive)
			{
				fakeValue = InternalDecrypt();
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		/// <summary>
		/// Returns the decrypted value.
		/// </summary>
		public decimal GetDecryptedAsDecimal()
		{
			return InternalDecrypt();
		}
		
		#region service methods
		/// <summary>
		/// Struct fields are zero until a value is assigned, so a default instance is set up here
		/// on first read as an encrypted zero under the global key, and reads as 0.
		/// </summary>
		private decimal InternalDecrypt()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = InternalEncrypt(0m);
				fakeValue = 0m;
				fakeValueActive = false;
				inited = true;

				return 0m;
			}

			var obj = new DecimalLongLayout();
			obj.val = hiddenValue;
			obj.longVal1 ^= currentCryptoKey;
			obj.longVal2 ^= currentCryptoKey;

			var decrypted = obj.decVal;

			// A mismatch is reported only when a plain copy was recorded while the detector was
			// running, so values set with the detector off are never flagged.
			if (ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && decrypted != fakeValue)
			{
				ObscuredCheatingDetector.Instance.OnCheatingDetected();
			}

			return decrypted;
		}

		private static ACTkByte16 InternalEncrypt(decimal value, long key = 0)
		{
			// A key of 0 stands for "use the global key", so 0 can never act as an instance key,
			// and an XOR with 0 would leave the bits unchanged anyway.
			if (key == 0) key = cryptoKey;

			var obj = new DecimalLongLayout();
			obj.decVal = value;
			obj.longVal1 ^= key;
			obj.longVal2 ^= key;

			return obj.val;
		}
		#endregion
		
		#region operators overloading
		
		/// <summary>
		/// The operand is a copy, so the changed copy is returned and the caller's variable
		/// receives it on assignment. The instance key is kept.
		/// </summary>
		public static ObscuredDecimal operator --(ObscuredDecimal lhs)
		{
			var newValue = lhs.InternalDecrypt() - 1;
			lhs.hiddenValue = InternalEncrypt(newValue, lhs.currentCryptoKey);

            if (ObscuredCheatingDetector.IsInstanceActive)
			{
                lhs.fakeValue = newValue;
                lhs.fakeValueActive = true;
			}
			else
			{
				lhs.fakeValueActive = false;
			}

			return lhs;
		}

		public static ObscuredDecimal operator ++(ObscuredDecimal lhs)
		{
			var newValue = lhs.InternalDecrypt() + 1;
			lhs.hiddenValue = InternalEncrypt(newValue, lhs.currentCryptoKey);

            if (ObscuredCheatingDetector.IsInstanceActive)
			{
                lhs.fakeValue = newValue;
				lhs.fakeValueActive = true;
			}
			else
			{
                lhs.fakeValueActive = false;
			}

			return lhs;
		}
		
		public static implicit operator ObscuredDecimal(decimal value)
		{
			return new ObscuredDecimal(value);
		}
		
		public static implicit operator decimal(ObscuredDecimal value)
		{
			return value.InternalDecrypt();
		}
		
		public static explicit operator ObscuredDecimal(ObscuredFloat value)
		{
			// Going through float drops decimal precision.
			return (decimal)ObscuredFloat.ToFloat(value);
		}

		#endregion
		
		// replacing ValueType methods
		
		// override object.Equals
		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			if (!(obj is ObscuredDecimal))
				return false;

			return Equals((ObscuredDecimal)obj);
		}

		/// <summary>
		/// ObscuredDecimal.Equals behaves the same as decimal.Equals
		/// </summary> 
		public bool Equals(ObscuredDecimal obj)
		{
			// Both sides are decrypted, so instances with different keys but equal values are
			// equal, and tamper checks run on both.
			return obj.InternalDecrypt().Equals(InternalDecrypt());
		}

		// returns a hash code for this instance.
		/// <summary>
		/// ObscuredDecimal.GetHashCode behaves the same as decimal.GetHashCode
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer hash code.
		/// </returns>
		public override int GetHashCode()
		{
			var value = InternalDecrypt();
			return value.GetHashCode();
		}

		// override ToString
		/// <inheritdoc />
		public override string ToString()
		{
			return InternalDecrypt().ToString();
		}

		/// <summary>
		/// Behaves the same as decimal.ToString with a format string.
		/// </summary>
		public string ToStringFormatted(string format)
		{
			return InternalDecrypt().ToString(format);
		}

		/// <summary>
		/// Behaves the same as decimal.ToString with a format provider.
		/// </summary>
		public string ToStringFormat(IFormatProvider provider)
		{
			return InternalDecrypt().ToString(provider);
		}

		/// <summary>
		/// ObscuredDecimal.ToString behaves the same as decimal.ToString
		/// </summary>
		public string ToString(string format, IFormatProvider provider)
		{
			return InternalDecrypt().ToString(format, provider);
		}

		/// <summary>
		/// All fields overlay the same 16 bytes, so the decimal's raw bits can be read or XORed as
		/// two longs or copied as a whole without conversion.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		private struct DecimalLongLayout
		{
			[FieldOffset(0)]
			public decimal decVal;

			[FieldOffset(0)]
			public long longVal1;

			[FieldOffset(8)]
			public long longVal2;

			[FieldOffset(0)]
			public ACTkByte16 val;
		}
	}
}
