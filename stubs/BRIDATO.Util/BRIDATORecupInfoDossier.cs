// Stand-in for the vendor's client of the public company registers (INSEE, Pappers, OpenDataSoft, INPI,
// VAT): no register can be reached here, so it answers from the companies it holds in Registre.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIDATO.Util
{
    public static class BRIDATORecupInfoDossier
    {
        public class Filtre
        {
            public string Siret { get; set; }
            public string Siren { get; set; }
            public string RSO { get; set; }
            public string CdPos { get; set; }
            public string Departement { get; set; }
            public string Ville { get; set; }
        }

        public class InfoDossier
        {
            public string Adr_Complement { get; set; }
            public string Adr_Hameau { get; set; }
            public string Adr_Libelle { get; set; }
            public string Adr_Numero { get; set; }
            public string Adr_Repetition { get; set; }
            public string Adr_Type { get; set; }
            public string APE { get; set; }
            public string CodePostal { get; set; }
            public string Departement { get; set; }
            public string NIC { get; set; }
            public string Num_IntraCom { get; set; }
            public string RaisonSociale { get; set; }
            public string Region_Code { get; set; }
            public string Siege { get; set; }
            public string SIREN { get; set; }
            public string Ville { get; set; }
            public string Nom { get; set; }
            public string Prenom { get; set; }
            public string Sexe { get; set; }
            public bool DiffusionPartielle { get; set; }
        }

        public static string cleAPIPappers, cleApiInseeClient, cleAPIOpenDataSoft;
        public static KeyValuePair<string, string>? cleApiInpiClient;

        /// <summary>The companies this stand-in knows.</summary>
        public static List<InfoDossier> Registre { get; } = new List<InfoDossier>();

        private static bool Vide(string s) => string.IsNullOrEmpty(s);

        public static InfoDossier[] RecupInfoFromFiltre(Filtre f) => Registre.Where(i =>
            (Vide(f.Siret) || i.SIREN + i.NIC == f.Siret)
            && (Vide(f.Siren) || i.SIREN == f.Siren)
            && (Vide(f.RSO) || (i.RaisonSociale ?? "").IndexOf(f.RSO, StringComparison.OrdinalIgnoreCase) >= 0)
            && (Vide(f.CdPos) || i.CodePostal == f.CdPos)
            && (Vide(f.Departement) || i.Departement == f.Departement)
            && (Vide(f.Ville) || string.Equals(i.Ville, f.Ville, StringComparison.OrdinalIgnoreCase))).ToArray();

        public static InfoDossier[] RecupInfoFromTVA(string tva) => Registre.Where(i => i.Num_IntraCom == tva).ToArray();
    }
}
