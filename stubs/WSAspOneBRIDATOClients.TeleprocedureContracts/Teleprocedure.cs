// Stand-in for the filing service's contract enum (WSAspOneBRIDATOClients.TeleprocedureContracts).
namespace WSAspOneBRIDATOClients.TeleprocedureContracts
{
    public enum Teleprocedure
    {
        DSN, DSNPaieCessation, ADS, DPS, NEODM, PajemploiMDE, PEJ3,
        BiometrieTelerendementSocialNumerique, UrssafRecouvrementCreationCompte
    }
}
