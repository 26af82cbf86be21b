namespace NordaVex
{
	/// <summary>
	/// Minimum support levels of the DiaClient base (parameter DIACLIENT/NIVEAU) checked by checkVersion:
	/// 501 is version 11.000 (as Meg checks it), 600 is version 14.000.
	/// </summary>
	public enum EnumVersionSupport
	{
		Paie = 501,
		Prinerel = 550,
	}
}
