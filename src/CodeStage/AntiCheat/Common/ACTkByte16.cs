namespace CodeStage.AntiCheat.Common
{
	using System;

	/// <summary>
	/// 16 raw bytes, laid over a value of the same size so its encrypted bits are stored without conversion.
	/// </summary>
	[Serializable]
	public struct ACTkByte16
	{
		public byte b1, b2, b3, b4, b5, b6, b7, b8, b9, b10, b11, b12, b13, b14, b15, b16;
	}
}
