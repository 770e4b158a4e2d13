using Lanravan.Lohn24;
using Lanravan.Lohn24.Delegates;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.UI.SolvoNia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
  /// <summary>
  /// Zugrundeliegende Klasse für alle globalen Forms.
  /// </summary>
  public abstract class ContentForm : Form, SolvoNiaable
  {
    #region Public Fields

    /// <summary>
    /// Wenn diese Feld auf true gesetzt wird, dann wird das SolvoNia trotz bereits
    /// geöffnetem Formular nicht zurückgesetzt. Wird bei der Personalsuche und Planung
    /// benötigt.
    /// </summary>
    public static Boolean ignoreSolvoNiaReset = false;

    #endregion //Public Fields

    #region IContentForm Members

    /// <summary>
    /// Cleared on FormClosing unless ignoreSolvoNiaReset is set, so a closed form stops being the
    /// global click target.
    /// </summary>
    private Boolean _acceptsGlobalMouseHandler = false;

    /// <summary>
    /// Legt fest, ob der globale Mausbehandler es akzeptiert, dass dieses Formular
    /// benutzt werden kann, um das D2Panel zu füllen.
    /// </summary>
    /// <value><c>true</c>, wenn der globale Mausbehandler es akzeptiert, dass dieses Formular
    /// benutzt werden kann, um das D2Panel zu füllen; andernfalls <c>false</c>.</value>
    public Boolean acceptsGlobalMouseHandler
    {
      get
      {
        return _acceptsGlobalMouseHandler;
      }
      set
      {
        _acceptsGlobalMouseHandler = value;
      }
    }
    #endregion

    #region ISolvoNiaable Members

    private Boolean _solvoniaEnabled = false;

    /// <summary>
    /// Legt fest, ob das Formular auf das SolvoNia reagieren kann. Nicht
    /// alle Formulare können das, da sie nicht über die Variabeln wie LastInvokedEmployee
    /// verfügen.
    /// </summary>
    /// <value>
    ///   <c>true</c> wenn das Formular auf das SolvoNia reagiert; sonst, <c>false</c>.
    /// </value>
    public Boolean SolvoNiaEnabled
    {
      get
      {
        return _solvoniaEnabled;
      }
      set
      {
        _solvoniaEnabled = value;
      }
    }
    #endregion

    #region Protected Fields
    /// <summary>
    /// List of all child content forms.
    /// </summary>
    protected List<ContentForm> m_ChildForms = new List<ContentForm>();

    /// <summary>
    /// Tooltip des Formulars.
    /// </summary>
    protected ToolTip toolTip;
    #endregion //Protected Fields

    #region Private Fields
    private IContainer components;
    #endregion //Private Fields

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ContentForm"/> class.
    /// </summary>
    public ContentForm()
    {
      InitializeComponent();
    }
    #endregion //Constructor

    #region IContentForm Methods

    /// <summary>
    /// Creates the SolvoNia.
    /// </summary>
    /// <param name="byMouse">if set to <c>true</c> [by mouse].</param>
    public Boolean ShowSolvoNia(Boolean byMouse)
    {
      // Returns false without touching the shared panel when this form has not opted in.
      if (this.SolvoNiaEnabled)
      {
        // Lohn24.SolvoNia is one panel shared by all forms. A visible panel is hidden first so
        // that CreateShowSolvoNia builds it for this form rather than on top of another form's
        // entries.
        var panel = Lohn24.SolvoNia;

        if (panel.Visible)
        {
          panel.Hide();
        }

        panel.RaisedByMouse = byMouse;

        if (panel.CreateShowSolvoNia(this) == true)
        {
          return true;
        }
        return false;
      }
      return false;
    }

    /// <summary>
    /// Erstellt das SolvoNia.
    /// </summary>
    /// <returns>Eine SolvoNiaEntry List mit Einträgen.</returns>
    public virtual List<SolvoNiaEntry> CreatePanelMenu()
    {
      return new List<SolvoNiaEntry>();
    }

    /// <summary>
    /// Fällt, wenn der Benutzer mit dem SolvoNia Centbeträge eingeben will.
    /// </summary>
    public static event EventHandler EventEnteringCents;
    
    /// <summary>
    /// Führt Funktionen bezüglich der Eingabe in Cents aus.
    /// </summary>
    /// <param name="sender">Der Sender.</param>
    /// <param name="e">Die <see cref="System.EventArgs"/> Instanz, die den Event beschreibt.</param>
    public void ExecuteEnteringCents(Object sender, System.EventArgs e)
    {
      // Toggles the stored setting and saves it before the event is raised, so handlers already
      // read the new mode.
      Lohn24.UserOptions.EnterAmountInCents = Lohn24.UserOptions.EnterAmountInCents == false;
      Lohn24.UserOptions.Save();

      Util.InvokeEventHandler( EventEnteringCents, sender, e );
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Behandelt den Shown-Event des Formulars.
    /// </summary>
    /// <param name="sender">Der Sender.</param>
    /// <param name="e">Die <see cref="System.EventArgs"/> Instanz, die den Event beschreibt.</param>
    private void ContentForm_Shown(Object sender, System.EventArgs e)
    {
      // Skipped in the designer, where child forms and Lohn24.UserOptions are not set up.
      if (this.DesignMode)
      {
        return;
      }
      // Show all child forms..
      ShowChildForms();

      // With no user options loaded, tooltips stay on.
      this.toolTip.Active = Lohn24.UserOptions == null || Lohn24.UserOptions.ShowTooltips;
    }

    /// <summary>
    /// Behandelt den FormClosing-Event des Formulars. Schließt alle Kinderformulare.
    /// </summary>
    /// <param name="sender">Der Sender.</param>
    /// <param name="e">Die <see cref="System.EventArgs"/> Instanz, die den Event beschreibt.</param>
    private void ContentForm_FormClosing(Object sender, FormClosingEventArgs e)
    {
      // Iterates a separate list, so the loop stays valid if a child's Close removes entries from
      // m_ChildForms.
      var childForms = new List<ContentForm>(m_ChildForms.Count);
      Util.CopyList(ref childForms, m_ChildForms);

      // The flag is static and every closing form clears it. Capturing it first and restoring it
      // after each child means one set flag covers the whole tree. For example, a parent with two
      // children and the flag true: each child clears it and it is set again, then the parent
      // clears it and skips the reset.
      var ignoreOld = ignoreSolvoNiaReset;
      foreach (var form in childForms)
      {
        form.Close();

        // Es könnte sein, dass das Form dieses Feld anhand von Zweigstellenänderung
        // überschrieben hat. Dies würde hier wieder überschrieben werden und
        // alle nachfolgenden Formulare würden somit wieder die Panel zurücksetzen.
        if (ignoreOld == true)
        {
          ignoreSolvoNiaReset = true;
        }
      }

      // Will form ignore solvonia reset?
      if (ignoreSolvoNiaReset == true)
      {
        ignoreSolvoNiaReset = false;
        return;
      }

      // Only reached when no reset suppression is pending. The form leaves the global click
      // handler and its panel, and the static cents event is emptied for every form.
      this.acceptsGlobalMouseHandler = false;
      Lohn24.globalClick.form = null;
        
      this.SolvoNiaEnabled = false;
      
      ResetPanelEvents();
    }
    #endregion

    #region Public Members
    
    /// <summary>
    /// Löscht alle SolvoNia-Events, die an EventEnteringCents gebunden sind.
    /// Der Benutzer kann mit einem globalen Event zwischen dem Eingabemodus7
    /// wechseln, anstatt in jedem Formular die KeyDownParent/KeyUpParent-Methoden
    /// benutzen zu müssen.
    /// </summary>
    public static void ResetPanelEvents()
    {
      // The event is static, so its subscribers stay referenced until they are removed here,
      // across all ContentForm instances.
      if (EventEnteringCents != null)
      {
        foreach (var handler in EventEnteringCents.GetInvocationList())
        {
          EventEnteringCents -= (EventHandler)handler;
        }
        EventEnteringCents = null;
      }
    }
    #endregion Public Members

    #region Protected Members

    /// <summary>
    /// Fällt wenn sich die Statusleiste ändern soll.
    /// </summary>
    public event PushStatusTextEventHandler PushStatusTextEvent;

    /// <summary>
    /// Fällt wenn sich die Statusleiste ändern soll.
    /// </summary>
    public event PopStatusTextEventHandler PopStatusTextEvent;
    
    /// <summary>
    /// Fällt, wenn sich das Kind-Formular ändern will.
    /// </summary>
    /// <param name="sender">Der Sender.</param>
    /// <param name="e">Die <see cref="EventArgs{String}"/> Instanz, die den neuen Status beschreibt.</param>
    private void RaisePushStatusText(Object sender, EventArgs<String> e)
    {
      // Re-raises a child's status request with this form as sender, so status texts bubble
      // through any depth of nested forms.
      PushStatusText( e.Value );
    }

    /// <summary>
    /// Fällt, wenn sich das Kind-Formular ändern will.
    /// </summary>
    /// <param name="sender">Der Sender.</param>
    /// <param name="e">Die <see cref="System.EventArgs"/> Instanz, die den Event beschreibt.</param>
    private void RaisePopStatusText(Object sender, System.EventArgs e)
    {
      PopStatusText();
    }

    /// <summary>
    /// Changes the status around.
    /// </summary>
    /// <param name="text">The text to set.</param>
    protected virtual void PushStatusText(String text)
    {
      if (PushStatusTextEvent != null)
      {
        PushStatusTextEvent( this, new EventArgs<String>( text ) );
      }
    }

    /// <summary>
    /// Resets to default status text.
    /// </summary>
    protected virtual void PopStatusText()
    {
      if (PopStatusTextEvent != null)
      {
        PopStatusTextEvent( this, System.EventArgs.Empty );
      }
    }

    /// <summary>
    /// Stellt alle Kindformulare dar.
    /// </summary>
    protected void ShowChildForms()
    {
      // Children of a hidden form are not shown. The Shown handler calls this again once the form
      // appears.
      if (this.Visible == false)
      {
        return;
      }
      var childForms = new List<ContentForm>(m_ChildForms.Count);
      Util.CopyList(ref childForms, m_ChildForms);
      
      foreach (var child in childForms)
      {
        // A COM failure in one child does not stop the other children from being shown. Only
        // BelegForm gets a message; other COM failures pass silently.
        try
        {
          child.Show();
        }
        catch (System.Runtime.InteropServices.COMException) 
        {
          if (child is BelegForm)
          {
            MessageBox.Show( this, String.Format( "Beim erstellen der Belegeansicht gab es Probleme mit der PDF-Anzeige.\n\rBitte installieren Sie den Adobe PDF-Reader erneut oder schalten Sie\n\rdie Verwendung der \"Alternative PDF-Anzeige\" in den Extras an." ), "Problem mit PDF-Anzeige", MessageBoxButtons.OK, MessageBoxIcon.Warning );
          }
        }
      }
    }

    /// <summary>
    /// Entfernt das angegebene Formular aus einem Container und disposed es
    /// danach.
    /// </summary>
    /// <param name="layout">Das Tablelayout.</param>
    /// <param name="form">Das Formular welches entfernt werden soll.</param>
    protected void RemoveViewFromTableLayout(TableLayoutPanel layout, ref ContentForm form)
    {
      RemoveViewFromTableLayout(layout, ref form, true);
    }

    /// <summary>
    /// Entfernt das angegebene Formular aus einem Container und disposed es
    /// danach sofern sich destroy auf true stehen hat.
    /// </summary>
    /// <param name="layout">Das Tablelayout.</param>
    /// <param name="form">Das Formular welches entfernt werden soll.</param>
    protected void RemoveViewFromTableLayout(TableLayoutPanel layout, ref ContentForm form, Boolean destroy)
    {
      // A null form is a no-op, so callers may pass a slot that was never filled.
      if (form == null)
      {
        return;
      }
      // Entferne form aus Kachel..
      layout.Controls.Remove( form );
      // Reste Anmeldung am Eventhandler des Globalnen Clickhandlers..
      form.acceptsGlobalMouseHandler = false;
      form.SolvoNiaEnabled = false;
      // Reset StatusText Event of child form..
      form.PushStatusTextEvent -= RaisePushStatusText;
      // Unsubscribed before Close, so the child's status events no longer reach this form while it
      // closes.
      form.PopStatusTextEvent -= RaisePopStatusText;
      m_ChildForms.Remove( form );
      
      if (destroy == true)
      {
        // Close comes before Dispose so that FormClosing runs and the child closes its own
        // children first. Through the ref parameter, the caller's variable becomes null.
        form.Close();
        form.Dispose();
        form = null;
      }
    }

    /// <summary>
    /// Entfernt das angegebene Formular, ersetzt es aber nicht mit null.
    /// </summary>
    /// <param name="layout"></param>
    /// <param name="form"></param>
    protected void RemoveViewFromTableLayoutWithoutNulling(TableLayoutPanel layout, ContentForm form)
    {
      if (form == null)
      {
        return;
      }
      // Only the local copy is nulled. The caller's variable still points to the closed, disposed
      // form.
      ContentForm copy = form;
      RemoveViewFromTableLayout( layout, ref copy );
    }

    /// <summary>
    /// Removes the form without closing it.
    /// </summary>
    /// <param name="layout">The layout.</param>
    /// <param name="form">The form.</param>
    protected void RemoveViewFromTableLayoutWithoutClosing(TableLayoutPanel layout, ContentForm form)
    {
      if (form == null)
      {
        return;
      }
      // The form is detached and unsubscribed but stays open. The caller keeps ownership and must
      // close it.
      RemoveViewFromTableLayout( layout, ref form, false );
    }

    /// <summary>
    /// Fügt das angegebene Formular in ein TableLayoutPanel ein.
    /// </summary>
    /// <param name="layout">Der Container.</param>
    /// <param name="form">Das ContentForm.</param>
    /// <param name="column">Die Spalte.</param>
    /// <param name="row">Die Reihe.</param>
    /// <param name="margin"></param>
    protected void AddViewToTableLayout(TableLayoutPanel layout, ContentForm form, Int32 column, Int32 row, Padding margin)
    {
      // Spans default to one cell each.
      AddViewToTableLayout( layout, form, column, 1, row, 1, margin );
    }

    /// <summary>
    /// Fügt das angegebene Formular in ein TableLayoutPanel ein.
    /// </summary>
    /// <param name="layout">Der Container.</param>
    /// <param name="form">Das ContentForm.</param>
    /// <param name="column">Die Spalte.</param>
    /// <param name="row">Die Reihe.</param>
    protected void AddViewToTableLayout(TableLayoutPanel layout, ContentForm form, Int32 column, Int32 row)
    {
      AddViewToTableLayout( layout, form, column, 1, row, 1, new Padding( 0 ) );
    }

    /// <summary>
    /// Fügt das angegebene Formular in ein TableLayoutPanel ein.
    /// </summary>
    /// <param name="layout">Der Container.</param>
    /// <param name="form">Das ContentForm.</param>
    /// <param name="column">Die Spalte.</param>
    /// <param name="columnSpan">Die Spalte.</param>
    /// <param name="row">Die Reihe.</param>
    /// <param name="rowSpan">Die Reihe.</param>
    protected void AddViewToTableLayout(TableLayoutPanel layout, ContentForm form, Int32 column, Int32 columnSpan, Int32 row, Int32 rowSpan)
    {
      AddViewToTableLayout( layout, form, column, columnSpan, row, rowSpan, new Padding( 0 ) );
    }

    /// <summary>
    /// Fügt das angegebene Formular in ein TableLayoutPanel ein.
    /// </summary>
    /// <param name="layout">Der Container.</param>
    /// <param name="form">Das ContentForm.</param>
    /// <param name="column">Die Spalte.</param>
    /// <param name="columnSpan">Die Spalte.</param>
    /// <param name="row">Die Reihe.</param>
    /// <param name="rowSpan">Die Reihe.</param>
    /// <param name="margin"></param>
    protected void AddViewToTableLayout(TableLayoutPanel layout, ContentForm form, Int32 column, Int32 columnSpan, Int32 row, Int32 rowSpan, Padding margin)
    {
      // TopLevel must be false before the form is added to a control. Windows Forms rejects
      // top-level controls as children. Zero size with Dock Fill lets the table cell decide the
      // size.
      form.Size = new System.Drawing.Size( 0, 0 );
      form.Margin = margin;
      form.Dock = DockStyle.Fill;
      form.TopLevel = false;
      // Behandle den Ereignis, dass sich der Kind-Status ändern soll..
      form.PushStatusTextEvent += RaisePushStatusText;
      form.PopStatusTextEvent += RaisePopStatusText;
      layout.Controls.Add( form, column, row );
      layout.SetColumnSpan( form, columnSpan );
      layout.SetRowSpan( form, rowSpan );
      m_ChildForms.Add( form );
    }
    #endregion //Protected Members

    #region Virtual Methods

    /// <summary>
    /// Sets the key down callback for child windows.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
    public virtual void KeyDownParent(Object sender, KeyEventArgs e)
    {
      // Send message to child forms..
      var childForms = new List<ContentForm>(m_ChildForms.Count);
      // Keys go to children in the order they were added, each one recursing into its own
      // children. The first child that sets Handled ends the dispatch.
      Util.CopyList(ref childForms, m_ChildForms);
      
      foreach (var form in childForms)
      {
        form.KeyDownParent( sender, e );
        if (e.Handled == true)
        {
          return;
        }
      }
    }

    /// <summary>
    /// Sets the key up callback for child windows.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
    public virtual void KeyUpParent(Object sender, KeyEventArgs e)
    {
      // Send message to child forms..
      var childForms = new List<ContentForm>(m_ChildForms.Count);
      Util.CopyList(ref childForms, m_ChildForms);
      
      foreach (var form in childForms)
      {
        form.KeyUpParent( sender, e );
        // The parent only gets to open the panel when no child has handled the key.
        if (e.Handled == true)
        {
          return;
        }
      }

      // See if user wants to show the global SolvoNia..
      if (SolvoNiaEnabled && (e.KeyValue == Lohn24.UserOptions.KeyForMultipanel))
      {
        if (e.Control && e.KeyCode == Keys.V)
          return;
        if (e.Control && e.KeyCode == Keys.C)
          return;
        if (e.Control && e.KeyCode == Keys.X)
          return;
        if (e.Control && e.KeyCode == Keys.A)
          return;
        // The configured key opens the panel only without Alt or Ctrl. The panel shown is that of
        // the form registered at Lohn24.globalClick, not necessarily this one.
        if (!e.Alt && !e.Control)
        {
          try
          {
            Lohn24.globalClick.form.ShowSolvoNia( false );
          }
          catch (Exception)
          {

          }
        }
      }
    }

    /// <summary>
    /// Sets the key press callback for child windows.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="KeyPressEventArgs"/> instance containing the event data.</param>
    public virtual void KeyPressParent(Object sender, KeyPressEventArgs e)
    {
      // Send message to child forms..
      var childForms = new List<ContentForm>(m_ChildForms.Count);
      Util.CopyList(ref childForms, m_ChildForms);
      
      foreach (var form in childForms)
      {
        form.KeyPressParent( sender, e );
        if (e.Handled == true)
        {
          return;
        }
      }
    }

    /// <summary>
    /// Gibt zurück, ob das Formular und alle Kindformulare geschlossen werden können.
    /// </summary>
    /// <returns>Gibt true zurück, wenn das Formular geschlossen werden kann; sonst, <c>false</c>.</returns>
    public virtual Boolean CanClose()
    {
      var childForms = new List<ContentForm>(m_ChildForms.Count);
      Util.CopyList(ref childForms, m_ChildForms);
      
      foreach (var form in childForms)
      {
        // Any child that refuses vetoes closing the whole form. Null entries are skipped.
        if (form != null && form.CanClose() == false)
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Called after the <see cref="ContentForm"/>-Menu was selected. Passes the (sub)menunumber to current form.
    /// </summary>
    /// <param name="menuNr">The (sub)menu number.</param>
    /// <param name="subMenuNr">The sub menu number.</param>
    public virtual void SetContent(Char menuNr, Char subMenuNr)
    {

    }

    /// <summary>    
    /// Sets focus to the starting point of the view.
    /// </summary>
    public virtual void SetStartFocus()
    {

    }
    #endregion //Virtual Stuff

    private void ContentForm_KeyUp(object sender, KeyEventArgs e)
    {

    }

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
    /// KeyPreview is set so the form receives key events before its focused control.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // toolTip
      // 
      this.toolTip.AutoPopDelay = 20000;
      this.toolTip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
      this.toolTip.ForeColor = System.Drawing.Color.White;
      this.toolTip.InitialDelay = 100;
      this.toolTip.IsBalloon = true;
      this.toolTip.ReshowDelay = 0;
      this.toolTip.ShowAlways = true;
      // 
      // ContentForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
      this.ClientSize = new System.Drawing.Size(350, 346);
      this.ControlBox = false;
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Name = "ContentForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContentForm_FormClosing);
      this.Shown += new System.EventHandler(this.ContentForm_Shown);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ContentForm_KeyUp);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
