/*
 * Payroll entry points. BRIDATOPaieParametres is a plain holder for server addresses and versions.
 * BRIDATOPaie overrides Connect to also require a DiaClient version that supports payroll.
 * SetCodeDossier loads a dossier into oadresse and makes it the connection's current dossier.
 * isWebUser first runs the private isConnecte check, which needs that dossier, so calls go
 * Connect, then SetCodeDossier, then isWebUser.
 */
using BRIDATO.DiaClient;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using BRIDATO.iPaie.Metier;
using System;
using System.Runtime.InteropServices;

namespace NordaVex.Paie
{
    #region BRIDATOPaieParametres

    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOPaieParametres : IACDPaieParametres
    {
        
        public string AdresseServeurDossiers { get; set; }
        public string AdresseServeurCommuns { get; set; }
        public string AdresseServiceCalcul { get; set; }
        public string VersionService { get; set; }
        public string VersionParametrage { get; set; }
    }

    #endregion BRIDATOPaieParametres

    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOPaie : BRIDATOCommon, IACDPaie
    {
        /// <summary>
        /// The dossier loaded by the last successful SetCodeDossier; isConnecte treats null as "no
        /// dossier selected".
        /// </summary>
        BRIDATOEnrAdresse oadresse;

        #region Override BRIDATOCommon  *****************************

        /// <summary>
        /// OVERRIDE
        /// Connexion du client.
        /// </summary>
        /// <param name="psUser">User de connexion.</param>
        /// <param name="psPass">Mot de passe de connexion.</param>
        /// <param name="psServeur">Adresse du serveur central.</param>
        /// <param name="psBase">Adresse de la base diffusion.</param>
        /// <returns>True ou False.</returns>
        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            // The version check runs only after the base connection succeeds; a failed check
            // returns false with the same text in both error fields.
            if (base.Connect(psUser, psPass, psServeur, psBase))
            {
                if (!this.checkVersion((int)EnumVersionSupport.Paie))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 11.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                return true;
            }
            return false;
        }

        #endregion Override BRIDATOCommon  *****************************

        #region  BRIDATOPaie METHODES   *****************************************************
        #region DOSSIER

        /// <summary>
        /// change le dossier en cours.
        /// </summary>
        public bool SetCodeDossier(string sadrcode)
        {

            this.ecritLog(GetType().FullName + "(" + sadrcode + ")");
            this.razError();
            if (!bConnect)
            {
                return false;
            }
            try
            {
                var metierAdress = new BRIDATOMetierDossier(this.cnxDia);
                // If getDossier returns null, reading idId throws, and the catch reports a
                // retrieval error.
                this.oadresse = metierAdress.getDossier(sadrcode, false);
                // The result of switching the connection's current dossier is the method's result.
                return this.cnxDia.changeDossierCourant(oadresse.idId);
            }
            catch (Exception e)
            {
                _errmsg = $"Erreur lors de la récupération du {cnxDia.RecupererTerminologie("ADRESSE").ToLower()}";
                _errmsgcomplet = e.Message;
                return false;
            }
        }

        /// <summary>
        /// vérifie si les informations sur la connexion sont existants.
        /// </summary>
        private bool isConnecte()
        {
            this.ecritLog(GetType().FullName + "()");
            this.razError();
            // Checks run in order: connection, then selected dossier, then whether a payroll
            // business object can be built.
            if (!this.bConnect)
            {
                this._errmsg = "Non connecté";
                return false;
            }
            if (this.oadresse == null)
            {
                this._errmsg = "Code " + cnxDia.RecupererTerminologie("ADRESSE").ToLower() + " inexistant";
                return false;
            }
            try
            {
                // The instance is discarded; only whether its construction throws matters here.
                var metierPaie = new BRIDATOMetierPaie(this.cnxDia);
            }
            catch (Exception e)
            {
                this._errmsg = "Erreur lors de la connexion au dossier de Paie";
                this._errmsgcomplet = e.Message;
                return false;
            }
            return true;

        }
        #endregion DOSSIER



        #region EMPLOYEE
        /// <summary>
        /// Savoir si l'employé est autorisé à accéder à iPaieWeb
        /// </summary>
        /// <returns>True ou False</returns>
        public bool isWebUser(string empCodePaie)
        {
            this.ecritLog(GetType().FullName + "(" + empCodePaie + ")");
            this.razError();
            // isConnecte calls razError again and sets its own message when it fails.
            if (!this.isConnecte()) { 
                return false; 
            }
            try
            {
                var enmActivities = new BRIDATOMetierEmployeActivite(this.cnxDia);

                return enmActivities.isEmpPaieWebUser(empCodePaie);

            }catch(Exception e)
            {
                // Unlike the other handlers, this one keeps the whole exception text, including
                // the stack trace, in _errmsgcomplet.
                this._errmsgcomplet = e.ToString();
                this._errmsg = "Erreur de la recuperation des informations employé";
            }

            return false;

        }
        #endregion EMPLOYEE



        #endregion BRIDATOPaie METHODES  *****************************************************

    }


}
