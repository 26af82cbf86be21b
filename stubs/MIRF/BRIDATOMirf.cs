// Stand-in for the invoice recognition engine: every field is taken from the OCR words of the input by
// the simplest rules (values next to the configured keywords, dates and identifiers by pattern, the
// configured supplier whose identifiers appear, the zones the supplier learned); splitting by page number,
// supplier or invoice number change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using static BRIDATO.Util.ACDOCR;

namespace MIRF
{
    public partial class BRIDATOMirf
    {
        /// <summary>A word of the analysed document with its line.</summary>
        private class Mot
        {
            public positionMot pos;
            public int ligne;
            public string texte => pos.text;
        }

        private readonly List<Tiers> lesTiers = new List<Tiers>();
        private readonly List<Tiers.TauxTVA> lesTaux = new List<Tiers.TauxTVA>();
        private readonly List<string> motsTTC = new List<string>();
        private readonly List<string> motsHT = new List<string>();
        private readonly List<string> motsTVA = new List<string>();
        private readonly List<string> motsDate = new List<string>();
        private readonly List<string> motsPiece = new List<string>();
        private readonly List<string> motsAvoir = new List<string>();
        private readonly List<string> motsSeparateur = new List<string>();
        private Tiers tiersCourant;
        private Facture derniereFacture = new Facture();
        private List<Mot> derniersMots = new List<Mot>();

        public BRIDATOMirf(bool option)
        {
        }

        #region Configuration
        public void AjouteTiers(Tiers tiers)
        {
            lesTiers.RemoveAll(t => t.compte == tiers.compte);
            lesTiers.Add(tiers);
        }

        public void AjouteTauxTVA(DateTime debut, DateTime fin, int taux) => lesTaux.Add(new Tiers.TauxTVA { debut = debut, fin = fin, taux = taux });
        public void AjouteRecoTTC(string mot) => motsTTC.Add(mot);
        public void AjouteRecoHT(string mot) => motsHT.Add(mot);
        public void AjouteRecoTVA(string mot) => motsTVA.Add(mot);
        public void AjoutRecoDate(string mot) => motsDate.Add(mot);
        public void AjoutRecoPiece(string mot) => motsPiece.Add(mot);
        public void AjoutRecoAvoir(string mot) => motsAvoir.Add(mot);
        public void AjoutSeparateurFacture(string mot) => motsSeparateur.Add(mot);

        public void RazConfigReconnaisance()
        {
            foreach (var l in new[] { motsTTC, motsHT, motsTVA, motsDate, motsPiece, motsAvoir, motsSeparateur })
            {
                l.Clear();
            }
            lesTaux.Clear();
        }

        /// <summary>Forgets the suppliers.</summary>
        public void RazTiers()
        {
            lesTiers.Clear();
            tiersCourant = null;
        }
        #endregion

        #region Analyse
        public void AnalyseMir(string mir)
        {
            AnalyseMir(new OCRDocument(new[] { ChargeMir(new FileInfo(mir)) }, mir, false));
        }

