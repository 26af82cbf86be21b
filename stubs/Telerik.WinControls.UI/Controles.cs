// Stand-in for the Telerik WinForms controls (Telerik.WinControls.UI): thin subclasses of the matching
// Windows Forms controls with the members the forms use. Themes are accepted and ignored.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadButton : Button, ISupportInitialize
    {
        public string ThemeName { get; set; }
        public ContentAlignment ImageAlignment { get => ImageAlign; set => ImageAlign = value; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public string ThemeName { get; set; }
        /// <summary>Hint shown by the real control while the box is empty.</summary>
        public string NullText { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadListDataItem
    {
        public RadListDataItem() { }
        public RadListDataItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
        public override string ToString() => Text;
    }

    /// <summary>A drop-down list of <see cref="RadListDataItem"/>; SelectedValue is the selected item's Value.</summary>
    public class RadDropDownList : ComboBox, ISupportInitialize
    {
        public RadDropDownList() { DropDownStyle = ComboBoxStyle.DropDownList; }
        public string ThemeName { get; set; }
        /// <summary>
        /// Read-only here and taken only from the selected RadListDataItem's Value, whereas the
        /// Telerik control also lets callers set SelectedValue.
        /// </summary>
        public new object SelectedValue => (SelectedItem as RadListDataItem)?.Value;
        public new event EventHandler SelectedValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedValueChanged?.Invoke(this, e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public enum GridViewSelectionMode { CellSelect, FullRowSelect }

    public class GridViewDataColumn : DataGridViewTextBoxColumn { }

    public class GridViewTextBoxColumn : GridViewDataColumn
    {
        public bool EnableExpressionEditor { get; set; }
    }

    public class TableViewDefinition { }

    /// <summary>The grid's template: its columns are the grid's columns.</summary>
    public class GridViewTemplate : ISupportInitialize
    {
        private readonly DataGridView grille;
        public GridViewTemplate(DataGridView grille) { this.grille = grille; }
        public DataGridViewColumnCollection Columns => grille.Columns;
        public bool EnableGrouping { get; set; }
        public TableViewDefinition ViewDefinition { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadGridView : DataGridView
    {
        public RadGridView()
        {
            MasterTemplate = new GridViewTemplate(this);
            AllowUserToAddRows = false;
        }

        public string ThemeName { get; set; }
        public GridViewTemplate MasterTemplate { get; }

        public new GridViewSelectionMode SelectionMode
        {
            get => base.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? GridViewSelectionMode.FullRowSelect : GridViewSelectionMode.CellSelect;
            set => base.SelectionMode = value == GridViewSelectionMode.FullRowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
        }
    }
}
