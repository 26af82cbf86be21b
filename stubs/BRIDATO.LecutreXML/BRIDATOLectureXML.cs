// Replacement for the XML e-invoice reading (CII or UBL), over System.Xml.Linq, with the reader of
// BRIDATO.FacturX.
using System;
using System.Xml.Linq;
using BRIDATO.FacturX;
using static MIRF.BRIDATOMirf;

namespace BRIDATO.LecutreXML
{
    public enum BRIDATONatureFactureXML
    {
        AchatFacture,
        AchatAvoir
    }

    public class BRIDATOLectureXML
    {
        private Facture facture;

        /// <summary>Reads a CII or UBL invoice; false for any other file.</summary>
        public bool AnalyserFactureXML(string chemin, BRIDATONatureFactureXML nature)
        {
            facture = null;
            XElement racine;
            try
            {
                racine = XElement.Load(chemin);
            }
            catch (Exception)
            {
                return false;
            }
            string nom = racine.Name.LocalName;
            if (nom != "CrossIndustryInvoice" && nom != "Invoice" && nom != "CreditNote")
            {
                return false;
            }
            facture = LectureFactureElectronique.Lit(racine, nature == BRIDATONatureFactureXML.AchatAvoir);
            return true;
        }

        public Facture infosFactureXML()
        {
            return facture ?? throw new InvalidOperationException("Aucune facture analysée.");
        }
    }
}
