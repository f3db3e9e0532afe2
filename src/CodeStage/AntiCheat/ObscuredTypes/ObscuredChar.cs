using System;
using System.Runtime.InteropServices;
using CodeStage.AntiCheat.Detectors;

// ReSharper disable once CheckNamespace
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Drop in replacement for the standard char value. Provides protection against memory cheating tools.
    /// </summary>
    /// Encrypted value stored in memory instead of the real one.
    /// <para>If it will be modified, fake value will be written as a real one and you can catch such situation.</para>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct ObscuredChar : IEquatable<ObscuredChar>
    {
        private static char cryptoKey = '—';
        private char currentCryptoKey;
        private char hiddenValue;
        private bool inited;

        // fake value
        private char fakeValue;
        private bool fakeValueActive;
        
        private ObscuredChar(char value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = EncryptChar(value);
            // fake value logic to prevent using old hacks
            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                fakeValue = value;
                fakeValueActive = true;
            }
            else
            {
                fakeValue = '\0';
                fakeValueActive = false;
            }
            inited = true;
        }

        /// <summary>
        /// A default(ObscuredChar) never ran the constructor, so on first read it is set up to hold
        /// '\0' under the global key. Any read may report cheating when the hidden value no longer
        /// matches the fake copy.
        /// </summary>
        char InternalDecrypt()
        {
            if (!inited)
            {
                currentCryptoKey = cryptoKey;
                hiddenValue = EncryptChar('\0');
                fakeValue = '\0';
                fakeValueActive = false;
                inited = true;
            }

            // Decrypts with the instance's own key, so changing the global key later does not
            // break values that were already stored.
            var decrypted = EncryptChar(hiddenValue, currentCryptoKey);

            // fake value logic
            if (ObscuredCheatingDetector.IsInstanceActive && fakeValueActive && decrypted != fakeValue)
                ObscuredCheatingDetector.Instance.OnCheatingDetected();
            
            return decrypted;
        }

        /// <summary>
        /// Re-encrypts the value of this instance with a new random crypto key.
        /// </summary>
        public void RandomizeKeyFull()
        {
            var decrypted = InternalDecrypt();
            // Range with int bounds excludes the maximum, so the key is 1..65534 and never 0,
            // which would silently mean the global key.
            currentCryptoKey = (char)UnityEngine.Random.Range(1, 65535);
            hiddenValue = EncryptChar(decrypted, currentCryptoKey);
        }

        /// <summary>
        /// Use it for any ObscuredChar compatible assignments.
        /// </summary>
        public char GetDecryptedChar()
        {
            return InternalDecrypt();
        }

        /// <summary>
        /// SetEncrypted and GetEncrypted methods provide direct access
        /// to underlying encrypted value, i.e. allows to modify it avoiding cryptography.<br/>
        /// You need to make sure that encrypted value always has correct cryptokey.
        /// </summary>
        /// <param name="newEncryptedValue">Encrypted value, which should be written.</param>
        public void SetEncrypted(char newEncryptedValue)
        {
            inited = true;
            hiddenValue = newEncryptedValue;

            // An instance that has never had a key takes the global one, so the decrypt below and
            // later reads use the same key.
            if (currentCryptoKey == 0)
                currentCryptoKey = cryptoKey;

            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                // The fake copy is the decrypted form of the new value, so later reads compare
                // equal unless memory is changed again.
                fakeValue = EncryptChar(newEncryptedValue, currentCryptoKey);
                fakeValueActive = true;
            }
            else
            {
                fakeValueActive = false;
            }
        }

        /// <summary>
        /// Re-encrypts the value stored in memory with the current crypto key
        /// and returns the encrypted value.
        /// </summary>
        /// <returns>The encrypted value of ObscuredChar.</returns>
        public char GetEncrypted()
        {
            SyncCryptoKey();
            return hiddenValue;
        }

        /// <summary>
        /// Re-encrypts the value with the current global crypto key
        /// if this instance uses another one.
        /// </summary>
        public void SyncCryptoKey()
        {
            // Decrypt must happen before currentCryptoKey is replaced, or the old hidden value
            // would be decoded with the new key.
            if (currentCryptoKey != cryptoKey)
            {
                // ReSharper disable once InconsistentNaming
                var _decrypted = InternalDecrypt();
                hiddenValue = EncryptChar(_decrypted, cryptoKey);
                currentCryptoKey = cryptoKey;
            }
        }

        /// <summary>
        /// Implicit conversion to standard char.
        /// </summary>
        public static implicit operator char(ObscuredChar value)
        {
            return value.InternalDecrypt();
        }

        /// <summary>
        /// Implicit conversion from standard char to ObscuredChar
        /// </summary>
        public static implicit operator ObscuredChar(char value)
        {
            return new ObscuredChar(value);
        }

        /// <summary>
        /// Pre-increment operator.
        /// </summary>
        public static ObscuredChar operator ++(ObscuredChar input)
        {
            var decrypted = (char)(input.InternalDecrypt() + 1);
            input.hiddenValue = EncryptChar(decrypted, input.currentCryptoKey);

            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                input.fakeValue = decrypted;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }

            return input;
        }
        
        /// <summary>
        /// Pre-decrement operator.
        /// </summary>
        public static ObscuredChar operator --(ObscuredChar input)
        {
            var decrypted = (char)(input.InternalDecrypt() - 1);
            input.hiddenValue = EncryptChar(decrypted, input.currentCryptoKey);

            if (ObscuredCheatingDetector.IsInstanceActive)
            {
                input.fakeValue = decrypted;
                input.fakeValueActive = true;
            }
            else
            {
                input.fakeValueActive = false;
            }

            return input;
        }
        
        /// <summary>
        /// Checks whether the other instance holds the same value as this instance.
        /// </summary>
        public bool Equals(ObscuredChar other)
        {
            // With the same key, equal hidden values mean equal real values, so no decrypt is
            // needed.
            if (currentCryptoKey == other.currentCryptoKey)
                return this.hiddenValue == other.hiddenValue;

            // Different keys: compare the decrypted values instead.
            return InternalDecrypt() == other.InternalDecrypt();
        }
        
        /// <summary>
        /// Encrypts real char val to hidden char val using cryptoKey.
        /// </summary>
        /// <param name="value">Real char value to encrypt.</param>
        public static char EncryptChar(char value)
        {
            return EncryptChar(value, cryptoKey);
        }

        /// <summary>
        /// Encrypts or decrypts char val using the given key, or cryptoKey if the key is zero.
        /// </summary>
        public static char EncryptChar(char value, char key)
        {
            if (key == 0)
                return (char)(value ^ cryptoKey);

            return (char)(value ^ key);
        }

        /// <summary>
        /// Sets new global crypto key.
        /// </summary>
        public static void SetCryptoKey(char newKey)
        {
            cryptoKey = newKey;
        }
        
        /// <summary>
        /// Checks whether the object is an ObscuredChar with the same value as this instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ObscuredChar && Equals((ObscuredChar)obj);
        }

        public override string ToString()
        {
            return InternalDecrypt().ToString();
        }

        public string ToFormattedStringChecked(IFormatProvider provider)
        {
            return InternalDecrypt().ToString(provider);
        }

        /// <summary>
        /// Hashes the decrypted value so instances that are equal under different keys give the
        /// same hash, as Equals requires.
        /// </summary>
        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }
    }
}
