using System;
using BRIDATO.DiaClient.Metier.Zendesk;
using BRIDATO.DiaClient.Metier.Zendesk.Enum;
using BRIDATO.DiaClient.Metier;
using NordaVex.Utils;

namespace NordaVex.Zendesk
{
    public class BRIDATOZendesk : BRIDATOCommon, IACDZendesk
    {
        public const int EnumLogicielAucun = -1;
        public const int EnumLogicielBRIDATOPaie = 1;
        public const int EnumLogicielComptabilite = 2;
        public const int EnumLogicielSalaireExpert = 5;

        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            return base.Connect(psUser, psPass, psServeur, psBase);
        }

        public string ObtenirUrlFormulaire(int logiciel, string version, string sujet = "", string description = "")
        {
            // Réinitit la variable des erreurs
            razError();

            // View if user is connected
            if (!bConnect)
            {
                _errmsg = "Non connecté";
                // When not connected the method returns an empty string, but on an exception it
                // returns null, so callers must handle both and read _errmsg.
                return "";
            }
            try
            {
                // Activer Tls12 si pas d'erreur d'initialise, sinon l'erreur apparait dans la requeSte Web
                BRIDATOReseau.Initialiser();              
                BRIDATOMetierZendesk metierZendesk = new BRIDATOMetierZendesk(cnxDia);

                // The int is cast to BRIDATOEnumLogiciel without a range check, so values other
                // than the Enum constants above are passed through as they are.
                return metierZendesk.RecupererUrlFormulaire((BRIDATOEnumLogiciel)logiciel, version, null, sujet, description, null);
            }
            catch (Exception ex)
            {
                _errmsg = "Une erreur s'est produite à la récupération de l'url du formulaire";
                _errmsgcomplet= ex.Message;
                return null;
            }
        }
    }
}
