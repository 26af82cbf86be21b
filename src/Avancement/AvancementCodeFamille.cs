/*
 * Wraps a BRIDATOEnrAvcproductionfamille record behind IACDAvancementCodeFamille, with each
 * property reading and writing one field; Code is upper-cased on write, so a null Code throws.
 */
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;

namespace NordaVex.Avancement
{
	/// <summary>
	/// Famille de production
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AvancementCodeFamille : IACDAvancementCodeFamille
	{
		internal BRIDATOEnrAvcproductionfamille codefamille;

		public AvancementCodeFamille()
		{
			// Each instance owns its own new, empty family record.
			this.codefamille = new BRIDATOEnrAvcproductionfamille();
		}

		#region Implémentation de IACDAvancementCodeFamille

		public string Code
		{
			get => this.codefamille.sCode;
			set => this.codefamille.sCode = value.ToUpper();
		}

		public int Type
		{
			// Type and SousType are stored as given, with no range check here.
			get => this.codefamille.iType;
			set => this.codefamille.iType = value;
		}

		public int SousType
		{
			get => this.codefamille.iStype;
			set => this.codefamille.iStype = value;
		}

		public string Libelle
		{
			get => this.codefamille.sLibelle;
			set => this.codefamille.sLibelle = value;
		}

		#endregion
	}
}
