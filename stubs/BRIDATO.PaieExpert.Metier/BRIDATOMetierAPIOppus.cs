// Stand-in for the Oppus remote API (BRIDATO.PaieExpert.Metier.API_Oppus): it keeps what it was given
// (tokens in `oppus_jeton`, an establishment's documents in `oppus_document`) and files the documents in
// the current dossier's GED.
using System;
using System.Collections.Generic;
using System.Data;
using BRIDATO.DiaClient.Metier;
using BRIDATO.DiaClient.Metier.BridatoPaie.GED;

namespace BRIDATO.PaieExpert.Metier.API_Oppus
{
    public partial class BRIDATOMetierAPIOppusCommun
    {
        protected readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierAPIOppusCommun(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>True when the token was issued and has not expired.</summary>
        public bool ValiderToken(string jeton) =>
            Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM oppus_jeton WHERE sJeton=@p0 AND dhExpiration>NOW()", jeton)) > 0;
    }

    public partial class BRIDATOMetierAPIOppus : BRIDATOMetierAPIOppusCommun
    {
        public BRIDATOMetierAPIOppus(BRIDATOBddDiaClientCnx cnx) : base(cnx) { }

        /// <summary>Files the establishment's documents in the plan node <paramref name="planClassement"/>; gives back their names, ";"-separated.</summary>
        public string TelechargerDocumentsEtabOppus(int idEtab, int planClassement)
        {
            var noms = new List<string>();
            foreach (DataRow r in cnx.Select("SELECT sNom, bContenu FROM oppus_document WHERE iEtabId=@p0 ORDER BY idId", idEtab).Rows)
            {
                GedPaie.Ajouter(cnx, cnx.adresseEnCours.idId, planClassement, r[0].ToString(), "OPPUS", (byte[])r[1]);
                noms.Add(r[0].ToString());
            }
            return string.Join(";", noms);
        }
    }
}
