/*
 * Shows a maintenance login dialog. On opening, it disconnects the shared BRIDATOConnexion,
 * prefills the login from the ini file or the Windows user, and fills the server list, choosing
 * the requested server if it is found. Connexion passes the trimmed login, the password and the
 * server to ConnectMaintenance, and closes the form only on success; Annuler and the close button
 * disconnect first. A toggle hides or shows the server row and resizes the window to match.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRIDATO.SQL;
using BRIDATO.Util;

namespace NordaVex.Connexion
{
    public class ItemServer
    {
        public int Id { get; set; }
        public string Serveur { get; set; }

        public ItemServer(int id, string serveur)
        {
            this.Id = id;
            this.Serveur = serveur;
        }
    }

    public class ItemBase
    {
        public int Id { get; set; }
        public string BaseName { get; set; }

        public ItemBase(int id, string baseName)
        {
            this.Id = id;
            this.BaseName = baseName;
        }
    }

    public partial class FConnexionMaintenance : BaseFConnexion
    {
        private readonly BRIDATOFichierIni _fichierIni;
        private readonly BRIDATOConnexion _cnx;
        /// <summary>
        /// Starts true because the designer lays out the form with the server row shown;
        /// AfficherOptions compares against it so the height changes only on a real switch.
        /// </summary>
        private bool _optionsVisible = true;
        private readonly string _serveurDemandee = "";

        /// <summary>
        /// Constructeur(cnx, titre, psServeur)
        /// </summary>
        /// <param name="cnx">BRIDATOConnexion</param>
        /// <param name="titre">Titre de la fenêtre</param>
        /// <param name="psServeur">Ce champ permet de demander un serveur à sélectionner s'il est présent dans la liste des serveurs , N/A : N'est Pas Appliqué </param>
        public FConnexionMaintenance(BRIDATOConnexion cnx, string titre, string psServeur = "")
        {
            InitializeComponent();
            if (!string.IsNullOrWhiteSpace(titre)) this.Text = titre;

            ((BRIDATOBddMySQLCnx)cnx.cnxDia)?.Deconnect();
            cnx.cnxSystem?.Deconnect();
            cnx.Deconnect();

            _cnx = cnx;
            _serveurDemandee = psServeur;
            _fichierIni = RecupererBRIDATOFichierIni();

            if (_fichierIni != null)
            {
                // The options are shown only when AFFOPTION reads OUI in any case; the default
                // NON, or a missing ini file, hides the server row.
                AfficherOptions(_fichierIni.GetSetting("AWCLIENTSQL", "AFFOPTION", "NON").ToUpper() == "OUI");
            }
            else AfficherOptions(false);

            string userDomaine = _fichierIni?.GetSetting("COMMUN", "Utilisateur");

            if (string.IsNullOrWhiteSpace(userDomaine))
            {
                //Permet de récupérer l'utilisateur connecté
                userDomaine = Environment.GetEnvironmentVariable("USERNAME");

                // A Windows user named Administrateur, in any case, is offered as ADMIN.
                if (userDomaine.ToUpper() == "ADMINISTRATEUR")
                {
                    userDomaine = "ADMIN";
                }
            }

            if (!string.IsNullOrWhiteSpace(userDomaine)) textBoxLogin.Text = userDomaine.ToUpper();

            this.ActualiserComboServeur();
        }

        /// <summary>
        /// Lecture des noms des serveurs MySQL dans le fichier BRIDATO.ini et affiche dans la combobox.
        /// </summary>
        private void ActualiserComboServeur()
        {
            comboServeur.Items.Clear();
            // Passed by ref to RecupererListeServeurs, which may replace the requested server with
            // another one to select.
            string serveurSelectionne = _serveurDemandee;

            comboServeur.Items.Clear();
            comboServeur.Items.AddRange(RecupererListeServeurs(_fichierIni, ref serveurSelectionne).ToArray());

            if (comboServeur.Items.Count < 1) return;

            if (!string.IsNullOrWhiteSpace(serveurSelectionne))
            {
                // FindString returns the first item that starts with the text, ignoring case, so a
                // request for SRV selects SRV01 if that item comes first.
                int index = comboServeur.FindString(serveurSelectionne);
                if (index != -1)
                {
                    comboServeur.SelectedIndex = index;
                }
            }

            // Falls back to the first server when no request was made or none matched.
            if (comboServeur.SelectedItem == null) comboServeur.SelectedIndex = 0;
        }

        private void ButtonConnexion_Click(object sender, EventArgs e)
        {
            comboServeur.Text = comboServeur.Text.Trim();
            textBoxLogin.Text = textBoxLogin.Text.Trim();

            // The password is sent exactly as typed; on failure the form stays open and shows the
            // connection's error message.
            if (!_cnx.ConnectMaintenance(textBoxLogin.Text, textBoxPassword.Text, comboServeur.Text))
            {
                MessageBox.Show(_cnx.errmsg, "Connexion", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            this.Close();
        }

        protected override void OnClickButtonFermer(object sender, EventArgs e)
        {
            // Leaving without connecting also leaves the connection disconnected.
            _cnx.Deconnect();
            this.Close();
        }

        private void ButtonAnnuler_Click(object sender, EventArgs e)
        {
            _cnx.Deconnect();
            this.Close();
        }

        private void ButtonOptions_Click(object sender, EventArgs e)
        {
            AfficherOptions(!_optionsVisible);
        }

        private void ButtonActualiseServeur_Click(object sender, EventArgs e)
        {
            // The server list is reset before the combo is refilled, and the requested server is
            // still preferred as the selection.
            ReinitialiserListeServeurs(_fichierIni);
            ActualiserComboServeur();
        }

        private void TextBoxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Pressing Enter in the password box acts like clicking Connexion.
                buttonConnexion.PerformClick();
            }
        }

        /// <summary>
        /// Cacher ou montrer le panel avec les options
        /// </summary>
        /// <param name="visible">True pour montrer les options</param>
        private void AfficherOptions(bool visible)
        {
            // Hiding shrinks the form by the height of the options panel (32 pixels as laid out)
            // and then hides it; showing makes it visible first and grows the form by the same
            // amount, so hiding and then showing restores the original height.
            if (!visible && _optionsVisible)
            {
                Height -= tableLayoutPanelOptions.Height;
                buttonOptions.Image = Properties.Resources.IMG_Ouvrir_arborescence_12x12;
                buttonOptions.Text = "Afficher plus d'options";
                tableLayoutPanelOptions.Visible = visible;
            }
            else if (visible && !_optionsVisible)
            {
                tableLayoutPanelOptions.Visible = visible;
                Height += tableLayoutPanelOptions.Height;
                buttonOptions.Image = Properties.Resources.IMG_Fermer_arborescence_12x12;
                buttonOptions.Text = "Afficher moins d'options";
            }
            _optionsVisible = visible;
        }
    }
}
