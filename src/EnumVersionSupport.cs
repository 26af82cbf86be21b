namespace NordaVex
{
	/// <summary>
	/// Support levels of the DiaClient base passed to checkVersion, on the same scale as the plain
	/// numbers the components use (300: 7.000, 400: 8.000, 450: 9.000, 501: 11.000, 600: 14.000).
	/// </summary>
	public enum EnumVersionSupport
	{
		/// <summary>Payroll: version 11.000.</summary>
		Paie = 501,
		/// <summary>Production environments: version 13.000.</summary>
		Prinerel = 550,
	}
}
