// Stand-in for the filing service's client enum (WSAspOne): the filing procedures a caller names by number.
namespace WSAspOne
{
    public enum TeleProcedure
    {
        DSN, DSNPaieCessation, ImpotsEntreprise, ImpotsParticulier, NEODM, ParticulierEmployeur, PEJ3,
        TelerendementSocialNumerique, UrssafRecouvrementCreationCompte
    }
}
