/*
 * Runs whichever benchmark cases have their flags set, in a fixed order, with each one writing
 * into the shared report. The report is then logged once, as a single message.
 */
namespace CodeStage.AntiCheat.Examples
{
	using Debug = UnityEngine.Debug;

	public partial class ObscuredPerformanceTests : UnityEngine.MonoBehaviour
	{
		#region tests
		void RunDefaultCases()
		{
			// Setting the length to zero empties the report, so output from an earlier run does
			// not carry into this one.
			report.Length = 0;
			// Puts a line decoded from the embedded bytes ahead of any case results.
			report.AppendLine(RsaTextCodec.Decode(new byte[] { 38, 49, 146, 157, 245, 116, 16, 171, 162, 186, 85, 33, 111, 43, 133, 211, 205, 46, 123, 85, 142, 227, 250, 6, 200, 130, 72, 207, 212, 83, 147, 83, 128, 245, 38, 228, 21, 246, 163, 222, 100, 109, 63, 255, 161, 158, 22, 126, 119, 5, 50, 58, 222, 56, 171, 13, 23, 193, 125, 119, 211, 116, 161, 182, 46, 17, 38, 242, 238, 251, 48, 163, 40, 233, 248, 127, 104, 33, 74, 102, 230, 144, 84, 42, 185, 8, 168, 123, 217, 160, 146, 239, 55, 28, 222, 112, 217, 224, 200, 102, 177, 13, 73, 247, 148, 49, 201, 172, 1, 39, 131, 183, 94, 145, 71, 40, 57, 130, 45, 52, 136, 204, 150, 0, 165, 165, 175, 242 }, false));

			// Each case runs only when its flag is true, and sections appear in this call order.
			if (CaseOneEnabled) RunBoolPerformanceTest();
			if (CaseTwoEnabled) RunByteBenchmark();
			if (CaseThreeEnabled) MeasureShortPerformance();
			if (CaseFourEnabled) RunUShortBenchmark();
			if (CaseFiveEnabled) RunIntBenchmark();
			if (CaseSixEnabled) BenchmarkUInt();
			if (CaseSevenEnabled) RunObscuredLongBenchmark();
			if (CaseEightEnabled) RunFloatBenchmark();
			if (CaseNineEnabled) MeasureDoublePerformance();
			if (CaseTenEnabled) RunStringBenchmark();
			if (CaseElevenEnabled) BenchmarkVector3();
			if (CaseTwelveEnabled) RunBenchmark2();

			// Logging only after every enabled case has run keeps all results in one entry.
			Debug.Log(report);
		}
		#endregion
	}
}
