/*
 * Provides a grid cell for entering a wage type number. DataGridViewSearchCell edits its value in
 * a SearchTextBoxEditingControl, which can open the wage type search dialog and writes the chosen
 * number back as text. While editing, each text change marks the cell dirty; when editing ends,
 * the cell takes the text as its value and raises the static searchfinisched event with the row
 * index and the parsed number. The editing control reports only whole numbers as its formatted
 * value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls.DataGridViewCellSpan
{
    using EventArgs = System.EventArgs;
    #region ChangesGrid
    #region DataGridViewSearchCell
    public class DataGridViewSearchCell : DataGridViewTextBoxCell
    {
        public delegate void SearchIsFinischedValueIsSet(int rowId, int wageTypeID);
        /// <summary>
        /// Static, so one subscription receives the end of editing from every search cell in every
        /// grid.
        /// </summary>
        public static event SearchIsFinischedValueIsSet searchfinisched;

        public DataGridViewSearchCell()
            : base()
        {
        }
        public override void InitializeEditingControl(int rowIndex, object
            initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Set the value of the editing control to the current cell value.
            base.InitializeEditingControl(rowIndex, initialFormattedValue,
                dataGridViewCellStyle);
            // The grid creates its editing control from EditType, so it is a
            // SearchTextBoxEditingControl here.
            SearchTextBoxEditingControl searchTextBox = DataGridView.EditingControl
                as SearchTextBoxEditingControl;

            // A new cell has no value and DefaultNewRowValue is null, so the text starts empty.
            if (Value == null)
                searchTextBox.Text = (string)DefaultNewRowValue;
            else
                searchTextBox.Text = Value.ToString();
        }

        public override void DetachEditingControl()
        {
            base.DetachEditingControl();
            // The control is still the grid's EditingControl after the base detach, so its final
            // text can be read here.
            SearchTextBoxEditingControl searchTextBox = DataGridView.EditingControl
                as SearchTextBoxEditingControl;

            // Der TextBox-Wert immer zum GridView übernehmen und
            Value = searchTextBox.Text;

            // das Event abfeuern das den WageType = Search-Dialog aufruft
            if (searchfinisched != null)
            {
                int wageTypeID;
                // Text that is not a number gives 0: "abc" reports wage type 0, "42" reports 42.
                int.TryParse(searchTextBox.Text, out wageTypeID);
                searchfinisched(searchTextBox.EditingControlRowIndex, wageTypeID);
            }
        }

        public override Type EditType
        {
            get
            {
                // Return the type of the editing control that this cell uses.
                return typeof(SearchTextBoxEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                // Return the type of the value that this cell contains.
                return typeof(string);
            }
        }

        public override Type FormattedValueType
        {
            get
            {
                // Return the type of the value that this cell contains.
                return typeof(string);
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                return null;
            }
        }
    }
    #endregion

    #region SearchTextBoxEditingControl
    public class SearchTextBoxEditingControl : Lanravan.UI.Controls.SearchTextBox, IDataGridViewEditingControl
    {
        #region Constructors
        public SearchTextBoxEditingControl()
            : base()
        {
            EnterIsTab = true;
            // WageType Dialog Aufruf
            SearchEvent += new Lanravan.UI.Controls.SearchEventHandler(SearchTextBoxEditingControl_SearchEvent);
        }

        private void SearchTextBoxEditingControl_SearchEvent(object sender, Lanravan.UI.EventArgs.StringEventArg e)
        {
            // Opens the wage type search modally with the current text; a selection becomes the
            // text and marks the cell dirty, otherwise the text is cleared.
            Lanravan.Lohn24.UI.Edit.SearchWageTypeDialog dlg = new Lanravan.Lohn24.UI.Edit.SearchWageTypeDialog(this.Text, null);
            dlg.ShowDialog();
            if (dlg.SelectedWageType != null)
            {
                this.Text = dlg.SelectedWageType.Number.ToString();
                EditingControlFormattedValue = Text;
                valueChanged = true;
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
                base.OnTextChanged(e);
            }
            else
            {
                this.Text = null;
            }
        }
        #endregion

        #region IDataGridViewEditingControl Member
        public void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        DataGridView dataGridView;
        public DataGridView EditingControlDataGridView
        {
            get
            {
                return dataGridView;
            }
            set
            {
                dataGridView = value;
            }
        }

        public object EditingControlFormattedValue
        {
            get
            {
                // Only integer text survives: "007" becomes "7", anything else an empty string.
                int lohnart = 0;
                if (Int32.TryParse(Text, out lohnart))
                {
                    return lohnart.ToString();
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                Text = value == null ? null : value.ToString();
            }
        }

        int rowIndex;
        public int EditingControlRowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        bool valueChanged;
        public bool EditingControlValueChanged
        {
            get
            {
                return valueChanged;
            }
            set
            {
                valueChanged = value;
            }
        }

        public bool EditingControlWantsInputKey(
            Keys keyData, bool dataGridViewWantsInputKey)
        {
            // False for every key, so the DataGridView handles them all, navigation included.
            return false;
        }

        public Cursor EditingPanelCursor
        {
            get
            {
                return this.Cursor;
            }
        }

        public object GetEditingControlFormattedValue(
            DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Search mode is switched on only when editing starts with empty text.
            if (String.IsNullOrEmpty(Text))
                SearchMode = true;
            else
                SearchMode = false;
        }

        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }
        #endregion

        protected override void OnTextChanged(EventArgs e)
        {
            // Notify the DataGridView that the contents of the cell have changed.
            valueChanged = true;
            // Each text change, the dialog's included, marks the cell dirty;
            // EditingControlDataGridView must already be set by then.
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnTextChanged(e);
        }
    }
    #endregion
    #endregion
}
