namespace CodeStage.AntiCheat.Common
{
	using System;

	/// <summary>
	/// 4 raw bytes, laid over a value of the same size so its encrypted bits are stored without conversion.
	/// </summary>
	[Serializable]
	public struct ACTkByte4
	{
		public byte b1, b2, b3, b4;
	}
}
