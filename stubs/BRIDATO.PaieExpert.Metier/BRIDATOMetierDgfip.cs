// Replacement for the vendor's DGFiP import (BRIDATO.PaieExpert.Metier.Dgfip): the PAS rate spreadsheet
// (first sheet, a header row, then NIR and rate in %) read with ExcelDataReader 3.6.0 into `paie_taux_pas`
// for the current period of the dossier's payroll base.
using System;
using System.Globalization;
using System.IO;
using BRIDATO.DiaClient.Metier;
using ExcelDataReader;

namespace BRIDATO.PaieExpert.Metier.Dgfip
{
    public partial class BRIDATOMetierDgfip
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierDgfip(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>Replaces the rates of the current period with those of the file; throws on a bad file or rate.</summary>
        public void ImporterTauxPasPeriodeEnCours(string fichier)
        {
            long adrId = cnx.adresseEnCours.idId;
            string periode = cnx.Scalar("SELECT sPeriode FROM paie_dossier WHERE idAdr=@p0", adrId)?.ToString()
                ?? throw new Exception("Le dossier n'a pas de base de paie");
            var taux = new System.Collections.Generic.List<(string nir, decimal taux)>();
            using (FileStream flux = File.Open(fichier, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader lecteur = ExcelReaderFactory.CreateReader(flux))
            {
                for (bool entete = true; lecteur.Read(); entete = false)
                {
                    string nir = Convert.ToString(lecteur.GetValue(0), CultureInfo.InvariantCulture)?.Trim();
                    if (entete || string.IsNullOrEmpty(nir)) continue;
                    string valeur = Convert.ToString(lecteur.GetValue(1), CultureInfo.InvariantCulture)?.Replace(',', '.');
                    taux.Add((nir, decimal.Parse(valeur ?? "", NumberStyles.Number, CultureInfo.InvariantCulture)));
                }
            }
            cnx.Execute("DELETE FROM paie_taux_pas WHERE idAdr=@p0 AND sPeriode=@p1", adrId, periode);
            foreach ((string nir, decimal t) in taux)
            {
                cnx.Execute("INSERT INTO paie_taux_pas (idAdr, sPeriode, sNir, rTaux) VALUES (@p0, @p1, @p2, @p3)", adrId, periode, nir, t);
            }
        }
    }
}
