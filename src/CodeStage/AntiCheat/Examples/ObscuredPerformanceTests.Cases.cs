/*
 * Times a simple update repeated Iterations times on plain values and, for int, long, float and
 * double, the same update made by decrypting, changing and re-encrypting an obscured value. Each
 * case keeps its value in locals captured by lambdas, so the value carries over between
 * iterations. It passes the lambdas to Measure, which adds one line per type to the shared report.
 * Cases with no obscured lambda record only the plain time.
 */
namespace CodeStage.AntiCheat.Examples
{
	using System;
	using System.Diagnostics;
	using System.Text;
	using CodeStage.AntiCheat.ObscuredTypes;

	/// <summary>
	/// The benchmark cases: each times reads and writes of an obscured type against its plain type, where
	/// the project holds that obscured type.
	/// </summary>
	public partial class ObscuredPerformanceTests
	{
		private const int Iterations = 100000;

		public bool CaseOneEnabled = true;
		public bool CaseTwoEnabled = true;
		public bool CaseThreeEnabled = true;
		public bool CaseFourEnabled = true;
		public bool CaseFiveEnabled = true;
		public bool CaseSixEnabled = true;
		public bool CaseSevenEnabled = true;
		public bool CaseEightEnabled = true;
		public bool CaseNineEnabled = true;
		public bool CaseTenEnabled = true;
		public bool CaseElevenEnabled = true;
		public bool CaseTwelveEnabled = true;

		private readonly StringBuilder report = new StringBuilder();

		private void Start()
		{
			RunDefaultCases();
		}

		/// <summary>
		/// Appends the time of the plain loop and, when there is one, of the obscured loop.
		/// </summary>
		private void Measure(string title, Action plain, Action obscured)
		{
			// The plain elapsed time is read before anything is appended, so building the report
			// is not counted.
			var clock = Stopwatch.StartNew();
			for (var i = 0; i < Iterations; i++) plain();
			var plainMs = clock.ElapsedMilliseconds;
			report.Append(title).Append(": plain ").Append(plainMs).Append(" ms");

			if (obscured == null)
			{
				report.AppendLine(", no obscured type in the project");
				return;
			}

			// Restart zeroes the clock, so the obscured time excludes the plain loop. A report
			// line looks like "int: plain 3 ms, obscured 12 ms".
			clock.Restart();
			for (var i = 0; i < Iterations; i++) obscured();
			report.Append(", obscured ").Append(clock.ElapsedMilliseconds).AppendLine(" ms");
		}

		private void RunBoolPerformanceTest()
		{
			var value = false;
			Measure("bool", () => value = !value, null);
		}

		private void RunByteBenchmark()
		{
			byte value = 0;
			// In the default unchecked context the byte wraps from 255 to 0, so the loop never
			// throws.
			Measure("byte", () => value++, null);
		}

		private void MeasureShortPerformance()
		{
			short value = 0;
			Measure("short", () => value++, null);
		}

		private void RunUShortBenchmark()
		{
			ushort value = 0;
			Measure("ushort", () => value++, null);
		}

		private void RunIntBenchmark()
		{
			int value = 0, hidden = ObscuredInt.Encrypt(0, 0);
			// Each obscured iteration performs a full decrypt, add and encrypt, and the result is
			// written back to the captured hidden.
			Measure("int", () => value++, () => hidden = ObscuredInt.Encrypt(ObscuredInt.Decrypt(hidden, 0) + 1, 0));
		}

		private void BenchmarkUInt()
		{
			uint value = 0;
			Measure("uint", () => value++, null);
		}

		private void RunObscuredLongBenchmark()
		{
			long value = 0;
			var hidden = ObscuredLong.FromLong(0);
			Measure("long", () => value++, () => hidden = ObscuredLong.FromLong(ObscuredLong.ToLong(hidden) + 1));
		}

		private void RunFloatBenchmark()
		{
			float value = 0;
			var hidden = ObscuredFloat.FromFloatValue(0);
			Measure("float", () => value++, () => hidden = ObscuredFloat.FromFloatValue(ObscuredFloat.ToFloat(hidden) + 1));
		}

		private void MeasureDoublePerformance()
		{
			double value = 0;
			var hidden = ObscuredDouble.FromDouble(0);
			Measure("double", () => value++, () => hidden = ObscuredDouble.FromDouble(ObscuredDouble.ToDouble(hidden) + 1));
		}

		private void RunStringBenchmark()
		{
			var value = "";
			// The string is reset once its length passes 8, so it cycles through lengths 0 to 9
			// and never grows large.
			Measure("string", () => value = value.Length > 8 ? "" : value + "a", null);
		}

		private void BenchmarkVector3()
		{
			var value = UnityEngine.Vector3.zero;
			// The captured Vector3 is a variable, so incrementing its field changes it in place.
			Measure("Vector3", () => value.x++, null);
		}

		/// <summary>
		/// The twelfth case names no type.
		/// </summary>
		private void RunBenchmark2()
		{
			report.AppendLine("case 12: no type named");
		}
	}
}
