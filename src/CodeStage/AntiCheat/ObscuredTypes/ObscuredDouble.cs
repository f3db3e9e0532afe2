/*
 * Holds a double in memory as its IEEE 754 bit pattern XOR-ed with a 64-bit key, so the plain
 * number is rebuilt only when it is read. Values are created through FromDouble or the private
 * constructor. These encode with the static cryptoKey and store that key per value in
 * currentCryptoKey. Every reader goes through one of three decode paths, each of which rebuilds
 * the double through the DoubleLongUnion overlay. While the cheating detector is active, a plain
 * copy is kept beside the encoded bits, and each decode compares the two and reports a difference
 * above that path's tolerance.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Serialization;
using CodeStage.AntiCheat.Common;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>, IFormattable
    {
        /// <summary>
        /// Default key for newly encoded values, shared by all instances and replaced by the static
        /// setters below. Values that are already encoded keep decoding correctly because each one
        /// stores its own key.
        /// </summary>
        private static long cryptoKey = 210987L;

        /// <summary>
        /// Key that hiddenValue was encoded with. Zero means no key has been set yet, since
        /// InternalEncrypt treats a zero key as "use cryptoKey".
        /// </summary>
        [SerializeField] private long currentCryptoKey;
        /// <summary>
        /// Encoded bits. Reading them as a long and XOR-ing with currentCryptoKey gives the
        /// double's bit pattern.
        /// </summary>
        [SerializeField] private ACTkByte8 hiddenValue;
        [SerializeField, FormerlySerializedAs("hiddenValue")] private byte[] hiddenValueOld;
        /// <summary>
        /// False in a default struct. The decode paths then replace the zeroed fields with an
        /// encoded zero and return 0.
        /// </summary>
        [SerializeField] private bool inited;
        /// <summary>
        /// Plain copy compared on each decode, but only while fakeValueActive is true. It is
        /// written only when the detector reports active at write time.
        /// </summary>
        [SerializeField] private double fakeValue;
        [SerializeField] private bool fakeValueActive;

        /// <summary>
        /// Stores a long that was encoded elsewhere, for example by GetHiddenLong, without
        /// re-encoding it. It must therefore have been made with this value's currentCryptoKey or,
        /// for a value with no key yet, with the static cryptoKey adopted below.
        /// </summary>
        public void SetEncryptedLong(long encrypted)
        {
            inited = true;
            var union = default(DoubleLongUnion);
            union.LongValue = encrypted;
            hiddenValue = union.BytesValue;
            if (currentCryptoKey == 0L)
            {
                currentCryptoKey = cryptoKey;
            }
            // The plain copy is decoded with the same key the bits will later be read with, so the
            // next decode finds no mismatch.
            if (ObscuredCheatingDetector.IsInstanceDetecting())
            {
                fakeValue = DecryptLong(encrypted, currentCryptoKey);
                fakeValueActive = true;
            }
            else
            {
                fakeValueActive = false;
            }
            if (currentCryptoKey == 0L)
            {
                currentCryptoKey = cryptoKey;
            }
        }

        public string FormatWithProvider(IFormatProvider provider)
        {
            return InternalDecryptLegacy().ToString(provider);
        }

        /// <summary>
        /// Compares decoded doubles, so values stored under different keys but holding the same
        /// number are equal. double.Equals also treats NaN as equal to NaN, which keeps this
        /// consistent with GetHashCode.
        /// </summary>
        public bool Equals(ObscuredDouble other)
        {
            return other.InternalDecrypt().Equals(InternalDecrypt());
        }

        /// <summary>
        /// Re-encodes only when the static key differs from the stored one. Decoding must come
        /// first because it needs the old key, which is overwritten right after.
        /// </summary>
        public void RefreshHiddenValue()
        {
            if (currentCryptoKey != cryptoKey)
            {
                hiddenValue = InternalEncrypt(InternalDecrypt(), cryptoKey);
                currentCryptoKey = cryptoKey;
            }
        }

        /// <summary>
        /// Uses 1 rather than 0 because InternalEncrypt would replace a zero key with the static
        /// cryptoKey.
        /// </summary>
        private static ACTkByte8 InternalEncryptFixedKey(double value)
        {
            return InternalEncrypt(value, 1L);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ObscuredDouble))
            {
                return false;
            }
            return Equals((ObscuredDouble)obj);
        }

        /// <summary>
        /// Widening the decoded float to double is exact; the result is then encoded afresh with
        /// the static key.
        /// </summary>
        public static ObscuredDouble FromObscuredFloat(ObscuredFloat value)
        {
            return FromDouble((double)ObscuredFloat.ToFloat(value));
        }

        /// <summary>
        /// Example: 1.0 has the bit pattern 0x3FF0000000000000. With key 5 the result is
        /// 0x3FF0000000000005, and DecryptLong with key 5 XORs it back to 1.0. Unlike
        /// InternalEncrypt, a key of 0 here is used as given and leaves the bits unchanged.
        /// </summary>
        public static long EncryptDoubleBits(double value, long key)
        {
            var union = default(DoubleLongUnion);
            union.DoubleValue = value;
            union.LongValue = union.LongValue ^ key;
            return union.LongValue;
        }

        public static ObscuredDouble FromDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public static double DecryptLong(long value, long key)
        {
            var union = default(DoubleLongUnion);
            union.LongValue = value ^ key;
            return union.DoubleValue;
        }

        /// <summary>
        /// Affects only values encoded afterwards or refreshed through RefreshHiddenValue. Existing
        /// values still decode with their stored currentCryptoKey.
        /// </summary>
        public static void SetCryptoKey(long newKey)
        {
            cryptoKey = newKey;
        }

        public bool EqualsObjectStrict(object obj)
        {
            if (!(obj is ObscuredDouble))
            {
                return false;
            }
            return Equals((ObscuredDouble)obj);
        }

        public static ObscuredDouble FromDoubleAlt(double value)
        {
            return new ObscuredDouble(value);
        }

        /// <summary>
        /// A zero key is swapped for the static cryptoKey, so callers that store the key they
        /// passed must never pass 0.
        /// </summary>
        private static ACTkByte8 InternalEncrypt(double value, long key)
        {
            long usedKey = key;
            if (usedKey == 0L)
            {
                usedKey = cryptoKey;
            }
            var union = default(DoubleLongUnion);
            union.DoubleValue = value;
            union.LongValue = union.LongValue ^ usedKey;
            return union.BytesValue;
        }

        public static double ToDouble(ObscuredDouble value)
        {
            return value.InternalDecrypt();
        }

        public string FormatValue(string format)
        {
            return InternalDecrypt().ToString(format);
        }

        /// <summary>
        /// Same decode as InternalDecrypt, but it reports cheating only when the decoded value and
        /// the plain copy differ by more than 36. It reaches the detector through HasActiveInstance
        /// and GetCurrentInstance.
        /// </summary>
        private double InternalDecryptAlt()
        {
            // A default struct has zeroed fields, so instead of decoding those it is turned into a
            // properly encoded zero under the current static key.
            if (!inited)
            {
                currentCryptoKey = cryptoKey;
                hiddenValue = InternalEncrypt(0d);
                fakeValue = 0d;
                fakeValueActive = false;
                inited = true;
                return 0d;
            }
            var union = default(DoubleLongUnion);
            union.BytesValue = hiddenValue;
            union.LongValue = union.LongValue ^ currentCryptoKey;
            double decrypted = union.DoubleValue;
            if (ObscuredCheatingDetector.HasActiveInstance() && fakeValueActive && Math.Abs(decrypted - fakeValue) > 36d)
            {
                ObscuredCheatingDetector.GetCurrentInstance().OnCheatingDetected();
            }
            return decrypted;
        }

        public double GetDoubleValue()
        {
            return InternalDecrypt();
        }

        /// <summary>
        /// Encodes with the static key, so DecryptLong(value) or DecryptLongAlt(value) decode the
        /// result as long as that key is unchanged.
        /// </summary>
        public static long EncryptDoubleBitsWithKey(double value)
        {
            return EncryptDoubleBitsAlt(value, cryptoKey);
        }

        private static ACTkByte8 InternalEncrypt(double value)
        {
            return InternalEncrypt(value, 0L);
        }

        /// <summary>
        /// Refreshes first so the returned long is encoded with the current static cryptoKey, which
        /// is the key the one-argument DecryptLong uses.
        /// </summary>
        public long GetHiddenLong()
        {
            RefreshHiddenValue();
            var union = default(DoubleLongUnion);
            union.BytesValue = hiddenValue;
            return union.LongValue;
        }

        /// <summary>
        /// The plain copy is kept only if the detector is active at creation. Otherwise
        /// fakeValueActive stays false and decodes skip the comparison.
        /// </summary>
        private ObscuredDouble(double value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = InternalEncrypt(value);
            hiddenValueOld = null;
            bool detectorActive = ObscuredCheatingDetector.IsInstanceActive;
            fakeValue = !detectorActive ? 0d : value;
            fakeValueActive = detectorActive;
            inited = true;
        }

        public void SetEncryptedLongAndMark(long encrypted)
        {
            inited = true;
            var union = default(DoubleLongUnion);
            union.LongValue = encrypted;
            hiddenValue = union.BytesValue;
            if (currentCryptoKey == 0L)
            {
                currentCryptoKey = cryptoKey;
            }
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                fakeValue = DecryptLong(encrypted, currentCryptoKey);
                fakeValueActive = true;
            }
            else
            {
                fakeValueActive = false;
            }
            if (currentCryptoKey == 0L)
            {
                currentCryptoKey = cryptoKey;
            }
        }

        /// <summary>
        /// Decodes with the old key before replacing it, because the old bits can't be read once
        /// the key changes.
        /// </summary>
        public void RandomizeCryptoKeyInRange()
        {
            double decrypted = InternalDecrypt();
            do
            {
                currentCryptoKey = UnityEngine.Random.Range(20, -150);
            } while (currentCryptoKey == 0L);
            hiddenValue = InternalEncrypt(decrypted, currentCryptoKey);
        }

        /// <summary>
        /// ObscuredDouble is a struct, so this changes the copy passed in and returns it, leaving
        /// the caller's original untouched. It re-encodes with the value's own currentCryptoKey, so
        /// a randomized key is kept.
        /// </summary>
        public static ObscuredDouble Decrement(ObscuredDouble input)
        {
            double decremented = input.InternalDecrypt() - 1d;
            input.hiddenValue = InternalEncrypt(decremented, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                input.fakeValue = decremented;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        public static void UpdateCryptoKey(long newKey)
        {
            cryptoKey = newKey;
        }

        public string ToDisplayString()
        {
            return InternalDecryptAlt().ToString();
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return InternalDecrypt().ToString(format, provider);
        }

        /// <summary>
        /// Hashes through the tolerance-36 path. It gives the same number as GetHashCode for the
        /// same value but reports mismatches with a looser bound.
        /// </summary>
        public int ComputeHashFromValue()
        {
            return InternalDecryptAlt().GetHashCode();
        }

        public static ObscuredDouble FromObscuredFloatChecked(ObscuredFloat value)
        {
            return FromDouble((double)ObscuredFloat.ToFloat(value));
        }

        public static void ChangeCryptoKey(long newKey)
        {
            cryptoKey = newKey;
        }

        public static void ReplaceCryptoKey(long newKey)
        {
            cryptoKey = newKey;
        }

        public bool EqualsObjectLenient(object obj)
        {
            if (!(obj is ObscuredDouble))
            {
                return false;
            }
            return Equals((ObscuredDouble)obj);
        }

        public double ReadDouble()
        {
            return InternalDecrypt();
        }

        public override string ToString()
        {
            return InternalDecrypt().ToString();
        }

        public int ComputeHash()
        {
            return InternalDecryptAlt().GetHashCode();
        }

        /// <summary>
        /// Returns a copy whose value is 1350 greater, encoded with the copy's own key. As in
        /// Increment, the plain copy is updated only when the detector is active.
        /// </summary>
        public static ObscuredDouble AddSecretOffset(ObscuredDouble input)
        {
            double shifted = input.InternalDecrypt() + 1350d;
            input.hiddenValue = InternalEncrypt(shifted, input.currentCryptoKey);
            if (ObscuredCheatingDetector.HasActiveInstance())
            {
                input.fakeValue = shifted;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        /// <summary>
        /// Third decode path, used by FormatWithProvider. It reports only differences larger than
        /// 764 and reaches the detector through IsActiveInstanceReady and GetInstance.
        /// </summary>
        private double InternalDecryptLegacy()
        {
            if (!inited)
            {
                currentCryptoKey = cryptoKey;
                hiddenValue = InternalEncrypt(0d);
                fakeValue = 0d;
                fakeValueActive = false;
                inited = true;
                return 0d;
            }
            var union = default(DoubleLongUnion);
            union.BytesValue = hiddenValue;
            union.LongValue = union.LongValue ^ currentCryptoKey;
            double decrypted = union.DoubleValue;
            if (ObscuredCheatingDetector.IsActiveInstanceReady() && fakeValueActive && Math.Abs(decrypted - fakeValue) > 764d)
            {
                ObscuredCheatingDetector.GetInstance().OnCheatingDetected();
            }
            return decrypted;
        }

        public static ObscuredDouble Increment(ObscuredDouble input)
        {
            double incremented = input.InternalDecrypt() + 1d;
            input.hiddenValue = InternalEncrypt(incremented, input.currentCryptoKey);
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                input.fakeValue = incremented;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }
            return input;
        }

        public static double DecryptLongAlt(long value, long key)
        {
            var union = default(DoubleLongUnion);
            union.LongValue = value ^ key;
            return union.DoubleValue;
        }

        /// <summary>
        /// Matches only data encoded with the current static key. After a key change, older longs
        /// need the two-argument form with their original key.
        /// </summary>
        public static double DecryptLong(long value)
        {
            return DecryptLong(value, cryptoKey);
        }

        public string FormatUsing(IFormatProvider provider)
        {
            return InternalDecrypt().ToString(provider);
        }

        public static long EncryptDoubleBitsChecked(double value, long key)
        {
            var union = default(DoubleLongUnion);
            union.DoubleValue = value;
            union.LongValue = union.LongValue ^ key;
            return union.LongValue;
        }

        public static double DecryptLongChecked(long value, long key)
        {
            var union = default(DoubleLongUnion);
            union.LongValue = value ^ key;
            return union.DoubleValue;
        }

        public static double DecryptLongAlt(long value)
        {
            return DecryptLongAlt(value, cryptoKey);
        }

        public static long EncryptDoubleBitsAlt(double value, long key)
        {
            var union = default(DoubleLongUnion);
            union.DoubleValue = value;
            union.LongValue = union.LongValue ^ key;
            return union.LongValue;
        }

        /// <summary>
        /// The loop rejects 0 because InternalEncrypt would then encode with the static key while
        /// currentCryptoKey stayed 0, and later decodes would use the wrong key.
        /// </summary>
        public void RandomizeCryptoKey()
        {
            double decrypted = InternalDecrypt();
            do
            {
                currentCryptoKey = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            } while (currentCryptoKey == 0L);
            hiddenValue = InternalEncrypt(decrypted, currentCryptoKey);
        }

        /// <summary>
        /// Main decode path behind Equals, GetHashCode, ToString and the value getters. Example:
        /// bits 0x3FF0000000000005 with currentCryptoKey 5 give 0x3FF0000000000000, which reads as
        /// 1.0. The tolerance here is 1e-06, so any change to hiddenValue larger than that, made
        /// without updating fakeValue, is reported.
        /// </summary>
        private double InternalDecrypt()
        {
            if (!inited)
            {
                currentCryptoKey = cryptoKey;
                hiddenValue = InternalEncrypt(0d);
                fakeValue = 0d;
                fakeValueActive = false;
                inited = true;
                return 0d;
            }
            var union = default(DoubleLongUnion);
            union.BytesValue = hiddenValue;
            union.LongValue = union.LongValue ^ currentCryptoKey;
            double decrypted = union.DoubleValue;
            if (ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && Math.Abs(decrypted - fakeValue) > 1e-06)
            {
                ObscuredCheatingDetector.Instance.OnCheatingDetected();
            }
            return decrypted;
        }

        /// <summary>
        /// Hashes the decoded double, matching Equals, which also compares decoded values.
        /// </summary>
        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public bool EqualsObjectPermissive(object obj)
        {
            if (!(obj is ObscuredDouble))
            {
                return false;
            }
            return Equals((ObscuredDouble)obj);
        }

        /// <summary>
        /// Explicit layout places the double, the long and the ACTkByte8 all at offset 0. Writing
        /// one field and reading another therefore reinterprets the same bits with no numeric
        /// conversion.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct DoubleLongUnion
        {
            [FieldOffset(0)]
            public double DoubleValue;
            [FieldOffset(0)]
            public long LongValue;
            [FieldOffset(0)]
            public ACTkByte8 BytesValue;
        }
    }
}
