/*
 * Wraps a BRIDATOEnrAvcproduction record behind the IACDAvancementCode interface, with each
 * property reading and writing one field of the record and the production and family codes
 * upper-cased on write.
 */
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;

namespace NordaVex.Avancement
{
	/// <summary>
	/// Code de la production
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AvancementCode : IACDAvancementCode
	{
		/// <summary>
		/// Created in the constructor with a family record already attached, so CodeFamille can be
		/// read or set at once, and marked visible by default.
		/// </summary>
		internal BRIDATOEnrAvcproduction code;

		public AvancementCode()
		{
			this.code = new BRIDATOEnrAvcproduction();
			this.code.oAvcproductionfamille = new BRIDATOEnrAvcproductionfamille();
            this.code.bVisible = true;
		}

		#region Implémentation de IACDAvancementCode

		public string CodeProd
		{
			get => this.code.sCode;
			// Stored upper-cased, so a code typed as abc reads back as ABC; a null value throws.
			set => this.code.sCode = value.ToUpper();
		}

		public string Libelle
		{
			get => this.code.sLibelle;
			set => this.code.sLibelle = value;
		}

		public string Description
		{
			get => this.code.sDescription;
			set => this.code.sDescription = value;
		}

		public bool NicObligatoire
		{
			get => this.code.bRegroup;
			set => this.code.bRegroup = value;
		}

		public bool JournalObligatoire
		{
			get => this.code.bRegroup2;
			set => this.code.bRegroup2 = value;
		}

		public string CodeFamille
		{
			get => this.code.oAvcproductionfamille.sCode;
			set => this.code.oAvcproductionfamille.sCode = value.ToUpper();
		}

		#endregion
	}
}