        public void AnalyseMir(OCRDocument document)
        {
            var mots = new List<Mot>();
            for (int p = 0; p < document.pages.Length; p++)
            {
                mots.AddRange(Mots(document.pages[p].caracteres, p + 1, mots.Count == 0 ? 0 : mots.Max(m => m.ligne) + 1));
            }
            derniersMots = mots;
            var f = new Facture();
            f.Sirens = mots.Where(m => Regex.IsMatch(m.texte, "^\\d{9}$") && Luhn(m.texte)).Select(m => m.pos).ToList();
            f.Sirets = mots.Where(m => Regex.IsMatch(m.texte, "^\\d{14}$") && Luhn(m.texte)).Select(m => m.pos).ToList();
            f.TVAIntracomms = mots.Where(m => Regex.IsMatch(m.texte, "^FR\\d{11}$")).Select(m => m.pos).ToList();
            f.Emails = mots.Where(m => Regex.IsMatch(m.texte, "^[\\w.+-]+@[\\w-]+(\\.[\\w-]+)+$")).Select(m => m.pos).ToList();
            f.Telephones = mots.Where(m => Regex.IsMatch(m.texte, "^(\\+33|0)\\d([.-]?\\d{2}){4}$")).Select(m => m.pos).ToList();

            var textes = new HashSet<string>(f.Sirens.Concat(f.Sirets).Concat(f.TVAIntracomms).Concat(f.Emails).Concat(f.Telephones).Select(m => m.text));
            Tiers tiers = lesTiers.FirstOrDefault(t => new[] { t.siren, t.siret, t.tvaIntracomm, t.email, t.telephone }.Any(id => !string.IsNullOrEmpty(id) && textes.Contains(id)));
            f.tiers = tiers;
            if (tiers != null)
            {
                tiers.position = mots.Select(m => m.pos).First(m => new[] { tiers.siren, tiers.siret, tiers.tvaIntracomm, tiers.email, tiers.telephone }.Contains(m.text));
            }
            IntelligenceTiers intel = tiers?.intelligence ?? new IntelligenceTiers();

            Mot date = DansZone(mots, tiers?.Date, EstDate) ?? Cherche(mots, Clefs(motsDate, ""), null, EstDate) ?? mots.FirstOrDefault(EstDate);
            if (date != null)
            {
                f.date = new positionMotDate { left = date.pos.left, right = date.pos.right, top = date.pos.top, bottom = date.pos.bottom, idPage = date.pos.idPage, text = date.texte, value = LitDate(date.texte) };
            }
            Func<Mot, bool> estPiece = m => m.texte.Any(char.IsDigit) && !EstDate(m) && !EstMontant(m) && Modele(intel.ModeleNumeroPiece, m.texte);
            f.Piece = (DansZone(mots, tiers?.Piece, estPiece) ?? Cherche(mots, Clefs(motsPiece, intel.motClefPiece), Direction(intel.motClefPiece, intel.directionPiece), estPiece))?.pos;
            Mot ttc = DansZone(mots, tiers?.TTC, EstMontant) ?? Cherche(mots, Clefs(motsTTC, intel.motClefTTC), Direction(intel.motClefTTC, intel.directionTTC), EstMontant);
            f.Montant.TTC = ttc == null ? null : new Montant { value = Centimes(ttc.texte), position = ttc.pos };

            var hts = ChercheTous(mots, Clefs(motsHT, intel.motClefHT), Direction(intel.motClefHT, intel.directionHT));
            var tvas = ChercheTous(mots, Clefs(motsTVA, intel.motClefTVA), Direction(intel.motClefTVA, intel.directionTVA));
            var montantsHT = new List<MontantHT>();
            for (int i = 0; i < Math.Max(hts.Count, tvas.Count); i++)
            {
                Mot ht = i < hts.Count ? hts[i] : null;
                Mot tva = i < tvas.Count ? tvas[i] : null;
                montantsHT.Add(new MontantHT
                {
                    HT = ht == null ? null : new Montant { value = Centimes(ht.texte), position = ht.pos },
                    TVA = tva == null ? null : new Montant { value = Centimes(tva.texte), position = tva.pos },
                    taux = ht != null && tva != null ? Taux(Centimes(ht.texte), Centimes(tva.texte), f.date?.value, tiers) : 0
                });
            }
            if (tiers != null)
            {
                // The zones the supplier learned for a rate give that rate's amounts.
                foreach (int taux in tiers.HT.Select(z => z.taux).Union(tiers.TVA.Select(z => z.taux)))
                {
                    Mot ht = DansZone(mots, tiers.HT.FirstOrDefault(z => z.taux == taux)?.Zone, EstMontant);
                    Mot tva = DansZone(mots, tiers.TVA.FirstOrDefault(z => z.taux == taux)?.Zone, EstMontant);
                    if (ht == null && tva == null)
                    {
                        continue;
                    }
                    montantsHT.RemoveAll(m => m.taux == taux || (ht != null && m.HT?.position?.text == ht.texte && m.HT.position.top == ht.pos.top));
                    montantsHT.Add(new MontantHT
                    {
                        taux = taux,
                        HT = ht == null ? null : new Montant { value = Centimes(ht.texte), position = ht.pos },
                        TVA = tva == null ? null : new Montant { value = Centimes(tva.texte), position = tva.pos }
                    });
                }
            }
            f.Montant.HT = montantsHT.ToArray();
            f.Montant.bdiagnostic = f.Montant.TTC != null && montantsHT.Count > 0
                && montantsHT.Sum(m => (m.HT?.value ?? 0) + (m.TVA?.value ?? 0)) == f.Montant.TTC.value;
            f.bavoir = Lignes(mots).Any(l => Clefs(motsAvoir, "").Any(c => Occurrence(l, c) >= 0));
            f.ListArticle = Articles(mots);
            derniereFacture = f;
        }

