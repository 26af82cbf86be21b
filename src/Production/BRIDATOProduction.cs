/*
 * Production entry points. Connect and ConnectService both also require a DiaClient version that
 * supports Prinerel. Environments are managed through cnxDia.Environnements: list, fetch by code,
 * save and delete. Listing takes two steps: getNbEnvironnements reloads the list and caches it in
 * _environnements, and getEnvironnementPosition reads only that cache, so the count must be
 * fetched first.
 */
using BRIDATO.DiaClient;
using BRIDATO.DiaClient.Gestion;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace NordaVex.Production
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOProduction : BRIDATOCommon, IACDProduction
    {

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
            if (base.Connect(psUser, psPass, psServeur, psBase))
            {
                // The same version check guards both connection paths, with the same message.
                if (!this.checkVersion((int)EnumVersionSupport.Prinerel))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 13.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// OVERRIDE Connexion à un service BRIDATOSystem.
        /// </summary>
        /// <param name="psUserBridatoSys">User de connexion.</param>
        /// <param name="psPassBridatoSys">Mot de passe de connexion.</param>
        /// <param name="psServeur">Adresse du serveur central.</param>
        /// <param name="psBase">Adresse de la base diffusion.</param>
        /// <returns>True ou False.</returns>
        public override bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase)
        {
            if (base.ConnectService(psUserBridatoSys, psPassBridatoSys, psServeur, psBase))
            {
                if (!this.checkVersion((int)EnumVersionSupport.Prinerel))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 13.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                return true;
            }
            return false;
        }
        public bool isConnexionNomade
        {
            get
            {
                // Even though this is a property read, it writes _errmsg when not connected.
                if (!bConnect)
                {
                    _errmsg = "Non connecté";
                    return false;
                }
                return isNomade;
            }
        }

        #endregion Override BRIDATOCommon  *****************************
        #region ENVIRONNEMENT
        /// <summary>
        /// Filled only by getEnvironnements; it is null before the first count call and after a
        /// failed load.
        /// </summary>
        private BRIDATOEnvironnement[] _environnements = null;
        private BRIDATOEnvironnement[] getEnvironnements()
        {
            // Reset first, so a failed load leaves null instead of an older list, and the count
            // becomes 0.
            _environnements = null;
            this.ecritLog("BRIDATOProduction : getEnvironnements");
            this.razError();
            if (this.isConnecte())
            {
                try
                {
                    // Each library record is wrapped, not copied, in a BRIDATOEnvironnement.
                    _environnements = this.cnxDia.Environnements.RecupererEnvironnements(false).Select(T => { return new BRIDATOEnvironnement(T); }).ToArray();

                }
                catch (Exception e)
                {
                    this.errmsg = "Erreur lors de la récupération des environnements";
                    this.errmsgcomplet = e.Message;
                }
            }
            else
            {
                _errmsg = "Aucune connexion";
                _errmsgcomplet = _errmsg;
            }

            return _environnements;
        }
        public int getNbEnvironnements()
        {
            // A null list counts as 0.
            return getEnvironnements()?.Length ?? 0;
        }
        public BRIDATOEnvironnement getEnvironnementPosition(int position)
        {
            // Positions are zero-based and read from the cache; with 3 environments, position 2 is
            // the last one and position 3 returns null.
            return (_environnements == null || position >= _environnements.Length) ? null : _environnements[position];
        }
        public BRIDATOEnvironnement getEnvironnement(string code)
        {
            this.ecritLog("BRIDATOProduction : getEnvironnement");
            this.razError();
            if (this.isConnecte())
            {
                try
                {
                    BRIDATO.DiaClient.Gestion.BRIDATOEnrEnvironnement env = this.cnxDia.Environnements.RecupererEnvironnement(code, false);
                    // A missing code becomes an exception that the catch turns into errmsg, and
                    // the method returns null.
                    return (env != null) ? new BRIDATOEnvironnement(env) : throw new BRIDATO.Util.BRIDATOException("L'environnement " + code + " est inexistant.");
                }
                catch (Exception e)
                {
                    this.errmsg = e.Message;
                    this.errmsgcomplet = e.Message;
                }
            }
            return null;
        }
        public bool setEnvironnement(BRIDATOEnvironnement env)
        {
            this.ecritLog("BRIDATOProduction : setEnvironnement");
            this.razError();
            if (this.isConnecte())
            {
                try
                {
                    // Only myEnv is saved, so the seven record-backed properties are stored and
                    // the five wrapper-only ones are not.
                    this.cnxDia.Environnements.SauvegarderEnvironnement(env.myEnv);
                    return true;
                }
                catch (Exception e)
                {
                    this.errmsg = e.Message;
                    this.errmsgcomplet = e.Message;
                }
            }
            return false;
        }
        public bool supprimerEnvironnement(string code)
        {
            this.ecritLog("BRIDATOProduction : supprimerEnvironnement");
            this.razError();
            if (this.isConnecte())
            {
                try
                {
                    // The library's boolean result is returned as is.
                    return cnxDia.Environnements.SupprimerEnvironnement(code);
                }
                catch (Exception e)
                {
                    this.errmsg = e.Message;
                    this.errmsgcomplet = e.Message;
                }
            }
            return false;
        }
        #endregion ENVIRONNEMENT
    }
}
