/*
 * Wraps a DiaClient iDepot business object so callers can work with a document basket: list
 * document types, store files or memory buffers, then fetch, modify, reserve, release, delete,
 * split or transfer documents to the GED. Connect or ConnectService must run first, because it
 * builds metier and loads types. SetCodeDossier or SetCodeDossierFromSiret must then set oadresse,
 * which isConnecte requires before most operations. Methods generally do not throw: they reset the
 * error state, record failures in _errmsg and _errmsgcomplet, and return a sentinel such as 0, "",
 * null or false. Calls that touch files switch the process current directory to the DLL directory
 * or a given directory, then restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Gestion.GED;
using BRIDATO.DiaClient.Gestion.GED.Enum;
using BRIDATO.SQL;
using BRIDATO.Util;

namespace NordaVex.iDepot
{
    /// <summary>
    /// With ClassInterfaceType.None, COM generates no class interface, so COM clients reach these
    /// members through IACDiDepot.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ACDiDepot : BRIDATOCommon, IACDiDepot
    {
        /// <summary>
        /// Business object for all basket operations, created only after a successful Connect or
        /// ConnectService on the shared cnxDia connection.
        /// </summary>
        private BRIDATO.DiaClient.Metier.BRIDATOMetierIDepot metier;

        /// <summary>
        /// Current file (address) record, set by SetCodeDossier or SetCodeDossierFromSiret.
        /// isConnecte reports failure while it is null, and every stored document is attached to
        /// its idId.
        /// </summary>
        private BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse oadresse;

        /// <summary>
        /// Type records loaded once at connection. The getters return null while this is unset.
        /// </summary>
        private BRIDATO.DiaClient.Gestion.BRIDATOEnrType_idepot[] types;

        /// <summary>
        /// Last list fetched by getIDInfoDocuments or getIDInfoDocumentsAvecFamille, replaced on
        /// each call. getInfoDocumentPosition reads it, so ids and positions refer to the same
        /// fetch.
        /// </summary>
        private BRIDATOInfoDociDepot[] _infosDocument;

        /// <summary>
        /// Runs the base connection, then the DiaClient version check, and only then builds metier
        /// and loads the type list. If the base call fails, the result is false and the base
        /// connection's own messages are kept.
        /// </summary>
        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            if (base.Connect(psUser, psPass, psServeur, psBase))
            {
                // If the version check fails, metier and types stay unset, and the method returns
                // false even though the base connection succeeded.
                if (!checkVersion(450))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 9.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                metier = new BRIDATO.DiaClient.Metier.BRIDATOMetierIDepot(cnxDia);
                types = metier.recupTypesiDepot();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same sequence as Connect, but opened through the base service login.
        /// </summary>
        public override bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase)
        {
            if (base.ConnectService(psUserBridatoSys, psPassBridatoSys, psServeur, psBase))
            {
                if (!checkVersion(450))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 9.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                metier = new BRIDATO.DiaClient.Metier.BRIDATOMetierIDepot(cnxDia);
                types = metier.recupTypesiDepot();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Projects the id of each type wrapper returned by getTypes, in the same order.
        /// </summary>
        public string[] getIDTypes()
        {
            return (from x in getTypes()
                    select x.id).ToArray();
        }

        /// <summary>
        /// Wraps each loaded record in a new BRIDATOTypeiDepot, so every call returns fresh wrapper
        /// objects around the shared records.
        /// </summary>
        public BRIDATOTypeiDepot[] getTypes()
        {
            ecritLog("ACDiDepot : getTypes");
            razError();
            if (types == null)
            {
                return null;
            }
            return (from T in types
                    select new BRIDATOTypeiDepot(T)).ToArray();
        }

        /// <summary>
        /// idType must parse as a long, because it is compared with the record's numeric idId.
        /// Non-numeric text or an id with no match both give null. For example, "12" returns a
        /// wrapper for the record whose idId is 12.
        /// </summary>
        public BRIDATOTypeiDepot getType(string idType)
        {
            ecritLog("ACDiDepot : getType");
            razError();
            if (types == null)
            {
                return null;
            }
            long id = 0L;
            if (long.TryParse(idType, out id))
            {
                return (from T in (from t in types
                                   where t.idId == id
                                   select t)
                        select new BRIDATOTypeiDepot(T)).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Returns the record's famille as an int, or -1 when idType is not numeric. A numeric id
        /// with no match gives 0, because FirstOrDefault over int yields the default value.
        /// </summary>
        public int getFamille(string idType)
        {
            ecritLog("ACDiDepot : getType");
            razError();
            long id = 0L;
            if (long.TryParse(idType, out id))
            {
                return (from T in (from t in types
                                   where t.idId == id
                                   select t)
                        select (int)T.famille).FirstOrDefault();
            }
            return -1;
        }

        /// <summary>
        /// Ids of the purchase-invoice types, in the order getTypesFacturesAchats returns them.
        /// </summary>
        public string[] getIDTypesFacturesAchats()
        {
            return (from x in getTypesFacturesAchats()
                    select x.id).ToArray();
        }

        /// <summary>
        /// Keeps only the types whose famille is aTypeiDepotFactureAchat, wrapped like getTypes.
        /// </summary>
        public BRIDATOTypeiDepot[] getTypesFacturesAchats()
        {
            ecritLog("ACDiDepot : getTypesFacturesAchats");
            razError();
            if (types == null)
            {
                return null;
            }
            return (from T in (from t in types
                               where t.famille == BRIDATOEnumFamilleType.aTypeiDepotFactureAchat
                               select t)
                    select new BRIDATOTypeiDepot(T)).ToArray();
        }

        /// <summary>
        /// Ids of the sales-invoice types, in the order getTypesFacturesVentes returns them.
        /// </summary>
        public string[] getIDTypesFacturesVentes()
        {
            return (from x in getTypesFacturesVentes()
                    select x.id).ToArray();
        }

        /// <summary>
        /// Keeps only the types whose famille is aTypeiDepotFactureVente.
        /// </summary>
        public BRIDATOTypeiDepot[] getTypesFacturesVentes()
        {
            ecritLog("ACDiDepot : getTypesFacturesVentes");
            razError();
            if (types == null)
            {
                return null;
            }
            return (from T in (from t in types
                               where t.famille == BRIDATOEnumFamilleType.aTypeiDepotFactureVente
                               select t)
                    select new BRIDATOTypeiDepot(T)).ToArray();
        }

        /// <summary>
        /// Keeps only the types whose famille is aTypeiDepotDivers.
        /// </summary>
        public BRIDATOTypeiDepot[] getTypesDivers()
        {
            ecritLog("ACDiDepot : getTypesDivers");
            razError();
            if (types == null)
            {
                return null;
            }
            return (from T in (from t in types
                               where t.famille == BRIDATOEnumFamilleType.aTypeiDepotDivers
                               select t)
                    select new BRIDATOTypeiDepot(T)).ToArray();
        }

        /// <summary>
        /// Keeps only the types whose famille is aTypeiDepotDonnees.
        /// </summary>
        public BRIDATOTypeiDepot[] getTypesDonnées()
        {
            ecritLog("ACDiDepot : getTypesDonnees");
            razError();
            if (types == null)
            {
                return null;
            }
            return (from T in (from t in types
                               where t.famille == BRIDATOEnumFamilleType.aTypeiDepotDonnees
                               select t)
                    select new BRIDATOTypeiDepot(T)).ToArray();
        }

        /// <summary>
        /// Boolean form of stockDocumentIDepot: any id above 0 counts as stored, and 0 is the
        /// failure value.
        /// </summary>
        public bool stockDocument(string cheminFichier, BRIDATOTypeiDepot typeiDepot = null)
        {
            ecritLog("ACDiDepot : stockDocument");
            return stockDocumentIDepot(cheminFichier, typeiDepot) > 0;
        }

        /// <summary>
        /// Adds one file to the current file's basket and returns the new record id, or 0 when not
        /// connected or when the add throws. On failure, the exception text goes to _errmsgcomplet.
        /// </summary>
        public long stockDocumentIDepot(string cheminFichier, BRIDATOTypeiDepot typeiDepot = null)
        {
            ecritLog("ACDiDepot : stockDocumentIDepot");
            razError();
            if (!isConnecte())
            {
                return 0L;
            }
            // Saved before the switch, so the caller's working directory is restored whether or
            // not the add succeeded.
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            long result = 0L;
            try
            {
                // Only the bare file name is stored in the record, while ajouteDocument receives
                // the full path. For example, C:\scans\f.pdf is stored as f.pdf. A null typeiDepot
                // leaves the document without a type.
                BRIDATOEnrPaniere_doc paniereDoc = new BRIDATOEnrPaniere_doc
                {
                    idAdr = oadresse.idId,
                    sNomFichier = System.IO.Path.GetFileName(cheminFichier),
                    oType_idepot = (typeiDepot != null ? typeiDepot.enr : null),
                    iOrigine = 1
                };
                // The current directory is switched before ajouteDocument runs. Because the catch
                // does not rethrow, the restore after it runs on every path.
                System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(ACDiDepot)));
                result = metier.ajouteDocument(paniereDoc, cheminFichier).idId;
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de stockage du " + cnxDia.RecupererTerminologie("DOCUMENT").ToLower();
            }
            System.IO.Directory.SetCurrentDirectory(currentDirectory);
            return result;
        }


        /// <summary>
        /// Success is judged solely by _errmsg being empty after StockDocumentDecoupe. The returned
        /// array is discarded, so per-file errors are not inspected here.
        /// </summary>
        public bool StockDocumentDecoupeOK(string[] files, BRIDATOTypeiDepot typeiDepot, string directory)
        {
            StockDocumentDecoupe(files, typeiDepot, directory);
            return _errmsg.Equals("");
        }
        /// <summary>
        /// Stores each file independently with iDecoupe set to 2. A failure on one file does not
        /// stop the others. The result holds one entry per file in input order, and failed entries
        /// carry their own errmsg. Returns null when the list is empty or isConnecte fails.
        /// </summary>
        public BRIDATOInfoDociDepot[] StockDocumentDecoupe(string[] files, BRIDATOTypeiDepot typeiDepot = null, string directory = null)
        {
            ecritLog("ACDiDepot : StockDocumentDecoupe");
            razError();
            if (files.Length < 1 || !isConnecte())
            {
                return null;
            }
            // Set when any file fails, so a single summary message can be written after the loop.
            bool erreur = false;
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            List<BRIDATOInfoDociDepot> documents = new List<BRIDATOInfoDociDepot>();
            foreach (string fichier in files)
            {
                // Created outside the try, so the catch can still build an info entry from
                // whatever fields were filled before the failure.
                BRIDATOEnrPaniere_doc paniereDoc = new BRIDATOEnrPaniere_doc();
                try
                {
                    paniereDoc.idAdr = oadresse.idId;
                    paniereDoc.sNomFichier = System.IO.Path.GetFileName(fichier);
                    paniereDoc.oType_idepot = ((typeiDepot != null) ? typeiDepot.enr : null);
                    paniereDoc.iOrigine = 1;
                    paniereDoc.iDecoupe = 2;
                    // The working directory is chosen on every iteration: the given directory if
                    // there is one, otherwise the DLL directory.
                    if (string.IsNullOrEmpty(directory))
                    {
                        System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(ACDiDepot)));
                    }
                    else
                    {
                        System.IO.Directory.SetCurrentDirectory(directory);
                    }
                    metier.ajouteDocument(paniereDoc, fichier);
                    documents.Add(new BRIDATOInfoDociDepot(paniereDoc, cnxDia));
                }
                catch (Exception oException)
                {
                    BRIDATOInfoDociDepot infoErreur = new BRIDATOInfoDociDepot(paniereDoc, cnxDia)
                    {
                        errmsgcomplet = oException.ToString(),
                        errmsg = "Erreur du stockage du " + cnxDia.RecupererTerminologie("DOCUMENT").ToLower()
                    };
                    documents.Add(infoErreur);
                    erreur = true;
                }
            }
            // Per-file details stay in the returned entries, and the object-level message only
            // says that not every document was added.
            if (erreur)
            {
                _errmsgcomplet = "Tous les documents n'ont pas pu être ajouté";
                _errmsg = _errmsgcomplet;
            }
            System.IO.Directory.SetCurrentDirectory(currentDirectory);
            return documents.ToArray();
        }

        /// <summary>
        /// Stocke les données d'un document a partir d'un buffer
        /// </summary>
        /// <param name="nomFichier">Le nom du document avec l'extension.</param>
        /// <param name="ptrBuffer">Pointeur du flux contenant les données du document.</param>
        /// <param name="tailleBuffer">Taille du flux contenant les données du document.</param>
        /// <param name="typeiDepot">Le type du document iDepot (peut être null).</param>
        /// <returns>L'identifiant du document stocké ou 0 s'il n'a pas pu être stocké.</returns>
        public long AjouterDocument(string nomFichier, IntPtr ptrBuffer, long tailleBuffer, BRIDATOTypeiDepot typeiDepot = null)
        {
            ecritLog("ACDiDepot : AjouterDocument");
            razError();
            // A zero pointer is rejected before any work, with the same 0 result as a disconnected
            // state.
            if (!isConnecte() || ptrBuffer == IntPtr.Zero)
            {
                return 0L;
            }
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            long result = 0L;
            try
            {
                // Unlike stockDocumentIDepot, nomFichier is stored exactly as given, without
                // stripping any path.
                BRIDATOEnrPaniere_doc paniereDoc = new BRIDATOEnrPaniere_doc
                {
                    idAdr = oadresse.idId,
                    sNomFichier = nomFichier,
                    oType_idepot = (typeiDepot != null ? typeiDepot.enr : null),
                    iOrigine = 1
                };
                System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(ACDiDepot)));

                // The buffer does not own the caller's memory. The stream reads tailleBuffer bytes
                // from offset 0 in read-only mode, and the memory must stay valid until
                // ajouteDocument returns.
                var buffer = new NativeBuffer(ptrBuffer, (ulong)tailleBuffer);
                using (var unmanagedStream = new System.IO.UnmanagedMemoryStream(buffer, 0, tailleBuffer, System.IO.FileAccess.Read))
                {
                    // Uses the stream overload of ajouteDocument. The record id it returns becomes
                    // the result, and it stays 0 if anything throws.
                    result = metier.ajouteDocument(paniereDoc, unmanagedStream, null, "").idId;
                }
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de stockage du " + cnxDia.RecupererTerminologie("DOCUMENT").ToLower();
            }
            System.IO.Directory.SetCurrentDirectory(currentDirectory);

            return result;
        }

        /// <summary>
        /// Modifie les données d'un document dans la panière à partir d'un buffer
        /// </summary>
        /// <param name="idPaniereDoc">L'identifiant du document à modifier.</param>
        /// <param name="ptrBuffer">Pointeur du flux contenant les données du document.</param>
        /// <param name="tailleBuffer">Taille du flux contenant les données du document.</param>
        /// <returns>true si modifié ou false s'il n'a pas pu être modifié.</returns>
        public bool ModifierDocument(string idPaniereDoc, IntPtr ptrBuffer, long tailleBuffer)
        {
            ecritLog("ACDiDepot : ModifierDocument");
            razError();
            // Same guards as AjouterDocument: it needs a connection, a current file and a non-zero
            // pointer.
            if (!isConnecte() || ptrBuffer == IntPtr.Zero)
            {
                return false;
            }

            // The id arrives as text. A value such as "abc" fails here with a format message,
            // before any directory change.
            if (!long.TryParse(idPaniereDoc, out long idPaniereDocLong))
            {
                errmsg = "Le format de l'identifiant du document de la panière est incorrect.";
                errmsgcomplet = errmsg + " Impossible de convertir la valeur " + idPaniereDoc + " en entier 64 bits signé.";
                return false;
            }

            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            bool result = false;
            try
            {
                System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(ACDiDepot)));

                // Wraps the caller's memory without taking ownership, exactly as in
                // AjouterDocument.
                var buffer = new NativeBuffer(ptrBuffer, (ulong)tailleBuffer);
                using (var unmanagedStream = new System.IO.UnmanagedMemoryStream(buffer, 0, tailleBuffer, System.IO.FileAccess.Read))
                {
                    metier.modifieDocument(idPaniereDocLong, unmanagedStream);
                }

                // Reached only when modifieDocument returns without throwing, so true means the
                // replacement completed.
                result = true;
            }
            catch (Exception e)
            {
                _errmsgcomplet = e.ToString();
                _errmsg = "Erreur de modification du " + cnxDia.RecupererTerminologie("DOCUMENT").ToLower();
            }
            System.IO.Directory.SetCurrentDirectory(currentDirectory);

            return result;
        }

        /// <summary>
        /// Returns metier's own result. A non-numeric id gives false with only the messages left by
        /// isConnecte, and an exception gives false with its Message text.
        /// </summary>
        public bool supprimeDocument(string idPaniereDoc)
        {
            bool supprime = false;
            ecritLog("ACDiDepot : supprimeDocument : " + idPaniereDoc);
            razError();
            if (!isConnecte())
            {
                return false;
            }
            if (!long.TryParse(idPaniereDoc, out var idDoc))
            {
                return false;
            }
            try
            {
                supprime = metier.supprimeDocument(idDoc);
            }
            catch (Exception arg)
            {
                _errmsg = "Erreur lors de la supression du document : " + idPaniereDoc;
                _errmsgcomplet = "Erreur lors de la supression du document : " + idPaniereDoc + "err : " + arg.Message;
                return false;
            }
            return supprime;
        }

        /// <summary>
        /// Checks bConnect directly instead of isConnecte, because isConnecte would fail while
        /// oadresse is still unset. The final isConnecte call returns false, with the "inexistant"
        /// message, when getDossier yields null.
        /// </summary>
        public bool SetCodeDossier(string sadrcode)
        {
            ecritLog("ACDiDepot : SetCodeDossier " + sadrcode);
            razError();
            if (!bConnect)
            {
                return false;
            }
            try
            {
                BRIDATO.DiaClient.Metier.BRIDATOMetierDossier metierDossier = new BRIDATO.DiaClient.Metier.BRIDATOMetierDossier(cnxDia);
                oadresse = metierDossier.getDossier(sadrcode);
                // Keeps the connection's current address equal to oadresse. RecupererDocPic
                // filters on the connection's value.
                cnxDia.adresseEnCours = oadresse;
                return isConnecte();
            }
            catch (Exception oException)
            {
                _errmsg = "Erreur lors de la récupération du " + cnxDia.RecupererTerminologie("ADRESSE").ToLower();
                _errmsgcomplet = oException.Message;
                return false;
            }
        }

        /// <summary>
        /// Looks up files by SIRET and accepts only exactly one match. For example, 3 matches give
        /// an error naming the count. oadresse is left unchanged on every failure path.
        /// </summary>
        public bool SetCodeDossierFromSiret(string siret)
        {
            ecritLog("ACDiDepot : SetCodeDossierFromSiret " + siret);
            razError();
            if (!bConnect || string.IsNullOrEmpty(siret))
            {
                return false;
            }
            try
            {
                BRIDATODossierFiltre filtre = new BRIDATODossierFiltre();
                filtre.Siret = siret;
                BRIDATO.DiaClient.Metier.BRIDATOMetierDossier metierDossier = new BRIDATO.DiaClient.Metier.BRIDATOMetierDossier(cnxDia);
                BRIDATOEnrAdresse[] dossiers = metierDossier.getDossiers(filtre);
                // No matching file: the previous oadresse stays in place, and the method reports
                // failure.
                if (dossiers.Length == 0)
                {
                    _errmsg = "Erreur lors de la récupération du " + cnxDia.RecupererTerminologie("ADRESSE").ToLower();
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                if (dossiers.Length > 1)
                {
                    _errmsg = "Erreur lors de la récupération du " + cnxDia.RecupererTerminologie("ADRESSE").ToLower() + ", plusieurs " + cnxDia.RecupererTerminologie("ADRESSE", true).ToLower() + " (" + dossiers.Length + ") possèdent ce SIRET";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                // As in SetCodeDossier, the file also becomes the connection's current address.
                oadresse = dossiers[0];
                cnxDia.adresseEnCours = oadresse;
                return isConnecte();
            }
            catch (Exception oException)
            {
                _errmsg = "Erreur lors de la récupération du " + cnxDia.RecupererTerminologie("ADRESSE").ToLower();
                _errmsgcomplet = oException.Message;
                return false;
            }
        }

        /// <summary>
        /// Passes an empty directory, so the transfer runs from the DLL directory.
        /// </summary>
        public string transfertDocumentEnGed(string idPaniereDoc, string idarboged, string sdate = "", string snom = "")
        {
            return transfertDocumentEnGed(idPaniereDoc, idarboged, "", sdate, snom);
        }

        /// <summary>
        /// Transfers a basket document into the GED node idarboged and returns the new GED record
        /// id as text. It returns "0" when not connected or on any exception, including non-numeric
        /// ids rejected by Convert.ToInt64.
        /// </summary>
        public string transfertDocumentEnGed(string idPaniereDoc, string idarboged, string directory, string sdate, string snom)
        {
            ecritLog("ACDiDepot : transfertDocumentEnGed Pdoc : " + idPaniereDoc);
            string result = "0";
            razError();
            if (!isConnecte())
            {
                return result;
            }
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            try
            {
                BRIDATOEnrDoc_arbo_adr docArboAdr = new BRIDATOEnrDoc_arbo_adr();
                docArboAdr.idArboged = Convert.ToInt64(idarboged);
                DateTime? dZone = null;
                // The date is used only if it is a valid year-month-day string of the form
                // AAAAMMJJ. Otherwise dZone stays null and the transfer proceeds without a date,
                // with no error.
                if (!string.IsNullOrEmpty(sdate) && BRIDATODate.DateValide(sdate, BRIDATODate.Format.aFormat_AAAAMMJJ))
                {
                    dZone = BRIDATODate.DateChaineVersDateTime(sdate, BRIDATODate.Format.aFormat_AAAAMMJJ);
                }
                if (string.IsNullOrEmpty(directory))
                {
                    System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(ACDiDepot)));
                }
                else
                {
                    System.IO.Directory.SetCurrentDirectory(directory);
                }
                // Always uses aAjoutNew. snom is passed through as the document name, and an empty
                // string is passed as it is.
                metier.TransfererDocumentEnGed(Convert.ToInt64(idPaniereDoc), docArboAdr, dZone, BRIDATOEnumModeAjout.aAjoutNew, snom);
                // The result is docArboAdr.idId, read after the transfer has run on that object.
                result = docArboAdr.idId.ToString();
            }
            catch (Exception oException)
            {
                _errmsg = "Erreur lors du transfert dans la Ged du document " + idPaniereDoc;
                _errmsgcomplet = oException.Message;
            }
            System.IO.Directory.SetCurrentDirectory(currentDirectory);
            return result;
        }

        /// <summary>
        /// Récupère une copie du document de la panière dans le répertoire par défaut
        /// </summary>
        /// <param name="idPaniereDoc"></param>
        /// <returns>chemin comlet et nom stockant la copie du document</returns>
        public string getDocument(string idPaniereDoc)
        {
            // An empty directory means the copy is made from the DLL directory.
            return getDocument(idPaniereDoc, "");
        }

        /// <summary>
        /// Récupère une copie du document de la panière
        /// </summary>
        /// <param name="idPaniereDoc"></param>
        /// <param name="directoryDocument">Répertoire ou déposer la copie du document, si vide alors defaut</param>
        /// <returns>chemin comlet et nom stockant la copie du document</returns>
        public string getDocument(string idPaniereDoc, string directoryDocument)
        {
            ecritLog("ACDiDepot : getDocument Pdoc : " + idPaniereDoc);
            razError();
            if (!isConnecte())
            {
                ecritLog("ACDiDepot : getDocument Pdoc : non connecté");
                return "";
            }
            // The TryParse result is ignored, so a non-numeric id leaves idDoc at 0, and 0 is what
            // recupDocument then looks up.
            long.TryParse(idPaniereDoc, out var idDoc);
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            // The directory switch happens before the try block. The restore after the catch
            // covers both success and failure.
            if (string.IsNullOrEmpty(directoryDocument))
            {
                System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(ACDiDepot)));
            }
            else
            {
                System.IO.Directory.SetCurrentDirectory(directoryDocument);
            }
            string cheminFichier = "";
            try
            {
                BRIDATOEnrPaniere_doc paniereDoc = metier.recupDocument(idDoc);
                // The returned path is the FullName of the file that recupereFichierIDepot
                // produces, so it depends on the working directory chosen above. It stays "" on
                // failure.
                cheminFichier = metier.recupereFichierIDepot(paniereDoc.idId).FullName;
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de récuperation du " + cnxDia.RecupererTerminologie("PANIERE_DOC").ToLower() + " " + idPaniereDoc;
            }
            System.IO.Directory.SetCurrentDirectory(currentDirectory);

            return cheminFichier;
        }

        public string[] getIDInfoDocuments(BRIDATOFiltreDociDepot filtre)
        {
            // Refreshes the cache, so later getInfoDocumentPosition calls index into this same
            // result.
            _infosDocument = getInfoDocuments(filtre);
            // Empty when getInfoDocuments returns null (not connected, no address, or error); its
            // errmsg stays set.
            return (from x in _infosDocument ?? new BRIDATOInfoDociDepot[0]
                    select x.id).ToArray();
        }

        /// <summary>
        /// Builds a filter from the requested flags and families, then fetches and caches the
        /// matching documents. Any exception yields an empty array with a message.
        /// </summary>
        public string[] getIDInfoDocumentsAvecFamille(int[] typeFamille, bool documentReserver, bool documentPrisEnCompte)
        {
            ecritLog("ACDiDepot : getIDInfoDocumentsAvecFamille");
            razError();
            try
            {
                BRIDATOFiltreDociDepot bridaToFiltreDociDepot = new BRIDATOFiltreDociDepot();
                bridaToFiltreDociDepot.reserve = documentReserver;
                bridaToFiltreDociDepot.prisEnCompte = documentPrisEnCompte;
                bridaToFiltreDociDepot.filtremetier.familles = new List<BRIDATOEnumFamilleType>();
                for (int i = 0; i < typeFamille.Length; i++)
                {
                    // A 0 entry is skipped. For example, {1, 0, 3} adds two families to the
                    // filter.
                    if (typeFamille[i] != 0)
                    {
                        bridaToFiltreDociDepot.filtremetier.familles.Add((BRIDATOEnumFamilleType)typeFamille[i]);
                    }
                }
                _infosDocument = getInfoDocuments(bridaToFiltreDociDepot);
                // The address is applied to the filter inside getInfoDocuments, not here.
                return (from x in _infosDocument
                        select x.id).ToArray();
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de récuperation des informations documents par familles";
                return new string[0];
            }
        }

        /// <summary>
        /// Counts by fetching the ids, which also replaces the cache that getInfoDocumentPosition
        /// reads.
        /// </summary>
        public int getNbInfosDocuments(BRIDATOFiltreDociDepot filtre)
        {
            return getIDInfoDocuments(filtre).Length;
        }

        /// <summary>
        /// Indexes the cached list from the last fetch. It returns null when nothing has been
        /// fetched or when position is not below the list length.
        /// </summary>
        public BRIDATOInfoDociDepot getInfoDocumentPosition(int position)
        {
            if (_infosDocument != null && position < _infosDocument.Length)
            {
                return _infosDocument[position];
            }
            return null;
        }

        /// <summary>
        /// Checks, in order, the connection and current file, a non-null filter and the address. It
        /// then applies the current address to the filter, wraps each record found, and attaches
        /// PDP data. It returns null on any failure.
        /// </summary>
        public BRIDATOInfoDociDepot[] getInfoDocuments(BRIDATOFiltreDociDepot filtre)
        {
            ecritLog("ACDiDepot : getInfoDocuments");
            razError();
            try
            {
                if (!isConnecte())
                {
                    return null;
                }
                if (filtre == null)
                {
                    errmsg = "Un filtre est necessaire pour faire cette action";
                    return null;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    return null;
                }
                // Applies the current file's id to the filter before the search, so results are
                // scoped to that address.
                filtre.adrid = oadresse.idId;
                BRIDATOInfoDociDepot[] infosDoc = (from T in metier.recupDocuments(filtre.filtremetier)
                                               select new BRIDATOInfoDociDepot(T, cnxDia)).ToArray();
                ecritLog("ListeDoc count : " + infosDoc.Count().ToString());
                // Skipped for an empty result, which keeps RecupererDocPic from building a query
                // with an empty id list.
                if (infosDoc.Length != 0)
                {
                    RecupererDocPic(infosDoc);
                }
                return infosDoc;
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de récuperation des informations documents.";
            }
            return null;
        }

        /// <summary>
        /// Fetches a single document by id and attaches its PDP data. A non-numeric id makes
        /// long.Parse throw, and that ends in the generic catch message.
        /// </summary>
        public BRIDATOInfoDociDepot getInfoDocument(string idPaniereDoc)
        {
            ecritLog("ACDiDepot : getInfoDocument");
            razError();
            try
            {
                if (!isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = errmsg;
                    return null;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    errmsgcomplet = errmsg;
                    return null;
                }
                BRIDATOInfoDociDepot infoDoc = new BRIDATOInfoDociDepot(metier.recupDocument(long.Parse(idPaniereDoc)), cnxDia);
                // A null _enr means no record was found for the id, so the result is null with a
                // "not found" message.
                if (infoDoc._enr != null)
                {
                    // RecupererDocPic works on arrays, so the single document is wrapped in a
                    // one-element array.
                    BRIDATOInfoDociDepot[] iDepotTabDoc = new BRIDATOInfoDociDepot[1] { infoDoc };
                    RecupererDocPic(iDepotTabDoc);
                    infoDoc.PicId = iDepotTabDoc[0].PicId;
                    infoDoc.StatutErreurPic = iDepotTabDoc[0].StatutErreurPic;
                    infoDoc.StatutErreurBridato = iDepotTabDoc[0].StatutErreurBridato;
                    infoDoc.DateMiseADispo = iDepotTabDoc[0].DateMiseADispo;
                }
                else
                {
                    errmsg = "Aucun document ne correspond à l'identifiant " + idPaniereDoc;
                    return null;
                }
                return infoDoc;
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de récuperation des informations du document.";
            }
            return null;
        }

        /// <summary>
        /// Releases a document's reservation through metier. It needs a connection and a current
        /// file, and a parse error or other exception gives false.
        /// </summary>
        public bool libereDocument(string idPaniereDoc)
        {
            ecritLog("ACDiDepot : libereDocument");
            razError();
            try
            {
                if (!isConnecte())
                {
                    return false;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    return false;
                }
                return metier.libereDocument(long.Parse(idPaniereDoc));
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de la libération du document.";
            }
            return false;
        }

        /// <summary>
        /// Loads the record first so that an unknown id gets its own message. The record itself is
        /// then passed to reserveDocument.
        /// </summary>
        public bool reserveDocument(string idPaniereDoc)
        {
            ecritLog("ACDiDepot : reserveDocument");
            razError();
            try
            {
                if (!isConnecte())
                {
                    return false;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    return false;
                }
                BRIDATOEnrPaniere_doc paniereDoc = metier.recupDocument(long.Parse(idPaniereDoc));
                if (paniereDoc == null)
                {
                    errmsg = "Aucun document ne correspond à l'identifiant " + idPaniereDoc;
                    return false;
                }
                return metier.reserveDocument(paniereDoc);
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de la réservation du document.";
            }
            return false;
        }

        /// <summary>
        /// Calls razError itself, so any message a caller set earlier is cleared here. It checks
        /// the connection flag before the current file, and each failure leaves its own _errmsg.
        /// </summary>
        private bool isConnecte()
        {
            razError();
            if (!bConnect)
            {
                _errmsg = "Non connecté";
                return false;
            }
            if (oadresse == null)
            {
                _errmsg = "Code " + cnxDia.RecupererTerminologie("ADRESSE").ToLower() + " inexistant";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Récupère le chemin du document OCR associé au document de la panière
        /// </summary>
        /// <param name="idPaniereDoc"></param>
        /// <returns>chemin du document OCR, vide en cas d'erreur</returns>
        public string getOCRDocument(string idPaniereDoc)
        {
            // An empty directory means the DLL directory is used as the working directory.
            return getOCRDocument(idPaniereDoc, "");
        }

        /// <summary>
        /// Récupère le chemin du document OCR associé au document de la panière
        /// </summary>
        /// <param name="idPaniereDoc"></param>
        /// <param name="directoryDocument">Répertoire de travail, si vide alors defaut</param>
        /// <returns>chemin du document OCR, vide en cas d'erreur</returns>
        public string getOCRDocument(string idPaniereDoc, string directoryDocument)
        {
            ecritLog("ACDiDepot : getOCRDocument Pdoc : " + idPaniereDoc);
            razError();
            // Unlike getDocument, this does not check isConnecte. A non-numeric id returns "" with
            // no message.
            if (!long.TryParse(idPaniereDoc, out var idDoc))
            {
                return "";
            }
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            if (string.IsNullOrEmpty(directoryDocument))
            {
                System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(ACDiDepot)));
            }
            else
            {
                System.IO.Directory.SetCurrentDirectory(directoryDocument);
            }
            // The finally block restores the caller's directory on every path, including the
            // return from inside the try.
            try
            {
                BRIDATOEnrPaniere_doc paniereDoc = metier.recupDocument(idDoc);
                return metier.recuperePathOCRDocumentFromPaniereDoc(paniereDoc);
            }
            catch (Exception oException)
            {
                _errmsgcomplet = oException.ToString();
                _errmsg = "Erreur de récuperation de l'OCRDocument pour " + cnxDia.RecupererTerminologie("PANIERE_DOC").ToLower() + " " + idPaniereDoc;
                return "";
            }
            finally
            {
                System.IO.Directory.SetCurrentDirectory(currentDirectory);
            }
        }

        /// <summary>
        /// Persists changes made to doc's underlying record. true means sauvegardeDocument did not
        /// throw, and a failed connection check replaces isConnecte's message with a generic one.
        /// </summary>
        public bool sauvegardeDocument(BRIDATOInfoDociDepot doc)
        {
            ecritLog("ACDiDepot : sauvegardeDocument");
            razError();
            try
            {
                if (!isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = errmsg;
                    return false;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    return false;
                }
                metier.sauvegardeDocument(doc._enr);
                return true;
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                errmsgcomplet = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Puts a document back into the basket. If no record with its id can be loaded, the record
        /// is re-added with the file; otherwise only its file is replaced. The GED document daaId
        /// is then deleted when one is given.
        /// </summary>
        public bool AnnulerTransfert(BRIDATOInfoDociDepot doc, string fichier, string daaId, string repertoireMirf = "")
        {
            try
            {
                if (!isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = errmsg;
                    return false;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    return false;
                }
                BRIDATOEnrPaniere_doc paniereDoc = null;
                // A lookup failure is swallowed and treated the same as an absent record, so the
                // document goes down the re-add path.
                try
                {
                    paniereDoc = metier.recupDocument(doc._enr.idId);
                }
                catch
                {
                }
                if (paniereDoc == null)
                {
                    ((BRIDATOEnr)doc._enr).gestionEnr.bFromBDD = false;
                    metier.ajouteDocument(doc._enr, fichier);
                    // MIRF analysis data is added only on the re-add path, and only when a
                    // directory is given.
                    if (!string.IsNullOrEmpty(repertoireMirf))
                    {
                        metier.AjouterDocumentAnalyseMIRF(doc._enr, repertoireMirf);
                    }
                }
                else
                {
                    metier.modifieDocument(doc._enr.idId, fichier);
                }
                if (!string.IsNullOrEmpty(daaId))
                {
                    // A non-numeric daaId makes long.Parse throw. By then the basket document is
                    // already restored, yet the method returns false.
                    new BRIDATO.DiaClient.Metier.BRIDATOMetierGed(cnxDia).supprimeDocument(long.Parse(daaId));
                }
                return true;
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                errmsgcomplet = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Découpe un PDF en 2 à partir d'un numéro de page de séparation
        /// </summary>
        /// <param name="doc">Le document isuu de panière docs, obligatoire</param>
        /// <param name="numeroPage">Numéro de séparation</param>
        /// <param name="fichierSource">Le document doit être déjà téléchargé du panière en local, pas en RO, le chemin est requis avec le nom</param>
        /// <param name="password">[optionnel] Mot de passe, unlock le pdf</param>
        /// <returns>Le résultat du découpage sous forme de chaîne, ou vide si erreur.</returns>
        public string DecouperPdfEn2(BRIDATOInfoDociDepot doc, int numeroPage, string fichierSource, string password = "")
        {
            // Splits doc's PDF at numeroPage, using a local file that must already exist. The
            // returned value is converted with ToString, and the result is empty when not
            // connected, when the file is missing, or on an exception.
            string resultat = string.Empty;
            try
            {
                if (!isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = errmsg;
                    return string.Empty;
                }

                // Checks the file exists first, so a missing file gets a specific message instead
                // of an exception from the split.
                System.IO.FileInfo file = new System.IO.FileInfo(fichierSource);
                if (!file.Exists)
                {
                    errmsg = "Fichier source introuvable";
                    errmsgcomplet = errmsg;
                    return string.Empty;
                }

                resultat = metier.DecouperPdfEn2(doc._enr, numeroPage, false, file, password).ToString();
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                errmsgcomplet = errmsg;
            }
            return resultat;
        }

        /// <summary>
        /// DecouperEtRemplacerDocumentAvecMIRF
        /// </summary>
        /// <param name="doc">Objet du panière contenant le SuggestionActionMIRF</param>
        /// <returns>Le résultat du découpage sous forme de chaîne, ou vide si erreur.</returns>
        public string DecouperEtRemplacerDocumentAvecMIRF(BRIDATOInfoDociDepot doc)
        {
            // Runs the MIRF-based split and replace on doc's record and returns the result as
            // text, or empty on failure.
            string resultat = string.Empty;
            try
            {
                if (!isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = errmsg;
                    return string.Empty;
                }

                resultat = metier.DecouperEtRemplacerDocumentAvecMIRF(doc._enr).ToString();
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                errmsgcomplet = errmsg;
            }
            return resultat;
        }

        /// <summary>
        /// SupprimerPageDocument
        /// </summary>
        /// <param name="doc">Le document de la panière dont une page est supprimée</param>
        /// <param name="numeroPage">Le numéro de la page à supprimer, à partir de 1</param>
        /// <param name="fichier">Si différent de string.empty alors le fichier du document est remplacé par ce fichier</param>
        /// <param name="repMirf">Répertoire MIRF utilisé si le document a été analysé</param>
        /// <returns>true ou false</returns>
        public bool SupprimerPageDocument(BRIDATOInfoDociDepot doc, int numeroPage, string fichier = "", string repMirf = "")
        {
            // Removes one page from doc's bookkeeping. It optionally replaces the stored file
            // first, then lowers the page count and, for OcrEtat 2, removes the page from the MIRF
            // data. numeroPage is used only in that MIRF step.
            try
            {
                if (!isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = errmsg;
                    return false;
                }
                if (!string.IsNullOrEmpty(fichier))
                {
                    metier.modifieDocument(doc._enr.idId, fichier, false);
                }
                // The count never goes below zero. For example, 5 becomes 4 and the record is
                // saved, while 0 stays 0 and nothing is saved.
                if (doc._enr.iNbPages > 0)
                {
                    doc._enr.iNbPages--;
                    metier.sauvegardeDocument(doc._enr);
                }
                if (doc.OcrEtat == 2)
                {
                    metier.SupprimerPageMirf(doc._enr, numeroPage, repMirf);
                }
                return true;
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                errmsgcomplet = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// DecouperPdfAvecIA
        /// </summary>
        /// <param name="doc">Objet du panière contenant le SuggestionActionMIRF</param>
        /// <returns>La valeur renvoyée par le découpage, 0 en cas d'erreur.</returns>
        public int DecouperPdfAvecIA(BRIDATOInfoDociDepot doc)
        {
            // Blocks until the async split finishes and returns its int result, or 0 when not
            // connected or when the split throws.
            try
            {
                if (!isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = errmsg;
                    return 0;
                }

                // Task.Run starts the async call on a pool thread, so its continuations do not
                // need the blocked calling thread. A failure comes out of Wait as an
                // AggregateException, and its Message is what gets stored.
                Task<int> task = Task.Run(async () => await metier.DecouperPdfAvecIA(doc._enr));
                task.Wait();
                return task.Result;
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                errmsgcomplet = errmsg;
                return 0;
            }
        }

        /// <summary>
        /// ConcatenerDocuments
        /// </summary>
        /// <param name="idDocuments">Liste des id de documents dans l'ordre qui serviront pour la concaténation</param>
        /// <param name="repertoireTemp">Répertoire temp pour travailler sur les fichiers pdf non en RO</param>
        public bool ConcatenerDocuments(int[] idDocuments, string repertoireTemp)
        {
            // Passes the ids in the given order, together with the temp directory, to metier. true
            // means only that no exception was thrown.
            try
            {
                if (!isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = "Impossible de se connecter";
                    return false;
                }
                metier.ConcatenerDocuments(idDocuments, repertoireTemp);
                return true;
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                errmsgcomplet = errmsg;
                return false;
            }
        }

        /// <summary>
        /// Fills PicId, the two status codes and DateMiseADispo on each entry from paniere_pdp rows
        /// for the current address. The entries are updated in place.
        /// </summary>
        public void RecupererDocPic(BRIDATOInfoDociDepot[] iDepotTabDoc)
        {
            ecritLog("RecupererDocPic");
            string listeIds = "";
            // Filters on the connection's current address, not on oadresse; SetCodeDossier and
            // SetCodeDossierFromSiret keep both equal by setting adresseEnCours.
            long adrIdEnCours = cnxDia.iAdrIdEnCours;
            // Builds a comma-separated id list. For example, ids 5, 8 and 9 give "5,8,9" for the
            // IN clause.
            foreach (BRIDATOInfoDociDepot infoDoc in iDepotTabDoc)
            {
                if (string.IsNullOrEmpty(listeIds))
                {
                    listeIds = infoDoc.id;
                }
                else
                {
                    listeIds = listeIds + "," + infoDoc.id;
                }
            }
            using (ACDSQL sql = new ACDSQL(cnxDia))
            {
                // Each row goes to the document of its PDOC_ID; a document without a paniere_pdp row
                // keeps its defaults.
                string requete = "SELECT PPDP_UUID_PIC, PPDP_I_STATUT_CODE_BRIDATO, PPDP_I_STATUT_CODE_PIC, PPDP_TIMESTP_DISPO, PDOC_ID FROM paniere_pdp " + $"WHERE (PDOC_ID in ({listeIds})) AND ADR_ID = {adrIdEnCours}";
                if (sql.Exec(requete))
                {
                    while (sql.Suivant())
                    {
                        // The row is matched to an entry by comparing the PDOC_ID column text with
                        // the entry's id string.
                        int index = Array.FindIndex(iDepotTabDoc, d => d.id == sql.Col(sql.getIndexColonne("PDOC_ID")));
                        iDepotTabDoc[index].PicId = sql.Col(sql.getIndexColonne("PPDP_UUID_PIC"));
                        iDepotTabDoc[index].StatutErreurBridato = sql.ColInt(sql.getIndexColonne("PPDP_I_STATUT_CODE_BRIDATO"));
                        iDepotTabDoc[index].StatutErreurPic = sql.ColInt(sql.getIndexColonne("PPDP_I_STATUT_CODE_PIC"));
                        // The timestamp column is read as text and converted with
                        // Convert.ToDateTime.
                        iDepotTabDoc[index].DateMiseADispo = Convert.ToDateTime(sql.Col(sql.getIndexColonne("PPDP_TIMESTP_DISPO")));
                    }
                }
            }
        }

        /// <summary>
        /// Sets PPDP_I_STATUT_CODE_BRIDATO to CodeErreur on rows that match both the PIC uuid and
        /// the document id. The result is whatever UpdateEnregistrements returns.
        /// </summary>
        public bool MiseAJourStatutCodeBRIDATO(string DocId, int CodeErreur, int IdDoc)
        {
            BRIDATOTablePaniere_pdp tablePanierePdp = new BRIDATOTablePaniere_pdp(cnxDia);
            // The uuid is placed between quotes after EchapperSql, and the int id is inserted as a
            // number.
            return tablePanierePdp.UpdateEnregistrements("PPDP_I_STATUT_CODE_BRIDATO", CodeErreur.ToString(), $"PPDP_UUID_PIC = '{EchapperSql(DocId)}' AND PDOC_ID = {IdDoc}");
        }

        /// <summary>
        /// Deletes the paniere_pdp rows that match both the PIC uuid and the document id.
        /// </summary>
        public bool SupprimerDocumentPanierePDP(string DocPDPId, int DocId)
        {
            BRIDATOTablePaniere_pdp tablePanierePdp = new BRIDATOTablePaniere_pdp(cnxDia);
            return tablePanierePdp.DeleteEnregistrements($"PPDP_UUID_PIC = '{EchapperSql(DocPDPId)}' AND PDOC_ID = {DocId}");
        }

        /// <summary>
        /// Turns null into "", doubles each backslash, then doubles each single quote. For example,
        /// a'b\c becomes a''b\\c.
        /// </summary>
        private static string EchapperSql(string valeur)
        {
            return (valeur ?? "").Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Lets UnmanagedMemoryStream read a caller-owned native block. base(false) means the
        /// SafeBuffer does not own the handle.
        /// </summary>
        private class NativeBuffer : SafeBuffer
        {
            /// <summary>
            /// SetHandle stores the pointer, and Initialize sets the byte length so that reads are
            /// bounded by taille.
            /// </summary>
            public NativeBuffer(IntPtr pointer, ulong taille) : base(false)
            {
                this.SetHandle(pointer);
                Initialize(taille);
            }

            /// <summary>
            /// Frees nothing and reports success, because the memory belongs to the caller.
            /// </summary>
            protected override bool ReleaseHandle()
            {
                return true;
            }
        }
    }
}
