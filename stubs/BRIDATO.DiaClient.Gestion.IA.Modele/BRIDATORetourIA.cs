// Replacement for the AI service's result model: return code, message, engine.
namespace BRIDATO.DiaClient.Gestion.IA.Modele
{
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

    public class BRIDATORetourIA
    {
        public BRIDATOEnumCodeRetourIA CodeRetour { get; set; }
        public string Message { get; set; } = "";
        public BRIDATOEnumMoteurIA MoteurIA { get; set; }
    }
}
