namespace CodeStage.AntiCheat.Common
{
	using System;

	/// <summary>
	/// 8 raw bytes, laid over a value of the same size so its encrypted bits are stored without conversion.
	/// </summary>
	[Serializable]
	public struct ACTkByte8
	{
		public byte b1, b2, b3, b4, b5, b6, b7, b8;
	}
}
