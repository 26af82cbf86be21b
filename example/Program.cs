using System;
using NordaVex.Connexion;

// Plays a COM client: connects to a DiaClient base, then prints the collaborator, the authorised
// dossiers and the first dossier's details. Usage: NordaVexExample server base user password
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 4)
        {
            Console.Error.WriteLine("usage: NordaVexExample <server> <base> <user> <password>");
            return 2;
        }
        IACDConnexion cnx = new BRIDATOConnexion();
        if (!cnx.Connect(args[2], args[3], args[0], args[1]))
        {
            Console.Error.WriteLine("Connect: " + cnx.errmsg);
            return 1;
        }
        IACDCollaborateur collab = cnx.getCollab();
        Console.WriteLine("Collaborateur : " + collab.Code + " " + collab.Nom + " " + collab.Prenom);
        Dossier[] dossiers = cnx.DossiersAutorises();
        if (dossiers == null)
        {
            Console.Error.WriteLine("DossiersAutorises: " + cnx.errmsg);
            return 1;
        }
        foreach (Dossier d in dossiers)
        {
            Console.WriteLine("Dossier " + d.code + " : " + d.nom);
        }
        IACDDossier premier = cnx.getDossier(dossiers[0].code);
        Console.WriteLine("Détail de " + premier.code + " : " + premier.nom + ", " + premier.adresse1 + ", " + premier.codePostal + " " + premier.ville + ", SIRET " + premier.SIRET);
        cnx.Deconnect();
        return 0;
    }
}
