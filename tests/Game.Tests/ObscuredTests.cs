/*
 * Tests the obscured value types. Each one keeps its value in encrypted form and gives it back
 * through casts, conversions and arithmetic. While an ObscuredCheatingDetector runs, a read
 * compares the value against a plain copy and reports a mismatch through the detector's event.
 * StartDetector places a detector whose event listener counts into hits, and Tamper rewrites one
 * private field by reflection. The tests show that values made before a detector starts keep no
 * plain copy and are not reported, that honest writes and key changes are not reported, and that
 * after one detection the detector is gone, so tests with several tampered reads start a new one
 * each time.
 */
using System;
using System.Globalization;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ObscuredTests : EngineTest
    {
        /// <summary>
        /// Set as the current culture so outputs such as "1.5" or "9,223,372,036,854,775,807" do
        /// not depend on the machine's culture.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// An instance field; xUnit makes a new test object for each fact, so each count starts at
        /// 0.
        /// </summary>
        int hits;

        public ObscuredTests() { CultureInfo.CurrentCulture = Inv; }

        /// <summary>The detector as its scene holds it: a listener on its detection event; the engine starts it.</summary>
        ObscuredCheatingDetector StartDetector()
        {
            var detector = Place<ObscuredCheatingDetector>("ObscuredCheatingDetector", d =>
            {
                var detectionEvent = new UnityEngine.Events.UnityEvent();
                detectionEvent.AddListener(() => hits++);
                // The field is looked up on ActDetectorBase, the type that declares it, and it
                // gets a listener before the engine starts the detector.
                typeof(ActDetectorBase).GetField("detectionEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(d, detectionEvent);
            });
            // One frame lets the engine start the placed detector.
            Frames(1);
            return detector;
        }

        /// <summary>What a memory editor leaves: one field of the value changed from outside.</summary>
        static T Tamper<T>(T value, string field, object newValue)
        {
            // The struct is boxed once so reflection changes that box; unboxing it returns the
            // changed copy, and the caller's value is left as it was.
            object boxed = value;
            typeof(T).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(boxed, newValue);
            return (T)boxed;
        }

        [Fact]
        public void EachTypeKeepsItsValueEncryptedAndGivesItBack()
        {
            ObscuredChar c = 'a';
            // Field reads the private field; a stored value that differs from 'a' shows the char
            // is not held in plain form.
            Assert.NotEqual('a', Field<char>(c, "hiddenValue"));
            // Decrementing afterwards brings c back to 'a' for the checks that follow.
            c++; Assert.Equal('b', (char)c); c--;
            Assert.True(c.Equals((ObscuredChar)'a') && c.Equals((object)(ObscuredChar)'a') && !c.Equals((ObscuredChar)'b'));
            Assert.Equal(('a'.GetHashCode(), "a", "a"), (c.GetHashCode(), c.ToString(), c.ToFormattedStringChecked(Inv)));

            ObscuredDecimal m = 1.5m;
            Assert.NotEqual(1.5m, m.GetEncrypted());
            m++; Assert.Equal(2.5m, (decimal)m); m--;
            // Only the obscured counterpart compares equal; a boxed plain decimal does not.
            Assert.True(m.Equals((ObscuredDecimal)1.5m) && !m.Equals((object)1.5m));
            // Hash codes match those of the plain values, so each type hashes like the value it
            // holds.
            Assert.Equal((1.5m.GetHashCode(), "1.5", "1.50", "1.500"), (m.GetHashCode(), m.ToStringFormat(Inv), m.ToStringFormatted("F2"), m.ToString("F3", Inv)));
            Assert.Equal(0.25m, (decimal)(ObscuredDecimal)ObscuredFloat.FromFloatValue(0.25f));

            var d = ObscuredDouble.FromDouble(2.25);
            Assert.NotEqual(BitConverter.DoubleToInt64Bits(2.25), d.GetHiddenLong());
            Assert.Equal(3.25, ObscuredDouble.ToDouble(ObscuredDouble.Increment(d)));
            Assert.Equal(1.25, ObscuredDouble.ToDouble(ObscuredDouble.Decrement(d)));
            Assert.True(d.Equals(ObscuredDouble.FromDouble(2.25)) && d.Equals((object)ObscuredDouble.FromDouble(2.25)) && !d.Equals((object)2.25));
            Assert.Equal((2.25.GetHashCode(), "2.250"), (d.GetHashCode(), d.FormatValue("F3")));
            Assert.Equal(0.5, ObscuredDouble.ToDouble(ObscuredDouble.FromObscuredFloatChecked(ObscuredFloat.FromFloatValue(0.5f))));

            var f = ObscuredFloat.FromFloatValue(0.5f);
            Assert.NotEqual(BitConverter.SingleToInt32Bits(0.5f), f.GetHiddenBits());
            Assert.Equal((1.5f, -0.5f), (ObscuredFloat.ToFloat(ObscuredFloat.IncrementByOne(f)), ObscuredFloat.ToFloat(ObscuredFloat.DecrementByOne(f))));
            Assert.True(f.Equals(ObscuredFloat.FromFloatValue(0.5f)) && !f.Equals(ObscuredFloat.FromFloatValue(0.25f)));
            // A NumberFormatInfo with a comma separator turns 0.5 into "0,5".
            Assert.Equal((0.5f.GetHashCode(), "0.50", "0,5"), (f.GetHashCode(), f.FormatValueWithPattern("F2"), f.FormatValue(new NumberFormatInfo { NumberDecimalSeparator = "," })));

            var l = ObscuredLong.FromLong(long.MaxValue);
            Assert.NotEqual(long.MaxValue, l.GetEncryptedValue());
            // Incrementing long.MaxValue wraps to long.MinValue without throwing.
            Assert.Equal(long.MinValue, ObscuredLong.ConvertToLong(ObscuredLong.IncrementChecked(l)));
            Assert.Equal(long.MaxValue - 1, ObscuredLong.ConvertToLong(ObscuredLong.DecrementPlain(l)));
            Assert.True(l.Equals(ObscuredLong.FromLong(long.MaxValue)) && !l.Equals((object)long.MaxValue));
            Assert.Equal((long.MaxValue.GetHashCode(), "9,223,372,036,854,775,807"), (l.GetHashCode(), l.FormatStored("N0")));

            var s = ObscuredSByte.FromSByte(-128);
            Assert.NotEqual((sbyte)-128, s.GetHiddenValue());
            // -128 plus one is -127, and -128 minus one wraps to 127.
            Assert.Equal(((sbyte)-127, (sbyte)127), (ObscuredSByte.ToSByte(ObscuredSByte.IncrementPlain(s)), ObscuredSByte.ToSByte(ObscuredSByte.Decrement(s))));
            Assert.True(s.Equals(ObscuredSByte.FromSByte(-128)) && !s.Equals(ObscuredSByte.FromSByte(0)));
            Assert.Equal(("-128", "-0128", "-128"), (s.ToString(), s.FormatValueWithPattern("D4"), s.FormatValue(Inv)));

            var u = ObscuredULong.WrapULong(0);
            Assert.NotEqual(0UL, u.GetEncryptedValue());
            // 0 plus one is 1, and 0 minus one wraps to ulong.MaxValue.
            Assert.Equal((1UL, ulong.MaxValue), (ObscuredULong.ToULongDecrypted(ObscuredULong.Increment(u)), ObscuredULong.ToULongDecrypted(ObscuredULong.Decrement(u))));
            Assert.True(u.Equals(ObscuredULong.WrapULong(0)) && !u.Equals(ObscuredULong.WrapULong(1)) && !u.IsDifferentObject(ObscuredULong.WrapULong(0)) && u.IsDifferentObject(ObscuredULong.WrapULong(1)));
            Assert.Equal(("0", "0.0"), (u.ToString(), u.ToString("F1", Inv)));

            ObscuredVector2Int v = new Vector2Int(3, -4);
            // The exported raw x is encrypted, so it does not equal 3.
            Assert.NotEqual(3, v.ExportRaw().x);
            Assert.Equal((3, -4, 3, -4), (v.x, v.y, v[0], v[1]));
            // Index 1 sets y and the x property sets x, which gives (5, 7).
            v[1] = 7; v.x = 5;
            Assert.Equal(new Vector2(5, 7), (Vector2)v);
            Assert.Equal((new Vector2Int(5, 7).GetHashCode(), "(5, 7)"), (v.GetHashCode(), v.ToString()));
            Assert.Equal(new Vector2Int(1, 2), new ObscuredVector2Int(1, 2).GetDecryptedValue());
            // Another index stops at the hidden message of its exception (ObscuredVector2Int.cs:115 and :124).
            Assert.ThrowsAny<Exception>(() => v[2]);
            Assert.ThrowsAny<Exception>(() => v[-1] = 0);
        }

        [Fact]
        public void DefaultObscuredLongReadsZeroOnEveryPathAndKeepsWhatIsWrittenNext()
        {
            StartDetector();
            // Every read path is called twice on a never-set value, so the second call sees
            // whatever the first left behind; none of them is reported while the detector runs.
            ObscuredLong one = default, flagged = default, unmarked = default, chk = default;
            Assert.Equal((0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L), (one.GetValueSafe(), one.GetValueSafe(), flagged.GetValueChecked(), flagged.GetValueChecked(),
                unmarked.GetValueLocal(), unmarked.GetValueLocal(), chk.GetValueUnchecked(), chk.GetValueUnchecked()));
            Assert.Equal(1L, ObscuredLong.ToLongDirect(ObscuredLong.IncrementValue(default)));
            Assert.Equal(0, hits);
        }

        [Fact]
        public void ObscuredLongIsUnequalToNullAndOtherTypes()
        {
            var l = ObscuredLong.FromLong(3);
            // A value of 3 does not equal null, a boxed long 3, the string "3" or a boxed int 3.
            Assert.False(l.EqualsBoxedValue(null) || l.EqualsBoxedTrue(3L) || l.EqualsBoxedLoose("3") || l.EqualsBoxedAlt(3));
        }

        [Fact]
        public void ObscuredLongKeepsAssignedRawValuesAndItsOwnKey()
        {
            Assert.Equal((ObscuredLong.Encrypt(5), 5L), (ObscuredLong.EncryptDefaultAlt(5), ObscuredLong.DecryptAsZero(ObscuredLong.Encrypt(5))));

            // Raw values assigned and random keys set while no detector runs; then a detector starts and the shared key
            // changes: each value reads back, and none is reported.
            ObscuredLong reset = default, initialized = default, value = default, plain = default;
            reset.AssignAndReset(ObscuredLong.Encrypt(7)); initialized.AssignInitialized(ObscuredLong.Encrypt(8)); value.AssignValue(ObscuredLong.Encrypt(9)); plain.AssignPlain(ObscuredLong.Encrypt(10));
            var keyed = new ObscuredLong[2000];
            // 2000 values each get a fresh random key, so the check covers many keys instead of
            // one.
            for (int i = 0; i < keyed.Length; i++) { keyed[i] = ObscuredLong.FromLong(5); keyed[i].RandomizeKeyThird(); }
            StartDetector();
            // The shared key changes after the values exist, and each one still decrypts; the
            // finally block puts back 444442, the key the late read in the tamper test depends on.
            ObscuredLong.SetCryptoKey(1);
            try
            {
                Assert.Equal((7L, 8L, 9L, 10L), (ObscuredLong.ConvertToLong(reset), ObscuredLong.ConvertToLong(initialized), ObscuredLong.ConvertToLong(value), ObscuredLong.ConvertToLong(plain)));
                Assert.All(keyed, k => Assert.Equal(5L, ObscuredLong.ConvertToLong(k)));
                Assert.Equal(0, hits);
            }
            finally { ObscuredLong.SetCryptoKey(444442); }
        }

        [Fact]
        public void ObscuredLongStepsKeepAPlainCopyOnlyWhileADetectorRuns()
        {
            var steps = new Func<ObscuredLong, ObscuredLong>[]
            {
                ObscuredLong.SubtractZero, ObscuredLong.DecrementValue, ObscuredLong.IncrementValue, ObscuredLong.SubtractZeroAlt, ObscuredLong.IncrementRefreshed,
                ObscuredLong.AddZero, ObscuredLong.DecrementRefreshed, ObscuredLong.DecrementFake,
                v => { v.AssignPlain(ObscuredLong.Encrypt(5)); return v; }, v => { v.AssignInitialized(ObscuredLong.Encrypt(5)); return v; },
            };
            // Made while no detector runs, read after one starts: nothing is reported.
            var early = Array.ConvertAll(steps, s => s(ObscuredLong.FromLong(2)));
            StartDetector();
            // Starting from 2: SubtractZero 2, DecrementValue 1, IncrementValue 3, SubtractZeroAlt
            // 2, IncrementRefreshed 3, AddZero 2, DecrementRefreshed 1, DecrementFake 1, and the
            // two assignments 5 each.
            Assert.Equal(new[] { 2L, 1L, 3L, 2L, 3L, 2L, 1L, 1L, 5L, 5L }, Array.ConvertAll(early, ObscuredLong.ConvertToLong));
            Assert.Equal(0, hits);

            // Made while it runs: a plain copy written from outside is reported.
            for (int i = 0; i < steps.Length; i++)
            {
                // The detector is gone after each detection, so every later step starts a new one.
                if (i > 0) StartDetector();
                // Each step starts from a default value; setting fakeValue to 9 makes the next
                // read see a mismatch.
                ObscuredLong.ConvertToLong(Tamper(steps[i](default), "fakeValue", 9L));
                Assert.Equal(i + 1, hits);
            }
        }

        [Fact]
        public void NewRandomKeyKeepsTheValueAndRawFormRoundTrips()
        {
            StartDetector();

            ObscuredChar c = 'x'; c.RandomizeKeyFull();
            var c2 = default(ObscuredChar); c2.SetEncrypted(c.GetEncrypted());
            // Even after a random key, GetEncrypted equals EncryptChar('x'), so SetEncrypted on a
            // fresh value reads it back as 'x'.
            Assert.Equal(('x', 'x', ObscuredChar.EncryptChar('x')), ((char)c, (char)c2, c.GetEncrypted()));

            ObscuredDecimal m = -7.25m; m.RandomizeKey();
            var m2 = default(ObscuredDecimal); m2.SetEncrypted(m.GetEncrypted());
            Assert.Equal((-7.25m, -7.25m, -7.25m), ((decimal)m, (decimal)m2, ObscuredDecimal.DecryptDefault(m.GetEncrypted())));
            Assert.Equal(ObscuredDecimal.EncryptDefault(-7.25m), m.GetEncrypted());

            var d = ObscuredDouble.FromDouble(Math.PI); d.RandomizeCryptoKey();
            var d2 = default(ObscuredDouble); d2.SetEncryptedLongAndMark(d.GetHiddenLong());
            Assert.Equal((Math.PI, Math.PI, Math.PI), (ObscuredDouble.ToDouble(d), ObscuredDouble.ToDouble(d2), ObscuredDouble.DecryptLong(ObscuredDouble.EncryptDoubleBitsWithKey(Math.PI))));
            Assert.Equal(ObscuredDouble.EncryptDoubleBitsWithKey(Math.PI), d.GetHiddenLong());

            var f = ObscuredFloat.FromFloatValue(-3.5f); f.RandomizeKey();
            var f2 = default(ObscuredFloat); f2.SetRawBitsChecked(f.GetHiddenBits());
            Assert.Equal((-3.5f, -3.5f, -3.5f), (ObscuredFloat.ToFloat(f), ObscuredFloat.ToFloat(f2), ObscuredFloat.DecryptFloat(ObscuredFloat.XorFloatBitsDefault(-3.5f))));
            Assert.Equal(ObscuredFloat.XorFloatBitsDefault(-3.5f), f.GetHiddenBits());

            var l = ObscuredLong.FromLong(-42); l.RandomizeKeyNonZero();
            var l2 = default(ObscuredLong); l2.AssignWithFlag(l.GetEncryptedValue());
            Assert.Equal((-42L, -42L, -42L), (ObscuredLong.ConvertToLong(l), ObscuredLong.ConvertToLong(l2), ObscuredLong.DecryptDefault(l.GetEncryptedValue())));
            Assert.Equal(ObscuredLong.Encrypt(-42), l.GetEncryptedValue());

            var s = ObscuredSByte.FromSByte(99); s.RandomizeKeyWide();
            var s2 = default(ObscuredSByte); s2.SetValueGuarded(s.GetHiddenValue());
            Assert.Equal(((sbyte)99, (sbyte)99, ObscuredSByte.EncryptWithDefaultKey(99)), (ObscuredSByte.ToSByte(s), ObscuredSByte.ToSByte(s2), s.GetHiddenValue()));

            var u = ObscuredULong.WrapULong(ulong.MaxValue); u.RefreshKey();
            var u2 = default(ObscuredULong); u2.AssignWithFakeFromValue(u.GetEncryptedValue());
            Assert.Equal((ulong.MaxValue, ulong.MaxValue, ulong.MaxValue), (ObscuredULong.ToULongDecrypted(u), ObscuredULong.ToULongDecrypted(u2), ObscuredULong.DecryptPlain(u.GetEncryptedValue())));
            // EncryptRaw and EncryptPlain give the same raw form for ulong.MaxValue.
            Assert.Equal((ObscuredULong.EncryptPlain(ulong.MaxValue), ObscuredULong.EncryptPlain(ulong.MaxValue)), (u.GetEncryptedValue(), ObscuredULong.EncryptRaw(ulong.MaxValue)));

            ObscuredVector2Int v = new Vector2Int(-1, 9); v.RandomizeKeyFull();
            var v2 = default(ObscuredVector2Int); v2.SetEncrypted(v.ExportRaw());
            Assert.Equal((new Vector2Int(-1, 9), new Vector2Int(-1, 9)), ((Vector2Int)v, (Vector2Int)v2));
            Assert.Equal(new Vector2Int(-1, 9), ObscuredVector2Int.DecryptVectorNoKey(ObscuredVector2Int.EncryptVectorDefault(new Vector2Int(-1, 9))));
            // A vector encrypted with an explicit key of 77 decrypts with that same key.
            Assert.Equal(new Vector2Int(-1, 9), ObscuredVector2Int.DecryptVectorWithKey(ObscuredVector2Int.Encrypt(-1, 9, 77), 77));

            // Honest changes under the detector are never reported.
            Assert.Equal(0, hits);
            // With nothing reported, the detector is still active.
            Assert.True(ObscuredCheatingDetector.IsInstanceActive);
        }

        [Fact]
        public void ULongDefaultValueReadsZeroOnEveryPath()
        {
            // GetValueSynced and ToStringLazyFormat are called for their effect on the value, and
            // their results are dropped.
            var synced = default(ObscuredULong); synced.GetValueSynced();
            var lazy = default(ObscuredULong); lazy.ToStringLazyFormat(null);
            Assert.Equal((0UL, 0UL, "0"), (synced.GetValue(), ObscuredULong.ToULongSynced(default), default(ObscuredULong).FormatValue()));
            // After formatting, the default value's raw form is that of 0, and decrementing a
            // default value wraps to ulong.MaxValue.
            Assert.Equal((ObscuredULong.EncryptPlain(0), ulong.MaxValue), (lazy.GetEncryptedValue(), ObscuredULong.ToULongDecrypted(ObscuredULong.DecrementRaw(default))));
        }

        [Fact]
        public void ULongRawValueAssignedKeepsItAndItsDecoyFollowsTheDetector()
        {
            var raw = ObscuredULong.EncryptPlain(5);
            // Set while no detector runs, read once one does: no plain copy was kept, so nothing is reported.
            ObscuredULong a = ObscuredULong.WrapULong(1), b = a, c = a, d = a;
            a.AssignValue(raw); b.AssignDetectedValue(raw); c.AssignUninitialized(raw); d.AssignUninitializedDetected(raw);
            StartDetector();
            Assert.Equal((5UL, 5UL, 5UL, 5UL), (a.GetValue(), b.GetValue(), c.GetValue(), d.GetValue()));
            // Never-set values (key 0) set while it runs.
            ObscuredULong e = default, f = default;
            e.AssignValue(raw); f.AssignWithFakeUpdate(raw);
            Assert.Equal((5UL, 5UL, 0), (e.GetValue(), f.GetValue(), hits));
        }

        [Fact]
        public void TamperedValueFiresTheCallbackAndUntouchedOrTolerableOnesDoNot()
        {
            StartDetector();
            // Small gaps are tolerated: 1 against 1.00005f and 1 against 1.0000005 are not
            // reported, and the reads return 1, not the changed copy.
            var f = Tamper(ObscuredFloat.FromFloatValue(1f), "fakeValue", 1.00005f);
            var d = Tamper(ObscuredDouble.FromDouble(1), "fakeValue", 1.0000005);
            Assert.Equal((1f, 1.0), (ObscuredFloat.ToFloat(f), ObscuredDouble.ToDouble(d)));
            Assert.Equal(0, hits);

            // Char, long and sbyte get a changed hiddenValue, the rest a changed fakeValue; the
            // float and double cases use 1.001, which is past the tolerance shown above.
            var reads = new Func<object>[]
            {
                () => (char)Tamper<ObscuredChar>('a', "hiddenValue", 'z'),
                () => (decimal)Tamper<ObscuredDecimal>(1m, "fakeValue", 2m),
                () => ObscuredDouble.ToDouble(Tamper(ObscuredDouble.FromDouble(1), "fakeValue", 1.001)),
                () => ObscuredFloat.ToFloat(Tamper(ObscuredFloat.FromFloatValue(1), "fakeValue", 1.001f)),
                () => ObscuredLong.ConvertToLong(Tamper(ObscuredLong.FromLong(1), "hiddenValue", 2L)),
                () => ObscuredSByte.ToSByte(Tamper(ObscuredSByte.FromSByte(1), "hiddenValue", (sbyte)2)),
                () => ObscuredULong.ToULongDecrypted(Tamper(ObscuredULong.WrapULong(1), "fakeValue", 2UL)),
                () => Tamper<ObscuredVector2Int>(new Vector2Int(1, 2), "fakeValue", new Vector2Int(1, 3)).y,
                () => (Vector2Int)Tamper<ObscuredVector2Int>(new Vector2Int(1, 2), "fakeValue", new Vector2Int(0, 2)),
            };
            for (int i = 0; i < reads.Length; i++)
            {
                if (i > 0) StartDetector();
                reads[i]();
                // The detector disposes itself after a detection (autoDispose), so reads no longer check.
                Assert.Equal((i + 1, false), (hits, ObscuredCheatingDetector.IsInstanceActive));
            }

            // Values made while no detector runs keep no plain copy and are never reported.
            var late = Tamper(ObscuredLong.FromLong(5), "hiddenValue", 6L);
            StartDetector();
            // The changed hidden 6 is decrypted with the shared key, giving 6 ^ 444442, and hits
            // stays at the count from the loop.
            Assert.Equal((6L ^ 444442L, reads.Length), (ObscuredLong.ConvertToLong(late), hits));
        }

        [Fact]
        public void DefaultValuesReadAsZeroOnEveryPathAndCompareAsZero()
        {
            var d = ObscuredDouble.FromDouble(2);
            var set = default(ObscuredDouble); set.SetEncryptedLong(d.GetHiddenLong());
            var shown = default(ObscuredDouble);
            var formatted = default(ObscuredDouble);
            // The raw long taken from 2 reads 2, and never-set values read and format as 0.
            Assert.Equal((2d, "0", 0d, "0", 0d), (set.ReadDouble(), shown.ToDisplayString(), shown.ReadDouble(), formatted.FormatWithProvider(Inv), formatted.ReadDouble()));
            // Both object comparisons are false, for null and for a boxed 2.0.
            Assert.False(d.EqualsObjectLenient(null) || d.EqualsObjectPermissive(2d));

            var s = default(ObscuredSByte);
            Assert.Equal(((sbyte)0, (sbyte)0), (s.ReadRawValue(), ObscuredSByte.ToSByte(s)));
            var zero = ObscuredSByte.FromSByte(0);
            // A default sbyte equals FromSByte(0) under all four comparisons, so its untouched
            // state counts as zero.
            Assert.True(default(ObscuredSByte).Equals(zero) && default(ObscuredSByte).IsSameAs(zero) && default(ObscuredSByte).IsEqualToValue(zero) && default(ObscuredSByte).IsEqualToStored(zero));
            // Null, a boxed int 0 and a boxed null never equal an obscured zero.
            Assert.False(zero.IsSameObject(null) || zero.IsSameAsOther(0) || zero.IsSameAsBoxed(null));

            Assert.True(default(ObscuredChar).Equals((ObscuredChar)'\0'));
        }

        [Fact]
        public void SByteStepsTakenWithoutADetectorAreNotReportedOnceItStarts()
        {
            var five = ObscuredSByte.FromSByte(5);
            var withFake = default(ObscuredSByte); withFake.SetValueWithFake(five.GetHiddenValue());
            // All five are made before the detector starts, so none of them keeps a plain copy.
            var made = new[] { ObscuredSByte.UnaryPlus(five), ObscuredSByte.SubtractZeroAlt(five), ObscuredSByte.SubtractZero(five), ObscuredSByte.DecrementPlain(five), withFake };
            StartDetector();
            foreach (var value in made) ObscuredSByte.ToSByte(value);
            Assert.Equal(0, hits);

            // Under the detector the step keeps its plain copy, so a changed hidden value is reported.
            ObscuredSByte.ToSByte(Tamper(ObscuredSByte.UnaryPlus(five), "hiddenValue", (sbyte)0));
            Assert.Equal(1, hits);
        }

        [Fact]
        public void RawValueSetOverALiveValueUnderTheDetectorIsNoCheat()
        {
            StartDetector();
            var d = ObscuredDouble.FromDouble(1);
            d.SetEncryptedLongAndMark(ObscuredDouble.FromDouble(100).GetHiddenLong()); d.SetEncryptedLong(ObscuredDouble.FromDouble(2).GetHiddenLong());
            sbyte hundred = ObscuredSByte.FromSByte(100).GetHiddenValue(), one = ObscuredSByte.FromSByte(1).GetHiddenValue();
            var s = ObscuredSByte.FromSByte(1);
            // The last write, SetValueDisarmed(one), decides the read: 1.
            s.SetValueGuarded(hundred); s.SetValueArmed(one); s.SetValueWithFake(hundred); s.SetValue(one);
            s.SetValueArmed(hundred); s.SetValueDisarmed(one);
            ObscuredVector2Int v = new Vector2Int(1, 2);
            v.SetEncrypted(((ObscuredVector2Int)new Vector2Int(5, 6)).ExportRaw());
            long lOne = ObscuredLong.FromLong(1).GetEncryptedValue(), lTwo = ObscuredLong.FromLong(2).GetEncryptedValue();
            var l = ObscuredLong.FromLong(1);
            // The last write is AssignInitialized(lTwo), so l reads 2.
            l.AssignWithFlag(lTwo); l.AssignValue(lOne); l.AssignPlain(lTwo); l.AssignAndReset(lOne); l.AssignInitialized(lTwo);
            ulong uOne = ObscuredULong.WrapULong(1).GetEncryptedValue(), uTwo = ObscuredULong.WrapULong(2).GetEncryptedValue();
            var u = ObscuredULong.WrapULong(1);
            // The last write is AssignWithFakeUpdate(uOne), so u reads 1.
            u.AssignUninitializedDetected(uTwo); u.AssignValue(uOne); u.AssignUninitialized(uTwo); u.AssignDetectedValue(uOne); u.AssignWithFakeFromValue(uTwo); u.AssignWithFakeUpdate(uOne);
            // Each value reads its last write, and none of these raw writes counts as a detection.
            Assert.Equal((2d, (sbyte)1, new Vector2Int(5, 6), 2L, 1UL, 0), (ObscuredDouble.ToDouble(d), ObscuredSByte.ToSByte(s), (Vector2Int)v, ObscuredLong.ConvertToLong(l), ObscuredULong.ToULongDecrypted(u), hits));
        }

        [Fact]
        public void DetectorStartsFromItsSceneOnlyWithSomethingToNotify()
        {
            // Auto start from the scene with no callback and no event listener: it turns itself off.
            var detector = Place<ObscuredCheatingDetector>("ObscuredCheatingDetector");
            Frames(1);
            // With nothing to notify, the detector is not active and its component is disabled.
            Assert.False(ObscuredCheatingDetector.IsInstanceActive || detector.enabled);

            // With a listener on its event it starts from the scene and reports through the event, then disposes.
            Engine.Reset();
            var withEvent = StartDetector();
            Assert.True(ObscuredCheatingDetector.IsInstanceActive);
            // A changed copy of 3 against a value of 1 is reported when it is read.
            ObscuredLong.ConvertToLong(Tamper(ObscuredLong.FromLong(1), "fakeValue", 3L));
            Frames(1);
            Assert.Equal((1, false), (hits, ObscuredCheatingDetector.IsInstanceActive));
            // UnityEngine.Object overloads ==, so a destroyed component compares equal to null.
            Assert.True(withEvent == null && ObscuredCheatingDetector.Instance == null);
        }

        [Fact]
        public void Vector2IntComponentsFollowTheValuesOwnKeyAndADefaultValue()
        {
            StartDetector();
            ObscuredVector2Int v = new Vector2Int(1, 2);
            v.RandomizeKeyFull();
            // After a random key, the component setters still give (10, 20).
            v.x = 10; v[1] = 20;
            Assert.Equal(new Vector2Int(10, 20), (Vector2Int)v);

            var dv = default(ObscuredVector2Int);
            Assert.Equal(0, dv.y);
            var dw = default(ObscuredVector2Int);
            // Setting x on a never-set vector leaves y at 0, giving (7, 0).
            dw.x = 7;
            Assert.Equal(new Vector2Int(7, 0), (Vector2Int)dw);
            Assert.Equal(0, hits);
        }
    }
}
