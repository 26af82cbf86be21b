// Stand-in for the vendor's client-portal business classes (BRIDATO.DiaClient.Metier.EspaceClient): they ask the
// portal stand-in BRIDATO.Util.BRIDATOPortailClient (latest versions, compatibility, client information kept).
using System.Collections.Generic;
using System.Linq;
using BRIDATO.DiaClient.Metier.EspaceClient.Model;
using BRIDATO.DiaClient.Metier.EspaceClient.Model.API.Retour;
using BRIDATO.Util;

namespace BRIDATO.DiaClient.Metier.EspaceClient.Model
{
    public class VersionProgramme
    {
        public long IdProgramme { get; set; }
        public string Version { get; set; }
    }
}

namespace BRIDATO.DiaClient.Metier.EspaceClient.Model.API.Retour
{
    public class VersionProgrammeRetour : VersionProgramme
    {
        public string NomProgramme { get; set; }
        public string LienTelechargement { get; set; }
    }

    public class DerniereVersion : VersionProgramme
    {
        public string LienLisezMoi { get; set; }
        public string Date { get; set; }
        public string LienTelechargement { get; set; }
    }

    public class ComptabiliteVersions
    {
        public bool EstCompatible { get; set; }
        public List<VersionProgrammeRetour> VersionsProgrammes { get; set; }
    }
}

namespace BRIDATO.DiaClient.Metier.EspaceClient
{
    public partial class BRIDATOMetierVersion
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierVersion(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>The portal's latest version of the programme, or null when it does not know it.</summary>
        public DerniereVersion RecupererDerniereVersion(long idProgramme, string numeroContrat)
        {
            BRIDATOPortailClient.Programme p = BRIDATOPortailClient.A(null).Programmes.FirstOrDefault(x => x.IdProgramme == idProgramme);
            return p == null ? null : new DerniereVersion { IdProgramme = p.IdProgramme, Version = p.Version, Date = p.Date, LienLisezMoi = p.LienLisezMoi, LienTelechargement = p.LienTelechargement };
        }

        /// <summary>Compatible when every programme given is known and at the portal's latest version; lists the latest versions of the known ones.</summary>
        public ComptabiliteVersions TesterCompatibilite(List<VersionProgramme> versions)
        {
            List<BRIDATOPortailClient.Programme> programmes = BRIDATOPortailClient.A(null).Programmes;
            var connus = versions.Select(v => programmes.FirstOrDefault(p => p.IdProgramme == v.IdProgramme)).ToList();
            return new ComptabiliteVersions
            {
                EstCompatible = versions.Select((v, i) => connus[i] != null && connus[i].Version == v.Version).All(ok => ok),
                VersionsProgrammes = connus.Where(p => p != null).Select(p => new VersionProgrammeRetour { IdProgramme = p.IdProgramme, Version = p.Version, NomProgramme = p.Nom, LienTelechargement = p.LienTelechargement }).ToList(),
            };
        }
    }

    public partial class BRIDATOMetierInfosClients
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        private readonly string url;

        public BRIDATOMetierInfosClients(BRIDATOBddDiaClientCnx cnx, string url)
        {
            this.cnx = cnx;
            this.url = url;
        }

        /// <summary>Sends the programme, the kind of base, the contract number (parameter INSTALL/NUMERO_CONTRAT) and the headings to the portal.</summary>
        public void MajInfoEspaceClient(BRIDATOInformationClient.BRIDATOEnumProgramme programme, BRIDATOInformationClient.TypeBase typeBase, List<BRIDATOInformationClient.DataRubriqueValeur> rubriques)
        {
            BRIDATOPortailClient portail = BRIDATOPortailClient.A(url);
            lock (portail)
            {
                portail.Infos.Add(new BRIDATOPortailClient.InfosClient
                {
                    Programme = programme,
                    TypeBase = typeBase,
                    Contrat = cnx.parametres.getParam("INSTALL", "NUMERO_CONTRAT"),
                    Rubriques = rubriques?.ToList() ?? new List<BRIDATOInformationClient.DataRubriqueValeur>(),
                });
            }
        }
    }
}
