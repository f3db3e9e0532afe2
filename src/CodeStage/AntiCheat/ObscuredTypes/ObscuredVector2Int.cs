/*
 * Keeps a Vector2Int in memory only in encrypted form, as two ints each encrypted with ObscuredInt
 * under a per-instance key that starts as a shared static key. Every read goes through
 * InternalDecrypt or DecryptInt, and every write through EncryptInt or the static Encrypt
 * overloads. While the cheating detector is active, a plain copy is kept next to the ciphertext,
 * and a read whose decrypted value differs from that copy reports cheating. A default-constructed
 * struct has inited false and is set up lazily to zero under the shared key on first use.
 */
using CodeStage.AntiCheat.Detectors;
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Vector2Int wrapper which encrypts it's runtime value.
	/// </summary>
	[Serializable]
	public struct ObscuredVector2Int
	{
		/// <summary>
		/// Shared default key for new instances; changing it through SetCryptoKey leaves existing
		/// instances on their own currentCryptoKey until RefreshEncryption runs.
		/// </summary>
		static int cryptoKey = 160122;

		static readonly Vector2Int zero = Vector2Int.zero;

		/// <summary>
		/// Hidden Vector2Int value.
		/// </summary>
		[SerializeField]
		RawEncryptedVector2Int hiddenValue;

		/// <summary>
		/// Crypto key used to encrypt current value.
		/// </summary>
		[SerializeField]
		int currentCryptoKey;

		/// <summary>
		/// False only for a default(ObscuredVector2Int), whose key and ciphertext are all zero;
		/// InternalDecrypt then sets it up as zero.
		/// </summary>
		[SerializeField]
		bool inited;

		/// <summary>
		/// Plain copy of the value, compared against the decrypted value on reads while
		/// fakeValueActive is true.
		/// </summary>
		[SerializeField]
		Vector2Int fakeValue;

		[SerializeField]
		bool fakeValueActive;

		public int x
		{
			get
			{
				// Sets up the key first so a default struct decrypts as zero rather than with an
				// unset key.
				if (!inited) InternalDecrypt();
				int revealedX = DecryptInt(hiddenValue.x);

				if (ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && Math.Abs(revealedX - fakeValue.x) > 0)
					ObscuredCheatingDetector.Instance.OnCheatingDetected();

				return revealedX;
			}
			set
			{
				// Only x is re-encrypted, so the copy below takes y from the ciphertext to keep
				// both components of fakeValue in step.
				hiddenValue.x = EncryptInt(value);

				if (ObscuredCheatingDetector.IsInstanceActive)
				{
					fakeValue.x = value;
					// Without this, a y changed through the other setter while the detector was
					// off would leave fakeValue stale and trigger a false detection.
					fakeValue.y = DecryptInt(hiddenValue.y);
					fakeValueActive = true;
				}
				else
				{
					fakeValueActive = false;
				}
			}
		}

		public int y
		{
			get
			{
				if (!inited) InternalDecrypt();
				int revealedY = DecryptInt(hiddenValue.y);

				if (ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && Math.Abs(revealedY - fakeValue.y) > 0)
					ObscuredCheatingDetector.Instance.OnCheatingDetected();

				return revealedY;
			}
			set
			{
				hiddenValue.y = EncryptInt(value);

				if (ObscuredCheatingDetector.IsInstanceActive)
				{
					fakeValue.x = DecryptInt(hiddenValue.x);
					fakeValue.y = value;
					fakeValueActive = true;
				}
				else
				{
					fakeValueActive = false;
				}
			}
		}

		public int this[int index]
		{
			get
			{
				// Index 0 maps to x and 1 to y, matching Vector2Int; any other index throws.
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					default: throw new IndexOutOfRangeException(RsaTextCodec.Decode(new byte[] { 6, 182, 130, 43, 42, 123, 37, 72, 232, 191, 37, 21, 24, 140, 107, 221, 123, 102, 24, 74, 55, 219, 222, 192, 81, 137, 81, 115, 82, 71, 182, 119, 30, 32, 169, 169, 223, 238, 172, 162, 66, 183, 222, 37, 165, 205, 160, 24, 106, 132, 220, 195, 6, 239, 163, 68, 133, 202, 146, 134, 153, 29, 150, 48, 35, 156, 120, 205, 47, 98, 74, 192, 10, 108, 251, 251, 193, 61, 44, 116, 94, 179, 120, 91, 203, 41, 122, 166, 1, 138, 134, 44, 11, 166, 156, 185, 190, 214, 66, 78, 56, 68, 105, 93, 80, 131, 175, 173, 188, 255, 38, 132, 135, 115, 6, 206, 36, 25, 86, 36, 131, 176, 1, 217, 164, 119, 165, 252 }, false));
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					default: throw new IndexOutOfRangeException(RsaTextCodec.Decode(new byte[] { 6, 182, 130, 43, 42, 123, 37, 72, 232, 191, 37, 21, 24, 140, 107, 221, 123, 102, 24, 74, 55, 219, 222, 192, 81, 137, 81, 115, 82, 71, 182, 119, 30, 32, 169, 169, 223, 238, 172, 162, 66, 183, 222, 37, 165, 205, 160, 24, 106, 132, 220, 195, 6, 239, 163, 68, 133, 202, 146, 134, 153, 29, 150, 48, 35, 156, 120, 205, 47, 98, 74, 192, 10, 108, 251, 251, 193, 61, 44, 116, 94, 179, 120, 91, 203, 41, 122, 166, 1, 138, 134, 44, 11, 166, 156, 185, 190, 214, 66, 78, 56, 68, 105, 93, 80, 131, 175, 173, 188, 255, 38, 132, 135, 115, 6, 206, 36, 25, 86, 36, 131, 176, 1, 217, 164, 119, 165, 252 }, false));
				}
			}
		}

		public void RefreshEncryption()
		{
			// Re-encrypts only when the shared key has changed since this value was encrypted; the
			// decrypt also runs the cheating check.
			if (currentCryptoKey != cryptoKey)
			{
				hiddenValue = Encrypt(InternalDecrypt(), cryptoKey);
				currentCryptoKey = cryptoKey;
			}
		}

		int DecryptInt(int target)
		{
            // Both branches yield currentCryptoKey, so values always decrypt with the instance
            // key.
            int key = currentCryptoKey == cryptoKey ? cryptoKey : currentCryptoKey;
            return ObscuredInt.Decrypt(target, key);
		}

        int EncryptInt(int target)
		{
			// Ensures currentCryptoKey is set before encrypting, since a default struct still
			// holds a zero key here.
			if (!inited) InternalDecrypt();
            return ObscuredInt.Encrypt(target, currentCryptoKey);
		}

		Vector2Int InternalDecrypt()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptVectorDefault(zero);
				fakeValue = zero;
				fakeValueActive = false;
				inited = true;
				return zero;
			}

			Vector2Int decrypted = new Vector2Int
			{
                x = ObscuredInt.Decrypt(hiddenValue.x, currentCryptoKey),
                y = ObscuredInt.Decrypt(hiddenValue.y, currentCryptoKey),
			};

			// Checks the whole vector, so a change to either encrypted component is caught.
			if (ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && decrypted != fakeValue) // vector has deviated since the moment it was stored
				ObscuredCheatingDetector.Instance.OnCheatingDetected();

			return decrypted;
		}

        #region memory-related hell

        public static void SetCryptoKey(int newKey)
		{
			cryptoKey = newKey;
		}

		public RawEncryptedVector2Int ExportRaw()
		{
			// Brings the ciphertext onto the current shared key first, so the exported data can be
			// restored by SetEncrypted in an instance that uses that key.
			RefreshEncryption();
			return hiddenValue;
		}

		public void SetEncrypted(RawEncryptedVector2Int encrypted)
		{
			inited = true;
			hiddenValue = encrypted;

			// Zero marks a key that was never set; otherwise the existing instance key is kept, so
			// the raw data must have been encrypted with it.
			if (currentCryptoKey == 0)
				currentCryptoKey = cryptoKey;

			if (ObscuredCheatingDetector.IsInstanceActive)
			{
				fakeValue = DecryptVectorWithKey(encrypted, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		public static RawEncryptedVector2Int Encrypt(int x, int y, int key)
		{
			// A zero key means "use the shared key", the same rule DecryptVectorWithKey applies.
			if (key == 0)
				key = cryptoKey;

			RawEncryptedVector2Int encVector;
            encVector.x = ObscuredInt.Encrypt(x, key);
            encVector.y = ObscuredInt.Encrypt(y, key);

			return encVector;
		}

		public static RawEncryptedVector2Int EncryptVectorDefault(Vector2Int value)
		{
			return Encrypt(value, 0);
		}

		public static RawEncryptedVector2Int Encrypt(Vector2Int value, int key)
		{
			return Encrypt(value.x, value.y, key);
		}

		public static Vector2Int DecryptVectorNoKey(RawEncryptedVector2Int value)
		{
			return DecryptVectorWithKey(value, 0);
		}

		public static Vector2Int DecryptVectorWithKey(RawEncryptedVector2Int value, int key)
		{
			if (key == 0)
				key = cryptoKey;

			Vector2Int decVector = new Vector2Int
			{
                x = ObscuredInt.Decrypt(value.x, key),
                y = ObscuredInt.Decrypt(value.y, key),
			};

			return decVector;
		}

        #endregion

        /// <summary>
        /// Used by the implicit conversion from Vector2Int.
        /// </summary>
        private ObscuredVector2Int(Vector2Int value)
        {
            currentCryptoKey = cryptoKey;

            hiddenValue = EncryptVectorDefault(value);

            bool detectorActive = ObscuredCheatingDetector.IsInstanceActive;
            fakeValue = detectorActive ? value : zero;
            fakeValueActive = detectorActive;

            inited = true;
        }

        public ObscuredVector2Int(int x, int y)
        {
            currentCryptoKey = cryptoKey;

            hiddenValue = Encrypt(x, y, currentCryptoKey);

            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                fakeValue = new Vector2Int(x, y);
                fakeValueActive = true;
            }
            else
            {
                fakeValue = zero;
                fakeValueActive = false;
            }

            inited = true;
        }

        /// <summary>
        /// Decrypts first, which also runs the cheating check, then re-encrypts under a random
        /// instance key; fakeValue still holds the plain value, so it stays valid.
        /// </summary>
        public void RandomizeKeyFull()
        {
            Vector2Int currentVector = InternalDecrypt();

            // Zero is rejected because elsewhere it stands for an unset key and would be replaced
            // by the shared key.
            do
            {
                currentCryptoKey = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
            }
            while (currentCryptoKey == 0);

            hiddenValue = Encrypt(currentVector, currentCryptoKey);
        }

        #region implict conversions

        public static implicit operator ObscuredVector2Int(Vector2Int value)
        {
            return new ObscuredVector2Int(value);
        }

        public static implicit operator Vector2Int(ObscuredVector2Int value)
        {
            return value.InternalDecrypt();
        }

        /// <summary>
        /// Decrypts to Vector2Int and relies on Unity's implicit Vector2Int-to-Vector2 conversion.
        /// </summary>
        public static implicit operator Vector2(ObscuredVector2Int value)
        {
            return value.InternalDecrypt();
        }

        #endregion

        /// <summary>
        /// Decrypts secure value and returns it.
        /// </summary>
        public Vector2Int GetDecryptedValue()
        {
            return InternalDecrypt();
        }

        /// <summary>
        /// Hashes the plain value, so equal vectors hash the same whatever key each instance holds.
        /// </summary>
        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public override string ToString()
        {
            return InternalDecrypt().ToString();
        }

        /// <summary>
        /// Serializable pair of encrypted components, used by ExportRaw and SetEncrypted to move
        /// values without decrypting them.
        /// </summary>
        [Serializable]
        public struct RawEncryptedVector2Int
        {
            public int x;
            public int y;
        }
    }
}
