/*
 * Exposes a COM-callable front over a business object that deposits files and queries deposits
 * through the WSAspOne service. The constructor first initialises network security settings, then
 * resolves one business object from a dependency-injection container. Every method forwards to
 * that single instance, which also holds the error texts that errmsg reads and RazMetadonnees
 * clears. When a failure reaches this layer as an AggregateException, the method records a short
 * message and a detailed message, then rethrows the inner exception with its original stack trace
 * so COM callers see the real error. Credentials and the reception folder are passed to that same
 * instance.
 */
using BRIDATO.DiaClient.Metier;
using NordaVex.ASPOne;
using NordaVex.Utils;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using WSAspOne;


namespace NordaVex.AspOne
{
    /// <summary>
    /// With ClassInterfaceType.None, COM generates no class interface, so clients reach these
    /// members only through IACDWSAspOne.
    /// </summary>
    [
        ClassInterface(ClassInterfaceType.None),
    ]

    public class ACDWSAspOne : BRIDATOCommon, IACDWSAspOne
    {
        /// <summary>
        /// Resolved once per instance in the constructor; its Errmsg and Errmsgcomplet are the
        /// error state shared by every method below.
        /// </summary>
        private readonly BRIDATOMetierWSAspOne BRIDATOMetierWSAspOne;

        public ACDWSAspOne()
        {
            BRIDATOReseau.Initialiser(); // Initialise les paramètres Sécu

            ServiceProvider serviceProvider = ServiceProviderBuilder.Build();
            // GetRequiredService throws InvalidOperationException when the type is not registered,
            // so a missing registration makes object creation fail instead of leaving this field
            // null.
            BRIDATOMetierWSAspOne = serviceProvider.GetRequiredService<BRIDATOMetierWSAspOne>();
        }

        /// <summary>
        /// Only the short message is exposed here; the detailed text that the catch blocks write to
        /// Errmsgcomplet is not readable through this class.
        /// </summary>
        public string errmsg
        {
            get
            {
                return BRIDATOMetierWSAspOne.Errmsg;
            }
        }

        public void RazMetadonnees()
        {
            BRIDATOMetierWSAspOne.RazInfosErreur();
        }

        public string DeposerDocument(string nomEnvoi, int teleProcedure, string cheminFichier, bool envoiReel = true)
        {

            try
            {
                // The int is cast to TeleProcedure without a range check. A value matching none of
                // the mapped members makes EnumHelper throw InvalidEnumArgumentException, which is
                // not an AggregateException, so it escapes without setting Errmsg.
                var teleProcedureContrats = EnumHelper.ToTeleprocedureContractsEnum((TeleProcedure)teleProcedure);

                return BRIDATOMetierWSAspOne.DeposerDocument(nomEnvoi, teleProcedureContrats, cheminFichier, envoiReel);
            }
            catch (AggregateException ex)
            {
                BRIDATOMetierWSAspOne.Errmsg = "Une erreur est survenue lors du dépôt du document.";
                BRIDATOMetierWSAspOne.Errmsgcomplet = "DeposerDocument :" + ex.InnerException.Message;
                // Capture(...).Throw rethrows the inner exception and keeps its original stack
                // trace. It always throws, so the return below only satisfies the compiler.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }

            return String.Empty;
        }

        public string[] RecupererCR(string declarationId, bool recupACS, bool envoiReel)
        {

            try
            {
                return BRIDATOMetierWSAspOne.RecupererCR(declarationId, recupACS, envoiReel);
            }
            catch (AggregateException ex)
            {
                BRIDATOMetierWSAspOne.Errmsg = "Une erreur est survenue lors de la récupération des comptes rendus de déclaration.";
                BRIDATOMetierWSAspOne.Errmsgcomplet = "RecupererCR :" + ex.InnerException.Message;
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }

            return null;
        }

        public string[] RecupererDeclarationsID(string depositId, bool envoiReel)
        {

            try
            {
                return BRIDATOMetierWSAspOne.RecupererDeclarationID(depositId);
            }
            catch (AggregateException ex)
            {
                BRIDATOMetierWSAspOne.Errmsg = "Une erreur est survenue lors de la récupération des identifiants de la déclaration.";
                BRIDATOMetierWSAspOne.Errmsgcomplet = "RecupererDeclarationsID :" + ex.InnerException.Message;
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }

            return null;
        }

        public string[] RecupererIdentifiantDestinataire(string depositId)
        {

            try
            {
                return BRIDATOMetierWSAspOne.RecupererIdentifiantDestinataire(depositId);
            }
            catch (AggregateException ex)
            {
                BRIDATOMetierWSAspOne.Errmsg = "Une erreur est survenue lors de la récupération des identifiants du destinataire de la déclaration.";
                BRIDATOMetierWSAspOne.Errmsgcomplet = "RecupererIdentifiantDestinataire :" + ex.InnerException.Message;
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }

            return null;
        }

        public void ParametrerIdentifiants(string utilisateurMarqueBlanche, string motDePasseMarqueBlanche, string utilisateurCabinet, string motDePasseCabinet)
        {
            try
            {
                // Task.Run(...).Wait blocks until the call ends, and any exception from it comes
                // out wrapped in an AggregateException, hence the unwrapping of InnerException.
                // Only Errmsgcomplet is set here, so errmsg keeps whatever it held before.
                Task.Run(() => BRIDATOMetierWSAspOne.ParametrerIdentifiants(utilisateurMarqueBlanche, motDePasseMarqueBlanche, utilisateurCabinet, motDePasseCabinet)).Wait();
            }
            catch (AggregateException ex)
            {
                BRIDATOMetierWSAspOne.Errmsgcomplet = "ParametrerIdentifiants (avec marque blanche) :" + ex.InnerException.Message;
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        /// <summary>
        /// Overload without the white-label credentials; it uses the same blocking call and the
        /// same unwrapping pattern.
        /// </summary>
        public void ParametrerIdentifiants(string utilisateurCabinet, string motDePasseCabinet)
        {
            try
            {
                Task.Run(() => BRIDATOMetierWSAspOne.ParametrerIdentifiants(utilisateurCabinet, motDePasseCabinet)).Wait();
            }
            catch (AggregateException ex)
            {
                BRIDATOMetierWSAspOne.Errmsgcomplet = "ParametrerIdentifiants (sans marque blanche) :" + ex.InnerException.Message;
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        /// <summary>
        /// Directory.Exists returns false for a null, empty or missing path, and also when the
        /// folder cannot be accessed. The path is stored only when the check passes; otherwise the
        /// previous CheminReception stays in place.
        /// </summary>
        public bool ParametrerCheminReception(string cheminReception)
        {
            //verifier que le dossier existe
            if (Directory.Exists(cheminReception) == true)
            {
                BRIDATOMetierWSAspOne.CheminReception = cheminReception;
                return true;
            }
            return false;
        }
    }
}
