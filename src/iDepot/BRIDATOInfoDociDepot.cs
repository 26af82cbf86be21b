using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using BRIDATO.Util;
using NordaVex.Connexion;
using System;
using System.Runtime.InteropServices;

namespace NordaVex.iDepot
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOInfoDociDepot : IACDInfoDociDepot
    {
        /// <summary>
        /// Setters write straight to _enr. PicId, the two error statuses and DateMiseADispo live
        /// only in this wrapper.
        /// </summary>
        internal BRIDATOEnrPaniere_doc _enr;
        private BRIDATOBddDiaClientCnx _cnx;
        private Collaborateur _collaborateurPriseEnCompte;
        public BRIDATOInfoDociDepot(BRIDATOEnrPaniere_doc enr, BRIDATOBddDiaClientCnx cnx )
        {
            _enr = enr;
            _cnx = cnx;
        }

        /// <summary>
        /// Identification du document déposé
        /// </summary>
        public string id { get { return _enr.idId.ToString(); } }

        /// <summary>
        /// Type de document
        /// </summary>
        public BRIDATOTypeiDepot type { 
            get { return new BRIDATOTypeiDepot(_enr.oType_idepot); }
            // Stores the type wrapper's record reference, so the document and the type object then
            // share that record.
            set { _enr.oType_idepot = value.enr; }
        }

        /// <summary>
        /// Nom du fichier déposé
        /// </summary>
        public string nomFichier { get { return _enr.sNomFichier; } set { _enr.sNomFichier = value; } }

        /// <summary>
        /// Indique si le document est réservé à un membre de votre cabinet ou non
        /// </summary>
        public bool reserve { get { return _enr.bReserve; } }

        /// <summary>
        /// Indique si le document est pris en compte par votre logiciel comptable ou non.
        /// (true s'il est pris en compte, false s'il n'est pas pris en compte )
        /// </summary>
        public bool prisEnCompte { get { return _enr.bPrisEnCompte; } }

        /// <summary>
        ///  Commentaire du document
        /// </summary>
        public string commentaire { get { return _enr.s; } set { _enr.s = value; } }

        /// <summary>
        /// A renseigne si le document est decoupé ( recupére le nombre de pages)
        /// </summary>
        public int decoupe { get { return _enr.iDecoupe; } set { _enr.iDecoupe = value; } }

        /// <summary>
        /// Boolean indiquant si le document est une facture électronique.
        /// </summary>
        public bool facturX
        {
            // Only the value 1 counts as an electronic invoice. Any other value gives false.
            get
            { if (_enr.iFacturex == 1) return true;
              return false;
            }
        }
        /// <summary>
        /// Etat du Pdoci Avac
        /// </summary>
        public int pdociAvac { get { return _enr.iAvac; } set { _enr.iAvac = value; } }
        /// <summary>
        /// Code erreur numérique
        /// </summary>
        public int codeErreurAvac {
            set { 
                // Values below 65536 are dropped without error. Larger values are read as
                // EnumErreur flags, and each defined flag present in the value is added to the
                // record. The property has no getter.
                if(value < 65536) return;
                BRIDATOEnrPaniere_doc.EnumErreur erreur = (BRIDATOEnrPaniere_doc.EnumErreur)value;

                foreach (BRIDATOEnrPaniere_doc.EnumErreur oerreur in Enum.GetValues(typeof(BRIDATOEnrPaniere_doc.EnumErreur)))
                    if (erreur.HasFlag(oerreur))
                        _enr.addOptionErreur(oerreur);
            }
        }

        /// <summary>
        /// Etat du Pdoci OCR
        /// </summary>
        public int OcrEtat { get { return _enr.iOcr; } }
        /// <summary>
        /// Code d'erreur
        /// </summary>
        public int codeErreur { get { return _enr.codeErreur; } }

        /// <summary>
        /// Libelle de l'erreur
        /// </summary>
        public string libelleErreur { get { return BRIDATOChaine.getEnumDescriptions(typeof(BRIDATOEnrPaniere_doc.EnumErreur), codeErreur); } }

        private string _errmsgcomplet;
        private string _errmsg;
        public string errmsg { get => _errmsg; set => _errmsg=value; }
        
        public string errmsgcomplet { get => _errmsgcomplet; set => _errmsgcomplet = value; }

        public Collaborateur collaborateurPriseEnCompte { get
            {
                // Built on first read and then kept. It stays null while sColTraitement is empty
                // and is built on a later read once that field is filled.
                if (!string.IsNullOrEmpty(_enr.sColTraitement) && _collaborateurPriseEnCompte == null)
                    _collaborateurPriseEnCompte = new Collaborateur(_cnx, _enr.sColTraitement,false);
                return _collaborateurPriseEnCompte;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string _PicId = "";
        /// <summary>
        /// Id du document chez le prestataire Pic
        /// </summary>
        public string PicId { get => _PicId; set => _PicId=value; }

        private int _StatutErreurBridato;
        /// <summary>
        /// Statut Erreur BRIDATO
        /// </summary>
        public int StatutErreurBridato { get => _StatutErreurBridato; set => _StatutErreurBridato=value; }
        private int _StatutErreurPic;
        /// <summary>
        /// Statut Erreur Pic
        /// </summary>
        public int StatutErreurPic { get => _StatutErreurPic; set => _StatutErreurPic=value; }

        private DateTime _dateMiseàDispo;

        /// <summary>
        /// Date de mise a dispo dans pic
        /// </summary>
        public DateTime DateMiseADispo { get => _dateMiseàDispo; set => _dateMiseàDispo=value; }
    }
}