        public Facture getInfoFacture(bool option)
        {
            return derniereFacture;
        }
        #endregion

        #region Apprentissage
        public void setTiers(string compte)
        {
            tiersCourant = lesTiers.FirstOrDefault(t => t.compte == compte) ?? throw new ArgumentException("Tiers inconnu : " + compte);
            derniereFacture.tiers = tiersCourant;
        }

        private Tiers Courant() => tiersCourant ?? throw new InvalidOperationException("Aucun tiers défini (setTiers).");

        public void DefiniTTC(int left, int top, int right, int bottom, int page)
        {
            Courant().ajouteRecoTTC(left, top, right, bottom, page);
            Apprend(left, top, right, bottom, page, (i, m, d) => { i.motClefTTC = m; i.directionTTC = d; });
        }

        public void DefiniTTC(int montant) => DefiniPar(m => EstMontant(m) && Centimes(m.texte) == montant, DefiniTTC);

        public void DefiniHT(int taux, int left, int top, int right, int bottom, int page)
        {
            Courant().ajouteRecoHT(taux, left, top, right, bottom, page);
            Apprend(left, top, right, bottom, page, (i, m, d) => { i.motClefHT = m; i.directionHT = d; });
        }

        public void DefiniHT(int taux, int montant) => DefiniPar(m => EstMontant(m) && Centimes(m.texte) == montant, (l, t, r, b, p) => DefiniHT(taux, l, t, r, b, p));

        public void DefiniTVA(int taux, int left, int top, int right, int bottom, int page)
        {
            Courant().ajouteRecoTVA(taux, left, top, right, bottom, page);
            Apprend(left, top, right, bottom, page, (i, m, d) => { i.motClefTVA = m; i.directionTVA = d; });
        }

        public void DefiniTVA(int taux, int montant) => DefiniPar(m => EstMontant(m) && Centimes(m.texte) == montant, (l, t, r, b, p) => DefiniTVA(taux, l, t, r, b, p));

        public void DefiniPiece(int left, int top, int right, int bottom, int page)
        {
            Courant().ajouteRecoPiece(left, top, right, bottom, page);
            Apprend(left, top, right, bottom, page, (i, m, d) => { i.motClefPiece = m; i.directionPiece = d; });
        }

        public void DefiniPiece(string numero) => DefiniPar(m => m.texte == numero, DefiniPiece);

        public void DefiniDate(int left, int top, int right, int bottom, int page) => Courant().ajouteRecoDate(left, top, right, bottom, page);

        public void DefiniDate(DateTime date) => DefiniPar(m => EstDate(m) && LitDate(m.texte) == date.Date, DefiniDate);

