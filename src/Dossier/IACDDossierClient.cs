/*
 * Declares a late-bound COM contract for creating or updating a dossier. It also carries the
 * Connect, setLog and Deconnect members and the errmsg/errmsgcomplet pair that the other service
 * interfaces declare.
 */
using NordaVex.Connexion;
using System;
using System.Runtime.InteropServices;

namespace NordaVex.Dossier
{
    /// <summary>
    /// COM clients find this interface by this fixed GUID, so changing it breaks every caller built
    /// against the old one.
    /// </summary>
    [Guid("E05C985D-6B61-46CB-926B-C36FE73AB35E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDDossierClient
    {
        #region Membres de IACDDossierClient

        /// <summary>
        /// Création / modification du dossier
        /// </summary>
        bool creatModifDossier(NordaVex.Connexion.Dossier dossier);
        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        bool setLog(string sfile, bool reinitLog = false);

        void Deconnect();

        #endregion

    }
}
