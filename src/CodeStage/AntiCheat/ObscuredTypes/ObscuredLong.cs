/*
 * Keeps a long in memory only as that value XORed with a key, so the plain number never sits in
 * the struct's fields. Each instance records the key it was encrypted with, and a key of zero
 * makes every XOR helper fall back to the shared static key. While the cheating detector reports
 * itself active, writes also keep a plain copy, and each private decrypt path compares the
 * decrypted value with that copy and reports a mismatch to the detector. A default struct is
 * uninitialized, and the private decrypt paths turn it into an encrypted zero on first read. The
 * static conversion and step methods work on a by-value copy and return it, while RefreshCryptoKey
 * and ApplyNewCryptoKey re-encrypt an instance under the shared key.
 */
using CodeStage.AntiCheat.Detectors;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>, IFormattable
    {
        /// <summary>
        /// Zero is reserved: every XOR helper substitutes the shared cryptoKey when handed a zero
        /// key, so an instance with key 0 is read under whatever the shared key is at that moment.
        /// </summary>
        [SerializeField]
        private long currentCryptoKey;  // crypto key which is used to encrypt current value
        /// <summary>
        /// Holds value ^ key. It is serialized, so Unity saves and loads the encrypted form rather
        /// than the plain number.
        /// </summary>
        [SerializeField]
        private long hiddenValue;
        /// <summary>
        /// False on a default(ObscuredLong). The private decrypt paths check it first and treat the
        /// value as zero, filling in key and ciphertext before returning.
        /// </summary>
        [SerializeField]
        private bool inited;
        /// <summary>
        /// Plain copy of the last written value, kept only while the detector was active at write
        /// time. If hiddenValue and this field are changed independently, the next decrypt sees
        /// them disagree.
        /// </summary>
        [SerializeField]
        private long fakeValue;
        /// <summary>
        /// Gates the tamper comparison: when false, fakeValue is ignored on reads, so values
        /// written with no active detector are never reported.
        /// </summary>
        [SerializeField]
        private bool fakeValueActive;

        /// <summary>
        /// Hashes the decrypted number rather than hiddenValue, because the same value stored under
        /// two different keys has two different ciphertexts.
        /// </summary>
        public int ComputeHash()
        {
            return this.InternalDecrypt().GetHashCode();
        }

        /// <summary>
        /// Brings the instance onto the shared key first, so the returned ciphertext can later be
        /// decoded with the shared key alone, as the Assign methods do when the receiving instance
        /// has no key yet.
        /// </summary>
        public long ReadHiddenValue()
        {
            this.ApplyNewCryptoKey();
            return this.hiddenValue;
        }

        /// <summary>
        /// XOR is its own inverse, so this same formula also decrypts. Example: value 5 with key 3
        /// gives 6, and 6 with key 3 gives back 5. A zero key means the shared key, because XOR
        /// with zero would leave the value unchanged.
        /// </summary>
        public static long Encrypt(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        /// <summary>
        /// These conversion helpers all go through the private constructor, which encrypts under
        /// the shared key and records a plain copy only if the detector is active.
        /// </summary>
        [SpecialName]
        public static ObscuredLong FromLong(long value)
        {
            return new ObscuredLong(value);
        }

        public string FormatStored(string format, IFormatProvider provider)
        {
            return this.InternalDecryptChecked().ToString(format, provider);
        }

        /// <summary>
        /// Reading runs the tamper check. It also lazily initializes, but only on this by-value
        /// copy, so the caller's variable stays uninitialized.
        /// </summary>
        [SpecialName]
        public static long ToLong(ObscuredLong value)
        {
            return value.InternalDecryptOne();
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return this.InternalDecrypt().ToString(format, provider);
        }

        /// <summary>
        /// Changes only the key used from now on. Existing instances keep their own
        /// currentCryptoKey and still decrypt correctly until they are refreshed onto the new key.
        /// </summary>
        public static void SetCryptoKeyA2(long newKey)
        {
            ObscuredLong.cryptoKey = newKey;
        }

        public long GetValueUnchecked()
        {
            return this.InternalDecryptChecked();
        }

        [SpecialName]
        public static ObscuredLong ConvertFromLong(long value)
        {
            return new ObscuredLong(value);
        }

        /// <summary>
        /// With equal keys, equal ciphertexts mean equal values, so no decryption is needed. With
        /// different keys, both sides are decrypted and compared. This path calls no private
        /// decrypt, so it neither runs the tamper check nor lazily initializes.
        /// </summary>
        public bool IsEqualTo(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.Decrypt(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.ApplyZeroKey(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        public long ReadStoredValue()
        {
            this.RefreshCryptoKey();
            return this.hiddenValue;
        }

        /// <summary>
        /// Returns false for null or any other type. This includes a boxed plain long, because the
        /// check is for an ObscuredLong only.
        /// </summary>
        public bool EqualsBoxedValue(object other)
        {
            return other is ObscuredLong && this.EqualsDecrypted((ObscuredLong)other);
        }

        public static long Encrypt(long value)
        {
            return ObscuredLong.Encrypt(value, 0L);
        }

        /// <summary>
        /// Same two-branch comparison as IsEqualTo. The helpers used on either side compute the
        /// same XOR, so the result does not depend on which helper is named.
        /// </summary>
        public bool EqualsOther(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.ApplyOneKey(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.Unveil(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        [SpecialName]
        public static long ConvertToLong(ObscuredLong value)
        {
            return value.InternalDecrypt();
        }

        /// <summary>
        /// Reads the value, initializing a default struct to zero. Here the plain copy is left
        /// inactive, so a fresh value is not checked until something writes it.
        /// </summary>
        private long InternalDecryptOne()
        {
            if (!this.inited)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
                // Encrypting zero under the shared key yields the shared key itself, since 0 ^ k =
                // k.
                this.hiddenValue = ObscuredLong.EncryptZero(0L);
                this.fakeValue = 0L;
                this.fakeValueActive = false;
                this.inited = true;
                return 0L;
            }
            // Uses the instance's own key. A zero key falls back to the shared key.
            long num = ObscuredLong.Unveil(this.hiddenValue, this.currentCryptoKey);
            // The report needs three things at once: a ready detector, a plain copy recorded at
            // write time, and a disagreement between the two. Without a recorded copy there is
            // nothing to compare against.
            if (ObscuredCheatingDetector.IsActiveInstanceReady() && this.fakeValueActive && num != this.fakeValue)
            {
                ObscuredCheatingDetector.GetInstance().OnCheatingDetected();
            }
            return num;
        }

        /// <summary>
        /// The instance is re-encrypted under the shared key before returning, so the returned
        /// ciphertext matches the shared key even if this instance had its own random key before.
        /// </summary>
        public long GetEncryptedValue()
        {
            this.ApplyNewCryptoKey();
            return this.hiddenValue;
        }

        /// <summary>
        /// The value must be decrypted before the key changes, since hiddenValue is only readable
        /// under the old key. It is then re-encrypted under the new key.
        /// </summary>
        public void RandomizeKey()
        {
            long num = this.InternalDecryptChecked();
            do
            {
                this.currentCryptoKey = UnityEngine.Random.Range(-75, -161);
            }
            while (this.currentCryptoKey == 1L);
            this.hiddenValue = ObscuredLong.Reveal(num, this.currentCryptoKey);
        }

        /// <summary>
        /// This decrypt path marks the plain copy as active on lazy init, with fakeValue 0, so a
        /// zero value created here is checked on later reads.
        /// </summary>
        private long InternalDecryptFlagged()
        {
            if (!this.inited)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
                this.hiddenValue = ObscuredLong.Encrypt(0L);
                this.fakeValue = 0L;
                this.fakeValueActive = true;
                this.inited = true;
                return 0L;
            }
            // Despite its name, this helper performs the same XOR with the instance key, or with
            // the shared key if that key is zero.
            long result = ObscuredLong.DecryptZeroKey(this.hiddenValue, this.currentCryptoKey);
            if (ObscuredCheatingDetector.IsActiveInstanceReady() && this.fakeValueActive && result != this.fakeValue)
            {
                ObscuredCheatingDetector.Instance.OnCheatingDetected();
            }
            return result;
        }

        /// <summary>
        /// Does nothing when the instance already uses the shared key. Otherwise it converts the
        /// ciphertext from the old key to the shared key.
        /// </summary>
        public void RefreshCryptoKey()
        {
            if (this.currentCryptoKey != ObscuredLong.cryptoKey)
            {
                // The decrypt must run while currentCryptoKey still holds the old key. Example:
                // old key 3 with stored 6 decrypts to 5, shared key 9 gives 12, and only then is
                // the key switched to 9.
                this.hiddenValue = ObscuredLong.Obscure(this.InternalDecryptFlagged(), ObscuredLong.cryptoKey);
                this.currentCryptoKey = ObscuredLong.cryptoKey;
            }
        }

        /// <summary>
        /// input is a copy, so the caller sees the change only through the returned struct. Adding
        /// 1 to long.MaxValue wraps to long.MinValue in C#'s default unchecked context.
        /// </summary>
        [SpecialName]
        public static ObscuredLong Increment(ObscuredLong input)
        {
            long num = input.InternalDecryptFlagged() + 1L;
            // Re-encrypts under the copy's existing key, so the key does not change during an
            // increment.
            input.hiddenValue = ObscuredLong.Encrypt(num, input.currentCryptoKey);
            // The plain copy is refreshed to the new value. Otherwise the next read would compare
            // against the old number and report a mismatch.
            if (ObscuredCheatingDetector.IsInstanceDetecting())
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        /// <summary>
        /// Decrypts both sides only when their keys differ. Otherwise it compares ciphertexts
        /// directly.
        /// </summary>
        public bool EqualsValue(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.DecryptWithZero(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.Decrypt(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        /// <summary>
        /// Returns ciphertext under the shared key, after RefreshCryptoKey has moved the instance
        /// onto it if needed.
        /// </summary>
        public long GetRefreshedValue()
        {
            this.RefreshCryptoKey();
            return this.hiddenValue;
        }

        /// <summary>
        /// Decrypts, re-encrypts the same number under the copy's key, and resets the plain copy
        /// according to the current detector state.
        /// </summary>
        [SpecialName]
        public static ObscuredLong SubtractZero(ObscuredLong input)
        {
            long num = input.InternalDecryptUnmarked() - 0L;
            input.hiddenValue = ObscuredLong.Reveal(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        /// <summary>
        /// Both of these conversions read through InternalDecryptFlagged, so a default struct
        /// counts as a checked zero.
        /// </summary>
        [SpecialName]
        public static long ToLongDecrypted(ObscuredLong value)
        {
            return value.InternalDecryptFlagged();
        }

        [SpecialName]
        public static long ToLongPlain(ObscuredLong value)
        {
            return value.InternalDecryptFlagged();
        }

        public long GetPlainValue()
        {
            return this.InternalDecrypt();
        }

        public bool EqualsCompared(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.ApplyZeroKeyAlt(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.ApplyOneKey(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        public string FormatText(string format)
        {
            return this.InternalDecryptUnmarked().ToString(format);
        }

        /// <summary>
        /// Installs a ciphertext directly without encrypting it. The caller must supply a value
        /// encrypted under this instance's key, or under the shared key when the instance has none.
        /// </summary>
        public void AssignValue(long encrypted)
        {
            this.inited = true;
            this.hiddenValue = encrypted;
            // A zero key is replaced with the shared key so the plain copy below decrypts the
            // ciphertext the same way later reads will.
            if (this.currentCryptoKey == 0L)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
            }
            if (ObscuredCheatingDetector.IsActiveInstanceReady())
            {
                // The plain copy is derived from the incoming ciphertext itself, so any earlier
                // plain copy is discarded rather than compared.
                this.fakeValue = ObscuredLong.Decrypt(encrypted, this.currentCryptoKey);
                this.fakeValueActive = true;
                return;
            }
            this.fakeValueActive = false;
        }

        /// <summary>
        /// Formats the decrypted value, which runs the tamper check and initializes a default
        /// struct to zero first.
        /// </summary>
        public override string ToString()
        {
            return this.InternalDecrypt().ToString();
        }

        public long GetLongValue()
        {
            return this.InternalDecrypt();
        }

        /// <summary>
        /// Identical to Encrypt, because XOR with the same key undoes itself.
        /// </summary>
        public static long Decrypt(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        [SpecialName]
        public static long ToLongDirect(ObscuredLong value)
        {
            return value.InternalDecryptUnmarked();
        }

        public static long DecryptZeroKey(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        public string ToStringChecked()
        {
            return this.InternalDecryptChecked().ToString();
        }

        public long GetValueSafe()
        {
            return this.InternalDecryptOne();
        }

        public static long Obscure(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        /// <summary>
        /// Encrypts under the shared key, because a zero key means the shared key.
        /// </summary>
        public static long EncryptZero(long value)
        {
            return ObscuredLong.Reveal(value, 0L);
        }

        /// <summary>
        /// Steps down by one on a copy and re-encrypts under the same key. long.MinValue - 1 wraps
        /// to long.MaxValue when unchecked.
        /// </summary>
        [SpecialName]
        public static ObscuredLong DecrementValue(ObscuredLong input)
        {
            long num = input.InternalDecryptOne() - 1L;
            input.hiddenValue = ObscuredLong.Reveal(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceDetecting())
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        [SpecialName]
        public static ObscuredLong IncrementValue(ObscuredLong input)
        {
            long num = input.InternalDecryptUnmarked() + 1L;
            input.hiddenValue = ObscuredLong.Encrypt(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsActiveInstanceReady())
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        /// <summary>
        /// With key 1 the XOR flips only the lowest bit. Example: 4 becomes 5, and 5 becomes 4.
        /// </summary>
        public static long EncryptOne(long value)
        {
            return ObscuredLong.Encrypt(value, 1L);
        }

        [SpecialName]
        public static ObscuredLong FromLongRaw(long value)
        {
            return new ObscuredLong(value);
        }

        public int ComputeValueHash()
        {
            return this.InternalDecryptChecked().GetHashCode();
        }

        /// <summary>
        /// This is the main read path used by ToString, GetHashCode and ApplyNewCryptoKey. On lazy
        /// init it leaves the plain copy inactive.
        /// </summary>
        private long InternalDecrypt()
        {
            if (!this.inited)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
                this.hiddenValue = ObscuredLong.Encrypt(0L);
                this.fakeValue = 0L;
                this.fakeValueActive = false;
                this.inited = true;
                return 0L;
            }
            // Decrypts with this instance's key, or with the shared key when the instance key is
            // zero.
            long num = ObscuredLong.DecryptWithZero(this.hiddenValue, this.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceActive && this.fakeValueActive && num != this.fakeValue)
            {
                ObscuredCheatingDetector.Instance.OnCheatingDetected();
            }
            return num;
        }

        [SpecialName]
        public static long ToLongFlagged(ObscuredLong value)
        {
            return value.InternalDecryptFlagged();
        }

        public string FormatDeferredText(string format)
        {
            return this.InternalDecryptUnmarked().ToString(format);
        }

        /// <summary>
        /// Same contract as AssignValue. Only the detector query that decides whether to record a
        /// plain copy differs.
        /// </summary>
        public void AssignAndReset(long encrypted)
        {
            this.inited = true;
            this.hiddenValue = encrypted;
            if (this.currentCryptoKey == 0L)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
            }
            if (ObscuredCheatingDetector.IsInstanceDetecting())
            {
                this.fakeValue = ObscuredLong.Decrypt(encrypted, this.currentCryptoKey);
                this.fakeValueActive = true;
                return;
            }
            this.fakeValueActive = false;
        }

        /// <summary>
        /// Unboxes and compares decrypted values whenever the two keys differ.
        /// </summary>
        public bool EqualsBoxedPlain(object other)
        {
            return other is ObscuredLong && this.EqualsPlain((ObscuredLong)other);
        }

        public static long EncryptDefault(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        [SpecialName]
        public static long ToLongValue(ObscuredLong value)
        {
            return value.InternalDecrypt();
        }

        /// <summary>
        /// Only new encryptions and instances with a zero key see the new shared key. Instances
        /// already holding a key are unaffected until they are refreshed.
        /// </summary>
        public static void SetCryptoKey(long newKey)
        {
            ObscuredLong.cryptoKey = newKey;
        }

        public bool EqualsBoxedTrue(object other)
        {
            return other is ObscuredLong && this.EqualsCompared((ObscuredLong)other);
        }

        public string FormatDeferred(string format)
        {
            return this.InternalDecryptChecked().ToString(format);
        }

        public int ComputeDeferredHash()
        {
            return this.InternalDecryptUnmarked().GetHashCode();
        }

        public long GetDecryptedValue()
        {
            return this.InternalDecrypt();
        }

        /// <summary>
        /// The arguments are in the opposite order from EqualsDecrypted, but it compares the same
        /// way, because every helper here computes the same XOR.
        /// </summary>
        public bool EqualsFlipped(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.ApplyZeroKey(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.DecryptZeroKey(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        /// <summary>
        /// Re-encrypts the unchanged number on a copy, updating the plain copy if the detector is
        /// active.
        /// </summary>
        [SpecialName]
        public static ObscuredLong SubtractZeroAlt(ObscuredLong input)
        {
            long num = input.InternalDecryptOne() - 0L;
            input.hiddenValue = ObscuredLong.Encrypt(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.HasActiveInstance())
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        /// <summary>
        /// Takes an already-encrypted value, such as one returned by GetEncryptedValue. It must have been
        /// encrypted under this instance's key, or under the shared key when no key is set yet.
        /// </summary>
        public void AssignWithFlag(long encrypted)
        {
            this.inited = true;
            this.hiddenValue = encrypted;
            if (this.currentCryptoKey == 0L)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
            }
            // The key must be set before this decrypt, and the plain copy is taken from the new
            // value itself, so the old copy is not checked against it.
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                this.fakeValue = ObscuredLong.Decrypt(encrypted, this.currentCryptoKey);
                this.fakeValueActive = true;
                return;
            }
            this.fakeValueActive = false;
        }

        /// <summary>
        /// Read, subtract, re-encrypt under the copy's own key, then refresh the plain copy so
        /// later reads do not report the change as tampering.
        /// </summary>
        [SpecialName]
        public static ObscuredLong DecrementPlain(ObscuredLong input)
        {
            long num = input.InternalDecrypt() - 1L;
            input.hiddenValue = ObscuredLong.Encrypt(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        public bool EqualsBoxedLoose(object other)
        {
            return other is ObscuredLong && this.EqualsPlain((ObscuredLong)other);
        }

        /// <summary>
        /// Formats the plain number. InternalDecrypt runs first, so a tamper check fires before any
        /// text is produced.
        /// </summary>
        public string FormatStored(string format)
        {
            return this.InternalDecrypt().ToString(format);
        }

        public long GetValueFallback()
        {
            return this.InternalDecryptFlagged();
        }

        /// <summary>
        /// This is one of several identical XOR helpers. A zero key always falls back to the shared
        /// key.
        /// </summary>
        public static long Unveil(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        public string FormatDecrypted(string format)
        {
            return this.InternalDecryptFlagged().ToString(format);
        }

        [SpecialName]
        public static long ToLongRefresh(ObscuredLong value)
        {
            return value.InternalDecryptOne();
        }

        [SpecialName]
        public static ObscuredLong WrapLong(long value)
        {
            return new ObscuredLong(value);
        }

        /// <summary>
        /// Different keys decrypt both sides. Equal keys compare the raw ciphertexts.
        /// </summary>
        public bool EqualsRefreshed(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.Decrypt(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.ApplyOneKeyAlt(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        public string FormatCurrent(string format, IFormatProvider provider)
        {
            return this.InternalDecryptOne().ToString(format, provider);
        }

        public bool EqualsBoxedAlt(object other)
        {
            return other is ObscuredLong && this.EqualsChecked((ObscuredLong)other);
        }

        public string FormatFake(string format, IFormatProvider provider)
        {
            return this.InternalDecryptFlagged().ToString(format, provider);
        }

        /// <summary>
        /// Same as Increment, except it re-encrypts through Obscure, which computes the same XOR.
        /// </summary>
        [SpecialName]
        public static ObscuredLong IncrementRefreshed(ObscuredLong input)
        {
            long num = input.InternalDecryptFlagged() + 1L;
            input.hiddenValue = ObscuredLong.Obscure(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceDetecting())
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        public static void SetCryptoKeyC(long newKey)
        {
            ObscuredLong.cryptoKey = newKey;
        }

        /// <summary>
        /// Like the other Assign methods, it trusts the caller's ciphertext and only derives a
        /// fresh plain copy from it.
        /// </summary>
        public void AssignPlain(long encrypted)
        {
            this.inited = true;
            this.hiddenValue = encrypted;
            if (this.currentCryptoKey == 0L)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
            }
            if (ObscuredCheatingDetector.IsInstanceDetecting())
            {
                this.fakeValue = ObscuredLong.Decrypt(encrypted, this.currentCryptoKey);
                this.fakeValueActive = true;
                return;
            }
            this.fakeValueActive = false;
        }

        /// <summary>
        /// Reads through InternalDecryptFlagged, so a default struct becomes a zero whose plain
        /// copy is checked on later reads.
        /// </summary>
        public string ToStringFake()
        {
            return this.InternalDecryptFlagged().ToString();
        }

        public string FormatWithProvider(IFormatProvider provider)
        {
            return this.InternalDecryptUnmarked().ToString(provider);
        }

        /// <summary>
        /// Decrypts and re-encrypts the same value under the copy's key, then resets the plain copy
        /// for the current detector state.
        /// </summary>
        [SpecialName]
        public static ObscuredLong AddZero(ObscuredLong input)
        {
            long num = input.InternalDecrypt() + 0L;
            input.hiddenValue = ObscuredLong.Reveal(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        [SpecialName]
        public static long ToLongChecked(ObscuredLong value)
        {
            return value.InternalDecryptChecked();
        }

        [SpecialName]
        public static long ToLongInternal(ObscuredLong value)
        {
            return value.InternalDecrypt();
        }

        public string FormatChecked(string format, IFormatProvider provider)
        {
            return this.InternalDecryptChecked().ToString(format, provider);
        }

        /// <summary>
        /// Zero is rejected because it would mean "use the shared key" rather than a key of this
        /// instance's own. The loop repeats until a nonzero key comes up.
        /// </summary>
        public void RandomizeKeyNonZero()
        {
            long num = this.InternalDecrypt();
            do
            {
                // The int bounds widen to long. Only 32-bit key values are drawn here.
                this.currentCryptoKey = UnityEngine.Random.Range(-2147483648, 2147483647);
            }
            while (this.currentCryptoKey == 0L);
            // Encrypts the value read before the key changed, so the number stays the same while
            // its ciphertext changes.
            this.hiddenValue = ObscuredLong.Encrypt(num, this.currentCryptoKey);
        }

        [SpecialName]
        public static long ToLongCurrent(ObscuredLong value)
        {
            return value.InternalDecrypt();
        }

        /// <summary>
        /// Runs a full read, so hashing can trigger lazy initialization and a tamper report.
        /// </summary>
        public override int GetHashCode()
        {
            return this.InternalDecrypt().GetHashCode();
        }

        public static long Reveal(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        /// <summary>
        /// Decrypts first under the current key, draws a new key, then re-encrypts the same number
        /// under it.
        /// </summary>
        public void RandomizeKeyOffset()
        {
            long num = this.InternalDecrypt();
            do
            {
                this.currentCryptoKey = UnityEngine.Random.Range(-44, -183);
            }
            while (this.currentCryptoKey == 1L);
            this.hiddenValue = ObscuredLong.Reveal(num, this.currentCryptoKey);
        }

        public string FormatOneProvider(string format, IFormatProvider provider)
        {
            return this.InternalDecryptOne().ToString(format, provider);
        }

        public string ToStringDeferred()
        {
            return this.InternalDecryptUnmarked().ToString();
        }

        [SpecialName]
        public static long ToLongCheckedAlt(ObscuredLong value)
        {
            return value.InternalDecryptChecked();
        }

        /// <summary>
        /// Compares plain values without calling a private decrypt, so it neither lazily
        /// initializes nor runs the tamper check. A default struct has key 0 and ciphertext 0,
        /// which decrypts to the shared key, not zero.
        /// </summary>
        public bool Equals(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.DecryptWithZero(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.DecryptWithZero(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        public string FormatCheckedProvider(IFormatProvider provider)
        {
            return this.InternalDecryptUnmarked().ToString(provider);
        }

        /// <summary>
        /// Uses the checked read path, so a tamper report can fire before the key changes.
        /// </summary>
        public void RandomizeKeyChecked()
        {
            long num = this.InternalDecryptChecked();
            do
            {
                this.currentCryptoKey = UnityEngine.Random.Range(59, -186);
            }
            while (this.currentCryptoKey == 0L);
            this.hiddenValue = ObscuredLong.Obscure(num, this.currentCryptoKey);
        }

        [SpecialName]
        public static ObscuredLong CreateFromLong(long value)
        {
            return new ObscuredLong(value);
        }

        public long GetValueChecked()
        {
            return this.InternalDecryptFlagged();
        }

        [SpecialName]
        public static ObscuredLong CreateFromLongAlt(long value)
        {
            return new ObscuredLong(value);
        }

        /// <summary>
        /// This is one of several identical XOR helpers. A zero key always falls back to the shared
        /// key.
        /// </summary>
        public static long ApplyZeroKeyAlt(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        [SpecialName]
        public static long ToLongCheckedThird(ObscuredLong value)
        {
            return value.InternalDecryptChecked();
        }

        [SpecialName]
        public static long UnwrapLong(ObscuredLong value)
        {
            return value.InternalDecrypt();
        }

        /// <summary>
        /// Moves the instance onto the shared key first, then returns ciphertext readable with that
        /// key.
        /// </summary>
        public long GetRefreshedValueTwo()
        {
            this.RefreshCryptoKey();
            return this.hiddenValue;
        }

        public long GetValueLocal()
        {
            return this.InternalDecryptUnmarked();
        }

        /// <summary>
        /// Undoes EncryptOne by flipping the lowest bit back.
        /// </summary>
        public static long DecryptOne(long value)
        {
            return ObscuredLong.Reveal(value, 1L);
        }

        public long GetValueSynced()
        {
            this.RefreshCryptoKey();
            return this.hiddenValue;
        }

        /// <summary>
        /// Rejects a zero key, then re-encrypts the previously read value under the new key.
        /// </summary>
        public void RandomizeKeyRange()
        {
            long num = this.InternalDecryptOne();
            do
            {
                this.currentCryptoKey = UnityEngine.Random.Range(-108, 157);
            }
            while (this.currentCryptoKey == 0L);
            this.hiddenValue = ObscuredLong.Obscure(num, this.currentCryptoKey);
        }

        /// <summary>
        /// Always encrypts under the shared key current at creation time, and marks the struct
        /// initialized so reads skip lazy init.
        /// </summary>
        private ObscuredLong(long value)
        {
            this.currentCryptoKey = ObscuredLong.cryptoKey;
            this.hiddenValue = ObscuredLong.Encrypt(value);
            // The detector state is sampled once. If it becomes active later, this value carries
            // no plain copy until its next write.
            bool detectorActive = ObscuredCheatingDetector.IsInstanceActive;
            this.fakeValue = detectorActive ? value : 0L;
            this.fakeValueActive = detectorActive;
            this.inited = true;
        }

        /// <summary>
        /// Shared default key, used by new values and by any operation given a zero key. Changing
        /// it does not re-encrypt existing instances.
        /// </summary>
        private static long cryptoKey = 444442L;

        [SpecialName]
        public static long ToLongUnmarked(ObscuredLong value)
        {
            return value.InternalDecryptUnmarked();
        }

        [SpecialName]
        public static ObscuredLong CreateObscured(long value)
        {
            return new ObscuredLong(value);
        }

        public static void SetCryptoKeyF(long newKey)
        {
            ObscuredLong.cryptoKey = newKey;
        }

        public static long ApplyZeroKey(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        /// <summary>
        /// Encrypts under the shared key via the zero-key fallback.
        /// </summary>
        public static long EncryptDefaultAlt(long value)
        {
            return ObscuredLong.EncryptDefault(value, 0L);
        }

        /// <summary>
        /// Installs caller-supplied ciphertext, filling in the shared key if none is set, and
        /// records a plain copy only if HasActiveInstance reports true.
        /// </summary>
        public void AssignInitialized(long encrypted)
        {
            this.inited = true;
            this.hiddenValue = encrypted;
            if (this.currentCryptoKey == 0L)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
            }
            if (ObscuredCheatingDetector.HasActiveInstance())
            {
                this.fakeValue = ObscuredLong.Decrypt(encrypted, this.currentCryptoKey);
                this.fakeValueActive = true;
                return;
            }
            this.fakeValueActive = false;
        }

        public int ComputeRefreshedHash()
        {
            return this.InternalDecryptUnmarked().GetHashCode();
        }

        public static long ApplyOneKeyAlt(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        public long GetValueAlt()
        {
            return this.InternalDecryptUnmarked();
        }

        /// <summary>
        /// Same conversion as RefreshCryptoKey, but reads through InternalDecrypt, whose lazy init
        /// leaves the plain copy inactive.
        /// </summary>
        public void ApplyNewCryptoKey()
        {
            if (this.currentCryptoKey != ObscuredLong.cryptoKey)
            {
                // Decrypts under the old key before the key field changes. Swapping these two
                // lines would decrypt the old ciphertext with the new key.
                this.hiddenValue = ObscuredLong.Encrypt(this.InternalDecrypt(), ObscuredLong.cryptoKey);
                this.currentCryptoKey = ObscuredLong.cryptoKey;
            }
        }

        [SpecialName]
        public static ObscuredLong DecrementRefreshed(ObscuredLong input)
        {
            long num = input.InternalDecryptOne() - 1L;
            input.hiddenValue = ObscuredLong.Obscure(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsActiveInstanceReady())
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        /// <summary>
        /// Unboxes and delegates to IsEqualTo. It returns false for null or a non-ObscuredLong.
        /// </summary>
        public bool EqualsBoxedIsEqual(object other)
        {
            return other is ObscuredLong && this.IsEqualTo((ObscuredLong)other);
        }

        /// <summary>
        /// Reads under the old key, loops until the key is nonzero, and re-encrypts the same
        /// number.
        /// </summary>
        public void RandomizeKeyThird()
        {
            long num = this.InternalDecrypt();
            do
            {
                this.currentCryptoKey = UnityEngine.Random.Range(-93, 96);
            }
            while (this.currentCryptoKey == 0L);
            this.hiddenValue = ObscuredLong.Encrypt(num, this.currentCryptoKey);
        }

        /// <summary>
        /// Compares decrypted values only when keys differ. Equal keys make the ciphertexts
        /// directly comparable.
        /// </summary>
        public bool EqualsDecrypted(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.DecryptZeroKey(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.ApplyZeroKey(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        public static long ApplyOneKey(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        /// <summary>
        /// Reads the value, adds one, and re-encrypts under the copy's own key. The plain copy then
        /// tracks the new number only while the detector is active.
        /// </summary>
        [SpecialName]
        public static ObscuredLong IncrementChecked(ObscuredLong input)
        {
            long num = input.InternalDecrypt() + 1L;
            input.hiddenValue = ObscuredLong.Encrypt(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        public string ToStringFallback()
        {
            return this.InternalDecryptFlagged().ToString();
        }

        /// <summary>
        /// Different keys decrypt both sides. Equal keys compare the ciphertexts.
        /// </summary>
        public bool EqualsChecked(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.Decrypt(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.ApplyZeroKey(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        /// <summary>
        /// Flips the lowest bit. Applying it twice returns the original value.
        /// </summary>
        public static long ToggleOne(long value)
        {
            return ObscuredLong.ApplyOneKey(value, 1L);
        }

        public static long DecryptWithZero(long value, long key)
        {
            return (key != 0L) ? (value ^ key) : (value ^ ObscuredLong.cryptoKey);
        }

        /// <summary>
        /// Decrypts under the shared key. Example: with shared key k, EncryptZero(0) gives k, and
        /// this returns 0.
        /// </summary>
        public static long DecryptAsZero(long value)
        {
            return ObscuredLong.Decrypt(value, 0L);
        }

        public bool EqualsPlain(ObscuredLong other)
        {
            return (this.currentCryptoKey != other.currentCryptoKey) ? (ObscuredLong.ApplyZeroKey(this.hiddenValue, this.currentCryptoKey) == ObscuredLong.ApplyZeroKeyAlt(other.hiddenValue, other.currentCryptoKey)) : (this.hiddenValue == other.hiddenValue);
        }

        /// <summary>
        /// Boxed comparison delegates to Equals(ObscuredLong). A boxed long never matches.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is ObscuredLong && this.Equals((ObscuredLong)other);
        }

        /// <summary>
        /// Reads through the flagged path, keeps the number, and re-encrypts it under a freshly
        /// drawn nonzero key.
        /// </summary>
        public void RandomizeKeyAlt()
        {
            long num = this.InternalDecryptFlagged();
            do
            {
                this.currentCryptoKey = UnityEngine.Random.Range(111, 72);
            }
            while (this.currentCryptoKey == 0L);
            this.hiddenValue = ObscuredLong.Encrypt(num, this.currentCryptoKey);
        }

        /// <summary>
        /// On lazy init the plain copy is set to 0 and marked active, so a default struct read here
        /// is checked from then on.
        /// </summary>
        private long InternalDecryptUnmarked()
        {
            if (!this.inited)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
                this.hiddenValue = ObscuredLong.EncryptZero(0L);
                this.fakeValue = 0L;
                this.fakeValueActive = true;
                this.inited = true;
                return 0L;
            }
            // This helper ignores its name and XORs with the instance key, or with the shared key
            // if that key is zero.
            long num = ObscuredLong.ApplyOneKey(this.hiddenValue, this.currentCryptoKey);
            // A report needs the detector present, a recorded plain copy and a mismatch.
            // HasActiveInstance is the presence check used on this path.
            if (ObscuredCheatingDetector.HasActiveInstance() && this.fakeValueActive && num != this.fakeValue)
            {
                ObscuredCheatingDetector.Instance.OnCheatingDetected();
            }
            return num;
        }

        /// <summary>
        /// Reads the value, initializing a default struct to a checked zero, and reports through
        /// GetCurrentInstance on a mismatch.
        /// </summary>
        private long InternalDecryptChecked()
        {
            if (!this.inited)
            {
                this.currentCryptoKey = ObscuredLong.cryptoKey;
                this.hiddenValue = ObscuredLong.EncryptZero(0L);
                this.fakeValue = 0L;
                this.fakeValueActive = true;
                this.inited = true;
                return 0L;
            }
            // Decrypts with the instance key, or with the shared key when the instance key is
            // zero.
            long num = ObscuredLong.ApplyZeroKeyAlt(this.hiddenValue, this.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceDetecting() && this.fakeValueActive && num != this.fakeValue)
            {
                ObscuredCheatingDetector.GetCurrentInstance().OnCheatingDetected();
            }
            return num;
        }

        /// <summary>
        /// Steps down by one on a copy via the flagged read, re-encrypts under the same key and
        /// refreshes the plain copy.
        /// </summary>
        [SpecialName]
        public static ObscuredLong DecrementFake(ObscuredLong input)
        {
            long num = input.InternalDecryptFlagged() - 1L;
            input.hiddenValue = ObscuredLong.Reveal(num, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceDetecting())
            {
                input.fakeValue = num;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        public string FormatStoredProvider(IFormatProvider provider)
        {
            return this.InternalDecrypt().ToString(provider);
        }

        /// <summary>
        /// Decrypts under the shared key through the zero-key fallback.
        /// </summary>
        public static long DecryptDefault(long value)
        {
            return ObscuredLong.DecryptWithZero(value, 0L);
        }

        public int ComputeCheckedHash()
        {
            return this.InternalDecryptChecked().GetHashCode();
        }

        /// <summary>
        /// Like the other key setters, this only replaces the static key and leaves existing
        /// instances' own keys in place.
        /// </summary>
        public static void SetCryptoKeyD(long newKey)
        {
            ObscuredLong.cryptoKey = newKey;
        }

        public static void SetCryptoKeyE(long newKey)
        {
            ObscuredLong.cryptoKey = newKey;
        }

        /// <summary>
        /// Formats with the provider's culture rules after a full read, which includes lazy init
        /// and the tamper check.
        /// </summary>
        public string FormatOne(IFormatProvider provider)
        {
            return this.InternalDecryptOne().ToString(provider);
        }
    }
}
