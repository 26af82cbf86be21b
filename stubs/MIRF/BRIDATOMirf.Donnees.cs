// Replacement for the invoice recognition data classes (invoice, supplier, positions, amounts, lines,
// analysed pages and documents, processed documents and invoices), saved and loaded as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using static BRIDATO.Util.ACDOCR;

namespace MIRF
{
    public partial class BRIDATOMirf
    {
        /// <summary>Where a value stands from its keyword.</summary>
        public enum directionRecherche
        {
            dessous = 0,
            dessus = 1,
            droite = 2,
            gauche = 3
        }

        /// <summary>A word of a page and its box in px.</summary>
        public class positionMot
        {
            public int left { get; set; }
            public int right { get; set; }
            public int top { get; set; }
            public int bottom { get; set; }
            public int idPage { get; set; }
            public string text { get; set; }
        }

        public class positionMotDate : positionMot
        {
            public DateTime value { get; set; }
        }

        /// <summary>An amount in cents and the word it was read from.</summary>
        public class Montant
        {
            public int value { get; set; }
            public positionMot position { get; set; }
        }

        public class MontantHT
        {
            /// <summary>The rate as configured (AjouteTauxTVA), else in hundredths of a percent.</summary>
            public int taux { get; set; }
            public Montant HT { get; set; }
            public Montant TVA { get; set; }
        }

        public class MontantFacture
        {
            public Montant TTC { get; set; }
            public MontantHT[] HT { get; set; } = new MontantHT[0];
            /// <summary>True when the amounts read agree (sum of HT and TVA = TTC).</summary>
            public bool bdiagnostic { get; set; }
        }

        public class Article
        {
            public string LigneFact { get; set; }
            public string LigneBC { get; set; }
            public string Nom { get; set; }
            public string Description { get; set; }
            public double Prix { get; set; }
            public double Quantite { get; set; }
            public double TVA { get; set; }
            public string DateDebut { get; set; }
            public string DateFin { get; set; }
            public string Unite { get; set; }
            public string CategTva { get; set; }
        }

        public class IntelligenceTiers
        {
            public string ModeleNumeroPiece { get; set; } = "";
            public string motClefPiece { get; set; } = "";
            public directionRecherche directionPiece { get; set; }
            public string motClefTTC { get; set; } = "";
            public directionRecherche directionTTC { get; set; }
            public string motClefHT { get; set; } = "";
            public directionRecherche directionHT { get; set; }
            public string motClefTVA { get; set; } = "";
            public directionRecherche directionTVA { get; set; }
        }

        public class Tiers
        {
            /// <summary>A learned zone in px.</summary>
            public class positionApprentissage
            {
                public double left { get; set; }
                public double right { get; set; }
                public double top { get; set; }
                public double bottom { get; set; }
                public int idPage { get; set; }
            }

            public class positionApprentissageHTTVA
            {
                public int taux { get; set; }
                public positionApprentissage Zone { get; set; }
            }

            public class TauxTVA
            {
                public DateTime debut { get; set; }
                public DateTime fin { get; set; }
                public int taux { get; set; }
            }

            public string compte { get; set; } = "";
            public string libelle { get; set; } = "";
            public string siren { get; set; } = "";
            public string siret { get; set; } = "";
            public string tvaIntracomm { get; set; } = "";
            public string telephone { get; set; } = "";
            public string libre { get; set; } = "";
            public string email { get; set; } = "";
            public string AdressePostal { get; set; }
            public string CodePostal { get; set; }
            public string Ville { get; set; }
            public int diagnostic { get; set; }
            public IntelligenceTiers intelligence { get; set; } = new IntelligenceTiers();
            public positionMot position { get; set; }
            public positionApprentissage Date { get; set; }
            public positionApprentissage Piece { get; set; }
            public positionApprentissage TTC { get; set; }
            public List<positionApprentissageHTTVA> HT { get; set; } = new List<positionApprentissageHTTVA>();
            public List<positionApprentissageHTTVA> TVA { get; set; } = new List<positionApprentissageHTTVA>();
            public List<TauxTVA> Taux { get; set; } = new List<TauxTVA>();

            private static positionApprentissage Zone(double left, double top, double right, double bottom, int page)
            {
                return new positionApprentissage { left = left, top = top, right = right, bottom = bottom, idPage = page };
            }

            private static void Remplace(List<positionApprentissageHTTVA> liste, int taux, positionApprentissage zone)
            {
                liste.RemoveAll(z => z.taux == taux);
                liste.Add(new positionApprentissageHTTVA { taux = taux, Zone = zone });
            }

