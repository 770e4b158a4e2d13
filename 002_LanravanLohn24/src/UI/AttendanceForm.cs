/*
 * Hosts the attendance control in a content form under a header docked to the top. The constructor
 * builds the controls, then sets the control's hour and weekday window from the user options and
 * today's date. It also enables SolvoNia on both the form and the control and makes the control
 * the global click target. On dispose the global target is cleared only if it still points at this
 * control. Callers can highlight an employee's row by ID or open the quick-insert dialog.
 */
using System;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
  /// <summary>
  /// Formular mit der Anwesenheitsliste der Mitarbeiter.
  /// </summary>
  public class AttendanceForm : ContentForm
  {
    #region Private Fields

    private System.ComponentModel.IContainer components;
    private Lanravan.UI.Controls.BlockHeader blockHeader;
    private Lanravan.Lohn24.Controls.AttendanceControl.AttendanceControl attendanceControl;

    #endregion //Private Fields

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="AttendanceForm"/> class.
    /// </summary>
    public AttendanceForm()
    {
      InitializeComponent();

      // These calls need attendanceControl to exist, so they must follow InitializeComponent.
      attendanceControl.SetStartEndHour( Lohn24.UserOptions.AttendanceStartHour, Lohn24.UserOptions.AttendanceEndHour );
      attendanceControl.SetStartEndWeekday( Lohn24.UserOptions.AttendanceStartDay, Lohn24.UserOptions.AttendanceEndDay );
      attendanceControl.Date = DateTime.Now;

      this.SolvoNiaEnabled = true;
      attendanceControl.SolvoNiaEnabled = true;
      // From here on the shared global click target is this control, replacing whatever it held
      // before.
      Lohn24.globalClick.form = attendanceControl;
    }

    #endregion //Constructor

    #region Virtual Methods

    /// <summary>
    /// Gibt zurück, ob das Formular geschlossen werden kann.
    /// </summary>
    /// <returns>Immer <c>true</c>.</returns>
    public override Boolean CanClose()
    {
      return true;
    }

    /// <summary>
    /// Setzt den Fokus auf die Anwesenheitsliste.
    /// </summary>
    public override void SetStartFocus()
    {
      attendanceControl.Focus();
    }

    #endregion //Virtual Methods

    #region Event Handlers

    private void AttendanceForm_Shown(Object sender, System.EventArgs e)
    {

    }

    /// <summary>
    /// Behandelt den Disposed-Event des Formulars und meldet die Anwesenheitsliste
    /// vom globalen Clickhandler ab.
    /// </summary>
    /// <param name="sender">Der Sender.</param>
    /// <param name="e">Die <see cref="System.EventArgs"/> Instanz, die den Event beschreibt.</param>
    private void AttendanceForm_Disposed(Object sender, System.EventArgs e)
    {
      this.SolvoNiaEnabled = false;
      attendanceControl.SolvoNiaEnabled = true;

      // Casting both sides to Object forces a reference comparison, so a form that has since taken
      // the global slot is left in place.
      if ((Object)Lohn24.globalClick.form == (Object)attendanceControl)
      {
        Lohn24.globalClick.form = null;
      }
    }

    #endregion //Event Handlers

    #region Public Members

    /// <summary>
    /// Markiert den angegebenen Mitarbeiter in der Anwesenheitsliste.
    /// </summary>
    /// <param name="employee">Der Mitarbeiter.</param>
    public void SelectEmployee(Employee employee)
    {
      // If no ID matches, index stays 0 and the first row is selected; for IDs [4, 7, 9], ID 7
      // gives index 1 and ID 5 gives 0.
      Int32 index = 0;
      for (Int32 i = 0; i < attendanceControl.CurrentEmployees.Count; i++)
      {
        if (employee.ID == attendanceControl.CurrentEmployees[i].ID)
        {
          index = i;
          break;
        }
      }
      attendanceControl.SelectFullRow( index, true );
      // Selection and highlight use the same index, so both mark the same row.
      attendanceControl.SetHighlightedEmployee( index );
    }

    /// <summary>
    /// Öffnet den Dialog zum schnellen Erfassen einer Anwesenheit.
    /// </summary>
    /// <param name="key">Die Nummer des gewählten Eintrags.</param>
    public void QuickInsertAttendance(Int32 key)
    {
      // Any other key value does nothing.
      if (key == 11)
      {
        attendanceControl.ShowQuickInsertAttendanceDialog();
      }
    }

    #endregion //Public Members

    #region Windows Form Designer generated code

    /// <summary>
    /// Gibt die verwendeten Ressourcen frei.
    /// </summary>
    /// <param name="disposing">true, wenn verwaltete Ressourcen freigegeben werden sollen; sonst false.</param>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// attendanceControl is added before blockHeader so that the header takes the top strip and the
    /// Fill control takes the rest.
    /// </summary>
    private void InitializeComponent()
    {
      this.blockHeader = new Lanravan.UI.Controls.BlockHeader();
      this.attendanceControl = new Lanravan.Lohn24.Controls.AttendanceControl.AttendanceControl();
      this.SuspendLayout();
      // 
      // blockHeader
      // 
      this.blockHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
      this.blockHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.blockHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.blockHeader.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F);
      this.blockHeader.ForeColor = System.Drawing.Color.White;
      this.blockHeader.Location = new System.Drawing.Point(10, 10);
      this.blockHeader.Margin = new System.Windows.Forms.Padding(0);
      this.blockHeader.Name = "blockHeader";
      this.blockHeader.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.blockHeader.Size = new System.Drawing.Size(621, 21);
      this.blockHeader.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
      this.blockHeader.TabIndex = 1;
      this.blockHeader.Text = "Anwesenheitsliste";
      this.blockHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.blockHeader.TextRight = "";
      // 
      // attendanceControl
      // 
      this.attendanceControl.BackColor = System.Drawing.Color.White;
      this.attendanceControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.attendanceControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
      this.attendanceControl.Location = new System.Drawing.Point(10, 31);
      this.attendanceControl.Name = "attendanceControl";
      this.attendanceControl.Padding = new System.Windows.Forms.Padding(5);
      this.attendanceControl.TabIndex = 0;
      // 
      // AttendanceForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(641, 367);
      this.Controls.Add(this.attendanceControl);
      this.Controls.Add(this.blockHeader);
      this.Name = "AttendanceForm";
      this.Padding = new System.Windows.Forms.Padding(10);
      this.Text = "AttendanceForm";
      this.Shown += new System.EventHandler(this.AttendanceForm_Shown);
      this.Disposed += new System.EventHandler(this.AttendanceForm_Disposed);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
