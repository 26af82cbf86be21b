/*
 * Lets a user log in interactively on a shared BRIDATOConnexion: the constructor prefills the
 * fields, the base list is fetched when its drop-down opens, and Connexion calls Connect on that
 * same object. The dialog therefore leaves it connected after a successful login, or disconnected
 * after cancel or close.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIDATO.Util;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Login dialog of <see cref="BRIDATOConnexion.ConnectavecIHM"/>: server, base, user and password,
    /// prefilled from the directory values and the caller's arguments. Connexion calls Connect; a
    /// failure shows errmsg and keeps the dialog open.
    /// </summary>
    public class FConnexion : BaseFConnexion
    {
        private readonly BRIDATOConnexion _cnx;
        private readonly BRIDATOFichierIni _fichierIni;
        private ComboBox comboServeur;
        private ComboBox comboBase;
        private TextBox textBoxLogin;
        private TextBox textBoxPassword;
        private Button buttonConnexion;
        private Button buttonAnnuler;

        internal FConnexion(BRIDATOConnexion cnx, BRIDATOConnexion.BRIDATOInfoLDAP info, string titre, string psUser, string psServeur, string psBase)
        {
            InitializeComponent();
            if (!string.IsNullOrWhiteSpace(titre)) this.Text = titre;
            _cnx = cnx;
            _fichierIni = RecupererBRIDATOFichierIni();

            // Each field takes the caller's argument first, then the directory value, then empty.
            string serveur = !string.IsNullOrWhiteSpace(psServeur) ? psServeur : info?.server ?? "";
            // The server list helper receives serveur by ref; the value it leaves is the one
            // shown, else the first listed server.
            comboServeur.Items.AddRange(RecupererListeServeurs(_fichierIni, ref serveur).ToArray());
            comboServeur.Text = !string.IsNullOrWhiteSpace(serveur) ? serveur : comboServeur.Items.Cast<string>().FirstOrDefault();
            comboBase.Text = !string.IsNullOrWhiteSpace(psBase) ? psBase : info?.database ?? "";
            textBoxLogin.Text = !string.IsNullOrWhiteSpace(psUser) ? psUser : info?.user ?? "";
        }

        private void InitializeComponent()
        {
            comboServeur = new ComboBox { Name = "comboServeur" };
            comboBase = new ComboBox { Name = "comboBase" };
            textBoxLogin = new TextBox { Name = "textBoxLogin" };
            textBoxPassword = new TextBox { Name = "textBoxPassword", UseSystemPasswordChar = true };
            buttonConnexion = new Button { Name = "buttonConnexion", Text = "Connexion" };
            buttonAnnuler = new Button { Name = "buttonAnnuler", Text = "Annuler" };
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5, Padding = new Padding(10) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            string[] libelles = { "Serveur", "Base", "Utilisateur", "Mot de passe" };
            Control[] champs = { comboServeur, comboBase, textBoxLogin, textBoxPassword };
            for (int i = 0; i < champs.Length; i++)
            {
                table.Controls.Add(new Label { Text = libelles[i], AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                champs[i].Dock = DockStyle.Fill;
                table.Controls.Add(champs[i], 1, i);
            }
            FlowLayoutPanel boutons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            boutons.Controls.Add(buttonAnnuler);
            boutons.Controls.Add(buttonConnexion);
            table.Controls.Add(boutons, 1, 4);
            panelFond.Controls.Add(table);
            table.BringToFront();
            ClientSize = new Size(560, 260);
            AcceptButton = buttonConnexion;
            comboBase.DropDown += ComboBase_DropDown;
            buttonConnexion.Click += ButtonConnexion_Click;
            buttonAnnuler.Click += ButtonAnnuler_Click;
        }

        /// <summary>
        /// Lists the DiaClient bases of the server with the login entered.
        /// </summary>
        private void ComboBase_DropDown(object sender, EventArgs e)
        {
            // The typed base is saved and put back around the refill of the list.
            string saisie = comboBase.Text;
            comboBase.Items.Clear();
            // Server and login are trimmed, while the password is passed as typed.
            comboBase.Items.AddRange(RecupererListeBases(comboServeur.Text.Trim(), textBoxLogin.Text.Trim(), textBoxPassword.Text, _fichierIni, out string erreur).ToArray());
            comboBase.Text = saisie;
        }

        private void ButtonConnexion_Click(object sender, EventArgs e)
        {
            // On failure the form stays open so the user can correct the fields.
            if (!_cnx.Connect(textBoxLogin.Text.Trim(), textBoxPassword.Text, comboServeur.Text.Trim(), comboBase.Text.Trim()))
            {
                MessageBox.Show(_cnx.errmsg, "Connexion", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            this.Close();
        }

        protected override void OnClickButtonFermer(object sender, EventArgs e)
        {
            // Closing from the title bar and Annuler both disconnect, so the caller can test the
            // connection to learn whether the login succeeded.
            _cnx.Deconnect();
            this.Close();
        }

        private void ButtonAnnuler_Click(object sender, EventArgs e)
        {
            _cnx.Deconnect();
            this.Close();
        }
    }
}
