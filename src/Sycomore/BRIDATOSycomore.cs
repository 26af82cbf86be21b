/*
 * Connects to a bank statement web service through a Cedricom.Sycomore client and downloads a
 * subscription's statement files into a folder. Connect must succeed before RecupReleve, which
 * uses the client stored in oSycomore. Both methods report the failures they catch through _errmsg
 * and _errmsgcomplet.
 */
using System;
using System.Runtime.InteropServices;
using Cedricom;

namespace NordaVex.Sycomore
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOSycomore : BRIDATOCommon,IACDSycomore
    {
        internal string _errmsg;
        internal string _errmsgcomplet;
        private Cedricom.Sycomore oSycomore;
        
        public string errmsg
        {
            get
            {
                return _errmsg;
            }
        }
        /// <summary>
        /// Unlike errmsg above, the caller can also set this property.
        /// </summary>
        public string errmsgcomplet
        {
            get
            {
                return _errmsgcomplet;
            }
            set
            {
                _errmsgcomplet = value;
            }
        }


        public BRIDATOSycomore()
    {

    }
        /// <summary>
        /// A new client is built from url on every call, before the credentials are checked, so
        /// even a rejected call replaces the previous client. Only empty strings are rejected here;
        /// a null user or password is passed on to Connexion.
        /// </summary>
        public bool Connect(string url, string user, string passWord)
        {
            oSycomore = new Cedricom.Sycomore(url);
            _errmsg = "";
            if (user == "" || passWord == "")
            {
                _errmsg = "Veuillez renseigner l'utilisateur et le mot de passe S.V.P";
                _errmsgcomplet = _errmsg;
                return false;
            }

            try
            {
                oSycomore.Connexion(user, passWord);
                ecritLog("connexion avec login:" + user + " sur : " + url);
            }
            catch (Exception ex)
            {
                _errmsg = "Echec de connexion au Web Service. Veuillez vérifier votre login et mot de passe.";
                _errmsgcomplet = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns -1 if listing or any download fails; otherwise the number of statements fetched.
        /// </summary>
        public int RecupReleve(string repertoire,string refAbonnement)
        {
            // recupération des releves bancaire
            int cpt = -1;
            try
            {
                ecritLog("Récuperation de la liste des releves sur l'abonnment : "+ refAbonnement+ " dans le dossier : "+ repertoire);
                // Only files of type BAL750_sortie are listed and fetched.
                Cedricom.Sycomore.FichierRecu[] lstFichiersReleve = oSycomore.ListsdesFichiersReleve(refAbonnement, Cedricom.Sycomore.TypeFichier.BAL750_sortie);
                cpt = (Int16)lstFichiersReleve.Length;
                ecritLog("Récuperation des " + cpt.ToString() + " relevées de compte");
                for (int i = 0; i < lstFichiersReleve.Length; i++)
                {
                    // Each file is written into repertoire. If one download throws, the files
                    // already fetched stay on disk and the method returns -1.
                    oSycomore.RecupFichiers(repertoire, lstFichiersReleve[i], refAbonnement, Cedricom.Sycomore.TypeFichier.BAL750_sortie);
                    // i is zero-based, so the first statement is logged as N°: 0.
                    ecritLog("Récuperation du releve N°: " + i.ToString());
                }
            }
            catch (Exception ex)
            {
                _errmsg="Erreur lors de la récupéraion des relevés";
                _errmsgcomplet = ex.Message;
                cpt = -1;
            }
            return cpt;
        }      
    }
}
