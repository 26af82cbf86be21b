/*
 * Translates the COM-facing WSAspOne.TeleProcedure values into the Teleprocedure enum of the
 * service contracts, which DeposerDocument needs before depositing. Several members change name in
 * the mapping, for instance ImpotsEntreprise becomes ADS and ParticulierEmployeur becomes
 * PajemploiMDE. Any source value without a case is rejected with an exception instead of being
 * given a default.
 */
using NordaVex.AspOne;
using System.ComponentModel;
using WSAspOneBRIDATOClients.TeleprocedureContracts;

namespace NordaVex.ASPOne
{
    public static class EnumHelper
    {
        /// <summary>
        /// Nine source members are mapped one to one. A member added to the source enum needs its
        /// own case here, or it falls into the default branch.
        /// </summary>
        public static Teleprocedure ToTeleprocedureContractsEnum(WSAspOne.TeleProcedure source)
        {
            switch (source)
            {
                case WSAspOne.TeleProcedure.DSN:
                    return Teleprocedure.DSN;
                case WSAspOne.TeleProcedure.DSNPaieCessation:
                    return Teleprocedure.DSNPaieCessation;
                case WSAspOne.TeleProcedure.ImpotsEntreprise:
                    return Teleprocedure.ADS;
                case WSAspOne.TeleProcedure.ImpotsParticulier:
                    return Teleprocedure.DPS;
                case WSAspOne.TeleProcedure.NEODM:
                    return Teleprocedure.NEODM;
                case WSAspOne.TeleProcedure.ParticulierEmployeur:
                    return Teleprocedure.PajemploiMDE;
                case WSAspOne.TeleProcedure.PEJ3:
                    return Teleprocedure.PEJ3;
                case WSAspOne.TeleProcedure.TelerendementSocialNumerique:
                    return Teleprocedure.BiometrieTelerendementSocialNumerique;
                case WSAspOne.TeleProcedure.UrssafRecouvrementCreationCompte:
                    return Teleprocedure.UrssafRecouvrementCreationCompte;
                default:
                    // For an int cast to the enum that matches no member, such as 99, the source
                    // value prints as its number in this message.
                    throw new InvalidEnumArgumentException($"Impossible de trouver une valeur dans l'enum TeleprocedureContracts.Teleprocedure à partir de la source :{source}");
            }
        }
    }
}
