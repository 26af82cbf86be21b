// Replacement for the e-invoice (Factur-X / CII, and UBL) reading, over System.Xml.Linq: the seller's
// identifiers and address, number, date, type, totals, tax per rate, lines, due date, payment, currency.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using static MIRF.BRIDATOMirf;

namespace BRIDATO.FacturX
{
    public enum BRIDATONatureFacturX
    {
        AchatFacture,
        AchatAvoir
    }

    public class BRIDATOFacturX
    {
        private Facture facture;

        /// <summary>Reads a CII (Factur-X) file; throws when it is not one.</summary>
        public void AnalyseFacturX(string chemin, BRIDATONatureFacturX nature)
        {
            facture = null;
            XElement racine = XElement.Load(chemin);
            if (racine.Name.LocalName != "CrossIndustryInvoice")
            {
                throw new FormatException("Le fichier " + chemin + " n'est pas une facture CII (Factur-X).");
            }
            facture = LectureFactureElectronique.Lit(racine, nature == BRIDATONatureFacturX.AchatAvoir);
        }

        public Facture getInfosFacturX()
        {
            return facture ?? throw new InvalidOperationException("Aucune facture analysée.");
        }
    }

    /// <summary>CII and UBL to the recognition engine's invoice (amounts in cents, rates in hundredths of a percent).</summary>
    internal static class LectureFactureElectronique
    {
        private static IEnumerable<XElement> Tous(XElement e, params string[] chemin)
        {
            IEnumerable<XElement> courant = e == null ? Enumerable.Empty<XElement>() : new[] { e };
            foreach (string n in chemin)
            {
                courant = courant.SelectMany(x => x.Elements().Where(c => c.Name.LocalName == n));
            }
            return courant;
        }

        private static XElement Un(XElement e, params string[] chemin) => Tous(e, chemin).FirstOrDefault();

        private static string Texte(XElement e, params string[] chemin) => Un(e, chemin)?.Value.Trim() ?? "";

        private static double Nombre(XElement e, params string[] chemin)
        {
            string t = Texte(e, chemin);
            return t == "" ? 0 : double.Parse(t, CultureInfo.InvariantCulture);
        }

        private static int Centimes(double montant) => (int)Math.Round(montant * 100);

        private static Montant Montant(double valeur, string texte) => new Montant { value = Centimes(valeur), position = new positionMot { text = texte, idPage = 1 } };

        private static positionMot Mot(string texte) => new positionMot { text = texte, idPage = 1 };

        private static List<positionMot> Mots(params string[] textes) => textes.Where(t => !string.IsNullOrEmpty(t)).Select(Mot).ToList();

        private static string Schema(XElement e, string schema, params string[] chemin) =>
            Tous(e, chemin).FirstOrDefault(x => (string)x.Attribute("schemeID") == schema)?.Value.Trim() ?? "";