        /// <summary>Finds the value in the last analysis and defines its box.</summary>
        private void DefiniPar(Func<Mot, bool> critere, Action<int, int, int, int, int> definit)
        {
            Courant();
            Mot m = derniersMots.FirstOrDefault(critere) ?? throw new ArgumentException("Valeur introuvable dans la dernière analyse.");
            definit(m.pos.left, m.pos.top, m.pos.right, m.pos.bottom, m.pos.idPage);
        }

        /// <summary>The word left of the zone (value on its right) or above it (value below) becomes the supplier's keyword.</summary>
        private void Apprend(int left, int top, int right, int bottom, int page, Action<IntelligenceTiers, string, directionRecherche> retient)
        {
            Mot valeur = DansZone(derniersMots, new Tiers.positionApprentissage { left = left, top = top, right = right, bottom = bottom, idPage = page }, m => true);
            if (valeur == null)
            {
                return;
            }
            var ligne = derniersMots.Where(m => m.ligne == valeur.ligne && m.pos.right < valeur.pos.left).ToList();
            if (ligne.Count > 0)
            {
                retient(Courant().intelligence, ligne.Last().texte, directionRecherche.droite);
                return;
            }
            Mot dessus = derniersMots.Where(m => m.ligne < valeur.ligne && Chevauche(m, valeur)).OrderBy(m => m.ligne).LastOrDefault();
            if (dessus != null)
            {
                retient(Courant().intelligence, dessus.texte, directionRecherche.dessous);
            }
        }

        /// <summary>Line 0: the configured keywords; line 1: what the current (or recognised) supplier learned.</summary>
        public IList<IntelligenceTiers> getLigneIntelligence()
        {
            var generale = new IntelligenceTiers
            {
                motClefPiece = motsPiece.FirstOrDefault() ?? "", directionPiece = directionRecherche.droite,
                motClefTTC = motsTTC.FirstOrDefault() ?? "", directionTTC = directionRecherche.droite,
                motClefHT = motsHT.FirstOrDefault() ?? "", directionHT = directionRecherche.droite,
                motClefTVA = motsTVA.FirstOrDefault() ?? "", directionTVA = directionRecherche.droite
            };
            return new List<IntelligenceTiers> { generale, (tiersCourant ?? derniereFacture.tiers ?? new Tiers()).intelligence };
        }
        #endregion

        #region Découpage et numéros de page
        /// <summary>
        /// A new document starts at a page whose read number is 1, whose SIREN or invoice number differs
        /// from the current document's; with <paramref name="aggressif"/> also after a page carrying a
        /// total (TTC); with <paramref name="tresAggressif"/> at every page carrying an invoice number.
        /// </summary>
        public static IEnumerable<DocumentAnalyse> DecoupeDocumentAnalyse(DocumentAnalyse document, bool aggressif, bool tresAggressif)
        {
            var resultat = new List<DocumentAnalyse>();
            var courant = new List<PageAnalysee>();
            string sirenCourant = null, pieceCourante = null;
            bool totalPrecedent = false;
            foreach (var page in document.pagesAnalysees)
            {
                string siren = page.facture?.Sirens?.FirstOrDefault()?.text;
                string piece = page.facture?.Piece?.text;
                bool nouveau = courant.Count > 0 && (page.ocrPage?.numeroPage == 1
                    || (siren != null && sirenCourant != null && siren != sirenCourant)
                    || (piece != null && pieceCourante != null && piece != pieceCourante)
                    || (aggressif && totalPrecedent)
                    || (tresAggressif && piece != null));
                if (nouveau)
                {
                    resultat.Add(new DocumentAnalyse(courant) { isRegroupe = courant.Count > 1 });
                    courant = new List<PageAnalysee>();
                    sirenCourant = pieceCourante = null;
                }
                courant.Add(page);
                sirenCourant = sirenCourant ?? siren;
                pieceCourante = pieceCourante ?? piece;
                totalPrecedent = page.facture?.Montant?.TTC != null;
            }
            if (courant.Count > 0)
            {
                resultat.Add(new DocumentAnalyse(courant) { isRegroupe = courant.Count > 1 });
            }
            return resultat;
        }