            public void ajouteRecoDate(double left, double top, double right, double bottom, int page) => Date = Zone(left, top, right, bottom, page);
            public void ajouteRecoPiece(double left, double top, double right, double bottom, int page) => Piece = Zone(left, top, right, bottom, page);
            public void ajouteRecoTTC(double left, double top, double right, double bottom, int page) => TTC = Zone(left, top, right, bottom, page);
            public void ajouteRecoHT(int taux, double left, double top, double right, double bottom, int page) => Remplace(HT, taux, Zone(left, top, right, bottom, page));
            public void ajouteRecoTVA(int taux, double left, double top, double right, double bottom, int page) => Remplace(TVA, taux, Zone(left, top, right, bottom, page));
            public void AjouteTauxTVA(DateTime debut, DateTime fin, int taux) => Taux.Add(new TauxTVA { debut = debut, fin = fin, taux = taux });
        }

        public class Facture
        {
            public positionMotDate date { get; set; }
            public Tiers tiers { get; set; }
            public positionMot Piece { get; set; }
            public List<positionMot> Sirens { get; set; } = new List<positionMot>();
            public List<positionMot> Sirets { get; set; } = new List<positionMot>();
            public List<positionMot> TVAIntracomms { get; set; } = new List<positionMot>();
            public List<positionMot> Emails { get; set; } = new List<positionMot>();
            public List<positionMot> Telephones { get; set; } = new List<positionMot>();
            public MontantFacture Montant { get; set; } = new MontantFacture();
            public bool bavoir { get; set; }
            public string DateEcheance { get; set; } = "";
            public string MethodePaiement { get; set; } = "";
            public string typeFacture { get; set; } = "";
            public string CodeDeviseSource { get; set; } = "";
            public string CodeDeviseCible { get; set; } = "";
            public double MontantEcheance { get; set; }
            public double TauxConversion { get; set; }
            public double PourcentageEscompte { get; set; }
            public double MontantApplicationEscompte { get; set; }
            public double MontantEscompte { get; set; }
            public int PeriodeEscompte { get; set; }
            public List<Article> ListArticle { get; set; } = new List<Article>();
        }

        public class PageAnalysee
        {
            public int idPage { get; set; }
            public OCRPage ocrPage { get; set; }
            public Facture facture { get; set; }
            public positionMot motInformationNumeroPage { get; set; }

            public PageAnalysee() { }

            public PageAnalysee(int idPage, OCRPage ocrPage, Facture facture)
            {
                this.idPage = idPage; this.ocrPage = ocrPage; this.facture = facture;
            }
        }

        public class DocumentAnalyse
        {
            public List<PageAnalysee> pagesAnalysees { get; set; } = new List<PageAnalysee>();
            /// <summary>True when the pages were grouped into one document by a split.</summary>
            public bool isRegroupe { get; set; }

            public DocumentAnalyse() { }

            public DocumentAnalyse(List<PageAnalysee> pages)
            {
                pagesAnalysees = pages ?? new List<PageAnalysee>();
            }

            /// <summary>Writes "DocumentAnalyse.xml" in the folder; false on failure.</summary>
            public bool SauvegardeDocumentAnalyse(string dirPath) => Sauvegarde(this, Path.Combine(dirPath, "DocumentAnalyse.xml"));

            public static DocumentAnalyse ChargeDocumentAnalyse(FileInfo fichier) => Charge<DocumentAnalyse>(fichier);
        }

        public class DocumentTraite
        {
            public OCRDocument ocrDocument { get; set; } = new OCRDocument();
            public Facture facture { get; set; } = new Facture();

            /// <summary>Joins the analysed pages into one document and reads its invoice with <paramref name="mirf"/>.</summary>
            public void ChargeDocumentTraitee(BRIDATOMirf mirf, DocumentAnalyse documentAnalyse)
            {
                var document = new OCRDocument(documentAnalyse.pagesAnalysees.Select(p => p.ocrPage).ToArray(), "", false);
                mirf.AnalyseMir(document);
                ocrDocument = document;
                facture = mirf.getInfoFacture(false);
            }
        }

        public class FactureTraitee
        {
            public OCRDocument ocrDocument { get; set; } = new OCRDocument();
            public Facture facture { get; set; } = new Facture();
            public bool isFactureX { get; set; }
            public bool isComplete { get; set; }

            /// <summary>Writes "FactureTraitee.xml" in the folder; false on failure.</summary>
            public bool SauvegardeFactureTraitee(string dirPath) => Sauvegarde(this, Path.Combine(dirPath, "FactureTraitee.xml"));

            public static FactureTraitee ChargeFactureTraitee(FileInfo fichier) => Charge<FactureTraitee>(fichier);
        }

        private static bool Sauvegarde<T>(T objet, string chemin)
        {
            try
            {
                using (var flux = File.Create(chemin))
                {
                    new XmlSerializer(typeof(T)).Serialize(flux, objet);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static T Charge<T>(FileInfo fichier)
        {
            using (var flux = fichier.OpenRead())
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(flux);
            }
        }
    }
}
