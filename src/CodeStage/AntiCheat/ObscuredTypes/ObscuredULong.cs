/*
 * Keeps a ulong in memory only as its XOR with a key, so the plain number is not stored where a
 * memory scanner can find it. Each instance records the key it was encrypted with in
 * currentCryptoKey, while new values use the shared static cryptoKey. When
 * ObscuredCheatingDetector is active, a plain copy is also kept in fakeValue. Every decrypt
 * compares the result with that copy, and a mismatch reports cheating. A default-constructed
 * struct starts uninitialized and is set to an encrypted zero on its first decrypt.
 */
using System;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Protects ulong value from memory editing tools.
    /// </summary>
    [Serializable]
    public struct ObscuredULong : IEquatable<ObscuredULong>, IFormattable
	{
		#region internal members
		/// <summary>
		/// Key that hiddenValue was last XORed with. It can differ from the static cryptoKey after
		/// SetCryptoKey or RefreshKey, and decryption uses this field rather than the static key.
		/// </summary>
		[SerializeField]
		private ulong currentCryptoKey;

		[SerializeField]
		// hiddenValue used for internal purposes and may contain various values, due to protection logic.
		private ulong hiddenValue;

		/// <summary>
		/// False for a default(ObscuredULong). The internal decrypt methods check it first, so an
		/// all-zero struct reads as 0 instead of as 0 XOR key.
		/// </summary>
		[SerializeField]
		private bool inited;

	    [SerializeField] // non-encrypted plain value
	    private ulong fakeValue;
	    [SerializeField] // flag to detect memory file manipulations without touching real protected value
	    private bool fakeValueActive;

		/// <summary>
		/// Shared by all instances. It changes only through the SetCryptoKey* methods, and existing
		/// values keep decrypting with their own currentCryptoKey.
		/// </summary>
		private static ulong cryptoKey = 444443;

	    #endregion

	    #region constructors
		/// <summary>
		/// Encrypts with the static key and records that key, so DecryptWithZeroKey(hiddenValue,
		/// currentCryptoKey) gives back the input. The detector state at construction decides
		/// whether the plain copy is kept and checked.
		/// </summary>
		private ObscuredULong(ulong value)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = EncryptPlain(value);

			// The plain copy is stored only while a detector exists, and fakeValueActive records
			// that choice. Later mismatch checks are skipped for values created without a
			// detector.
			var detector = ObscuredCheatingDetector.IsInstanceActive;

			fakeValue = detector ? value : 0;
			fakeValueActive = detector;
			inited = true;
		}
        #endregion

        #region crypto helpers

		public static ulong EncryptPlain(ulong value)
		{
			return EncryptWithKey(value, 0ul);
		}

		/// <summary>
		/// XOR is its own inverse, so the same call encrypts and decrypts. A key of 0 means use the
		/// static cryptoKey. For example, with cryptoKey 444443, EncryptWithKey(5, 0) gives 5 ^
		/// 444443, and applying it again returns 5.
		/// </summary>
		public static ulong EncryptWithKey(ulong value, ulong key)
		{
			if (key == 0ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong EncryptRaw(ulong value)
		{
			return XorOneKeyC(value, 1ul);
		}

		public static ulong DecryptPlain(ulong value)
		{
			return DecryptWithZeroKey(value, 0ul);
		}

		public static ulong DecryptWithZeroKey(ulong value, ulong key)
		{
			if (key == 0ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		/// <summary>
		/// The "One" helpers treat a key of 1 as the signal for the static key. Any other key, 0
		/// included, is XORed as given, so XorWithOneKey(7, 0) returns 7.
		/// </summary>
		public static ulong DecryptWithOneKey(ulong value, ulong key)
		{
			if (key == 1ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorWithOneKey(ulong value, ulong key)
		{
			if (key == 1ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorMaskOneKey(ulong value, ulong key)
		{
			if (key == 1ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorOneKeyB(ulong value, ulong key)
		{
			if (key == 1ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorOneKeyC(ulong value, ulong key)
		{
			if (key == 1ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorOneKeyD(ulong value, ulong key)
		{
			if (key == 1ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorOneKeyE(ulong value, ulong key)
		{
			if (key == 1ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		/// <summary>
		/// The "Zero" helpers match EncryptWithKey: 0 selects the static key and any other key is
		/// XORed directly.
		/// </summary>
		public static ulong XorZeroKeyA(ulong value, ulong key)
		{
			if (key == 0ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorZeroKeyB(ulong value, ulong key)
		{
			if (key == 0ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorZeroKeyC(ulong value, ulong key)
		{
			if (key == 0ul)
				return value ^ cryptoKey;
			return value ^ key;
		}

		public static ulong XorZeroKeyD(ulong value, ulong key)
		{
			if (key == 0ul)
				return value ^ cryptoKey;
			return value ^ key;
		}
        #endregion

        #region public members

		/// <summary>
		/// Changes the key only for values encrypted from now on. Existing instances still decode
		/// with their stored currentCryptoKey until ReencryptIfKeyChanged or a similar call moves
		/// them over.
		/// </summary>
		public static void SetCryptoKey(ulong newKey)
		{
			cryptoKey = newKey;
		}

		public static void SetCryptoKeyFromSeed(ulong newKey)
		{
			cryptoKey = newKey;
		}

		public static void SetCryptoKeyNext(ulong newKey)
		{
			cryptoKey = newKey;
		}

		public static void SetCryptoKeyLast(ulong newKey)
		{
			cryptoKey = newKey;
		}

		/// <summary>
		/// Returns actual ulong value.
		/// </summary>
		public ulong GetValue()
		{
			return InternalDecrypt();
		}

		public ulong GetValueCopy()
		{
			return InternalDecrypt();
		}

		/// <summary>
		/// Moves the value to the current static key first, so the returned ciphertext goes with
		/// cryptoKey. A caller can later pass it back through AssignValue.
		/// </summary>
		public ulong GetEncryptedValue()
		{
			ReencryptIfKeyChanged();
			return hiddenValue;
		}

		public ulong GetValueSynced()
		{
			ReencryptFromStore();
			return hiddenValue;
		}

		/// <summary>
		/// Decrypts before replacing the key because the old key is needed to recover the plain
		/// value.
		/// </summary>
		public void RefreshKey()
		{
			var value = InternalDecrypt();
			// Random.Range with int bounds excludes the upper bound, so the key lies in 1 to
			// int.MaxValue - 1. It is never 0, so EncryptWithKey uses it directly rather than
			// falling back to the static key.
			currentCryptoKey = (ulong)UnityEngine.Random.Range(1, int.MaxValue);
			hiddenValue = EncryptWithKey(value, currentCryptoKey);
		}

		/// <summary>
		/// Decrypting uses the old currentCryptoKey, and only then is the field updated. Swapping
		/// the two steps would decode with the wrong key.
		/// </summary>
		public void ReencryptIfKeyChanged()
		{
			if (currentCryptoKey != cryptoKey)
			{
				hiddenValue = EncryptWithKey(InternalDecrypt(), cryptoKey);
				currentCryptoKey = cryptoKey;
			}
		}

		public void ReencryptFromLazy()
		{
			if (currentCryptoKey != cryptoKey)
			{
				hiddenValue = EncryptWithKey(InternalDecryptSynced(), cryptoKey);
				currentCryptoKey = cryptoKey;
			}
		}

		/// <summary>
		/// Decodes with the key-1 sentinel and re-encodes with the static key. The result is the
		/// ciphertext returned by GetValueSynced.
		/// </summary>
		public void ReencryptFromStore()
		{
			if (currentCryptoKey != cryptoKey)
			{
				hiddenValue = XorOneKeyC(InternalDecryptStored(), cryptoKey);
				currentCryptoKey = cryptoKey;
			}
		}

		/// <summary>
		/// Sets the encrypted value directly and marks the value as initialized.
		/// </summary>
		/// <param name="newFakeValue">new encrypted value</param>
		public void AssignUninitializedDetected(ulong newFakeValue)
		{
			inited = true;
			hiddenValue = newFakeValue;

			// The incoming value is treated as already encrypted. A zero key means the struct was
			// never keyed, so it adopts the static key that the ciphertext is assumed to use.
			if (currentCryptoKey == 0)
				currentCryptoKey = cryptoKey;

			// The plain copy is derived by decoding the given ciphertext with the adopted key. It
			// is kept only while a detector is detecting, and otherwise checks are turned off.
			if (ObscuredCheatingDetector.IsInstanceDetecting())
			{
				fakeValue = XorWithOneKey(newFakeValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		/// <summary>
		/// Sets the encrypted value directly and refreshes the fake value.
		/// </summary>
		/// <param name="newHiddenValue">new encrypted value</param>
		public void AssignValue(ulong newHiddenValue)
		{
			inited = true;
			hiddenValue = newHiddenValue;

			// As in the other Assign methods, a zero key is replaced by the static key. The
			// methods differ only in which detector query gates the plain copy and which XOR
			// helper derives it.
			if (currentCryptoKey == 0)
				currentCryptoKey = cryptoKey;

			if (ObscuredCheatingDetector.IsInstanceDetecting())
			{
				fakeValue = DecryptWithOneKey(newHiddenValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		public void AssignUninitialized(ulong newHiddenValue)
		{
			inited = true;
			hiddenValue = newHiddenValue;

			if (currentCryptoKey == 0)
				currentCryptoKey = cryptoKey;

			if (ObscuredCheatingDetector.IsActiveInstanceReady())
			{
				fakeValue = XorWithOneKey(newHiddenValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		public void AssignDetectedValue(ulong newHiddenValue)
		{
			inited = true;
			hiddenValue = newHiddenValue;

			if (currentCryptoKey == 0)
				currentCryptoKey = cryptoKey;

			if (ObscuredCheatingDetector.HasActiveInstance())
			{
				fakeValue = XorOneKeyE(newHiddenValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		public void AssignWithFakeFromValue(ulong newHiddenValue)
		{
			inited = true;
			hiddenValue = newHiddenValue;

			if (currentCryptoKey == 0)
				currentCryptoKey = cryptoKey;

			if (ObscuredCheatingDetector.IsInstanceActive)
			{
				fakeValue = DecryptWithZeroKey(newHiddenValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		public void AssignWithFakeUpdate(ulong newHiddenValue)
		{
			inited = true;
			hiddenValue = newHiddenValue;

			if (currentCryptoKey == 0)
				currentCryptoKey = cryptoKey;

			if (ObscuredCheatingDetector.HasActiveInstance())
			{
				fakeValue = XorOneKeyE(newHiddenValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}
        #endregion

        #region private members

		/// <summary>
		/// Central read path used by GetValue, the conversions, ToString, hashing and the Increment
		/// and Decrement methods. It lazily initializes the struct, decodes, and then checks the
		/// result against the plain copy.
		/// </summary>
		private ulong InternalDecrypt()
		{
			// Sets this struct to an encrypted zero with no active fake copy, so the next read
			// decodes normally. Because the struct is a value type, a static method that receives
			// a copy initializes only that copy.
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptPlain(0ul);
				fakeValue = 0ul;
				fakeValueActive = false;
				inited = true;
				return 0ul;
			}

			// currentCryptoKey, not the static key, is used because the static key may have
			// changed since this value was encrypted.
			var decrypted = DecryptWithZeroKey(hiddenValue, currentCryptoKey);

			// All three conditions must hold. With no detector, or a value stored while no
			// detector existed, the comparison is skipped even when memory was edited.
			if (ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && decrypted != fakeValue)
			{
				ObscuredCheatingDetector.Instance.OnCheatingDetected();
			}

			return decrypted;
		}

		/// <summary>
		/// Works like InternalDecrypt but decodes with the key-1 sentinel helper, and its
		/// uninitialized state is built with EncryptRaw.
		/// </summary>
		private ulong InternalDecryptStored()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptRaw(0ul);
				fakeValue = 0ul;
				fakeValueActive = false;
				inited = true;
				return 0ul;
			}

			var decrypted = XorWithOneKey(hiddenValue, currentCryptoKey);

			if (ObscuredCheatingDetector.IsActiveInstanceReady() && fakeValueActive && decrypted != fakeValue)
			{
				ObscuredCheatingDetector.Instance.OnCheatingDetected();
			}

			return decrypted;
		}

		/// <summary>
		/// Unlike InternalDecrypt, lazy initialization here sets fakeValueActive to true with
		/// fakeValue 0, so later checks compare against zero until the value is reassigned.
		/// </summary>
		private ulong InternalDecryptLazy()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptPlain(0ul);
				fakeValue = 0ul;
				fakeValueActive = true;
				inited = true;
				return 0ul;
			}

			var decrypted = XorOneKeyE(hiddenValue, currentCryptoKey);

			if (ObscuredCheatingDetector.IsActiveInstanceReady() && fakeValueActive && decrypted != fakeValue)
			{
				ObscuredCheatingDetector.GetCurrentInstance().OnCheatingDetected();
			}

			return decrypted;
		}

		private ulong InternalDecryptSynced()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptRaw(0ul);
				fakeValue = 0ul;
				fakeValueActive = true;
				inited = true;
				return 0ul;
			}

			var decrypted = XorOneKeyE(hiddenValue, currentCryptoKey);

			if (ObscuredCheatingDetector.IsActiveInstanceReady() && fakeValueActive && decrypted != fakeValue)
			{
				ObscuredCheatingDetector.GetCurrentInstance().OnCheatingDetected();
			}

			return decrypted;
		}

		private ulong InternalDecryptChecked()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptPlain(0ul);
				fakeValue = 0ul;
				fakeValueActive = true;
				inited = true;
				return 0ul;
			}

			var decrypted = DecryptWithOneKey(hiddenValue, currentCryptoKey);

			if (ObscuredCheatingDetector.HasActiveInstance() && fakeValueActive && decrypted != fakeValue)
			{
				ObscuredCheatingDetector.GetCurrentInstance().OnCheatingDetected();
			}

			return decrypted;
		}
        #endregion

        #region custom operators
        // --------------------------------------------
        // Following methods used to define custom logic for operators, so we can correctly handle fake values and keep all Obscured* types compact.
        // For example here we should apply operator to fake values too, else it their comparison may be broken on directly modified values.
        // --------------------------------------------

        public static ObscuredULong Increment(ObscuredULong input)
        {
            // input is a copy, so changes affect only the returned struct. The caller must use the
            // return value.
            var result = input.InternalDecrypt();
            // ulong arithmetic is unchecked by default in C#, so ulong.MaxValue + 1 wraps to 0. In
            // the same way, 0 - 1 in Decrement becomes ulong.MaxValue.
            ++ result;
            // Re-encrypts with the instance's existing key rather than the static one, so
            // currentCryptoKey stays valid without being changed.
            input.hiddenValue = EncryptWithKey(result, input.currentCryptoKey);

            // The plain copy must follow the new value. Otherwise the next read would see
            // decrypted != fakeValue and report cheating.
            if ( ObscuredCheatingDetector.IsInstanceActive )
            {
                input.fakeValue = result;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        /// <summary>
        /// Does not change the number. It decodes with the key-1 sentinel, re-encodes with the
        /// key-0 sentinel, and refreshes the plain copy.
        /// </summary>
        public static ObscuredULong IncrementUnchanged(ObscuredULong input)
        {
            var result = input.InternalDecryptLazy();
            input.hiddenValue = XorZeroKeyC(result, input.currentCryptoKey);

            if ( ObscuredCheatingDetector.HasActiveInstance() )
            {
                input.fakeValue = result;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        public static ulong ToULongDecrypted(ObscuredULong input)
        {
            return input.InternalDecrypt();
        }

        public static ulong DecryptOne(ulong value)
        {
		    return XorOneKeyE(value, 1L);
        }

        public static ObscuredULong Decrement(ObscuredULong input)
        {
            var result = input.InternalDecrypt();
            --result;
            input.hiddenValue = EncryptWithKey(result, input.currentCryptoKey);

            if ( ObscuredCheatingDetector.IsInstanceActive )
            {
                input.fakeValue = result;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }
	    
        public static ObscuredULong DecrementRaw(ObscuredULong input)
        {
            var result = input.InternalDecryptLazy();
            --result;
            input.hiddenValue = XorZeroKeyD(result, input.currentCryptoKey);

            if ( ObscuredCheatingDetector.IsActiveInstanceReady() )
            {
                input.fakeValue = result;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        public static ObscuredULong DecrementWithFlag(ObscuredULong input)
        {
            var result = input.InternalDecrypt();
            --result;
            input.hiddenValue = XorZeroKeyC(result, input.currentCryptoKey);

            if ( ObscuredCheatingDetector.IsInstanceActive )
            {
                input.fakeValue = result;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }
        #endregion

        #region conversions

        /// <summary>
        /// All three Wrap methods build a fresh instance through the private constructor, so the
        /// result is keyed with the current static key.
        /// </summary>
        public static ObscuredULong WrapULong(ulong value)
        {
            return new ObscuredULong(value);
        }

        public static ObscuredULong WrapULongChecked(ulong value)
        {
            return new ObscuredULong(value);
        }

        public static ObscuredULong WrapULongCopy(ulong value)
        {
            return new ObscuredULong(value);
        }

        public static ulong ToULongRaw(ObscuredULong value)
        {
            return value.InternalDecrypt();
        }

        public static ulong ToULongCached(ObscuredULong value)
        {
            return value.InternalDecrypt();
        }

        public static ulong ToULongValue(ObscuredULong value)
        {
            return value.InternalDecrypt();
        }

        public static ulong ToULongTracked(ObscuredULong value)
        {
            return value.InternalDecrypt();
        }

        /// <summary>
        /// Decodes through InternalDecryptSynced, which uses the key-1 sentinel path rather than
        /// the key-0 path of the other ToULong methods.
        /// </summary>
        public static ulong ToULongLazy(ObscuredULong value)
        {
            return value.InternalDecryptSynced();
        }

        public static ulong ToULongSynced(ObscuredULong value)
        {
            return value.InternalDecryptSynced();
        }

		#endregion

        #region overrides and equality

        /// <summary>
        /// Formats the decrypted number, so reading the text also runs the cheating check and lazy
        /// initialization.
        /// </summary>
        public override string ToString()
        {
            return InternalDecrypt().ToString();
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return InternalDecrypt().ToString(format, provider);
        }

        public string ToStringWithFormat(string format)
        {
            return InternalDecrypt().ToString(format);
        }

        public string ToStringWithProvider(IFormatProvider provider)
        {
            return InternalDecrypt().ToString(provider);
        }

        public string ToStringLazyFormat(string format)
        {
            return InternalDecryptLazy().ToString(format);
        }

        public string ToStringLazyProvider(IFormatProvider provider)
        {
            return InternalDecryptLazy().ToString(provider);
        }

        public string FormatValue()
        {
            return InternalDecryptChecked().ToString();
        }

        public string FormatRawValue(string format, IFormatProvider provider)
        {
            return InternalDecrypt().ToString(format, provider);
        }

        public string FormatLazyValue(string format, IFormatProvider provider)
        {
            return InternalDecryptChecked().ToString(format, provider);
        }

        public string FormatWithFakeKey(string format, IFormatProvider provider)
        {
            return InternalDecryptChecked().ToString(format, provider);
        }

        public string FormatWithTracking(string format, IFormatProvider provider)
        {
            return InternalDecryptLazy().ToString(format, provider);
        }

        public string FormatWithFakeProvider(string format, IFormatProvider provider)
        {
            return InternalDecryptLazy().ToString(format, provider);
        }

        /// <summary>
        /// Hashes the plain value, so values that are equal under different keys hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public int ComputeHash()
        {
            return InternalDecrypt().GetHashCode();
        }

        public int ComputeLazyHash()
        {
            return InternalDecryptLazy().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ObscuredULong))
                return false;
            return Equals((ObscuredULong)obj);
        }

        /// <summary>
        /// With the same key, XOR is one-to-one, so the ciphertexts are equal exactly when the
        /// plain values are. This avoids decrypting.
        /// </summary>
        public bool Equals(ObscuredULong other)
        {
            if (currentCryptoKey == other.currentCryptoKey)
                return hiddenValue == other.hiddenValue;

            // With different keys, both sides are decoded with their own keys. For example, 5
            // under key A and 5 under key B compare equal. This path bypasses the fake-value check
            // and lazy initialization.
            return DecryptWithZeroKey(hiddenValue, currentCryptoKey) == DecryptWithZeroKey(other.hiddenValue, other.currentCryptoKey);
        }

        public bool IsEqualObject(object obj)
        {
            if (!(obj is ObscuredULong))
                return false;
            return MatchesObscured((ObscuredULong)obj);
        }

        public bool IsDifferentObject(object obj)
        {
            if (!(obj is ObscuredULong))
                return true;
            return !MatchesObscured((ObscuredULong)obj);
        }

        /// <summary>
        /// Same shortcut as Equals, but a different-key comparison decodes both sides with the
        /// key-1 sentinel helper.
        /// </summary>
        public bool MatchesObscured(ObscuredULong other)
        {
            if (currentCryptoKey == other.currentCryptoKey)
                return hiddenValue == other.hiddenValue;

            return XorWithOneKey(hiddenValue, currentCryptoKey) == XorWithOneKey(other.hiddenValue, other.currentCryptoKey);
        }

        /// <summary>
        /// On the different-key path, this side is decoded with the key-0 sentinel helper and the
        /// other side with the key-1 sentinel helper.
        /// </summary>
        public bool IsSameValue(ObscuredULong other)
        {
            if (currentCryptoKey == other.currentCryptoKey)
                return hiddenValue == other.hiddenValue;

            return XorZeroKeyA(hiddenValue, currentCryptoKey) == XorOneKeyD(other.hiddenValue, other.currentCryptoKey);
        }

        #endregion
    }
}