        private static readonly Regex motifPage = new Regex("page\\s*(\\d{1,3})(\\s*/\\s*\\d{1,3})?|(?<![\\d/])(\\d{1,3})\\s*/\\s*\\d{1,3}(?![\\d/])", RegexOptions.IgnoreCase);

        /// <summary>"page N/M", "N/M" or "page N" where N is <paramref name="numero"/>; else a word "null".</summary>
        public static IList<positionMot> getInfoNumPage(OCRCaractere[] caracteres, int numero) => NumerosPage(caracteres, numero);

        /// <summary>As getInfoNumPage, whatever the number.</summary>
        public static IList<positionMot> getInfoNumPageRattrapage(OCRCaractere[] caracteres, int numero) => NumerosPage(caracteres, null);

        /// <summary>The page number in a text found by getInfoNumPage; 0 for none.</summary>
        public static int getNumeroPage(string texte)
        {
            Match m = motifPage.Match(texte ?? "");
            return m.Success ? int.Parse(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value) : 0;
        }

        private static IList<positionMot> NumerosPage(OCRCaractere[] caracteres, int? numero)
        {
            var mots = Mots(caracteres, 1, 0);
            var trouves = new List<positionMot>();
            foreach (var ligne in Lignes(mots))
            {
                string texte = string.Join(" ", ligne.Select(m => m.texte));
                foreach (Match m in motifPage.Matches(texte))
                {
                    if (numero != null && getNumeroPage(m.Value) != numero)
                    {
                        continue;
                    }
                    // the words of the line that the match covers
                    int debut = 0;
                    var couverts = new List<Mot>();
                    foreach (var mot in ligne)
                    {
                        if (debut < m.Index + m.Length && debut + mot.texte.Length > m.Index)
                        {
                            couverts.Add(mot);
                        }
                        debut += mot.texte.Length + 1;
                    }
                    trouves.Add(new positionMot
                    {
                        text = m.Value, idPage = 1,
                        left = couverts.Min(c => c.pos.left), right = couverts.Max(c => c.pos.right),
                        top = couverts.Min(c => c.pos.top), bottom = couverts.Max(c => c.pos.bottom)
                    });
                }
            }
            if (trouves.Count == 0)
            {
                trouves.Add(new positionMot { text = "null" });
            }
            return trouves;
        }
        #endregion

        #region Mots et règles
        /// <summary>Words: characters that follow each other on one line without a blank or a wide gap.</summary>
        private static List<Mot> Mots(OCRCaractere[] caracteres, int idPage, int premiereLigne)
        {
            var mots = new List<Mot>();
            var courant = new List<OCRCaractere>();
            int ligne = premiereLigne;
            OCRCaractere precedent = null;
            Action ferme = () =>
            {
                if (courant.Count > 0)
                {
                    mots.Add(new Mot
                    {
                        ligne = ligne,
                        pos = new positionMot
                        {
                            text = new string(courant.Select(c => c.text).ToArray()), idPage = idPage,
                            left = courant.Min(c => c.left), right = courant.Max(c => c.right),
                            top = courant.Min(c => c.top), bottom = courant.Max(c => c.bottom)
                        }
                    });
                    courant.Clear();
                }
            };
            foreach (var c in caracteres)
            {
                if (precedent != null)
                {
                    int hauteur = Math.Max(1, precedent.bottom - precedent.top);
                    bool autreLigne = Math.Abs(c.top - precedent.top) > hauteur / 2 || c.left < precedent.left;
                    if (autreLigne)
                    {
                        ferme();
                        ligne++;
                    }
                    else if (c.left - precedent.right > hauteur / 2)
                    {
                        ferme();
                    }
                }
                if (char.IsWhiteSpace(c.text))
                {
                    ferme();
                }
                else
                {
                    courant.Add(c);
                }
                precedent = c;
            }
            ferme();
            return mots;
        }

