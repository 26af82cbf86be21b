/*
 * Exercises invoice recognition in BRIDATOMirf. OcrDeTest builds OCR pages into a per-test folder,
 * and these are analysed as .MIR or OCR XML. The keywords and tiers added by Configure decide
 * which values are read next to which words. Results come back through getInfoFacture, or as the
 * flatter BRIDATOMirfFacture from AnalyserDocument. Other tests cover teaching supplier zones with
 * the Defini calls, structured CII and UBL invoices, splitting a multi-invoice PDF with
 * ACDMIRFUtil, saving and reloading analysed documents, BDC, and the ACDIA availability check.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using NordaVex.IA;
using NordaVex.Mirf;
using NordaVex.OCR;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace NordaVex.Tests
{
    public class MirfTests : IDisposable
    {
        /// <summary>
        /// A fresh folder from OcrDeTest.Dossier. Dispose deletes it with its contents.
        /// </summary>
        private readonly string dossier = OcrDeTest.Dossier();
        /// <summary>
        /// xUnit builds a new instance per test, so keywords and tiers added by Configure never
        /// carry over to another test.
        /// </summary>
        private readonly BRIDATOMirf mirf = new BRIDATOMirf();

        public void Dispose()
        {
            Directory.Delete(dossier, true);
        }

        /// <summary>
        /// Header lines with the supplier identifiers, contact details, and the lines that follow
        /// the Facture N° and Date keywords.
        /// </summary>
        private static readonly string[] enTete =
        {
            "ACME SARL",
            "SIREN 732829320 SIRET 73282932000074",
            "N° intracom FR40732829320",
            "contact@acme.fr 0612345678",
            "Facture N° F2024-001",
            "Date 15/03/2024",
        };

        /// <summary>
        /// Two article lines give name, quantity and unit price; 2 × 25 + 5 × 10 = 100 matches
        /// Total HT. They are followed by the HT, TVA and TTC keyword lines.
        /// </summary>
        private static readonly string[] corps =
        {
            "Clavier 2 25,00",
            "Souris 5 10,00",
            "Total HT 100,00",
            "TVA 20,00",
            "Total TTC 120,00",
        };

        /// <summary>Keywords, a 20 % rate and the supplier ACME (known by its SIRET).</summary>
        private void Configure()
        {
            Assert.True(mirf.AjoutRecoDate("Date"));
            Assert.True(mirf.AjoutRecoPiece("Facture N°"));
            Assert.True(mirf.AjouteRecoTTC("Total TTC"));
            Assert.True(mirf.AjouteRecoHT("Total HT"));
            Assert.True(mirf.AjouteRecoTVA("TVA"));
            Assert.True(mirf.AjoutRecoAvoir("Avoir"));
            Assert.True(mirf.AjouteSeparateurFact("Bordereau"));
            // The first argument is read as a date. An impossible date there is refused, as the
            // configuration test shows.
            Assert.True(mirf.AjouteTauxTVA("0", "", 20));
            // This supplier is known only by its SIRET. Its account string is what f.Compte
            // returns once the SIRET is found on a page.
            Assert.True(mirf.AjouteTier(new Tiers { compte = "401ACME", libelle = "ACME", siret = "73282932000074" }));
        }

        private string Xml(string nom, params ACDOCRPage[] pages) => OcrDeTest.Xml(dossier, nom, pages);

        [Fact]
        public void AnalyseMIR_reconnait_une_facture_et_getInfoFacture_la_donne()
        {
            Configure();
            // A single page holding header and body together, written as a .MIR file.
            string mir = OcrDeTest.Mir(Path.Combine(dossier, "f.MIR"), OcrDeTest.Page(1, enTete.Concat(corps).ToArray()));

            // errmsgcomplet is passed as the assertion message, so a failure shows the full cause.
            Assert.True(mirf.AnalyseMIR(mir), mirf.errmsgcomplet);
            BRIDATOFacture f = mirf.getInfoFacture();
            // by position before any array or count is read
            Assert.Equal(("732829320", "73282932000074", "contact@acme.fr", "0612345678", "Clavier"), (f.Siren(0).text, f.Siret(0).text, f.email(0).text, f.telephone(0).text, f.article(0).Nom));

            Assert.Equal("15/03/2024", f.Date.text);
            Assert.Equal("F2024-001", f.Piece.text);
            // Coordinates of the invoice number: left 120, top 140, and right 18 + 10 × 19 = 208.
            Assert.Equal((120, 18 + 10 * 19, 140), (f.Piece.left, f.Piece.right, f.Piece.top));
            Assert.Equal("401ACME", f.Compte.text);
            Assert.Equal("732829320", f.Sirens.Single().text);
            Assert.Equal("73282932000074", f.Sirets.Single().text);
            Assert.Equal(1, f.GetNbTVAIntracomms());
            Assert.Equal("FR40732829320", f.TVAIntracomm(0).text);
            Assert.Equal("contact@acme.fr", f.emails.Single().text);
            Assert.Equal("0612345678", f.telephones.Single().text);
            // TTC comes back as text in cents, so 120,00 reads as 12000.
            Assert.Equal("12000", f.Montant.TTC.text);
            Assert.True(f.Montant.bdiagnostic);
            Assert.Equal(1, f.nbHT);
            // The single HT entry keeps rate 20 and the raw texts 100,00 and 20,00, unlike TTC,
            // which is given in cents.
            Assert.Equal((20, "100,00", "20,00"), (f.getMontantHT(0).taux, f.getMontantHT(0).HT.text, f.getMontantHT(0).TVA.text));
            Assert.False(f.bavoir);
            Assert.Equal(2, f.getNbArticles());
            // Clavier 2 25,00 gives quantity 2.0 and unit price 25.0.
            Assert.Equal(("Clavier", 2.0, 25.0), (f.article(0).Nom, f.article(0).Quantite, f.article(0).Prix));
        }

        [Fact]
        public void AnalyseMIRXML_et_AnalyseMIR_lisent_le_XML_OCR()
        {
            Configure();
            string xml = Xml("f", OcrDeTest.Page(1, enTete.Concat(corps).ToArray()));

            // OCR XML is accepted both by AnalyseMIRXML and by AnalyseMIR.
            Assert.True(mirf.AnalyseMIRXML(xml));
            Assert.Equal("12000", mirf.getInfoFacture().Montant.TTC.text);
            Assert.True(mirf.AnalyseMIR(xml));
            Assert.Equal("F2024-001", mirf.getInfoFacture().Piece.text);

            // the .NET entry point: the phone number keeps its leading 0
            BRIDATOMirfFacture m = mirf.AnalyserDocument(xml, 1);
            // AnalyserDocument returns typed values: the phone stays a string with its leading
            // zero, the date is a DateTime, TTC is 12000.0, and HT and rates are int arrays.
            Assert.Equal("0612345678", m.Telephone);
            Assert.Equal((new DateTime(2024, 3, 15), 12000.0, "401ACME"), (m.Date, m.MontantTTC, m.Tiers));
            Assert.Equal(new[] { 10000 }, m.MontantHT);
            Assert.Equal(new[] { 20 }, m.Taux);
            // a second HT without VAT keeps the arrays in step; no SIREN list
            m = mirf.AnalyserDocument(Xml("t", OcrDeTest.Page(1, "Total HT 100,00", "TVA 20,00", "Total HT 50,00")), 1);
            // Two HT amounts but only one TVA. The TVA array gets 0 in the second slot so its
            // indexes match MontantHT, and 20,00 reads as 2000.
            Assert.Equal(new[] { 2000, 0 }, m.TVA);
            // A null Sirens list becomes a null Siren array, not an empty one.
            Assert.Null(new BRIDATOMirfFacture(new MIRF.BRIDATOMirf.Facture { Sirens = null }).Siren);
        }

        [Fact]
        public void AnalyseMIRMultiPage_joint_les_pages_du_PDF()
        {
            Configure();
            // An empty PDF is enough. The pages come from lot-1.mir and lot-2.mir beside it, named
            // after the PDF plus a page suffix.
            File.WriteAllText(Path.Combine(dossier, "lot.pdf"), "");
            OcrDeTest.Mir(Path.Combine(dossier, "lot-1.mir"), OcrDeTest.Page(1, enTete));
            OcrDeTest.Mir(Path.Combine(dossier, "lot-2.mir"), OcrDeTest.Page(2, corps));

            Assert.True(mirf.AnalyseMIRMultiPage(Path.Combine(dossier, "lot.pdf"), dossier));

            BRIDATOFacture f = mirf.getInfoFacture();
            Assert.Equal("F2024-001", f.Piece.text);
            // Each value keeps the page it was read from: the number from page 1 and the total
            // from page 2.
            Assert.Equal(1, f.Piece.idPage);
            Assert.Equal("12000", f.Montant.TTC.text);
            Assert.Equal(2, f.Montant.TTC.idPage);
        }

        [Fact]
        public void Analyse_en_echec_rend_false_avec_le_message()
        {
            // A missing file returns false, with errmsg starting with the analysis error text.
            Assert.False(mirf.AnalyseMIR(Path.Combine(dossier, "absent.mir")));
            Assert.StartsWith("Erreur lors de l'analyse du fichier", mirf.errmsg);
            // an amount beyond the engine's range: the XML analysis fails, and so does AnalyseMIR
            Configure();
            // The engine cannot take this amount, so AnalyseMIR fails and errmsg carries the file
            // path.
            string xml = Xml("trop", OcrDeTest.Page(1, "Total TTC 99999999999,00"));
            Assert.False(mirf.AnalyseMIR(xml));
            Assert.Equal("Erreur lors de l'analyse du fichier " + xml, mirf.errmsg);
            // A missing PDF makes the multipage analysis fail with its own message.
            // AnalyserDocument returns null instead of a result.
            Assert.False(mirf.AnalyseMIRMultiPage(Path.Combine(dossier, "absent.pdf"), dossier));
            Assert.Equal("Erreur lors de l'analyse du fichier multipage", mirf.errmsg);
            Assert.Null(mirf.AnalyserDocument(Path.Combine(dossier, "absent.xml"), 1));
        }

        [Fact]
        public void Une_facture_sans_date_ni_fournisseur_connu_et_un_avoir()
        {
            Configure();
            // There is no Date keyword and the SIREN belongs to no tiers, so date and account come
            // back as empty strings. The Avoir keyword sets bavoir.
            Assert.True(mirf.AnalyseMIRXML(Xml("a", OcrDeTest.Page(1, "Avoir N° A-1", "SIREN 542107651", "Total TTC 60,00"))));
            BRIDATOFacture f = mirf.getInfoFacture();
            Assert.Equal("", f.Date.text);
            Assert.Equal("", f.Compte.text);
            Assert.True(f.bavoir);
            Assert.Equal("6000", f.Montant.TTC.text);

            // without the configuration nothing is read next to the words
            Assert.True(mirf.RazConfigReconnaisance());
            Assert.True(mirf.AnalyseMIRXML(Xml("f", OcrDeTest.Page(1, enTete.Concat(corps).ToArray()))));
            f = mirf.getInfoFacture();
            // After the reset the number is null and TTC is "0". The supplier is still found,
            // because RazConfigReconnaisance leaves the tiers in place.
            Assert.Null(f.Piece.text);
            Assert.Equal("0", f.Montant.TTC.text);
            Assert.False(f.bavoir);
            Assert.Equal("401ACME", f.Compte.text);
        }

        [Fact]
        public void Configuration_refuse_une_date_illisible_et_un_tiers_absent()
        {
            // An unreadable date in the first argument makes BRIDATOMirf refuse the rate and set
            // errmsg.
            Assert.False(mirf.AjouteTauxTVA("32132024", "0", 20));
            Assert.Equal("Erreurs lors de l'ajout du taux de tva", mirf.errmsg);
            // A null tiers returns false and sets errmsg; it does not throw.
            Assert.False(mirf.AjouteTier(null));
            Assert.Equal("Erreurs lors de l'ajout du tiers", mirf.errmsg);

            var tiers = new Tiers();
            // Tiers refuses the same date on its own, with a message that differs by one word from
            // the BRIDATOMirf message.
            tiers.ajouteTauxTVA("32132024", "0", 20);
            Assert.Equal("Erreur lors de l'ajout du taux de tva", tiers.errmsg);
            // configureIntelligence with null sets errmsg; it does not throw.
            tiers.configureIntelligence(null);
            Assert.Equal("Erreur lors de la configuration de l'intelligence du tiers", tiers.errmsg);
        }

        [Fact]
        public void Defini_apprend_les_zones_du_fournisseur_et_les_rend()
        {
            Configure();
            // The second supplier is known only by its intra-community VAT number.
            Assert.True(mirf.AjouteTier(new Tiers { compte = "401BETA", libelle = "BETA", tvaIntracomm = "FR12542107651" }));
            string[] beta = { "BETA SA", "TVA FR12542107651", "Facture N° B-77", "Le 01/02/2024", "Montant dû 240,00" };
            Assert.True(mirf.AnalyseMIRXML(Xml("b1", OcrDeTest.Page(1, beta))));
            // No configured keyword matches Montant dû, so TTC reads "0" until zones are taught
            // for this supplier.
            Assert.Equal("0", mirf.getInfoFacture().Montant.TTC.text);

            // DefiniTiers selects the supplier that the following Defini calls teach.
            Assert.True(mirf.DefiniTiers("401BETA"));
            // DefiniTTC takes cents, so 24000 stands for 240,00. The value has to be found on the
            // analysed page.
            Assert.True(mirf.DefiniTTC(24000));
            Assert.True(mirf.DefiniPiece("B-77"));
            // The first and third arguments become the date zone's left and right, 40 and 130.
            Assert.True(mirf.DefiniDate_XY(40, 110, 130, 128));
            // Rate 20 comes first and page 2 last; the fifth argument, 220, becomes the zone's
            // bottom.
            Assert.True(mirf.DefiniHT_XY(20, 10, 200, 100, 220, 2));

            BRIDATOApprentissageTiers appris = mirf.getApprentissageTiers();
            // The TTC zone is where 240,00 was found on page 1: left 120, top 140, right 178,
            // bottom 158.
            Assert.Equal((120.0, 140.0, 178.0, 158.0, 1), (appris.TTC.left, appris.TTC.top, appris.TTC.right, appris.TTC.bottom, appris.TTC.idPage));
            Assert.Equal((40.0, 130.0), (appris.Date.left, appris.Date.right));
            Assert.Equal((20, 2, 220.0), (appris.HT.Single().taux, appris.HT.Single().idPage, appris.HT.Single().bottom));
            BRIDATOIntelligenceTiers intelligence = mirf.getIntelligenceTiers();
            // From the taught values the engine derives a neighbouring keyword and a direction for
            // each field: dû for TTC and N° for the number, each with direction 2.
            Assert.Equal(("dû", 2, "N°", 2), (intelligence.motClefTTC, intelligence.directionTTC, intelligence.motClefPiece, intelligence.directionPiece));

            // the next invoice of the supplier is read through what was learned
            beta[2] = "Facture N° B-78";
            beta[4] = "Montant dû 360,00";
            // The supplier's next invoice now yields its account, TTC 36000 and number B-78, with
            // no keyword configured for Montant dû.
            Assert.True(mirf.AnalyseMIRXML(Xml("b2", OcrDeTest.Page(1, beta))));
            BRIDATOFacture f = mirf.getInfoFacture();
            Assert.Equal(("401BETA", "36000", "B-78"), (f.Compte.text, f.Montant.TTC.text, f.Piece.text));
        }

        [Fact]
        public void Defini_refuse_un_tiers_inconnu_une_valeur_absente_et_apres_RazTiers()
        {
            Configure();
            Assert.True(mirf.AnalyseMIRXML(Xml("f", OcrDeTest.Page(1, enTete.Concat(corps).ToArray()))));
            // 100 cents does not appear on the page, so teaching TTC fails.
            Assert.False(mirf.DefiniTTC(100));
            Assert.StartsWith("Erreur lors de definition du montant TTC", mirf.errmsg);
            Assert.False(mirf.DefiniTiers("401INCONNU"));
            // The message repeats the unknown account in lower case.
            Assert.Equal("Erreur lors de l'ajout du tiers n°compte 401inconnu", mirf.errmsg);
            Assert.True(mirf.DefiniTiers("401ACME"));
            // A TVA value that is not on the page is refused. DefiniDate takes ddMMyyyy and
            // accepts only a date present on the page, so a month of 13 is refused too.
            Assert.False(mirf.DefiniTVA(20, 99));
            Assert.False(mirf.DefiniDate("31122023"));
            Assert.True(mirf.DefiniDate("15032024"));
            Assert.False(mirf.DefiniDate("15/13/2024"));

            // RazTiers empties the tiers list, so the same account is unknown afterwards.
            Assert.True(mirf.RazTiers());
            Assert.False(mirf.DefiniTiers("401ACME"));
        }

        /// <summary>
        /// A CII invoice with one article, one 20 % tax breakdown, a seller address, 100.00 HT and
        /// 120.00 TTC.
        /// </summary>
        private const string CII = @"<rsm:CrossIndustryInvoice xmlns:rsm=""urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100"" xmlns:ram=""urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100"" xmlns:udt=""urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100"">
 <rsm:ExchangedDocument><ram:ID>FX-42</ram:ID><ram:TypeCode>380</ram:TypeCode><ram:IssueDateTime><udt:DateTimeString format=""102"">20240315</udt:DateTimeString></ram:IssueDateTime></rsm:ExchangedDocument>
 <rsm:SupplyChainTradeTransaction>
  <ram:IncludedSupplyChainTradeLineItem><ram:AssociatedDocumentLineDocument><ram:LineID>1</ram:LineID></ram:AssociatedDocumentLineDocument><ram:SpecifiedTradeProduct><ram:Name>Clavier</ram:Name></ram:SpecifiedTradeProduct>
   <ram:SpecifiedLineTradeAgreement><ram:NetPriceProductTradePrice><ram:ChargeAmount>25.00</ram:ChargeAmount></ram:NetPriceProductTradePrice></ram:SpecifiedLineTradeAgreement>
   <ram:SpecifiedLineTradeDelivery><ram:BilledQuantity unitCode=""C62"">4</ram:BilledQuantity></ram:SpecifiedLineTradeDelivery>
   <ram:SpecifiedLineTradeSettlement><ram:ApplicableTradeTax><ram:CategoryCode>S</ram:CategoryCode><ram:RateApplicablePercent>20.00</ram:RateApplicablePercent></ram:ApplicableTradeTax></ram:SpecifiedLineTradeSettlement></ram:IncludedSupplyChainTradeLineItem>
  <ram:ApplicableHeaderTradeAgreement><ram:SellerTradeParty><ram:Name>ACME</ram:Name><ram:SpecifiedLegalOrganization><ram:ID schemeID=""0002"">732829320</ram:ID></ram:SpecifiedLegalOrganization>
   <ram:PostalTradeAddress><ram:PostcodeCode>75001</ram:PostcodeCode><ram:LineOne>1 rue de la Paix</ram:LineOne><ram:CityName>Paris</ram:CityName></ram:PostalTradeAddress>
   <ram:SpecifiedTaxRegistration><ram:ID schemeID=""VA"">FR40732829320</ram:ID></ram:SpecifiedTaxRegistration></ram:SellerTradeParty></ram:ApplicableHeaderTradeAgreement>
  <ram:ApplicableHeaderTradeSettlement><ram:InvoiceCurrencyCode>EUR</ram:InvoiceCurrencyCode><ram:SpecifiedTradeSettlementPaymentMeans><ram:TypeCode>58</ram:TypeCode></ram:SpecifiedTradeSettlementPaymentMeans>
   <ram:ApplicableTradeTax><ram:CalculatedAmount>20.00</ram:CalculatedAmount><ram:TypeCode>VAT</ram:TypeCode><ram:BasisAmount>100.00</ram:BasisAmount><ram:CategoryCode>S</ram:CategoryCode><ram:RateApplicablePercent>20.00</ram:RateApplicablePercent></ram:ApplicableTradeTax>
   <ram:SpecifiedTradePaymentTerms><ram:DueDateDateTime><udt:DateTimeString format=""102"">20240415</udt:DateTimeString></ram:DueDateDateTime></ram:SpecifiedTradePaymentTerms>
   <ram:SpecifiedTradeSettlementHeaderMonetarySummation><ram:TaxBasisTotalAmount>100.00</ram:TaxBasisTotalAmount><ram:GrandTotalAmount>120.00</ram:GrandTotalAmount><ram:DuePayableAmount>120.00</ram:DuePayableAmount></ram:SpecifiedTradeSettlementHeaderMonetarySummation>
  </ram:ApplicableHeaderTradeSettlement>
 </rsm:SupplyChainTradeTransaction>
</rsm:CrossIndustryInvoice>";

        /// <summary>
        /// A UBL invoice with one 5.5 % subtotal: 200.00 taxable, 11.00 tax, 211.00 tax-inclusive.
        /// </summary>
        private const string UBL = @"<Invoice xmlns=""urn:oasis:names:specification:ubl:schema:xsd:Invoice-2"" xmlns:cac=""urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2"" xmlns:cbc=""urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2"">
 <cbc:ID>U-7</cbc:ID><cbc:IssueDate>2024-03-15</cbc:IssueDate><cbc:InvoiceTypeCode>380</cbc:InvoiceTypeCode>
 <cac:AccountingSupplierParty><cac:Party><cac:PartyTaxScheme><cbc:CompanyID>FR40732829320</cbc:CompanyID></cac:PartyTaxScheme><cac:PartyLegalEntity><cbc:CompanyID>732829320</cbc:CompanyID></cac:PartyLegalEntity></cac:Party></cac:AccountingSupplierParty>
 <cac:TaxTotal><cac:TaxSubtotal><cbc:TaxableAmount>200.00</cbc:TaxableAmount><cbc:TaxAmount>11.00</cbc:TaxAmount><cac:TaxCategory><cbc:Percent>5.5</cbc:Percent></cac:TaxCategory></cac:TaxSubtotal></cac:TaxTotal>
 <cac:LegalMonetaryTotal><cbc:TaxInclusiveAmount>211.00</cbc:TaxInclusiveAmount></cac:LegalMonetaryTotal>
</Invoice>";

        [Fact]
        public void AnalyseFacturX_lit_une_facture_CII_et_getInfoFacturX_la_donne()
        {
            string xml = Path.Combine(dossier, "factur-x.xml");
            File.WriteAllText(xml, CII);

            // The second argument sets the nature; 1 keeps the document an invoice, so bavoir is
            // false.
            Assert.True(mirf.AnalyseFacturX(xml, 1), mirf.errmsgcomplet);
            BRIDATOFacture f = mirf.getInfoFacturX();

            // Dates written in format 102 come back as dd/MM/yyyy. The type code is kept as text.
            Assert.Equal(("FX-42", "15/03/2024", "380", "15/04/2024"), (f.Piece.text, f.Date.text, f.typeFacture, f.dateEcheance));
            Assert.Equal(("732829320", "FR40732829320"), (f.Sirens.Single().text, f.TVAIntracomms.Single().text));
            // TTC is cents as text (12000), while montantEcheance stays a double (120.0).
            Assert.Equal(("12000", 120.0, "58", "EUR"), (f.Montant.TTC.text, f.montantEcheance, f.typePaiement, f.deviseSource));
            // On this path the rate is scaled by 100 (2000 for 20.00), and HT and TVA keep the
            // XML's dot-decimal text. The OCR path gives rate 20.
            Assert.Equal((2000, "100.00", "20.00"), (f.getMontantHT(0).taux, f.getMontantHT(0).HT.text, f.getMontantHT(0).TVA.text));
            Assert.Equal(("1 rue de la Paix", "75001", "Paris"), (f.tiersAdressePostal, f.tiersCodePostal, f.tiersVille));
            // The article's name, quantity, price, unit code and rate all come from the single
            // line item.
            Assert.Equal(("Clavier", 4.0, 25.0, "C62", 20.0), (f.listArticles[0].Nom, f.listArticles[0].Quantite, f.listArticles[0].Prix, f.listArticles[0].Unite, f.listArticles[0].TVA));
            Assert.False(f.bavoir);
            // any nature other than 1 is a credit note
            Assert.True(mirf.AnalyseFacturX(xml, 0));
            Assert.True(mirf.getInfoFacturX().bavoir);
        }

        [Fact]
        public void AnalyserDocument_lit_le_XML_joint_au_PDF_et_AnalyseFactureXML_lit_UBL()
        {
            string pdf = Path.Combine(dossier, "facture.pdf");
            using (var doc = new PdfDocument())
            {
                doc.AddPage();
                // The CII text is embedded in the PDF as a file, which AnalyserDocument extracts
                // and reads.
                doc.AddEmbeddedFile("factur-x.xml", new MemoryStream(Encoding.UTF8.GetBytes(CII)));
                doc.Save(pdf);
            }

            BRIDATOMirfFacture m = mirf.AnalyserDocument(pdf, 0);

            Assert.Equal(("FX-42", 12000.0, false), (m.Piece, m.MontantTTC, m.Avoir));
            Assert.Equal(new[] { "732829320" }, m.Siren);
            Assert.Equal(new[] { 2000 }, m.Taux);
            // Extraction leaves no XML file behind in the folder.
            Assert.Empty(Directory.GetFiles(dossier, "*.xml"));

            string ubl = Path.Combine(dossier, "ubl.xml");
            File.WriteAllText(ubl, UBL);
            // UBL is read by AnalyseFactureXML: 5.5 % becomes 550 and 211.00 becomes 21100.
            Assert.True(mirf.AnalyseFactureXML(ubl, 1));
            BRIDATOFacture f = mirf.getInfoFacturXML();
            Assert.Equal(("U-7", "21100", 550, "11.00"), (f.Piece.text, f.Montant.TTC.text, f.getMontantHT(0).taux, f.getMontantHT(0).TVA.text));
        }

        [Fact]
        public void Lectures_electroniques_refusent_un_autre_fichier()
        {
            string autre = Xml("ocr", OcrDeTest.Page(1, "Facture"));
            // OCR XML is not a structured invoice, so both readers return false and getInfoFacturX
            // returns null.
            Assert.False(mirf.AnalyseFacturX(autre, 1));
            Assert.Equal("Erreur lors de l'analyse de la facturX", mirf.errmsg);
            Assert.Null(mirf.getInfoFacturX());
            Assert.False(mirf.AnalyseFactureXML(autre, 1));

            string pdf = Path.Combine(dossier, "simple.pdf");
            using (var doc = new PdfDocument())
            {
                doc.AddPage();
                doc.Save(pdf);
            }
            // A PDF with no embedded invoice makes AnalyserDocument return null.
            Assert.Null(mirf.AnalyserDocument(pdf, 0));
        }

        /// <summary>Two invoices of two pages each: a PDF of four pages and its OCR XML.</summary>
        private (string pdf, string xml) Lot()
        {
            // Four blank pages line up with the four OCR pages. The Page n/2 lines are what the
            // split later reads as informationNumeroPage.
            string pdf = Path.Combine(dossier, "lot.pdf");
            using (var doc = new PdfDocument())
            {
                for (int i = 0; i < 4; i++)
                {
                    doc.AddPage();
                }
                doc.Save(pdf);
            }
            string xml = Xml("lot",
                OcrDeTest.Page(1, "ACME SARL", "SIREN 732829320", "Facture N° F-1", "Page 1/2"),
                OcrDeTest.Page(2, "Total TTC 120,00", "Page 2/2"),
                OcrDeTest.Page(3, "BETA SA", "SIREN 542107651", "Facture N° B-2", "Page 1/2"),
                OcrDeTest.Page(4, "Total TTC 60,00", "Page 2/2"));
            return (pdf, xml);
        }

        [Fact]
        public void decouperDocument_fait_un_PDF_par_facture()
        {
            Configure();
            var (pdf, xml) = Lot();

            // decouperDocument writes one PDF per invoice found and returns their paths. A missing
            // XML yields an empty array.
            string[] fichiers = mirf.decouperDocument(pdf, xml);

            Assert.Equal(2, fichiers.Length);
            Assert.All(fichiers, f => Assert.Equal(2, PdfReader.Open(f, PdfDocumentOpenMode.Import).PageCount));
            Assert.Empty(mirf.decouperDocument(pdf, Path.Combine(dossier, "absent.xml")));
        }

        [Fact]
        public void ACDMIRFUtil_analyse_les_pages_et_les_regroupe()
        {
            Configure();
            var (_, xml) = Lot();
            var ocr = new ACDOCRDocument();
            ocr.loadFromXML(xml);
            var util = new ACDMIRFUtil();

            // Each page is analysed on its own. numeroPage comes from the Page n/2 text and
            // restarts at 1 for each invoice, while idPage keeps the page's position in the file.
            BRIDATODocumentAnalyse analyse = util.getDocumentAnalye(mirf, ocr);
            Assert.Equal(new[] { 1, 2, 1, 2 }, analyse.pagesAnalysees.Select(p => p.page.numeroPage));
            Assert.Equal("Page 1/2", analyse.pagesAnalysees[0].informationNumeroPage.text);
            Assert.Equal(new[] { "F-1", null, "B-2", null }, analyse.pagesAnalysees.Select(p => p.facture.Piece.text));

            // With both flags false the split follows the page numbers: two groups of two pages,
            // each marked isRegroupe.
            BRIDATODocumentAnalyse[] factures = util.DecoupeDocumentAnalyse(analyse, false, false);
            Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 } }, factures.Select(d => d.pagesAnalysees.Select(p => p.idPage).ToArray()));
            Assert.All(factures, d => Assert.True(d.isRegroupe));
            // very aggressive: every page with an invoice number starts an invoice; aggressive: every page after a total
            Assert.Equal(2, util.nombreFactureDocument(mirf, ocr, false, true));
            Assert.Equal(2, util.nombreFactureDocument(mirf, ocr, true, false));

            // one invoice number across pages without page numbers stays one invoice
            ocr = new ACDOCRDocument(new[] { OcrDeTest.Page(1, "Facture N° F-1"), OcrDeTest.Page(2, "Facture N° F-1"), OcrDeTest.Page(3, "Facture N° F-2") }, "", false);
            // The default mode merges pages that share a number, giving 2. The very aggressive
            // mode starts an invoice on every numbered page, giving 3.
            Assert.Equal(2, util.nombreFactureDocument(mirf, ocr, false, false));
            Assert.Equal(3, util.nombreFactureDocument(mirf, ocr, false, true));

            // An amount the engine cannot take makes the count return -1 and sets errmsg.
            Assert.Equal(-1, util.nombreFactureDocument(mirf, new ACDOCRDocument(new[] { OcrDeTest.Page(1, "Total TTC 99999999999,00") }, "", false)));
            Assert.StartsWith("Une erreur est survenue durant la récupération", util.errmsg);
            // DecoupeDocumentAnalyse on null returns null and sets its own message.
            Assert.Null(util.DecoupeDocumentAnalyse(null));
            Assert.StartsWith("Une erreur est survenue durant le découpage", util.errmsg);
        }

        [Fact]
        public void Document_et_facture_traites_se_sauvent_et_se_rechargent()
        {
            Configure();
            var (_, xml) = Lot();
            var ocr = new ACDOCRDocument();
            ocr.loadFromXML(xml);
            var util = new ACDMIRFUtil();
            // With the default flags the split gives the same two invoices of two pages each.
            BRIDATODocumentAnalyse[] factures = util.DecoupeDocumentAnalyse(util.getDocumentAnalye(mirf, ocr));

            var traite = new BRIDATODocumentTraite();
            // Loading the second invoice re-runs the analysis on its two OCR pages, giving number
            // B-2 and TTC 6000.
            traite.ChargeDocumentTraite(mirf, factures[1]);
            Assert.Equal("", traite.errmsg);
            Assert.Equal(2, traite.ocrDocument.pages.Length);
            Assert.Equal(("B-2", "6000"), (traite.facture.Piece.text, traite.facture.Montant.TTC.text));

            // The save writes DocumentAnalyse.xml into the folder. Loading that file into the
            // second analysis replaces its pages, so its first page then reads F-1.
            factures[0].SauvegardeDocumentAnalyse(dossier);
            Assert.Equal("", factures[0].errmsg);
            factures[1].loadDocumentAnalyseFromXML(Path.Combine(dossier, "DocumentAnalyse.xml"));
            Assert.Equal("F-1", factures[1].pagesAnalysees[0].facture.Piece.text);

            // The two flags passed after the OCR document read back as isFactureX and isComplete.
            var facture = new BRIDATOFactureTraitee(new MIRF.BRIDATOMirf.Facture { Piece = new MIRF.BRIDATOMirf.positionMot { text = "F-9" } }, traite.ocrDocument, true, false);
            Assert.True(facture.SauvegardeFactureTraitee(dossier));
            // Set before loading to show that ChargeFactureTraitee overwrites it with the saved
            // false.
            facture.isComplete = true;
            facture.ChargeFactureTraitee(Path.Combine(dossier, "FactureTraitee.xml"));
            Assert.Equal("", facture.errmsg);
            Assert.Equal(("F-9", true, false, 2), (facture.facture.Piece.text, facture.isFactureX, facture.isComplete, facture.ocrDocument.pages.Length));
            // A page's text joins its OCR lines with no separator.
            Assert.Equal("Total TTC 60,00Page 2/2", facture.ocrDocument.pages[1].text);
        }

        [Fact]
        public void Sauvegarde_et_chargement_signalent_un_chemin_absent()
        {
            // A date object with no value set; the Date property maps it to an empty string.
            var facture = new BRIDATOFactureTraitee(new MIRF.BRIDATOMirf.Facture { date = new MIRF.BRIDATOMirf.positionMotDate() }, null, false, false);
            // a date without value reads as empty
            Assert.Equal("", facture.facture.Date.text);
            // The save reports failure through its result and errmsg. The load returns nothing, so
            // its cases are checked through errmsg only.
            Assert.False(facture.SauvegardeFactureTraitee(Path.Combine(dossier, "absent")));
            Assert.Equal("Impossible de sauvegarder le document", facture.errmsg);
            facture.ChargeFactureTraitee(Path.Combine(dossier, "absent.xml"));
            Assert.Equal("Le fichier XML est introuvable", facture.errmsg);
            // Well-formed XML of the wrong shape gives a different message from a missing file.
            File.WriteAllText(Path.Combine(dossier, "faux.xml"), "<a/>");
            facture.ChargeFactureTraitee(Path.Combine(dossier, "faux.xml"));
            Assert.Equal("Impossible de charger la facture.", facture.errmsg);

            var traite = new BRIDATODocumentTraite();
            // A null analysis is reported in errmsg; no exception escapes.
            traite.ChargeDocumentTraite(mirf, null);
            Assert.Equal("Une erreur est survenue pendant le chargement du document", traite.errmsg);
        }

        [Fact]
        public void BDC_update_depose_le_bon_de_commande_dans_le_dossier_du_SIREN()
        {
            string pdf = Path.Combine(dossier, "bdc.pdf");
            File.WriteAllText(pdf, "bdc");
            string service = Path.Combine(dossier, "service");
            Directory.CreateDirectory(service);

            // A file URI to a local folder works as the service address. The PDF is copied into a
            // subfolder named after the SIREN.
            new BDC().update(new Uri(service).AbsoluteUri, "732829320", pdf);

            Assert.Equal("bdc", File.ReadAllText(Path.Combine(service, "732829320", "bdc.pdf")));
            // An unreachable HTTP address raises InvalidOperationException, and a missing PDF
            // raises FileNotFoundException.
            Assert.Throws<InvalidOperationException>(() => new BDC().update("http://127.0.0.1:9/bdc", "732829320", pdf));
            Assert.Throws<FileNotFoundException>(() => new BDC().update(service, "732829320", Path.Combine(dossier, "absent.pdf")));
        }

        [Fact]
        public void ACDIA_EstIADisponible_exige_une_connexion_et_repond_sans_service()
        {
            var ia = new ACDIA();
            // Without Connect, the check returns AucuneConnexion and sets errmsg to Non connecté.
            Assert.Equal(ACDIA.BRIDATOEnumCodeRetourIA.AucuneConnexion, ia.EstIADisponible().codeRetour);
            Assert.Equal("Non connecté", ia.errmsg);

            using (var db = new BaseDeTest())
            {
                Assert.True(ia.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), ia.errmsg);
                BRIDATORetourIA retour = ia.EstIADisponible();
                // Once connected but with no engine available, the result is MoteurIndisponible
                // and the message names NORDAVEX_IA_URL.
                Assert.Equal(ACDIA.BRIDATOEnumCodeRetourIA.MoteurIndisponible, retour.codeRetour);
                Assert.Contains("NORDAVEX_IA_URL", retour.message);
                ia.Deconnect();
            }
        }
    }
}
