/*
 * Exposes an invoice-recognition engine to COM callers through wrapper classes that forward each
 * call to inner engine objects and turn exceptions into plain return values. BRIDATOMirf holds
 * three engines: mymirf for OCR/MIR analysis and its learned recognition settings, and two XML
 * readers for electronic invoices. The usual order is an analyse call followed by a get-info call
 * on the same instance, because the get-info methods read what the last analysis left in that
 * engine. The public methods of BRIDATOMirf catch exceptions from the engine and report them as
 * false, null or an empty array, with text in errmsg and errmsgcomplet. The page and document
 * wrappers copy OCR data between the OCR.* types and the BRIDATO.Util.ACDOCR types, and
 * BRIDATODocumentTraite joins a BRIDATOMirf and a BRIDATODocumentAnalyse through their internal
 * fields.
 */
using BRIDATO;
using BRIDATO.FacturX;
using BRIDATO.LecutreXML;
using static BRIDATO.Util.ACDOCR;
using System;
using System.IO;
using System.Linq;
using static MIRF.BRIDATOMirf;

namespace NordaVex.Mirf
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach this
    /// class only through IACDMIRF and the other interfaces it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BRIDATOMirf : BRIDATOCommon, IACDMIRF
    {
        #region Attribut
        /// <summary>
        /// Recognition engine shared by every MIR/OCR analysis, every getInfoFacture-style read and
        /// every learning or Defini call, so its state carries over from one call to the next.
        /// </summary>
        internal MIRF.BRIDATOMirf mymirf;
        /// <summary>
        /// Holds the result of AnalyseFacturX until getInfoFacturX reads it.
        /// </summary>
        internal BRIDATOFacturX myFacturX;
        /// <summary>
        /// Holds the result of AnalyseFactureXML until getInfoFacturXML reads it; AnalyserDocument
        /// uses its own reader and leaves this one untouched.
        /// </summary>
        internal BRIDATOLectureXML myLectureXML;
        /// <summary>
        /// Short message of the last failure; several methods never clear it, so it can still hold
        /// old text after a later call succeeds.
        /// </summary>
        private string _errmsg;
        /// <summary>
        /// Detail of the last failure: ex.ToString() with stack trace in the analysis, learning and
        /// read methods, but only ex.Message in the Defini and Raz methods.
        /// </summary>
        private string _errmsgcomplet;
        #endregion
        #region Accesseurs
        #endregion
        #region Constructeurs

        /// <summary>
        /// All three engines are built here, so any analyse method can be called right after
        /// construction without further setup.
        /// </summary>
        public BRIDATOMirf()
        {
            mymirf = new MIRF.BRIDATOMirf(false);
            myFacturX = new BRIDATOFacturX();
            myLectureXML = new BRIDATOLectureXML();
        }
        #endregion

        /// <summary>
        /// Returns the invoice read from either a PDF with an embedded electronic invoice or an OCR
        /// XML file, or null when nothing could be read or any step threw.
        /// </summary>
        public BRIDATOMirfFacture AnalyserDocument(string cheminFacture, int typeFacture)
        {
            razError();
            try
            {
                var f = new FileInfo(cheminFacture);
                // The comparison ignores case, so ".PDF" matches too; every other extension,
                // including none, is taken as OCR XML.
                if (String.Equals(f.Extension, ".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    var d = f.Directory;
                    var pdftools = new BRIDATO.PdfTools.BRIDATOPdfTools();
                    // Extracts the embedded invoice XML next to the PDF and returns it as a file,
                    // or null when there is none.
                    var p = pdftools.RecupererFactureX(f, d, "");
                    // A PDF without an extracted file falls through to the final return null, and
                    // no error text is set on this path.
                    if (p != null && p.Exists)
                    {
                        try
                        {
                            // The int is cast straight to the enum, unlike AnalyseFactureXML which
                            // maps 1 to a facture and anything else to an avoir, so here any
                            // number passes through unchanged.
                            BRIDATOLectureXML t = new BRIDATOLectureXML();
                            return t.AnalyserFactureXML(p.FullName, (BRIDATONatureFactureXML)typeFacture) ? new BRIDATOMirfFacture(t.infosFactureXML()) : null;
                        }
                        finally

                        {
                            try
                            {
                                // Runs whether the parse returned or threw. A failed delete only
                                // sets the error fields and does not change the value already
                                // being returned, so a non-null invoice can come back with errmsg
                                // set. If the parse itself threw, the outer catch runs after this
                                // and overwrites the delete message.
                                p.Delete();
                            }
                            catch (Exception m)
                            {
                                _errmsg = "Erreur lors de la suppression du fichier XML de la facture éléctronique";
                                _errmsgcomplet = m.ToString();
                            }
                        }
                    }
                }
                else
                {
                    // A file that does not load as OCR XML gives null with no error text.
                    var doc = OCRDocument.loadFromXML(f);
                    if (doc != null)
                    {
                        // The analysis is kept in mymirf, so getInfoFacture, getApprentissageTiers
                        // and the learning calls that follow see this document as well.
                        mymirf.AnalyseMir(doc);
                        return new BRIDATOMirfFacture(mymirf.getInfoFacture(false));
                    }
                }
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de l'analyse de document";
                _errmsgcomplet = ex.ToString();
            }
            return null;
        }
        /// <summary>
        /// Chooses the format by trying to load the file as OCR XML: a non-null document sends it
        /// to AnalyseMIRXML, which reads the file a second time, and anything else sends the raw
        /// path to mymirf.
        /// </summary>
        public bool AnalyseMIR(string path)
        {
            _errmsgcomplet = "";
            _errmsg = "";
            try
            {
                if (OCRDocument.loadFromXML(new FileInfo(path)) != null)
                {
                    ecritLog("Analyse MIR version .XML");
                    // AnalyseMIRXML clears the error fields and sets its own on failure, and
                    // its failure is this method's.
                    if (!AnalyseMIRXML(path)) return false;
                    ecritLog("Analyse MIR terminée");
                }
                else
                {
                    ecritLog("Analyse MIR verion .MIR");
                    // The path goes to mymirf unchanged; that engine reads the file itself.
                    mymirf.AnalyseMir(path);
                    ecritLog("Analyse MIR terminée");
                }
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de l'analyse du fichier " + path;
            }
            return false;
        }
        #region Analyse des documents.
        /// <summary>
        /// Loads the OCR XML and analyses it in mymirf; the result is read afterwards with
        /// getInfoFacture.
        /// </summary>
        public bool AnalyseMIRXML(string path)
        {
            _errmsgcomplet = "";
            _errmsg = "";
            try
            {
                OCRDocument d = OCRDocument.loadFromXML(new FileInfo(path));
                mymirf.AnalyseMir(d);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de l'analyse du fichier " + path;
                return false;
            }
        }
        /// <summary>
        /// Analyses a PDF whose pages have their OCR output in a separate folder. The error fields
        /// are not cleared first, so an earlier message survives a success here.
        /// </summary>
        public bool AnalyseMIRMultiPage(string cheminPDF, string cheminDossierMir)
        {
            try
            {
                FileInfo pdf = new FileInfo(cheminPDF);
                DirectoryInfo dossierMir = new DirectoryInfo(cheminDossierMir);
                // Builds one OCR document from the PDF and the folder, so that all pages are
                // analysed together in one mymirf pass.
                OCRDocument d = BRIDATO.Util.ACDOCR.getDocument(pdf, dossierMir);
                mymirf.AnalyseMir(d);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de l'analyse du fichier multipage";
                return false;
            }
        }

        #region Analyse FacturX
        /// <summary>
        /// Parses a Factur-X XML into myFacturX; call getInfoFacturX afterwards to read the result.
        /// </summary>
        public bool AnalyseFacturX(string cheminXMLFacturX, int natureFacture)
        {
            _errmsgcomplet = "";
            _errmsg = "";
            try
            {
                // Only 1 selects AchatFacture; 0, 2 or -1 all select AchatAvoir.
                myFacturX.AnalyseFacturX(cheminXMLFacturX,
                                         natureFacture == 1 ?
                                         BRIDATONatureFacturX.AchatFacture : BRIDATONatureFacturX.AchatAvoir);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de l'analyse de la facturX";
                return false;
            }
        }

        /// <summary>
        /// Reads what the last AnalyseFacturX left in myFacturX; if it was never called or failed,
        /// the outcome depends on that engine and any exception gives null.
        /// </summary>
        public BRIDATOFacture getInfoFacturX()
        {
            _errmsgcomplet = "";
            _errmsg = "";
            try
            {
                return new BRIDATOFacture(myFacturX.getInfosFacturX());
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de la récuperation des infos facture";
                return null;
            }
        }
        #endregion
        #region Analyse XML
        /// <summary>
        /// Returns the reader's own bool, so a false that did not come from an exception leaves
        /// both error fields empty.
        /// </summary>
        public bool AnalyseFactureXML(string cheminXMLFacturX, int natureFacture)
        {
            _errmsgcomplet = "";
            _errmsg = "";
            try
            {
                return myLectureXML.AnalyserFactureXML(cheminXMLFacturX,
                                         natureFacture == 1 ?
                                         BRIDATONatureFactureXML.AchatFacture : BRIDATONatureFactureXML.AchatAvoir);
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de l'analyse de la facturX";
                return false;
            }
        }

        /// <summary>
        /// Reads what the last AnalyseFactureXML left in myLectureXML, wrapped in a new
        /// BRIDATOFacture.
        /// </summary>
        public BRIDATOFacture getInfoFacturXML()
        {
            _errmsgcomplet = "";
            _errmsg = "";
            try
            {
                return new BRIDATOFacture(myLectureXML.infosFactureXML());
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de la récuperation des infos facture";
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Reads the invoice from mymirf after AnalyseMIR, AnalyseMIRXML, AnalyseMIRMultiPage or
        /// the OCR branch of AnalyserDocument.
        /// </summary>
        public BRIDATOFacture getInfoFacture()
        {
            _errmsgcomplet = "";
            _errmsg = "";
            try
            {
                return new BRIDATOFacture(mymirf.getInfoFacture(false));
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de la récuperation des infos facture";
                return null;
            }
        }
        /// <summary>
        /// Splits a multi-invoice PDF using its OCR XML. Returns the paths produced by the split.
        /// Any exception gives an empty array with the error fields set; they are not cleared.
        /// </summary>
        public string[] decouperDocument(string pathDocument, string pathOCRDocument, bool aggressif = true, bool tresAggressif = false)
        {
            try
            {
                // ACDOCRDocument reports load problems through its errmsg instead of throwing, so
                // the check below turns a non-empty message into an exception that lands in this
                // method's catch.
                var docOCR = new OCR.ACDOCRDocument();

                docOCR.loadFromXML(pathOCRDocument);
                if (docOCR.errmsg != "")
                    throw new IOException(docOCR.errmsgcomplet);

                ACDMIRFUtil mirfUtil = new ACDMIRFUtil();

                // This wrapper is passed along with the OCR document, so the page analysis uses
                // the current settings held by mymirf.
                var docAnalyse = mirfUtil.getDocumentAnalye(this, docOCR);

                var aDecouper = mirfUtil.DecoupeDocumentAnalyse(docAnalyse, aggressif, tresAggressif);

                var decoupePdf = new Pdf.BRIDATOPagesDecoupe();

                // Each analysed group becomes one split made of its page ids in order; for
                // example, groups with pages [1, 2] and [3] add two splits, [1, 2] and then [3].
                foreach (var decoupe in aDecouper)
                {
                    decoupePdf.ajouteDecoupe(decoupe.pagesAnalysees.Select(x => x.idPage).ToArray());
                }
                var gestPdf = new Pdf.BRIDATOGestionPdf();
                // The returned array of paths comes straight from DecoupeMultiple.
                var decoupage = gestPdf.DecoupeMultiple(pathDocument, decoupePdf, "");
                return decoupage;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors du découpage du document";
                return new string[0];
            }

        }

        /// <summary>
        /// Wraps the tiers found by the last analysis in mymirf. The error fields are not cleared
        /// first, and any exception gives null.
        /// </summary>
        public BRIDATOApprentissageTiers getApprentissageTiers()
        {
            try
            {
                return new BRIDATOApprentissageTiers(mymirf.getInfoFacture(false).tiers);
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de la récuperation des infos d'apprentissage tiers";
                return null;
            }
        }

        public BRIDATOIntelligenceTiers getIntelligenceTiers()
        {
            try
            {
                // Takes the entry at [1] of the intelligence lines; if that lookup throws, the
                // catch records the error and the method returns null.
                var info = mymirf.getLigneIntelligence()[1];
                // The direction values are cast to int so that COM callers receive plain numbers
                // instead of the engine's enum types.
                return new BRIDATOIntelligenceTiers()
                {
                    ModeleNumeroPiece = info.ModeleNumeroPiece,
                    motClefPiece = info.motClefPiece,
                    directionPiece = (int)info.directionPiece,
                    motClefTTC = info.motClefTTC,
                    directionTTC = (int)info.directionTTC,
                    motClefHT = info.motClefHT,
                    directionHT = (int)info.directionHT,
                    motClefTVA = info.motClefTVA,
                    directionTVA = (int)info.directionTVA
                };
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de la récuperation des infos d'apprentissage tiers";
            }
            return null;
        }
        #region Enrechissement (apprentissage)
        /// <summary>
        /// The log line dereferences tiers.tiers inside the try, so a null argument gives false
        /// with the error fields set instead of an exception reaching the caller.
        /// </summary>
        public bool AjouteTier(Tiers tiers)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute Tiers : " + tiers.tiers.libelle + " : " + tiers.tiers.compte + " : " + tiers.tiers.siren);
                mymirf.AjouteTiers(tiers.tiers);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du tiers";
                return false;
            }
        }
        public bool AjouteTauxTVA(string dateDebValide, string dateFinValide, int taux)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute Taux date debut de validité:" + dateDebValide + " date fin de validité:" + dateFinValide + " Tva : " + taux.ToString());
                // A missing bound, whether null, empty or "0", is replaced by a fixed date string:
                // "31121999" for the start and "31122099" for the end.
                if (String.IsNullOrEmpty(dateDebValide) || dateDebValide == "0")
                { dateDebValide = "31121999"; }
                if (String.IsNullOrEmpty(dateFinValide) || dateFinValide == "0")
                { dateFinValide = "31122099"; }
                // Example: ("", "0", 20) adds the rate 20 with both default bounds; a date string
                // that cannot be converted throws and the method returns false.
                mymirf.AjouteTauxTVA(BRIDATO.Util.BRIDATODate.DateChaineVersDateTime(dateDebValide), BRIDATO.Util.BRIDATODate.DateChaineVersDateTime(dateFinValide), taux);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du taux de tva";
                return false;
            }
        }
        /// <summary>
        /// This method and the word methods after it each log the word, hand it to the matching
        /// mymirf method, and return false with ex.ToString() stored if that call throws.
        /// </summary>
        public bool AjouteRecoTTC(string mot)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute TTC : " + mot);
                mymirf.AjouteRecoTTC(mot);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du mot TTC";
                return false;
            }
        }

        /// <summary>
        /// The word is added to mymirf's recognition settings for HT amounts.
        /// </summary>
        public bool AjouteRecoHT(string mot)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute HT : " + mot);
                mymirf.AjouteRecoHT(mot);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du mot HT";
                return false;
            }
        }
        /// <summary>
        /// The word is added to mymirf's recognition settings for TVA amounts.
        /// </summary>
        public bool AjouteRecoTVA(string mot)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute TVA : " + mot);
                mymirf.AjouteRecoTVA(mot);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du mot TVA";
                return false;
            }
        }
        public bool AjoutRecoDate(string mot)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute date : " + mot);
                mymirf.AjoutRecoDate(mot);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du mot date";
                return false;
            }
        }
        public bool AjoutRecoPiece(string mot)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute piece : " + mot);
                mymirf.AjoutRecoPiece(mot);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du mot piece";
                return false;
            }
        }
        public bool AjoutRecoAvoir(string mot)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute avoir : " + mot);
                mymirf.AjoutRecoAvoir(mot);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du mot avoir";
                return false;
            }
        }
        /// <summary>
        /// Forwards to AjoutSeparateurFacture on mymirf; the method name differs from this one.
        /// </summary>
        public bool AjouteSeparateurFact(string mot)
        {
            try
            {
                ecritLog("BRIDATOMirf : Ajoute separateur : " + mot);
                mymirf.AjoutSeparateurFacture(mot);
                return true;
            }
            catch (Exception ex)
            {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de l'ajout du mot separateur";
                return false;
            }
        }
        #endregion

        #region Definir les critères d'extrait
        /// <summary>
        /// Selects the tiers in mymirf by account number. The log call sits outside the try, and
        /// the catch stores only ex.Message.
        /// </summary>
        public bool DefiniTiers(string numCompte)
        {
            ecritLog("BRIDATOMirf : definition du tiers n°compte : " + numCompte);
            try
            {
                mymirf.setTiers(numCompte);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de l'ajout du tiers n°compte " + numCompte.ToLower();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// A call with four arguments binds to this overload, because C# prefers a candidate that
        /// needs no default values; it then passes page 1 explicitly.
        /// </summary>
        public bool DefiniTTC_XY(int left, int top, int right, int bottom)
        {
            return DefiniTTC_XY(left, top, right, bottom, 1);
        }
        /// <summary>
        /// Sets the TTC zone as a box of left, top, right and bottom values on page idPage in
        /// mymirf.
        /// </summary>
        public bool DefiniTTC_XY(int left, int top, int right, int bottom, int idPage = 1)
        {
            ecritLog("BRIDATOMirf : defini TTC Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "Page:" + idPage.ToString());
            try
            {
                mymirf.DefiniTTC(left, top, right, bottom, idPage);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition des coordonnées TTC Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString();
                _errmsgcomplet = ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Gives mymirf the TTC amount itself instead of a zone.
        /// </summary>
        public bool DefiniTTC(int montant)
        {
            ecritLog("BRIDATOMirf : defini TTC montant:" + montant.ToString());
            try
            {
                mymirf.DefiniTTC(montant);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition du montant TTC :" + montant.ToString();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Four-coordinate calls bind here and forward with page 1, as with DefiniTTC_XY.
        /// </summary>
        public bool DefiniHT_XY(int taux, int left, int top, int right, int bottom)
        {
            return DefiniHT_XY(taux, left, top, right, bottom, 1);
        }
        /// <summary>
        /// Sets the HT zone for the given rate as a box on page idPage.
        /// </summary>
        public bool DefiniHT_XY(int taux, int left, int top, int right, int bottom, int idPage = 1)
        {
            ecritLog("BRIDATOMirf : defini HT Taux:" + taux.ToString() + " Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString());
            try
            {
                mymirf.DefiniHT(taux, left, top, right, bottom, idPage);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition des coordonnées HT Taux:" + taux.ToString() + " Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Gives mymirf the HT amount for the given rate.
        /// </summary>
        public bool DefiniHT(int taux, int montant)
        {
            ecritLog("BRIDATOMirf : defini HT Taux:" + taux.ToString() + " Montant:" + montant.ToString());
            try
            {
                mymirf.DefiniHT(taux, montant);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition HT Taux:" + taux.ToString() + " Montant:" + montant.ToString();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Four-coordinate calls bind here and forward with page 1.
        /// </summary>
        public bool DefiniTVA_XY(int taux, int left, int top, int right, int bottom)
        {
            return DefiniTVA_XY(taux, left, top, right, bottom, 1);
        }
        /// <summary>
        /// Sets the TVA zone for the given rate as a box on page idPage.
        /// </summary>
        public bool DefiniTVA_XY(int taux, int left, int top, int right, int bottom, int idPage = 1)
        {
            ecritLog("BRIDATOMirf : defini TVA Taux:" + taux.ToString() + " Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString());
            try
            {
                mymirf.DefiniTVA(taux, left, top, right, bottom, idPage);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition des coordonnées TVA Taux:" + taux.ToString() + " Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Gives mymirf the TVA amount for the given rate.
        /// </summary>
        public bool DefiniTVA(int taux, int montant)
        {
            ecritLog("BRIDATOMirf : defini TVA Taux:" + taux.ToString() + " Montant:" + montant.ToString());
            try
            {
                mymirf.DefiniTVA(taux, montant);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition TVA Taux:" + taux.ToString() + " Montant:" + montant.ToString();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Four-coordinate calls bind here and forward with page 1.
        /// </summary>
        public bool DefiniPiece_XY(int left, int top, int right, int bottom)
        {
            return DefiniPiece_XY(left, top, right, bottom, 1);
        }
        /// <summary>
        /// Sets the piece-number zone as a box on page idPage.
        /// </summary>
        public bool DefiniPiece_XY(int left, int top, int right, int bottom, int idPage = 1)
        {
            ecritLog("BRIDATOMirf : defini Piece Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString());
            try
            {
                mymirf.DefiniPiece(left, top, right, bottom, idPage);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition des coordonnées Piece Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Gives mymirf the piece number as text.
        /// </summary>
        public bool DefiniPiece(string numeroPiece)
        {
            ecritLog("BRIDATOMirf : definit piece n° : " + numeroPiece);
            try
            {
                mymirf.DefiniPiece(numeroPiece);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la definition d'une piece n°" + numeroPiece.ToLower();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Four-coordinate calls bind here and forward with page 1.
        /// </summary>
        public bool DefiniDate_XY(int left, int top, int right, int bottom)
        {
            return DefiniDate_XY(left, top, right, bottom, 1);
        }
        /// <summary>
        /// Sets the date zone as a box on page idPage.
        /// </summary>
        public bool DefiniDate_XY(int left, int top, int right, int bottom, int idPage = 1)
        {
            ecritLog("BRIDATOMirf : defini Date Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString());
            try
            {
                mymirf.DefiniDate(left, top, right, bottom, idPage);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition des coordonnées Date Left:" + left.ToString() + " Top:" + top.ToString() + " Right:" + right.ToString() + " Bottom:" + bottom.ToString() + "page:" + idPage.ToString();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// The string is converted inside the try, so a date that cannot be parsed gives false with
        /// the error fields set.
        /// </summary>
        public bool DefiniDate(string date)
        {
            try
            {
                ecritLog("BRIDATOMirf : defini Date :" + date);
                DateTime d = BRIDATO.Util.BRIDATODate.DateChaineVersDateTime(date);
                mymirf.DefiniDate(d);
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de definition de la date :" + date;
                _errmsgcomplet = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Clears the tiers held by mymirf; the log call sits inside the try.
        /// </summary>
        public bool RazTiers()
        {
            try
            {
                ecritLog("BRIDATOMirf : RazTiers");
                mymirf.RazTiers();
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la remise à zero des tiers";
                _errmsgcomplet = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Clears mymirf's recognition configuration; the log call sits inside the try.
        /// </summary>
        public bool RazConfigReconnaisance()
        {
            try
            {
                ecritLog("BRIDATOMirf : RazConfigReconnaisance");
                mymirf.RazConfigReconnaisance();
                return true;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la remise à zero de la configuration";
                _errmsgcomplet = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Last short error message. Check the bool or null result first, because several methods
        /// leave old text here after a success.
        /// </summary>
        public string errmsg
        {
            get { return _errmsg; }
        }

        /// <summary>
        /// Detail of the last error, either a full ex.ToString() or only ex.Message depending on
        /// which method failed.
        /// </summary>
        public string errmsgcomplet
        {
            get { return _errmsgcomplet; }
        }

        #endregion
        #endregion

    }



    #region docsTraités
    /// <summary>
    /// Wraps one analysed page of the engine for COM callers; the data stays in pageMirf and every
    /// getter builds a fresh object from it.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BRIDATOPageAnalysee : BRIDATOCommon, IACDPageAnalysee
    {
        internal MIRF.BRIDATOMirf.PageAnalysee pageMirf;

        public BRIDATOPageAnalysee(MIRF.BRIDATOMirf.PageAnalysee page)
        {
            pageMirf = page;
        }



        /// <summary>
        /// The getter copies the classification, the size, the page number and every character into
        /// new OCR objects, so changes made to the returned page never reach pageMirf.
        /// </summary>
        public OCR.ACDOCRPage page
        {
            get
            {
                return new OCR.ACDOCRPage(
                            new OCR.ACDOCRClassification(this.pageMirf.ocrPage.informationsFacture.siren,
                                                            this.pageMirf.ocrPage.informationsFacture.page,
                                                            this.pageMirf.ocrPage.informationsFacture.confidenceSiren),
                            this.pageMirf.ocrPage.height,
                            this.pageMirf.ocrPage.width,
                            this.pageMirf.ocrPage.numeroPage,
                            this.pageMirf.ocrPage.caracteres.Select(X => new OCR.ACDOCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray()
                        );
            }
            // Converts the assigned page back into engine types and replaces ocrPage entirely;
            // this is the only way to change the page through this wrapper.
            set
            {
                this.pageMirf.ocrPage =
                        new BRIDATO.Util.ACDOCR.OCRPage(
                            new BRIDATO.Util.ACDOCR.Classfication(value.informationsFacture.siren, value.informationsFacture.page, value.informationsFacture.confidenceSiren),
                            value.height,
                            value.width,
                            value.numeroPage,
                            value.caracteres.Select(X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray()
                            );
            }
        }

        /// <summary>
        /// Each read builds a new BRIDATOFacture from the page's invoice data.
        /// </summary>
        public BRIDATOFacture facture
        {
            get
            {
                return new BRIDATOFacture(this.pageMirf.facture);
            }
        }

        /// <summary>
        /// Each read wraps the word that the engine recorded as holding the page-number
        /// information.
        /// </summary>
        public BRIDATOPosition informationNumeroPage
        {
            get
            {
                return new BRIDATOPosition(this.pageMirf.motInformationNumeroPage);
            }
        }

        /// <summary>
        /// decouperDocument groups these ids into the page lists it splits.
        /// </summary>
        public int idPage
        {
            get
            {
                return this.pageMirf.idPage;
            }
        }
    }



    /// <summary>
    /// Wraps an analysed multi-page document; failures are reported through the error fields
    /// instead of exceptions.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BRIDATODocumentAnalyse : BRIDATOCommon, IACDDocumentAnalyse
    {
        internal MIRF.BRIDATOMirf.DocumentAnalyse doc;
        public BRIDATODocumentAnalyse(MIRF.BRIDATOMirf.DocumentAnalyse docAnalyse)
        {
            doc = docAnalyse;
        }

        /// <summary>
        /// Each read builds a new array of page wrappers around the same engine pages.
        /// </summary>
        public BRIDATOPageAnalysee[] pagesAnalysees { get => doc.pagesAnalysees.Select(T => new BRIDATOPageAnalysee(T)).ToArray(); }
        /// <summary>
        /// A false from the engine sets the error fields; nothing is thrown.
        /// </summary>
        public void SauvegardeDocumentAnalyse(string dirPath)
        {
            razError();
            if (!this.doc.SauvegardeDocumentAnalyse(dirPath))
            {
                this.errmsg = "Impossible de savegarder le document.";
                this.errmsgcomplet = "Impossible de savegarder le document.";
            }
        }

        public void loadDocumentAnalyseFromXML(string xmlPath)
        {
            razError();
            var f = new FileInfo(xmlPath);
            // A missing file only sets the error text; the load is still attempted below, and a
            // failure there replaces that text.
            if (!f.Exists)
            {
                this.errmsg = "Le fichier XML est introuvable.";
                this.errmsgcomplet = "Le fichier XML est introuvable.";
            }
            try
            {
                // doc is replaced only when the load succeeds, so after a failure the previously
                // loaded document stays in place.
                this.doc = MIRF.BRIDATOMirf.DocumentAnalyse.ChargeDocumentAnalyse(f);
            }
            catch (Exception ex)
            {
                this.errmsg = "Impossible de charger le document.";
                this.errmsgcomplet = "Impossible de charger le document, err : " + ex.Message;
            }
        }
        public bool isRegroupe { get => this.doc.isRegroupe; }
    }
    /// <summary>
    /// Wraps a processed document built from a BRIDATOMirf and an analysed document.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BRIDATODocumentTraite : BRIDATOCommon, IACDDocumentTraite
    {
        internal MIRF.BRIDATOMirf.DocumentTraite documentTraite;

        /// <summary>
        /// Starts with an empty engine document, so the properties can be read before
        /// ChargeDocumentTraite is called.
        /// </summary>
        public BRIDATODocumentTraite()
        {
            this.documentTraite = new MIRF.BRIDATOMirf.DocumentTraite();
        }



        /// <summary>
        /// Copies every page, classification and character into new OCR objects, together with the
        /// file and the modified flag; edits made to the result do not reach documentTraite.
        /// </summary>
        public OCR.ACDOCRDocument ocrDocument
        {
            get
            {
                return new OCR.ACDOCRDocument(documentTraite.ocrDocument.pages.Select(T =>
             new OCR.ACDOCRPage(
                 new OCR.ACDOCRClassification(T.informationsFacture.siren,
                                              T.informationsFacture.page,
                                              T.informationsFacture.confidenceSiren),
                 T.height,
                 T.width,
                 T.numeroPage,
                 T.caracteres.Select(X => new OCR.ACDOCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray())).ToArray(), this.documentTraite.ocrDocument.file, documentTraite.ocrDocument.documentModifié);
            }
            // Converts the assigned document back into engine types and replaces the one held
            // here.
            set
            {
                documentTraite.ocrDocument = new BRIDATO.Util.ACDOCR.OCRDocument(value.pages.Select(T =>
               new BRIDATO.Util.ACDOCR.OCRPage(
                 new BRIDATO.Util.ACDOCR.Classfication(T.informationsFacture.siren,
                                              T.informationsFacture.page,
                                              T.informationsFacture.confidenceSiren),
                 T.height,
                 T.width,
                 T.numeroPage,
                 T.caracteres.Select(X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray())).ToArray(), value.file, value.documentModifie);
            }
        }

        public BRIDATOFacture facture
        {
            get
            {
                return new BRIDATOFacture(this.documentTraite.facture);
            }

        }
        /// <summary>
        /// Builds the processed document from unMirf's inner engine and the analysed document, both
        /// reached through their internal fields.
        /// </summary>
        public void ChargeDocumentTraite(BRIDATOMirf unMirf, BRIDATODocumentAnalyse documentAnalyse)
        {
            razError();
            try
            {
                MIRF.BRIDATOMirf.DocumentTraite docTraitee = new MIRF.BRIDATOMirf.DocumentTraite();
                docTraitee.ChargeDocumentTraitee(unMirf.mymirf, documentAnalyse.doc);
                // Assigned only after the load succeeds, so a failure keeps the previous document
                // and only sets the error fields.
                documentTraite = docTraitee;
            }
            catch (Exception ex)
            {
                this.errmsg = "Une erreur est survenue pendant le chargement du document";
                this.errmsgcomplet = "Une erreur est survenue pendant le chargement du document, err : " + ex.Message;
            }

        }

    }



    #endregion
}
