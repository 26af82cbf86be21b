/*
 * Declares the IDispatch contract for the client-area service. Beside Connect and the error
 * strings, it finds a program's id from its name and fetches that program's latest version. It
 * also tests a set of program versions for compatibility, and fills and sends information items
 * for a calling product.
 */
using NordaVex.Connexion;
using System;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// Interface espace client
    /// </summary>
    [Guid("8916ACA9-BBAB-40F9-9E4A-E74A40C5A87F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDEspaceClient
    {
        #region Membres de IACDEspaceClient

        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        BRIDATODerniereVersion RecupererDerniereVersion(string idProgramme);

        BRIDATOComptabiliteVersions TesterCompatibilite(BRIDATOVersions versions);

        bool EnvoyerInfoEspaceClient(BRIDATOConnexion.CodeProduit codeProduitAppelant, int valeurTypeBase);

        void RemplirListeInfoEspaceClient(BRIDATOInfoRubrique valeurInfoRubrique);

        string RecupererIdProgramme(string nomProgramme);

        #endregion
    }
}
