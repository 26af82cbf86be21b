// Stand-in for the remote part of the vendor's jeFacture business class (BRIDATO.DiaClient.Metier): no
// platform can be reached here, so it answers from the invoices it holds per dossier code in Plateforme.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using BRIDATO.DiaClient.Gestion;

namespace BRIDATO.DiaClient.Metier
{
    /// <summary>An invoice as the platform lists it; dates are yyyyMMdd numbers.</summary>
    public partial class FacturePropriete
    {
        public string id { get; set; }
        public int taille { get; set; }
        public int dtModif { get; set; }
        public int dtCrea { get; set; }
        public int typeFact { get; set; }
        public int status { get; set; }
    }

    public partial class BRIDATOMetierJeFacture
    {
        /// <summary>The invoices the platform holds, by dossier code.</summary>
        public static ConcurrentDictionary<string, List<FacturePropriete>> Plateforme { get; } = new ConcurrentDictionary<string, List<FacturePropriete>>(StringComparer.OrdinalIgnoreCase);

        private bool connecte;
        private List<FacturePropriete> factures = new List<FacturePropriete>();

        /// <summary>The invoices of the last chargerListeFacture.</summary>
        public IEnumerable<FacturePropriete> facturesPropriete => factures;

        public bool Connect()
        {
            errmsg = "";
            connecte = true;
            return true;
        }

        public bool chargerListeFacture(BRIDATOEnrAdresse adresse)
        {
            errmsg = "";
            if (!connecte)
            {
                errmsg = "Non connecté à jeFacture";
                return false;
            }
            factures = Plateforme.TryGetValue(adresse.sCode, out List<FacturePropriete> liste) ? new List<FacturePropriete>(liste) : new List<FacturePropriete>();
            return true;
        }
    }
}
