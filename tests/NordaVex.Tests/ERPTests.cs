/*
 * Tests the ERP connection-string encryption of ACDERP: round trips with the default key and
 * without one, a string encrypted elsewhere in the plain comma-separated form, failures on a wrong
 * key or bad input, and CrypterJSON.
 */
using BRIDATO.Util;
using NordaVex.ERP;
using Xunit;

namespace NordaVex.Tests
{
    public class ERPTests
    {
        private readonly ACDERP erp = new ACDERP();

        [Fact]
        public void CrypterChaineConnexion_se_relit_avec_et_sans_cle()
        {
            string chaine = erp.CrypterChaineConnexion("compta", "secret", "127.0.0.1", "dia", "D1");
            // The password must not appear in clear in the encrypted string.
            Assert.DoesNotContain("secret", chaine);

            BRIDATOChaineCnxAES128 c = erp.DecrypterChaineConnexionSansCle(chaine);
            Assert.Equal("compta secret 127.0.0.1 dia D1", string.Join(" ", c.login, c.motDePasse, c.serveur, c.bDD, c.codeDossier));
            // Decrypting with CleParDefaut gives the same result as the keyless decrypt.
            Assert.Equal("D1", erp.DecrypterChaineConnexion(chaine, BRIDATOCryptographie.CleParDefaut).codeDossier);
            // The documented plain form, encrypted elsewhere.
            c = erp.DecrypterChaineConnexion(BRIDATOCryptographie.Crypter("erp_user,Secret42,srv-erp.local,dia_erp,GARAGE", "cle"), "cle");
            Assert.Equal("erp_user Secret42 srv-erp.local dia_erp GARAGE", string.Join(" ", c.login, c.motDePasse, c.serveur, c.bDD, c.codeDossier));
        }

        [Fact]
        public void Decrypter_echoue_avec_une_autre_cle_ou_une_chaine_abimee()
        {
            string chaine = erp.CrypterChaineConnexion("compta", "secret", "127.0.0.1", "dia", "D1");
            // A wrong key gives null and a fixed message, not partial fields.
            Assert.Null(erp.DecrypterChaineConnexion(chaine, "autre cle"));
            Assert.Equal("Erreur de décryptage", erp.errmsg);
            Assert.Null(erp.DecrypterChaineConnexionSansCle("pas du base64"));
            Assert.NotEmpty(erp.errmsgcomplet);
        }

        [Fact]
        public void CrypterJSON_crypte_le_texte_tel_quel()
        {
            string json = "{\"dossier\":\"D1\"}";
            string crypte = erp.CrypterJSON(json);
            Assert.NotEqual(json, crypte);
            // BRIDATODeCrypteWD with false gives back the exact JSON, so CrypterJSON does not
            // reshape it.
            Assert.Equal(json, BRIDATOCryptographie.BRIDATODeCrypteWD(crypte, false));
            Assert.Equal("", erp.errmsg);
        }
    }
}