        private static List<List<Mot>> Lignes(List<Mot> mots) => mots.GroupBy(m => m.ligne).OrderBy(g => g.Key).Select(g => g.OrderBy(m => m.pos.left).ToList()).ToList();

        /// <summary>Index of the last word of <paramref name="clef"/> (one or more words) in the line, or -1.</summary>
        private static int Occurrence(List<Mot> ligne, string clef)
        {
            string[] parties = clef.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parties.Length == 0)
            {
                return -1;
            }
            for (int i = 0; i + parties.Length <= ligne.Count; i++)
            {
                if (parties.Select((p, k) => string.Equals(p, ligne[i + k].texte.TrimEnd(':'), StringComparison.OrdinalIgnoreCase)).All(b => b))
                {
                    return i + parties.Length - 1;
                }
            }
            return -1;
        }

        private static IEnumerable<string> Clefs(List<string> configures, string appris) => string.IsNullOrEmpty(appris) ? configures : new[] { appris }.Concat(configures);

        private static directionRecherche? Direction(string motClef, directionRecherche direction) => string.IsNullOrEmpty(motClef) ? (directionRecherche?)null : direction;

        private static bool Chevauche(Mot a, Mot b) => a.pos.idPage == b.pos.idPage && a.pos.left <= b.pos.right && b.pos.left <= a.pos.right;

        /// <summary>The first accepted word next to a keyword: in the direction learned for the first keyword, else on its right, else on the next line below it.</summary>
        private static Mot Cherche(List<Mot> mots, IEnumerable<string> clefs, directionRecherche? direction, Func<Mot, bool> accepte)
        {
            return ChercheTous(mots, clefs, direction, accepte).FirstOrDefault();
        }

        private static List<Mot> ChercheTous(List<Mot> mots, IEnumerable<string> clefs, directionRecherche? direction) => ChercheTous(mots, clefs, direction, EstMontant);

        private static List<Mot> ChercheTous(List<Mot> mots, IEnumerable<string> clefs, directionRecherche? direction, Func<Mot, bool> accepte)
        {
            var trouves = new List<Mot>();
            var lignes = Lignes(mots);
            bool premiere = true;
            foreach (string clef in clefs)
            {
                directionRecherche? sens = premiere ? direction : null;
                premiere = false;
                for (int l = 0; l < lignes.Count; l++)
                {
                    int fin = Occurrence(lignes[l], clef);
                    if (fin < 0)
                    {
                        continue;
                    }
                    int debut = fin - clef.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length + 1;
                    var motClef = new Mot { ligne = lignes[l][fin].ligne, pos = new positionMot { idPage = lignes[l][fin].pos.idPage, left = lignes[l][debut].pos.left, right = lignes[l][fin].pos.right } };
                    Mot m = null;
                    if (sens == null || sens == directionRecherche.droite)
                    {
                        m = lignes[l].Skip(fin + 1).FirstOrDefault(accepte);
                    }
                    if (sens == directionRecherche.gauche)
                    {
                        m = lignes[l].Take(debut).Reverse().FirstOrDefault(accepte);
                    }
                    if ((m == null && sens == null || sens == directionRecherche.dessous) && l + 1 < lignes.Count)
                    {
                        m = lignes[l + 1].FirstOrDefault(x => Chevauche(x, motClef) && accepte(x));
                    }
                    if (sens == directionRecherche.dessus && l > 0)
                    {
                        m = lignes[l - 1].FirstOrDefault(x => Chevauche(x, motClef) && accepte(x));
                    }
                    if (m != null && !trouves.Contains(m))
                    {
                        trouves.Add(m);
                    }
                }
                if (trouves.Count > 0)
                {
                    break;
                }
            }
            return trouves;
        }

