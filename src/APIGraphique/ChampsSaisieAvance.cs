/*
 * Binds a code text box, an optional selection button and an optional label to one record of type
 * T read from a database table. The constructor builds the table from the table type that T
 * reports and hooks the controls. Leaving the box or pressing Return looks the typed code up; if
 * nothing is found, or the button is clicked, a selection dialog opens, and its search button
 * lists records whose key starts with the typed text. Every path ends in setEnr, which stores the
 * record, rewrites the box and label, and calls callbackChangeEnr. The address and collaborator
 * subclasses replace the lookup, the displayed code and the label; the address one also replaces
 * the dialog.
 */
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using BRIDATO.SQL;
using NordaVex.APIGraphique.Fenetres;
using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace NordaVex.APIGraphique
{
    abstract class BRIDATOChampsSaisieAvance<T> where T : BRIDATOEnr
    {
        protected BRIDATOTable<T> table;
        protected RadLabel libelle;
        protected RadTextBoxControl saisie;
        protected RadButton btn;
        protected T data;
        protected BRIDATOBddDiaClientCnx cnx;
        protected ParentWndWrapper HandleFenetreParent;
        public changeEnr callbackChangeEnr;
        public BRIDATOMetier metier;

        public delegate void changeEnr(T enr);

        public BRIDATOChampsSaisieAvance(BRIDATOBddDiaClientCnx cnx, RadTextBoxControl saisie, RadButton btnavance, RadLabel libelle)
        {
            this.libelle = libelle;
            this.saisie = saisie;
            this.btn = btnavance;
            this.cnx = cnx;

            // A throwaway instance of T is made only to ask which table class serves T, so T needs
            // a public parameterless constructor.
            T t = (T)Activator.CreateInstance(typeof(T));
            table = (BRIDATOTable<T>)Activator.CreateInstance(t.getTypeBRIDATOTable(), cnx);

            // The owner window handle comes from the text box's parent, else from the button's
            // parent; with neither control it stays 0.
            int h = 0;
            if (this.saisie != null)
            {
                h = (int)this.saisie.Parent.Handle;
                this.saisie.Leave += new EventHandler(saisie_Leave);
                this.saisie.KeyDown += saisie_KeyDown;
            }
            if (btn != null)
            {
                h = (h == 0 ? (int)btn.Parent.Handle : h);
                btn.Click += new EventHandler(btn_Click);
            }
            this.HandleFenetreParent = new ParentWndWrapper(h);
        }

        private void saisie_KeyDown(object sender, KeyEventArgs e)
        {
            // Return behaves like leaving the field, so the code is resolved without moving focus.
            if (e.KeyCode == Keys.Return)
                this.saisie_Leave(sender, e);
        }

        private void btn_Click(object sender, EventArgs e)
        {
            setEnr(OuvreSelection());
        }

        private void saisie_Leave(object sender, EventArgs e)
        {
            String s = ((RadTextBoxControl)sender).Text;
            // An empty box clears the record; otherwise an exact lookup runs, and on a miss the
            // dialog opens with the typed text; whatever it returns becomes the record.
            if (string.IsNullOrEmpty(s))
            {
                this.setEnr(null);
                return;
            }
            data = selectEnregistrement(s);
            if (data == null) data = OuvreSelection();
            this.setEnr(data);
        }


        internal virtual T selectEnregistrement(object code)
        {
            // The code is quoted by the table's SQL helper before the single-record query.
            return table.SelectUnEnregistrement(table.outilSQL.Quote(code));
        }

        internal virtual T[] selectEnregistrements(Object code)
        {
            // Prefix search: a blank T gets its primary key set to code + "%" (e.g. "AB" becomes
            // "AB%") and serves as the filter; the matches are then read from
            // table.enregistrements.
            BRIDATOEnr enrtemp = (BRIDATOEnr)Activator.CreateInstance(typeof(T));
            enrtemp.setRubrique(enrtemp.getNomRubriqueClePrimaire(), code + "%");
            table.SQLSelectEnregistrements(new T[] { (T)enrtemp });
            return table.enregistrements;
        }

        // On met à jour les valeurs à l'affichage
        public void setEnr(T enr)
        {
            this.data = enr;
            refresh();
        }

        public T getEnr()
        {
            return this.data;
        }

        /// <summary>
        /// getTxtCode and getLibelle run only when data is non-null, so overrides may dereference
        /// data freely.
        /// </summary>
        internal virtual void refresh()
        {
            if (data == null)
            {
                if (saisie != null) saisie.Text = "";
                if (libelle != null) libelle.Text = "";
            }
            else
            {
                if (saisie != null) saisie.Text = getTxtCode();
                if (libelle != null) libelle.Text = getLibelle();
            }
            if (callbackChangeEnr != null)
            {
                // The Leave handler is detached while the callback runs, so a focus change caused
                // by the callback does not start another lookup; it is reattached afterwards.
                if (saisie != null) saisie.Leave -= new EventHandler(saisie_Leave);
                callbackChangeEnr(data);
                if (saisie != null) saisie.Leave += new EventHandler(saisie_Leave);
            }
        }

        internal virtual T OuvreSelection()
        {
            // The title gets the table's terminology in lower case, the dialog starts from the
            // current record, and a first search with the box text runs before it is shown
            // modally; the choice is read from retour after Dispose.
            FSelection fSel = new FSelection();
            fSel.Text += cnx.RecupererTerminologie(table.getNomTable(), false).ToLower();
            fSel.retour = data;
            fSel.BTNSearch.Click += new EventHandler(BTNSearch_Click);
            if (saisie != null) fSel.CodeDossier.Text = saisie.Text;
            fSel.BTNSearch.PerformClick();
            fSel.ShowDialog();
            fSel.Dispose();
            return (T)fSel.retour;
        }

        private void BTNSearch_Click(object sender, EventArgs e)
        {
            FSelection sender2 = (FSelection)((RadButton)sender).FindForm();
            sender2.AfficheData(selectEnregistrements(sender2.CodeDossier.Text));
        }

        internal virtual string getTxtCode()
        {
            return data.getRubrique(data.getNomRubriqueClePrimaire()).ToString();
        }
        internal virtual string getLibelle()
        {
            return "";
        }
    }


    class BRIDATOChampsSaisieAvanceAdresse : BRIDATOChampsSaisieAvance<BRIDATOEnrAdresse>
    {
        /// <summary>
        /// This field hides the base metier field, which therefore stays null for addresses.
        /// </summary>
        private BRIDATOMetierDossier metier;

        public BRIDATOChampsSaisieAvanceAdresse(BRIDATOBddDiaClientCnx cnx, RadTextBoxControl saisie, RadButton btnavance, RadLabel libelle) : base(cnx, saisie, btnavance, libelle)
        {
            this.metier = new BRIDATOMetierDossier(cnx);
        }

        internal override BRIDATOEnrAdresse selectEnregistrement(object code)
        {
            // The code is accepted only when the dossier filter on AdrCode returns exactly one
            // address; zero or several matches give null, which sends the caller to the dialog.
            var filtre = new BRIDATODossierFiltre();
            filtre.AdrCode = (String)code;
            BRIDATOEnrAdresse[] dossiers = this.metier.getDossiers(filtre);
            if (dossiers.Count() == 1) return dossiers[0];
            return null;
        }

        internal override string getTxtCode()
        {
            return data.sCode;
        }

        internal override BRIDATOEnrAdresse OuvreSelection()
        {
            // The address dialog runs no initial search and is shown owned by the parent window
            // wrapper.
            FselectionAdresse fSel = new FselectionAdresse(cnx);
            fSel.retour = data;
            if (saisie != null) fSel.CodeDossier.Text = saisie.Text;
            fSel.ShowDialog(this.HandleFenetreParent);
            fSel.Dispose();
            return fSel.retour;
        }

        internal override string getLibelle()
        {
            return data.getLibelle();
        }
    }

    class BRIDATOChampsSaisieAvanceCollaborateur : BRIDATOChampsSaisieAvance<BRIDATOEnrCollab>
    {
        public BRIDATOChampsSaisieAvanceCollaborateur(BRIDATOBddDiaClientCnx cnx, RadTextBoxControl saisie, RadButton btnavance, RadLabel libelle) : base(cnx, saisie, btnavance, libelle)
        {
            metier = new BRIDATOMetierCollab(cnx);
        }

        internal override BRIDATOEnrCollab selectEnregistrement(object code)
        {
            // Prefix match: code "DU" filters on "DU%", and the first result or null is taken, so
            // a partial code can resolve without the dialog.
            BRIDATOEnrCollab filtrecollab = new BRIDATOEnrCollab();
            filtrecollab.sCode = code + "%";
            return ((BRIDATOMetierCollab)metier).RecupererCollaborateurs(new BRIDATOEnrCollab[] { filtrecollab }).FirstOrDefault();
        }

        internal override string getTxtCode()
        {
            return data.sCode;
        }

        internal override string getLibelle()
        {
            return data.getLibelle(true);
        }
    }
}
