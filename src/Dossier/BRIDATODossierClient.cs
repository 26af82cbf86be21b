/*
 * Creates or updates a client file through a BRIDATOMetierDossier once connected. Connect must
 * succeed first, since it runs the base connection and then a version check; creatModifDossier
 * then reports failure through _errmsg and _errmsgcomplet instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using BRIDATO.Util;
using NordaVex.Connexion;

namespace NordaVex.Dossier
{
    // Class permettant de créer/modifier un dossier
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATODossierClient : BRIDATOCommon, IACDDossierClient
    {
        #region variables

        private BRIDATOMetierDossier metier;

        #endregion

        #region Constructors

        public BRIDATODossierClient()
        {
        }

        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            if (base.Connect(psUser, psPass, psServeur, psBase))
            {
                // A false checkVersion(400) turns an otherwise successful base connection into a
                // failure, and metier is left unset.
                if (!checkVersion(400))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 8.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                metier = new BRIDATOMetierDossier(cnxDia);
                return true;
            }
            return false;
        }

		#endregion

		#region methodes

		public bool creatModifDossier(Connexion.Dossier dossier)
        {
            try
            {
                razError();
                // A null argument is refused before anything touches the connection; only _errmsg
                // is set on this path.
                if (dossier == null)
                {
                    _errmsg = "Le dossier ne peut pas être null";
                    return false;
                }
                // A new BRIDATOMetierDossier is built for each call from the current cnxDia rather
                // than reusing the metier field.
                BRIDATOMetierDossier metierDossier = new BRIDATOMetierDossier(cnxDia);
                // A wrapper whose record is null means no file matched the code it was asked for.
                if (dossier.dossier == null)
                {
                    _errmsg = "Aucun dossier ne correspond au code demandé";
                    return false;
                }
                metierDossier.sauvegardeDossier(dossier.dossier);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from saving becomes a false return, with a generic message here
                // and the exception text in _errmsgcomplet.
                _errmsg = "Impossible de creer/modifier le dossier";
                _errmsgcomplet = ex.Message;
                return false;
            }
        }
        #endregion
    }
}
