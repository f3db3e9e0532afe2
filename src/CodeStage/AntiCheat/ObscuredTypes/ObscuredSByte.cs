/*
 * Keeps an sbyte in memory XOR-masked with a per-instance key. Its many public entry points all
 * route to three private decrypt paths or to identical static XOR helpers. A shared static key is
 * copied into each instance when it is built or first used. Changing the shared key later leaves
 * existing instances on their old key until a SyncKey method re-masks them. A default all-zero
 * struct is set up lazily to hold 0 on first decrypt. While the cheating detector runs, a plain
 * decoy copy can sit beside the masked byte, and decrypts compare the two, reporting a mismatch to
 * the detector.
 */
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredSByte : IEquatable<ObscuredSByte>, IFormattable
	{
		/// <summary>
		/// Key this instance was masked with. Every XOR helper reads 0 as "use the shared key",
		/// which is why the key randomizers loop until they draw a nonzero value.
		/// </summary>
		private sbyte currentCryptoKey;

		/// <summary>
		/// Masked byte: plain value XOR currentCryptoKey. Under key 112, plain 5 is stored as 117.
		/// </summary>
		private sbyte hiddenValue;

		/// <summary>
		/// False only in a default struct. The decrypt paths test it so they store 0 instead of
		/// XOR-ing zeroed fields.
		/// </summary>
		private bool inited;

		/// <summary>
		/// Plain decoy copy. It is compared with the decrypted value only when fakeValueActive is
		/// set and a detector instance is active.
		/// </summary>
		private sbyte fakeValue;

		private bool fakeValueActive;

		/// <summary>
		/// Returns the masked byte, not the plain number, after re-masking it under the current
		/// shared key.
		/// </summary>
		public sbyte ReadValue()
		{
			SyncKeyIfChanged();
			return hiddenValue;
		}

		public static ObscuredSByte FromSByte(sbyte value)
		{
			return new ObscuredSByte(value);
		}

		/// <summary>
		/// XOR is its own inverse, so this and the other XOR helpers both mask and unmask. Key 0
		/// falls back to the shared key: 5 with key 0 and shared key 112 gives 117, and 117 ^ 112
		/// gives back 5.
		/// </summary>
		public static sbyte XorWithKey(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		/// <summary>
		/// The struct arrives by value, so any lazy setup done while decrypting changes only this
		/// copy, not the caller's field.
		/// </summary>
		public static sbyte ToSByte(ObscuredSByte value)
		{
			return value.InternalDecrypt();
		}

		public static sbyte ToSByteChecked(ObscuredSByte value)
		{
			return value.InternalDecryptAlt();
		}

		/// <summary>
		/// With equal keys, XOR maps distinct values to distinct bytes, so comparing masked bytes
		/// is enough and skips the detector check. With different keys, both sides are decrypted,
		/// which can also set up a default struct or report a decoy mismatch.
		/// </summary>
		public bool IsSameAs(ObscuredSByte other)
		{
			if (currentCryptoKey == other.currentCryptoKey)
			{
				return hiddenValue == other.hiddenValue;
			}
			return InternalDecrypt() == other.InternalDecrypt();
		}

		public static sbyte XorWithKeyOrDefault(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		/// <summary>
		/// A non-ObscuredSByte argument, including null, makes this return false.
		/// </summary>
		public bool IsSameObject(object obj)
		{
			if (!(obj is ObscuredSByte))
			{
				return false;
			}
			return IsSameAs((ObscuredSByte)obj);
		}

		public sbyte ReadValueFresh()
		{
			SyncKeyIfNeeded();
			return hiddenValue;
		}

		public static ObscuredSByte UnaryPlus(ObscuredSByte value)
		{
			// Adding 0 leaves the value unchanged. The step re-encodes it and refreshes the decoy
			// while a detector runs.
			sbyte decrypted = (sbyte)(value.InternalDecryptAlt() + 0);
			value.hiddenValue = EncryptValue(decrypted, value.currentCryptoKey);
			// The decoy is armed with the new plain value, so the next decrypt's comparison
			// matches instead of firing on a legitimate change.
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsActiveInstanceReady())
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = true;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		public string FormatValue(IFormatProvider provider)
		{
			return InternalDecrypt().ToString(provider);
		}

		public bool IsEqualToValue(ObscuredSByte other)
		{
			if (currentCryptoKey == other.currentCryptoKey)
			{
				return hiddenValue == other.hiddenValue;
			}
			return InternalDecrypt() == other.InternalDecrypt();
		}

		/// <summary>
		/// Boxed values of other types, and null, fail the type test and return false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is ObscuredSByte))
			{
				return false;
			}
			return Equals((ObscuredSByte)obj);
		}

		/// <summary>
		/// Hashes the decrypted value, so instances under different keys that hold the same number
		/// hash alike, in line with Equals.
		/// </summary>
		public int HashOfValue()
		{
			return InternalDecrypt().GetHashCode();
		}

		public static sbyte ToSByteValue(ObscuredSByte value)
		{
			return value.InternalDecryptAlt();
		}

		/// <summary>
		/// newValue is stored directly as the masked byte and the decoy is set to its decryption,
		/// so callers pass an already masked value. The decoy is filled when a detector exists, but
		/// its flag stays false in both branches, so later reads do not compare against it.
		/// </summary>
		public void SetValue(sbyte newValue)
		{
			inited = true;
			hiddenValue = newValue;
			// Key 0 would already XOR with the shared key. Storing that key explicitly means a
			// later change to the shared key does not change how this byte is read.
			if (currentCryptoKey == 0)
			{
				currentCryptoKey = cryptoKey;
			}
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.HasActiveInstance())
			{
				fakeValue = DecryptValue(newValue, currentCryptoKey);
				fakeValueActive = false;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		/// <summary>
		/// Decrypts, adds 1 and re-masks with the same key. The cast wraps in the default unchecked
		/// context: 127 + 1 becomes -128. The struct is a copy, so the caller must assign the
		/// result back.
		/// </summary>
		public static ObscuredSByte Increment(ObscuredSByte value)
		{
			sbyte decrypted = (sbyte)(value.InternalDecryptAlt() + 1);
			value.hiddenValue = XorWithKeyAlt(decrypted, value.currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceDetecting())
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = true;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		public sbyte GetHiddenValue()
		{
			SyncKeyIfNeeded();
			return hiddenValue;
		}

		public bool Equals(ObscuredSByte other)
		{
			if (currentCryptoKey == other.currentCryptoKey)
			{
				return hiddenValue == other.hiddenValue;
			}
			return InternalDecrypt() == other.InternalDecrypt();
		}

		/// <summary>
		/// Shared key, copied into instances at construction or lazy setup. Changing it leaves
		/// existing instances alone until a SyncKey method runs.
		/// </summary>
		private static sbyte cryptoKey = 112;

		/// <summary>
		/// If 0 is set here, the fallback in the XOR helpers XORs with 0, so new instances store
		/// their plain value unmasked.
		/// </summary>
		public static void SetCryptoKey(sbyte cryptoKey)
		{
			ObscuredSByte.cryptoKey = cryptoKey;
		}

		public string FormatPlain()
		{
			return InternalDecrypt().ToString();
		}

		/// <summary>
		/// Follows InternalDecrypt step for step. DecryptValue and XorZeroKey give the same XOR
		/// results as the helpers used there.
		/// </summary>
		private sbyte InternalDecryptGuarded()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				// Masking 0 under the shared key stores the shared key itself, for example 112.
				hiddenValue = XorZeroKey(0);
				fakeValue = 0;
				fakeValueActive = false;
				inited = true;
				return 0;
			}
			sbyte num = DecryptValue(hiddenValue, currentCryptoKey);
			// All three conditions must hold: a live detector, an armed decoy and a mismatch. A
			// value stored with fakeValueActive false is never reported here.
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && num != fakeValue)
			{
				CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.Instance.OnCheatingDetected();
			}
			return num;
		}

		public static sbyte EncryptValue(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		/// <summary>
		/// Decrypts under the old key before overwriting the key field. Swapping the two steps
		/// would unmask with the new key and yield a wrong byte. Example: 117 stored under 112 with
		/// the shared key now 3 decrypts to 5 and is restored as 6.
		/// </summary>
		public void SyncKeyIfChanged()
		{
			if (currentCryptoKey != cryptoKey)
			{
				hiddenValue = XorWithPlainKey(InternalDecryptAlt(), cryptoKey);
				currentCryptoKey = cryptoKey;
			}
		}

		/// <summary>
		/// Subtracting 0 re-masks the same value. The decoy is refreshed here, but it is left
		/// unarmed in both branches.
		/// </summary>
		public static ObscuredSByte SubtractZeroGuarded(ObscuredSByte value)
		{
			sbyte decrypted = (sbyte)(value.InternalDecryptGuarded() - 0);
			value.hiddenValue = XorWithStoredKey(decrypted, value.currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsActiveInstanceReady())
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = false;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		public static ObscuredSByte SubtractZeroAlt(ObscuredSByte value)
		{
			sbyte decrypted = (sbyte)(value.InternalDecryptAlt() - 0);
			value.hiddenValue = XorWithRefKey(decrypted, value.currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsActiveInstanceReady())
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = true;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		public string ToString(string format, IFormatProvider provider)
		{
			return InternalDecrypt().ToString(format, provider);
		}

		public bool IsEqualToValueBoxed(object obj)
		{
			if (!(obj is ObscuredSByte))
			{
				return false;
			}
			return IsEqualToValue((ObscuredSByte)obj);
		}

		public int HashOfAltValue()
		{
			return InternalDecryptAlt().GetHashCode();
		}

		public int HashOfCurrentValue()
		{
			return InternalDecrypt().GetHashCode();
		}

		public static ObscuredSByte SubtractZero(ObscuredSByte value)
		{
			sbyte decrypted = (sbyte)(value.InternalDecrypt() - 0);
			value.hiddenValue = XorWithRefKey(decrypted, value.currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceDetecting())
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = true;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		/// <summary>
		/// Same XOR as EncryptValue; the two names mark only the direction.
		/// </summary>
		public static sbyte DecryptValue(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		public string FormatAlt()
		{
			return InternalDecryptAlt().ToString();
		}

		public bool IsSameAsOther(object obj)
		{
			if (!(obj is ObscuredSByte))
			{
				return false;
			}
			return IsEqualToStored((ObscuredSByte)obj);
		}

		public int HashOfGuardedValueAlt()
		{
			return InternalDecryptGuarded().GetHashCode();
		}

		/// <summary>
		/// Masks with the shared key as it stands now, so the instance keeps that key even if the
		/// shared key changes later. The decoy is armed only when a detector is active at creation;
		/// otherwise it holds 0 and is never compared.
		/// </summary>
		private ObscuredSByte(sbyte value)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = EncryptWithDefaultKey(value);
			bool detectorActive = CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceActive;
			fakeValue = ((!detectorActive) ? ((sbyte)0) : value);
			fakeValueActive = detectorActive;
			inited = true;
		}

		public string FormatAltValue()
		{
			return InternalDecryptAlt().ToString();
		}

		public static sbyte XorWithStoredKey(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		/// <summary>
		/// Reads the plain value under the old key first, then draws a new key and re-masks. The
		/// loop rejects 0 because key 0 would track the shared key and could change meaning later.
		/// </summary>
		public void RandomizeKeyNarrow()
		{
			sbyte value = InternalDecrypt();
			do
			{
				currentCryptoKey = (sbyte)UnityEngine.Random.Range(116, 28);
			}
			while (currentCryptoKey == 0);
			hiddenValue = XorWithKeyAlt(value, currentCryptoKey);
		}

		public static sbyte XorDefault(sbyte value)
		{
			return XorWithCurrentKey(value, 0);
		}

		public static ObscuredSByte CreateFromSByte(sbyte value)
		{
			return new ObscuredSByte(value);
		}

		public sbyte ReadValueSynced()
		{
			SyncKeyCopy();
			return hiddenValue;
		}

		public static sbyte EncryptDefault(sbyte value)
		{
			return XorWithPlainKey(value, 0);
		}

		public string FormatGuarded(IFormatProvider provider)
		{
			return InternalDecryptGuarded().ToString(provider);
		}

		public static ObscuredSByte CreateValue(sbyte value)
		{
			return new ObscuredSByte(value);
		}

		public int HashOfDecrypted()
		{
			return InternalDecrypt().GetHashCode();
		}

		public static sbyte ToSByteAlt(ObscuredSByte value)
		{
			return value.InternalDecryptAlt();
		}

		public static void SetSharedKey(sbyte cryptoKey)
		{
			ObscuredSByte.cryptoKey = cryptoKey;
		}

		public static sbyte XorZeroKey(sbyte value)
		{
			return XorWithRefKey(value, 0);
		}

		public int HashOfGuardedValue()
		{
			return InternalDecryptGuarded().GetHashCode();
		}

		public static void SetGlobalKey(sbyte cryptoKey)
		{
			ObscuredSByte.cryptoKey = cryptoKey;
		}

		public sbyte ReadPlainValue()
		{
			return InternalDecrypt();
		}

		/// <summary>
		/// Like SetValue, it takes newValue as already masked. Here the decoy is armed when a
		/// detector is active, so a later read whose decryption differs is reported.
		/// </summary>
		public void SetValueWithFake(sbyte newValue)
		{
			inited = true;
			hiddenValue = newValue;
			if (currentCryptoKey == 0)
			{
				currentCryptoKey = cryptoKey;
			}
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceActive)
			{
				fakeValue = DecryptValue(newValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		public string FormatWithPattern(string format)
		{
			return InternalDecryptAlt().ToString(format);
		}

		public sbyte ReadValueNow()
		{
			SyncKeyIfChanged();
			return hiddenValue;
		}

		/// <summary>
		/// Lazy setup for a default struct, as in InternalDecrypt: it holds 0 from then on.
		/// </summary>
		private sbyte InternalDecryptAlt()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptWithDefaultKey(0);
				fakeValue = 0;
				fakeValueActive = false;
				inited = true;
				return 0;
			}
			sbyte num = XorWithStoredKey(hiddenValue, currentCryptoKey);
			// Uses HasActiveInstance and GetInstance where the other two decrypt paths use
			// IsInstanceActive and Instance.
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.HasActiveInstance() && fakeValueActive && num != fakeValue)
			{
				CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.GetInstance().OnCheatingDetected();
			}
			return num;
		}

		public override string ToString()
		{
			return InternalDecrypt().ToString();
		}

		public int HashOfPlainValue()
		{
			return InternalDecrypt().GetHashCode();
		}

		public static sbyte XorWithCurrentKey(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		public static sbyte ToSByteGuarded(ObscuredSByte value)
		{
			return value.InternalDecryptGuarded();
		}

		public sbyte ReadValueSyncedAlt()
		{
			SyncKeyCopy();
			return hiddenValue;
		}

		public sbyte ReadValueSyncedAgain()
		{
			SyncKeyCopy();
			return hiddenValue;
		}

		/// <summary>
		/// The read goes through InternalDecryptAlt, so its detector check runs once under the old
		/// key before the value is re-masked.
		/// </summary>
		public void RandomizeKey()
		{
			sbyte value = InternalDecryptAlt();
			do
			{
				currentCryptoKey = (sbyte)UnityEngine.Random.Range(35, 11);
			}
			while (currentCryptoKey == 0);
			hiddenValue = EncryptValue(value, currentCryptoKey);
		}

		public string FormatGuardedProvider(IFormatProvider provider)
		{
			return InternalDecryptGuarded().ToString(provider);
		}

		public static ObscuredSByte CreateSByteValue(sbyte value)
		{
			return new ObscuredSByte(value);
		}

		public string FormatGuardedPattern(string format, IFormatProvider provider)
		{
			return InternalDecryptGuarded().ToString(format, provider);
		}

		public static ObscuredSByte CreateWrapped(sbyte value)
		{
			return new ObscuredSByte(value);
		}

		/// <summary>
		/// The cast wraps here too: -128 - 1 becomes 127.
		/// </summary>
		public static ObscuredSByte Decrement(ObscuredSByte value)
		{
			sbyte decrypted = (sbyte)(value.InternalDecrypt() - 1);
			value.hiddenValue = XorWithKeyOrDefault(decrypted, value.currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceActive)
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = true;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		public string FormatValueWithPattern(string format)
		{
			return InternalDecrypt().ToString(format);
		}

		public sbyte ReadRawValue()
		{
			return InternalDecryptAlt();
		}

		public string FormatChecked(IFormatProvider provider)
		{
			return InternalDecryptGuarded().ToString(provider);
		}

		public string FormatCheckedFlag(IFormatProvider provider)
		{
			return InternalDecryptGuarded().ToString(provider);
		}

		public int HashOfStoredValue()
		{
			return InternalDecrypt().GetHashCode();
		}

		/// <summary>
		/// Same steps as SetValueWithFake: a masked input, with the decoy armed while a detector is
		/// active.
		/// </summary>
		public void SetValueArmed(sbyte newValue)
		{
			inited = true;
			hiddenValue = newValue;
			if (currentCryptoKey == 0)
			{
				currentCryptoKey = cryptoKey;
			}
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceActive)
			{
				fakeValue = DecryptValue(newValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		/// <summary>
		/// Same as SetValue: the decoy is filled but never armed.
		/// </summary>
		public void SetValueDisarmed(sbyte newValue)
		{
			inited = true;
			hiddenValue = newValue;
			if (currentCryptoKey == 0)
			{
				currentCryptoKey = cryptoKey;
			}
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.HasActiveInstance())
			{
				fakeValue = DecryptValue(newValue, currentCryptoKey);
				fakeValueActive = false;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		public bool IsSameAsBoxed(object obj)
		{
			if (!(obj is ObscuredSByte))
			{
				return false;
			}
			return IsSameAs((ObscuredSByte)obj);
		}

		public void SetValueGuarded(sbyte newValue)
		{
			inited = true;
			hiddenValue = newValue;
			if (currentCryptoKey == 0)
			{
				currentCryptoKey = cryptoKey;
			}
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceActive)
			{
				fakeValue = DecryptValue(newValue, currentCryptoKey);
				fakeValueActive = true;
			}
			else
			{
				fakeValueActive = false;
			}
		}

		public static sbyte XorWithPlainKey(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		public string FormatGuardedPlain()
		{
			return InternalDecryptGuarded().ToString();
		}

		public sbyte ReadStoredValue()
		{
			return InternalDecrypt();
		}

		public static sbyte ToSByteStored(ObscuredSByte value)
		{
			return value.InternalDecrypt();
		}

		public static sbyte XorWithMaskKey(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		public string FormatStored()
		{
			return InternalDecrypt().ToString();
		}

		public string FormatRaw(IFormatProvider provider)
		{
			return InternalDecryptAlt().ToString(provider);
		}

		public static ObscuredSByte DecrementGuarded(ObscuredSByte value)
		{
			sbyte decrypted = (sbyte)(value.InternalDecryptGuarded() - 1);
			value.hiddenValue = XorWithKeyOrDefault(decrypted, value.currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.HasActiveInstance())
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = true;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		public static ObscuredSByte IncrementPlain(ObscuredSByte value)
		{
			sbyte decrypted = (sbyte)(value.InternalDecrypt() + 1);
			value.hiddenValue = XorWithKeyOrDefault(decrypted, value.currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceActive)
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = true;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		/// <summary>
		/// Main decrypt path behind Equals, GetHashCode, ToString and most readers. A default
		/// struct is set up to hold 0 under the shared key. Otherwise the byte is unmasked, and a
		/// decoy mismatch is reported when the detector is active, but the decrypted value is still
		/// returned.
		/// </summary>
		private sbyte InternalDecrypt()
		{
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptWithDefaultKey(0);
				fakeValue = 0;
				fakeValueActive = false;
				inited = true;
				return 0;
			}
			sbyte num = XorWithKeyOrDefault(hiddenValue, currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && num != fakeValue)
			{
				CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.Instance.OnCheatingDetected();
			}
			return num;
		}

		public static ObscuredSByte DecrementPlain(ObscuredSByte value)
		{
			sbyte decrypted = (sbyte)(value.InternalDecryptGuarded() - 1);
			value.hiddenValue = EncryptValue(decrypted, value.currentCryptoKey);
			if (CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.HasActiveInstance())
			{
				value.fakeValue = decrypted;
				value.fakeValueActive = true;
			}
			else
			{
				value.fakeValueActive = false;
			}
			return value;
		}

		/// <summary>
		/// Same as SyncKeyIfChanged, but it decrypts through InternalDecrypt.
		/// </summary>
		public void SyncKeyIfNeeded()
		{
			if (currentCryptoKey != cryptoKey)
			{
				hiddenValue = XorWithPlainKey(InternalDecrypt(), cryptoKey);
				currentCryptoKey = cryptoKey;
			}
		}

		/// <summary>
		/// UnityEngine's int Random.Range excludes its upper bound, so draws fall in -128..126
		/// before the zero check.
		/// </summary>
		public void RandomizeKeyWide()
		{
			sbyte value = InternalDecrypt();
			do
			{
				currentCryptoKey = (sbyte)UnityEngine.Random.Range(-128, 127);
			}
			while (currentCryptoKey == 0);
			hiddenValue = XorWithKeyOrDefault(value, currentCryptoKey);
		}

		/// <summary>
		/// Key 1 flips only the lowest bit: 4 becomes 5 and 5 becomes 4.
		/// </summary>
		public static sbyte XorWithKeyOne(sbyte value)
		{
			return XorWithKeyAlt(value, 1);
		}

		public string FormatPlainValue()
		{
			return InternalDecrypt().ToString();
		}

		public int HashOfRawValue()
		{
			return InternalDecryptAlt().GetHashCode();
		}

		public string FormatPattern(string format, IFormatProvider provider)
		{
			return InternalDecrypt().ToString(format, provider);
		}

		public sbyte ReadValueFinal()
		{
			SyncKeyIfNeeded();
			return hiddenValue;
		}

		public bool IsEqualBoxed(object obj)
		{
			if (!(obj is ObscuredSByte))
			{
				return false;
			}
			return IsEqualToStored((ObscuredSByte)obj);
		}

		/// <summary>
		/// Hashes the plain value, so the hash agrees with Equals even when two instances hold
		/// different keys.
		/// </summary>
		public override int GetHashCode()
		{
			return InternalDecrypt().GetHashCode();
		}

		public static sbyte XorWithKeyAlt(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		public string FormatRawPattern(string format, IFormatProvider provider)
		{
			return InternalDecryptAlt().ToString(format, provider);
		}

		public static sbyte ToSByteUnguarded(ObscuredSByte value)
		{
			return value.InternalDecrypt();
		}

		public sbyte ReadRawChecked()
		{
			return InternalDecryptAlt();
		}

		/// <summary>
		/// DecryptValue does the masking here, since XOR runs both ways.
		/// </summary>
		public void RandomizeKeyDeep()
		{
			sbyte value = InternalDecryptGuarded();
			do
			{
				currentCryptoKey = (sbyte)UnityEngine.Random.Range(119, -84);
			}
			while (currentCryptoKey == 0);
			hiddenValue = DecryptValue(value, currentCryptoKey);
		}

		public string FormatStoredPattern(string format, IFormatProvider provider)
		{
			return InternalDecryptAlt().ToString(format, provider);
		}

		/// <summary>
		/// Passes key 0 so the shared key is used. The constructor and the lazy setup in the
		/// decrypt paths rely on this.
		/// </summary>
		public static sbyte EncryptWithDefaultKey(sbyte value)
		{
			return XorWithKeyOrDefault(value, 0);
		}

		/// <summary>
		/// Same re-masking as SyncKeyIfNeeded, using XorWithKeyOrDefault.
		/// </summary>
		public void SyncKeyCopy()
		{
			if (currentCryptoKey != cryptoKey)
			{
				hiddenValue = XorWithKeyOrDefault(InternalDecrypt(), cryptoKey);
				currentCryptoKey = cryptoKey;
			}
		}

		public static sbyte XorWithRefKey(sbyte value, sbyte key)
		{
			if (key == 0)
			{
				return (sbyte)(value ^ cryptoKey);
			}
			return (sbyte)(value ^ key);
		}

		/// <summary>
		/// Same comparison as Equals: masked bytes when the keys match, decrypted values otherwise.
		/// </summary>
		public bool IsEqualToStored(ObscuredSByte other)
		{
			if (currentCryptoKey == other.currentCryptoKey)
			{
				return hiddenValue == other.hiddenValue;
			}
			return InternalDecrypt() == other.InternalDecrypt();
		}
	}
}
