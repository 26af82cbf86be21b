/*
 * Reports, for a connected session, whether the AI service is usable and which engine it uses, by
 * converting the library's answer into a COM-visible result. The session must be connected first;
 * otherwise the check is refused with a connection error code.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Policy;
using static NordaVex.IA.ACDIA;

namespace NordaVex.IA
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATORetourIA : IACDRetourIA
    {
        public ACDIA.BRIDATOEnumMoteurIA moteurIA { get; set; }
        public ACDIA.BRIDATOEnumCodeRetourIA codeRetour { get; set; }
        /// <summary>
        /// Defaults to an empty string, so the message is not null unless a caller sets it.
        /// </summary>
        public string message { get; set; } = "";

    }

    [ClassInterface(ClassInterfaceType.None)]
    public class ACDIA : BRIDATOCommon, IACDIA
    {
        /// <summary>
        /// Enumère les retours lors de l'utilisation des fonctions liées à l'IA
        /// </summary>
        public enum BRIDATOEnumCodeRetourIA
        {
            AucunContenuEnvoye,
            ErreurEnvoiAPI,
            LimiteDepassee,
            Succes,
            AucunForfait,
            ChangementForfait,
            ChangementForfaitImpossible,
            ForfaitActif,
            ForfaitCorrompu,
            MoteurIndisponible,
            ErreurInitialisationMoteur,
            ContexteTropLong,
            ErreurInterne,
            AucunCollaborateur,
            AucuneConnexion,
            UtilisationBloquee,
            FormatReponseIAInvalide
        }

        public enum BRIDATOEnumMoteurIA
        {
            Mistral, OpenAI
        }

        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            return base.Connect(psUser, psPass, psServeur, psBase);
        }

        public BRIDATORetourIA EstIADisponible()
        {
            razError();
            if (!(bConnect))
            {
                _errmsg = "Non connecté";
                // The not-connected case still returns a result object, with its message set to
                // the same error text.
                return new BRIDATORetourIA() { codeRetour = BRIDATOEnumCodeRetourIA.AucuneConnexion, message = _errmsg };
            }

            try
            {
                BRIDATO.DiaClient.Gestion.IA.Modele.BRIDATORetourIA retourIA = (new BRIDATO.DiaClient.Metier.IA.BRIDATOMetierForfaitIA(cnxDia, true)).EstIADisponible();
                // Both enum conversions go by numeric value, so the member order of
                // BRIDATOEnumCodeRetourIA and BRIDATOEnumMoteurIA must match the library's codes.
                return new BRIDATORetourIA() { codeRetour = (BRIDATOEnumCodeRetourIA)retourIA.CodeRetour, message = retourIA.Message, moteurIA = (BRIDATOEnumMoteurIA)retourIA.MoteurIA };

            }
            catch (Exception ex)
            {
                // The short message is meant for display, while the exception text is kept
                // separately as the detailed message.
                _errmsg = "Une erreur s'est produite lors de la vérification pour déterminer si l'IA est active ou non";
                _errmsgcomplet = ex.Message;
            }

            // Only reached after an exception, so the caller receives null and must read the error
            // fields instead.
            return null;
        }
    }
}
