/*
 * Encrypts and decrypts connection strings made of login, password, server, database and file
 * code, and encrypts JSON text, for COM callers. Each method blanks _errmsg and _errmsgcomplet on
 * entry and delegates to BRIDATOObjetERP or BRIDATOCryptographie. On any exception it returns null
 * and stores a generic message plus the exception text, so callers should test for null and then
 * read the messages.
 */
using System;
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Metier.Objet;
using BRIDATO.Util;

namespace NordaVex.ERP
{
    /// <summary>
    /// Classe ACDERP permettant de créer et de décoder des chaines de connexion pour les ERP
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ACDERP : BRIDATOCommon, IACDERP
    {
        #region méthodes publiques appelable en COM

        public BRIDATOChaineCnxAES128 DecrypterChaineConnexion(string chaineCryptee, string cleCryptage)
        {
            _errmsg = "";
            _errmsgcomplet = "";
            try
            {
                ChaineCnxAES128 decrypagechaine = BRIDATOObjetERP.DecrypterChaineConnexion(chaineCryptee, cleCryptage);
                // The five decoded parts are copied into a BRIDATOChaineCnxAES128 so COM clients
                // receive an object exposed through IACDChaineCnxAES128.
                return new BRIDATOChaineCnxAES128(decrypagechaine.Login, decrypagechaine.MotDePasse, decrypagechaine.Serveur, decrypagechaine.BDD, decrypagechaine.CodeDossier);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur de décryptage";
                _errmsgcomplet = ex.Message;
            }
            return null;
        }

        public BRIDATOChaineCnxAES128 DecrypterChaineConnexionSansCle(string chaineCryptee)
        {
            _errmsg = "";
            _errmsgcomplet = "";
            try
            {
                // Same as DecrypterChaineConnexion but without a caller-supplied key; the library
                // call is spelled DecripterChaineConnexionSansCle.
                ChaineCnxAES128 decrypagechaine = BRIDATOObjetERP.DecripterChaineConnexionSansCle(chaineCryptee);
                return new BRIDATOChaineCnxAES128(decrypagechaine.Login, decrypagechaine.MotDePasse, decrypagechaine.Serveur, decrypagechaine.BDD, decrypagechaine.CodeDossier);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur de décryptage";
                _errmsgcomplet = ex.Message;
            }
            return null;
        }

        public string CrypterChaineConnexion(string login, string motDePasse, string serveur, string bDD, string codeDossier)
        {
            _errmsg = "";
            _errmsgcomplet = "";
            try
            {
                // Builds a ChaineCnxAES128 from the five arguments and encrypts it with the
                // keyless variant, so no key is taken from the caller.
                return BRIDATOObjetERP.CreerChaineConnexionSansCle(new ChaineCnxAES128(login, motDePasse, serveur, bDD, codeDossier));
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur de cryptage";
                _errmsgcomplet = ex.Message;
            }
            return null;
        }

		public string CrypterJSON(string ChaineJSON)
		{
			_errmsg = "";
			_errmsgcomplet = "";
			try
			{
				return BRIDATOCryptographie.BRIDATOCrypte(ChaineJSON, false);
			}
			catch (Exception ex)
			{
				_errmsg = "Erreur de cryptage du JSON";
				_errmsgcomplet = ex.Message;
			}
			return null;
		}
		#endregion
	}
}