        private static DateTime? Date(string texte)
        {
            DateTime d;
            return DateTime.TryParseExact(texte, new[] { "yyyyMMdd", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        private static positionMotDate PositionDate(string texte)
        {
            DateTime? d = Date(texte);
            return d == null ? null : new positionMotDate { text = d.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), value = d.Value, idPage = 1 };
        }

        public static Facture Lit(XElement racine, bool avoir)
        {
            return racine.Name.LocalName == "CrossIndustryInvoice" ? LitCII(racine, avoir) : LitUBL(racine, avoir);
        }

        private static Facture LitCII(XElement racine, bool avoir)
        {
            XElement doc = Un(racine, "ExchangedDocument");
            XElement transaction = Un(racine, "SupplyChainTradeTransaction");
            XElement vendeur = Un(transaction, "ApplicableHeaderTradeAgreement", "SellerTradeParty");
            XElement reglement = Un(transaction, "ApplicableHeaderTradeSettlement");
            XElement totaux = Un(reglement, "SpecifiedTradeSettlementHeaderMonetarySummation");
            string siren = Schema(vendeur, "0002", "SpecifiedLegalOrganization", "ID");
            string siret = Schema(vendeur, "0009", "GlobalID");
            string tva = Schema(vendeur, "VA", "SpecifiedTaxRegistration", "ID");
            string type = Texte(doc, "TypeCode");
            string tel = Texte(vendeur, "DefinedTradeContact", "TelephoneUniversalCommunication", "CompleteNumber");
            string mail = Texte(vendeur, "URIUniversalCommunication", "URIID");
            var f = new Facture
            {
                Piece = Mot(Texte(doc, "ID")),
                date = PositionDate(Texte(doc, "IssueDateTime", "DateTimeString")),
                typeFacture = type,
                bavoir = avoir || type == "381",
                Sirens = Mots(siren == "" && siret.Length >= 9 ? siret.Substring(0, 9) : siren),
                Sirets = Mots(siret),
                TVAIntracomms = Mots(tva),
                Telephones = Mots(tel),
                Emails = Mots(mail),
                CodeDeviseSource = Texte(reglement, "InvoiceCurrencyCode"),
                CodeDeviseCible = Texte(reglement, "TaxCurrencyCode"),
                DateEcheance = PositionDate(Texte(reglement, "SpecifiedTradePaymentTerms", "DueDateDateTime", "DateTimeString"))?.text ?? "",
                MontantEcheance = Nombre(totaux, "DuePayableAmount"),
                MethodePaiement = Texte(reglement, "SpecifiedTradeSettlementPaymentMeans", "TypeCode"),
                tiers = new Tiers
                {
                    libelle = Texte(vendeur, "Name"),
                    siren = siren, siret = siret, tvaIntracomm = tva, telephone = tel, email = mail,
                    AdressePostal = Texte(vendeur, "PostalTradeAddress", "LineOne"),
                    CodePostal = Texte(vendeur, "PostalTradeAddress", "PostcodeCode"),
                    Ville = Texte(vendeur, "PostalTradeAddress", "CityName")
                }
            };
            f.Montant.TTC = Montant(Nombre(totaux, "GrandTotalAmount"), Texte(totaux, "GrandTotalAmount"));
            f.Montant.HT = Tous(reglement, "ApplicableTradeTax").Select(t => new MontantHT
            {
                taux = Centimes(Nombre(t, "RateApplicablePercent")),
                HT = Montant(Nombre(t, "BasisAmount"), Texte(t, "BasisAmount")),
                TVA = Montant(Nombre(t, "CalculatedAmount"), Texte(t, "CalculatedAmount"))
            }).ToArray();
            f.Montant.bdiagnostic = f.Montant.HT.Sum(m => m.HT.value + m.TVA.value) == f.Montant.TTC.value;
            f.ListArticle = Tous(transaction, "IncludedSupplyChainTradeLineItem").Select(l => new Article
            {
                LigneFact = Texte(l, "AssociatedDocumentLineDocument", "LineID"),
                LigneBC = Texte(l, "SpecifiedLineTradeAgreement", "BuyerOrderReferencedDocument", "LineID"),
                Nom = Texte(l, "SpecifiedTradeProduct", "Name"),
                Description = Texte(l, "SpecifiedTradeProduct", "Description"),
                Prix = Nombre(l, "SpecifiedLineTradeAgreement", "NetPriceProductTradePrice", "ChargeAmount"),
                Quantite = Nombre(l, "SpecifiedLineTradeDelivery", "BilledQuantity"),
                Unite = (string)Un(l, "SpecifiedLineTradeDelivery", "BilledQuantity")?.Attribute("unitCode") ?? "",
                TVA = Nombre(l, "SpecifiedLineTradeSettlement", "ApplicableTradeTax", "RateApplicablePercent"),
                CategTva = Texte(l, "SpecifiedLineTradeSettlement", "ApplicableTradeTax", "CategoryCode"),
                DateDebut = PositionDate(Texte(l, "SpecifiedLineTradeSettlement", "BillingSpecifiedPeriod", "StartDateTime", "DateTimeString"))?.text ?? "",
                DateFin = PositionDate(Texte(l, "SpecifiedLineTradeSettlement", "BillingSpecifiedPeriod", "EndDateTime", "DateTimeString"))?.text ?? ""
            }).ToList();
            return f;
        }

        private static Facture LitUBL(XElement racine, bool avoir)
        {
            XElement vendeur = Un(racine, "AccountingSupplierParty", "Party");
            XElement totaux = Un(racine, "LegalMonetaryTotal");
            string siren = Texte(vendeur, "PartyLegalEntity", "CompanyID");
            string tva = Texte(vendeur, "PartyTaxScheme", "CompanyID");
            string type = Texte(racine, "InvoiceTypeCode");
            if (type == "")
            {
                type = Texte(racine, "CreditNoteTypeCode");
            }
            string tel = Texte(vendeur, "Contact", "Telephone");
            string mail = Texte(vendeur, "Contact", "ElectronicMail");
            var f = new Facture
            {
                Piece = Mot(Texte(racine, "ID")),
                date = PositionDate(Texte(racine, "IssueDate")),
                typeFacture = type,
                bavoir = avoir || type == "381" || racine.Name.LocalName == "CreditNote",
                Sirens = Mots(siren.Length > 9 ? siren.Substring(0, 9) : siren),
                Sirets = Mots(siren.Length == 14 ? siren : ""),
                TVAIntracomms = Mots(tva),
                Telephones = Mots(tel),
                Emails = Mots(mail),
                CodeDeviseSource = Texte(racine, "DocumentCurrencyCode"),
                CodeDeviseCible = Texte(racine, "TaxCurrencyCode"),
                DateEcheance = PositionDate(Texte(racine, "DueDate"))?.text ?? "",
                MontantEcheance = Nombre(totaux, "PayableAmount"),
                MethodePaiement = Texte(racine, "PaymentMeans", "PaymentMeansCode"),
                tiers = new Tiers
                {
                    libelle = Texte(vendeur, "PartyName", "Name"),
                    siren = siren.Length > 9 ? siren.Substring(0, 9) : siren, siret = siren.Length == 14 ? siren : "", tvaIntracomm = tva, telephone = tel, email = mail,
                    AdressePostal = Texte(vendeur, "PostalAddress", "StreetName"),
                    CodePostal = Texte(vendeur, "PostalAddress", "PostalZone"),
                    Ville = Texte(vendeur, "PostalAddress", "CityName")
                }
            };
            f.Montant.TTC = Montant(Nombre(totaux, "TaxInclusiveAmount"), Texte(totaux, "TaxInclusiveAmount"));
            f.Montant.HT = Tous(racine, "TaxTotal", "TaxSubtotal").Select(t => new MontantHT
            {
                taux = Centimes(Nombre(t, "TaxCategory", "Percent")),
                HT = Montant(Nombre(t, "TaxableAmount"), Texte(t, "TaxableAmount")),
                TVA = Montant(Nombre(t, "TaxAmount"), Texte(t, "TaxAmount"))
            }).ToArray();
            f.Montant.bdiagnostic = f.Montant.HT.Sum(m => m.HT.value + m.TVA.value) == f.Montant.TTC.value;
            f.ListArticle = Tous(racine, "InvoiceLine").Concat(Tous(racine, "CreditNoteLine")).Select(l => new Article
            {
                LigneFact = Texte(l, "ID"),
                LigneBC = Texte(l, "OrderLineReference", "LineID"),
                Nom = Texte(l, "Item", "Name"),
                Description = Texte(l, "Item", "Description"),
                Prix = Nombre(l, "Price", "PriceAmount"),
                Quantite = Nombre(l, "InvoicedQuantity") + Nombre(l, "CreditedQuantity"),
                Unite = (string)(Un(l, "InvoicedQuantity") ?? Un(l, "CreditedQuantity"))?.Attribute("unitCode") ?? "",
                TVA = Nombre(l, "Item", "ClassifiedTaxCategory", "Percent"),
                CategTva = Texte(l, "Item", "ClassifiedTaxCategory", "ID"),
                DateDebut = PositionDate(Texte(l, "InvoicePeriod", "StartDate"))?.text ?? "",
                DateFin = PositionDate(Texte(l, "InvoicePeriod", "EndDate"))?.text ?? ""
            }).ToList();
            return f;
        }
    }
}
