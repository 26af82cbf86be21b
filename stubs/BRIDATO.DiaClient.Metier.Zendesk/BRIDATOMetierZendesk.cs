// Stand-in for the support-form service (BRIDATO.DiaClient.Metier.Zendesk): builds the form address from
// the setting NORDAVEX_ZENDESK_URL (the form's base address) and the arguments; nothing is called.
using System;
using System.Collections.Generic;
using BRIDATO.DiaClient.Metier.Zendesk.Enum;

namespace BRIDATO.DiaClient.Metier.Zendesk.Enum
{
    public enum BRIDATOEnumLogiciel { Aucun = -1, BRIDATOPaie = 1, Comptabilite = 2, SalaireExpert = 5 }
}

namespace BRIDATO.DiaClient.Metier.Zendesk
{
    public partial class BRIDATOMetierZendesk
    {
        public static string UrlBase => Environment.GetEnvironmentVariable("NORDAVEX_ZENDESK_URL") ?? "http://127.0.0.1/support/requests/new";

        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierZendesk(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>The form address with the software, version, collaborator, subject and description as query values.</summary>
        public string RecupererUrlFormulaire(BRIDATOEnumLogiciel logiciel, string version, string email, string sujet, string description, string champs)
        {
            var valeurs = new List<string> { "logiciel=" + (int)logiciel };
            void Ajouter(string nom, string valeur)
            {
                if (!string.IsNullOrEmpty(valeur)) valeurs.Add(nom + "=" + Uri.EscapeDataString(valeur));
            }
            Ajouter("version", version);
            Ajouter("collaborateur", cnx.collabEnCours?.sCode);
            Ajouter("email", email ?? cnx.collabEnCours?.sEmail);
            Ajouter("sujet", sujet);
            Ajouter("description", description);
            Ajouter("champs", champs);
            return UrlBase + (UrlBase.Contains("?") ? "&" : "?") + string.Join("&", valeurs);
        }
    }
}
