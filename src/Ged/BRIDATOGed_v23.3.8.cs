/*
 * Wraps a stored document record and its descriptive criteria behind COM-visible classes, and
 * builds search filters over criterion values. BRIDATODocument keeps a reference to the record and
 * reads and writes most properties straight into it, so changes land on that same record. It also
 * copies the record's criteria once, at construction, into its own list. BRIDATODocumentStockage
 * starts from a new, empty record so that a document can be described before it is stored.
 * BRIDATOFiltreCritere groups requested values under uppercased criterion codes.
 */
using BRIDATO.DiaClient.Gestion;
using BRIDATO.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NordaVex.Ged
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOCritere : IACDCritere
    {
        private string _Code;
        private string _Libelle;
        private string _Valeur;

        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        public string Libelle
        {
            get { return _Libelle; }
            set { _Libelle = value; }
        }

        public string Valeur
        {
            get { return _Valeur; }
            set { _Valeur = value; }
        }

        public BRIDATOCritere() { }

        /// <summary>
        /// The code and label come from the linked criterion definition, while the value comes from
        /// the document's own criterion entry.
        /// </summary>
        public BRIDATOCritere(BRIDATOEnrDoc_crit critere)
        {
            _Code = critere.oCritged.sCode;
            _Libelle = critere.oCritged.sLibelle;
            _Valeur = critere.sValeur;
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOFiltreCritere : IACDFiltreCritere
    {
        /// <summary>
        /// Holds one condition per uppercased criterion code, each carrying the list of values
        /// accepted for that code.
        /// </summary>
        internal List<BRIDATO.DiaClient.Gestion.BRIDATOGedFiltreCritere.BRIDATOGedConditionCritere> conditions;

        public BRIDATOFiltreCritere()
        {
            this.conditions = new List<BRIDATO.DiaClient.Gestion.BRIDATOGedFiltreCritere.BRIDATOGedConditionCritere>();
        }

        public bool AjouterCritere(string codeCritere, string valeur)
        {
            // Null, empty or blank input is refused before the list is touched, so the caller gets
            // false and the filter stays unchanged.
            if (String.IsNullOrWhiteSpace(codeCritere) || String.IsNullOrWhiteSpace(valeur))
            {
                return false;
            }

            // The code is uppercased before lookup, so "tva" and "TVA" share a condition: adding
            // ("tva","A"), then ("TVA","A"), then ("TVA","B") leaves one condition "TVA" with
            // values A and B.
            var critereExistant = this.conditions.Where(x => { return x.codeCritere.Equals(codeCritere.ToUpper()); }).FirstOrDefault();

            if (critereExistant == null)
            {
                critereExistant = new BRIDATO.DiaClient.Gestion.BRIDATOGedFiltreCritere.BRIDATOGedConditionCritere(codeCritere.ToUpper(), new string[] { valeur });
                this.conditions.Add(critereExistant);
            }
            else
            {
                // Union drops a value that is already present; the comparison is case-sensitive,
                // so "a" and "A" are both kept.
                critereExistant.valeurs = critereExistant.valeurs.Union(new string[] { valeur }).ToArray();
            }

            return true;
        }

        public void ViderFiltreCriteres()
        {
            this.conditions.Clear();
        }
    }

	[ClassInterface(ClassInterfaceType.None)]
    public class BRIDATODocument : IACDDocument
    {
        internal BRIDATOEnrDoc_arbo_adr daa;  // Document en cours
        /// <summary>
        /// Copy of the record's criteria made at construction; it stays null when the record had
        /// none, and later changes to the record's criteria are not reflected.
        /// </summary>
        internal List<BRIDATOCritere> doccrits;
		

        protected BRIDATODocument() { }

        public BRIDATODocument(BRIDATOEnrDoc_arbo_adr daaa)
        {
            this.daa = daaa;
            if (daa.criteres != null)
                doccrits = daa.criteres.Select(T => new BRIDATOCritere(T)).ToList();
        }

		public string ArbogedId
		{
			get { return daa.idArboged.ToString(); }
			// long.Parse throws on text that is not a whole number or does not fit in a long, and
			// then the record is left unchanged.
			set { daa.idArboged = long.Parse(value); }
		}

		public string DocNom
		{
			get { return daa.oDocument.sNom; }
			set { daa.oDocument.sNom = value; }
		}

		public string Origine
		{
			get { return daa.oDocument.sOrigine; }
			set { daa.oDocument.sOrigine = value; }
		}

		public string ExoCode
		{
			get { return daa.sExoCode; }
			set { daa.sExoCode = value; }
		}

		public string Sujet
		{
			get { return daa.oDocument.sSujet; }
			set { daa.oDocument.sSujet = value; }
		}

		public string Commentaire
		{
			get { return daa.oDocument.sComment; }
			set { daa.oDocument.sComment = value; }
		}

		public string MotsClefs
		{
			get { return daa.oDocument.sMotsclef; }
			set { daa.oDocument.sMotsclef = value; }
		}

		public string NiveauArchive
		{
			get { return daa.oDocument.iNiveauArchive.ToString(); }
			set { daa.oDocument.iNiveauArchive = int.Parse(value); }
		}

		public string Chiffre
		{
			get { return daa.oDocument.rChiffre1.ToString(); }
			set
			{
                decimal newchiffre;
				// Commas become dots and parsing uses the invariant culture, so "12,5" and "12.5"
				// both store 12.5. Text that fails to parse leaves the previous amount in place,
				// and no error is raised.
				if (decimal.TryParse(value.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out newchiffre))
				{
					daa.oDocument.rChiffre1 = newchiffre;
				}
			}
		}

		public bool Diffusable
		{
			get { return daa.oDocument.bDiffusable; }
			set
			{
				if (!value)
				{
					daa.oDocument.bDiffusable = true;
				}
				daa.oDocument.bDiffusable = value;
			}
		}

		public int iTypeSignature
		{
			get { return daa.oDocument.iTypeSignature; }
			set { daa.oDocument.iTypeSignature = value; }
		}

		public string CodeCollab
		{
			get { return daa.oDocument.oCollab.sCode; }
			// The whole collaborator object is replaced by a new one that carries only the code.
			set { daa.oDocument.oCollab = new BRIDATOEnrCollab { sCode = value }; }
		}

		public string DateCreation
		{
			get { return daa.oDocument.dhDateCreat; }
			set { daa.oDocument.dhDateCreat = value; }
		}

		public string DaaId
		{
			get { return daa.idId.ToString(); }
			set { daa.idId = long.Parse(value); }
		}

		public bool online
		{
			get { return daa.oDocument.bNomade; }
		}
		
		public bool extrait
		{
			// The document counts as extracted as soon as any one of the connection date, time or
			// collaborator code fields is non-empty.
			get { return (!string.IsNullOrEmpty(daa.oDocument.dDateCnx) || !string.IsNullOrEmpty(daa.oDocument.hHeureCnx) || !string.IsNullOrEmpty(daa.oDocument.sColCodeCnx)); }
		}


        public BRIDATOCritere[] criteres
        {
            get
            {
                // Each read builds a new array from the list, so changing the returned array does
                // not change the document's criteria.
                return doccrits != null ? doccrits.ToArray() : new BRIDATOCritere[0];
            }
        }

        public int GetNbCriteres()
        {
            return this.criteres.Length;
        }

        public BRIDATOCritere Critere(int Idx)
        {
            // An index outside 0 to count minus one returns null instead of throwing.
            if (criteres == null || Idx < 0 || Idx >= criteres.Length)
                return null;
            return criteres[Idx];
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATODocumentStockage : BRIDATODocument, IACDDocumentStockage
    {
        internal string _Fichier;

        public BRIDATODocumentStockage()
        {
            // A fresh record and document are created so that property setters have objects to
            // write into. The empty list lets ajouteCritere add to it at once.
            daa = new BRIDATOEnrDoc_arbo_adr();
            daa.oDocument = new BRIDATOEnrDocument();
            doccrits = new List<BRIDATOCritere>();
        }

        public string Fichier
        {
            get { return _Fichier; }
            set { _Fichier = value; }
        }

        /// <summary>
        /// Ajouter un critère
        /// </summary>
        public void ajouteCritere(string Code, string Valeur)
        {
            BRIDATOCritere node = new BRIDATOCritere();
            // The code is stored uppercased while the label keeps the caller's spelling; the entry
            // goes only into the local list, not into the record's criteria.
            node.Code = Code.ToUpper();
            node.Libelle = Code;
            node.Valeur = Valeur;
            doccrits.Add(node);
        }

        public bool ajouteDateHeureCreation(string datecreate)
        {
            // Unlike the DateCreation setter, this checks the text against the
            // day-month-year-hour-minute format first; on failure it returns false and leaves the
            // date unchanged.
            if (!BRIDATODate.DateValide(datecreate, BRIDATODate.Format.JJMMAAAAHHMM))
            {
                return false;
            }

            daa.oDocument.dhDateCreat = datecreate;
            return true;
        }
    }
}
