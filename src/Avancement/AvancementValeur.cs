/*
 * Wraps a BRIDATOEnrAvcproductionadr record behind IACDAvancementValeur, with each property
 * reading and writing one record field. The public constructor builds an empty record with a
 * production code record attached, while the internal one wraps a record that already exists.
 */
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;

namespace NordaVex.Avancement
{
	/// <summary>
	/// Valeur du code production
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AvancementValeur : IACDAvancementValeur
	{
		internal BRIDATOEnrAvcproductionadr ProdValeur;

		public AvancementValeur()
		{
			this.ProdValeur = new BRIDATOEnrAvcproductionadr();
			this.ProdValeur.oAvcproduction = new BRIDATOEnrAvcproduction();
		}

		/// <summary>
		/// Keeps the given record as is and attaches no production code record, so CodeProd needs
		/// valeur to carry one already.
		/// </summary>
		internal AvancementValeur(BRIDATOEnrAvcproductionadr valeur)
		{
			this.ProdValeur = valeur;
		}

		#region Implémentation de IACDAvancementValeur

		public string CodeProd
		{
			get => this.ProdValeur.oAvcproduction.sCode;
			set => this.ProdValeur.oAvcproduction.sCode = value.ToUpper();
		}

		public string AAAAMM
		{
			get => this.ProdValeur.sAaaamm;
			set => this.ProdValeur.sAaaamm = value;
		}

		public string Nic
		{
			get => this.ProdValeur.sRegroup;
			set => this.ProdValeur.sRegroup = value;
		}

		public string Journal
		{
			get => this.ProdValeur.sRegroup2;
			set => this.ProdValeur.sRegroup2 = value;
		}

		public int NbRealise
		{
			// NbRealise and Montant share rReal. The count drops the fraction, so a Montant of
			// 12.7 reads back as 12, and a value beyond the int range throws.
			get => decimal.ToInt32(this.ProdValeur.rReal);
			set => this.ProdValeur.rReal = value;
		}

		public decimal Montant
		{
			get => this.ProdValeur.rReal;
			set => this.ProdValeur.rReal = value;
		}

		public string DatePrevue
		{
			get => this.ProdValeur.dDatePrev;
			set => this.ProdValeur.dDatePrev = value;
		}

		public string DateRealisation
		{
			get => this.ProdValeur.dDateReal;
			set => this.ProdValeur.dDateReal = value;
		}

		#endregion
	}
}