        /// <summary>The first accepted word whose centre lies in a learned zone.</summary>
        private static Mot DansZone(List<Mot> mots, Tiers.positionApprentissage zone, Func<Mot, bool> accepte)
        {
            if (zone == null || zone.right <= zone.left || zone.bottom <= zone.top)
            {
                return null;
            }
            return mots.FirstOrDefault(m => (zone.idPage <= 0 || m.pos.idPage == zone.idPage)
                && (m.pos.left + m.pos.right) / 2.0 >= zone.left && (m.pos.left + m.pos.right) / 2.0 <= zone.right
                && (m.pos.top + m.pos.bottom) / 2.0 >= zone.top && (m.pos.top + m.pos.bottom) / 2.0 <= zone.bottom
                && accepte(m));
        }

        private static bool Modele(string modele, string texte)
        {
            return string.IsNullOrEmpty(modele) || Regex.IsMatch(texte, modele);
        }

        private static readonly string[] formatsDate = { "dd/MM/yyyy", "dd.MM.yyyy", "dd-MM-yyyy" };

        private static bool EstDate(Mot m) => DateTime.TryParseExact(m.texte, formatsDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);

        private static DateTime LitDate(string texte) => DateTime.ParseExact(texte, formatsDate, CultureInfo.InvariantCulture, DateTimeStyles.None);

        private static bool EstMontant(Mot m) => Regex.IsMatch(m.texte, "^-?(\\d+|\\d{1,3}([. ]\\d{3})+)[.,]\\d{2}€?$");

        /// <summary>An amount with two decimals, in cents.</summary>
        private static int Centimes(string texte) => int.Parse(new string(texte.Where(c => char.IsDigit(c) || c == '-').ToArray()), CultureInfo.InvariantCulture);

        private static bool Luhn(string chiffres)
        {
            int somme = 0;
            for (int i = 0; i < chiffres.Length; i++)
            {
                int c = chiffres[chiffres.Length - 1 - i] - '0';
                if (i % 2 == 1)
                {
                    c = c * 2 > 9 ? c * 2 - 9 : c * 2;
                }
                somme += c;
            }
            return somme % 10 == 0;
        }

        /// <summary>The configured rate (valid at the invoice date) nearest to TVA/HT, else TVA/HT in hundredths of a percent.</summary>
        private int Taux(int ht, int tva, DateTime? date, Tiers tiers)
        {
            if (ht == 0)
            {
                return 0;
            }
            int centiemes = (int)Math.Round(tva * 10000.0 / ht);
            var taux = lesTaux.Concat(tiers?.Taux ?? new List<Tiers.TauxTVA>())
                .Where(t => date == null || (t.debut <= date && date <= t.fin))
                .Select(t => t.taux)
                .OrderBy(t => Math.Abs((t <= 100 ? t * 100 : t) - centiemes))
                .Where(t => Math.Abs((t <= 100 ? t * 100 : t) - centiemes) <= 50);
            return taux.Any() ? taux.First() : centiemes;
        }

        /// <summary>Lines that end with a quantity and a price and hold no keyword.</summary>
        private List<Article> Articles(List<Mot> mots)
        {
            var clefs = motsTTC.Concat(motsHT).Concat(motsTVA).Concat(motsDate).Concat(motsPiece).ToList();
            var articles = new List<Article>();
            foreach (var ligne in Lignes(mots))
            {
                int n = ligne.Count;
                if (n < 3 || !EstMontant(ligne[n - 1]) || !Regex.IsMatch(ligne[n - 2].texte, "^\\d+([.,]\\d+)?$") || clefs.Any(c => Occurrence(ligne, c) >= 0))
                {
                    continue;
                }
                articles.Add(new Article
                {
                    LigneFact = (articles.Count + 1).ToString(),
                    Nom = string.Join(" ", ligne.Take(n - 2).Select(m => m.texte)),
                    Quantite = double.Parse(ligne[n - 2].texte.Replace(',', '.'), CultureInfo.InvariantCulture),
                    Prix = Centimes(ligne[n - 1].texte) / 100.0
                });
            }
            return articles;
        }
        #endregion
    }
}
