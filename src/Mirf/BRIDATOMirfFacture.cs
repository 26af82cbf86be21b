using System;
using System.Linq;
using static MIRF.BRIDATOMirf;
using MIRF;

namespace NordaVex.Mirf
{
    /// <summary>
    /// Classe contenant les informations d'une facture MIRF
    /// </summary>
    public class BRIDATOMirfFacture
    {
        /// <summary>
        /// Les adresses mail liées au tiers de la facture MIRF
        /// </summary>
        /// <value>
        /// Adresses mail
        /// </value>
        /// <returns>
        /// Adresses mail
        /// </returns>
        public string Emails { get; set; }
        /// <summary>
        /// Le numéro de téléphone lié au tiers de la facture MIRF
        /// </summary>
        /// <value>
        /// Numéro de téléphone
        /// </value>
        /// <returns>
        /// Numéro de téléphone
        /// </returns>
        public string Telephone { get; set; }
        /// <summary>
        /// Numéro de(s) SIREN de la facture trouvé(s) 
        /// </summary>
        /// <value>
        /// Numéro de SIREN
        /// </value>
        /// <returns>
        /// Numéro de SIREN
        /// </returns>
        public string[] Siren { get; set; }
        /// <summary>
        /// Numéro de TVA Intracommunautaire du tiers 
        /// </summary>
        /// <value>
        /// Numéro de TVA Intracommunautaire
        /// </value>
        /// <returns>
        /// Numéro de TVA Intracommunautaire
        /// </returns>
        public string TVAIntracommunautaire { get; set; }
        /// <summary>
        /// Le numéro de pièce de la facture MIRF
        /// </summary>
        /// <value>
        /// Le numéro de pièce de la facture
        /// </value>
        /// <returns>
        /// Le numéro de pièce de la facture
        /// </returns>
        public string Piece { get; set; }
        /// <summary>
        /// Le moyen de paiement de la facture MIRF
        /// </summary>
        /// <value>
        /// Moyen de paiement
        /// </value>
        /// <returns>
        /// Moyen de paiement
        /// </returns>
        public string TypePaiement { get; set; }
        /// <summary>
        /// La date de la facture MIRF
        /// </summary>
        /// <value>
        /// La date de la facture
        /// </value>
        /// <returns>
        /// La date de la facture
        /// </returns>
        public DateTime Date { get; set; }
        /// <summary>
        /// Le tiers de la facture MIRF
        /// </summary>
        /// <value>
        /// Le tiers de la facture
        /// </value>
        /// <returns>
        /// Le tiers de la facture
        /// </returns>
        public string Tiers { get; set; }
        /// <summary>
        /// Indicateur de facture(Facture ou avoir)
        /// </summary>
        /// <value>
        /// Indicateur
        /// </value>
        /// <returns>
        /// Indicateur
        /// </returns>
        public bool Avoir { get; set; }
        /// <summary>
        /// Liste des montants HT de la facture
        /// </summary>
        /// <value>
        /// Liste des montants HT de la facture
        /// </value>
        /// <returns>
        /// Liste des montants HT de la facture
        /// </returns>
        public int[] MontantHT { get; set; }
        /// <summary>
        /// Liste des montants TVA de la facture
        /// </summary>
        /// <value>
        /// Liste des montants TVA de la facture
        /// </value>
        /// <returns>
        /// Liste des montants TVA de la facture
        /// </returns>
        public int[] TVA { get; set; }
        /// <summary>
        /// Liste des montants Taux de la facture
        /// </summary>
        /// <value>
        /// Liste des montants Taux de la facture
        /// </value>
        /// <returns>
        /// Liste des montants Taux de la facture
        /// </returns>
        public int[] Taux { get; set; }
        /// <summary>
        /// Le montant TTC de la facture
        /// </summary>
        /// <value>
        /// Le montant TTC de la facture
        /// </value>
        /// <returns>
        /// Le montant TTC de la facture
        /// </returns>
        public double MontantTTC { get; set; }
        /// <summary>
        /// Date d'échéance de paiement de la facture
        /// </summary>
        /// <value>
        /// Date d'échéance de paiement de la facture
        /// </value>
        /// <returns>
        /// Date d'échéance de paiement de la facture
        /// </returns>
        public string DateEcheance { get; set; }

        /// <summary>
        /// Constructeur de l'objet des informations de la facture MIRF
        /// </summary>
        /// <param name="factureMirf">Les informations de la facture MIRF</param>
        public BRIDATOMirfFacture(Facture factureMirf)
        {
            // The first phone entry is kept as read, leading 0 included. Otherwise Telephone
            // stays null.
            if (factureMirf.Telephones != null && factureMirf.Telephones.Count() > 0)
                Telephone = factureMirf.Telephones[0].text;
            // SIREN entries with null text are dropped. A null Sirens collection leaves Siren null.
            Siren = factureMirf.Sirens?.Where(x => x.text != null).Select(x => x.text).ToArray();
            // With no intra-community VAT entry, the value is an empty string, not null.
            TVAIntracommunautaire = factureMirf.TVAIntracomms?.FirstOrDefault()?.text ?? string.Empty;
            Piece = factureMirf.Piece?.text ?? string.Empty;
            TypePaiement = factureMirf.MethodePaiement ?? string.Empty;
            // Without a date, Date stays DateTime.MinValue.
            if (factureMirf.date != null)
                Date = factureMirf.date.value;
            Tiers = factureMirf.tiers?.compte ?? string.Empty;
            DateEcheance = factureMirf.DateEcheance;
            Avoir = factureMirf.bavoir;
            // A missing amount block or TTC value gives 0.
            MontantTTC = factureMirf.Montant?.TTC?.value ?? 0;
            // A missing HT list becomes empty, so all three arrays below are empty rather than
            // null.
            var montantsHT = factureMirf.Montant?.HT ?? Enumerable.Empty<MIRF.BRIDATOMirf.MontantHT>();
            // The three arrays keep one entry per rate, so their indexes match. For example, two
            // entries where one has no TVA give 2 HT, 2 TVA (one of them 0) and 2 rates.
            MontantHT = montantsHT.Where(ht => ht != null).Select(ht => ht.HT?.value ?? 0).ToArray();
            TVA = montantsHT.Where(ht => ht != null).Select(ht => ht.TVA?.value ?? 0).ToArray();
            Taux = montantsHT.Where(ht => ht != null).Select(ht => ht.taux).ToArray();
        }
    }
}
