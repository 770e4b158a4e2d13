/*
 * Hosts the main window of the payroll application: a menu form in the top row, one content form
 * per section in the lower row, and a status bar that shows status text, login level, user,
 * client, version and time. Menu clicks and the public Open methods all go through SetContent,
 * which checks the current user's rights, picks a permitted sub-page, builds the new section form,
 * moves the status-text events to it and disposes the old one. The menu and content forms report
 * status text through push and pop events, which are kept per sender type and shown most recent
 * first. Key events reach the form first and are passed to both child forms. A background timer
 * polls the database for changes, and the shutdown-request events are subscribed from the point
 * the form is first shown until it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Timers;

using Lanravan.UI;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.UI.Archiv;
using Lanravan.Lohn24.UI.DataManagement;
using Lanravan.Lohn24.UI.Edit;
using Lanravan.Lohn24.UI.Extras;
using Lanravan.Lohn24.UI.Help;
using Lanravan.Lohn24.UI.News;

namespace Lanravan.Lohn24.UI
{

	public partial class MainForm : Form
    {
        #region Member Variables

        /// <summary>
        /// Latest status text per sender, keyed by the sender's full type name, so each child form
        /// holds at most one entry.
        /// </summary>
        private readonly  Dictionary<string, string>   m_DictStatusText;
        /// <summary>
        /// Sender keys in push order; it may hold duplicates and stale keys, which UpdateStatusText
        /// drops lazily.
        /// </summary>
        private readonly  Stack                        m_StatusTextStack;
        /// <summary>
        /// Screen index last seen by MainForm_Move. It starts at 0, so the first move onto screen 0
        /// raises no event.
        /// </summary>
        private           int                          m_CurrentScreen;
        /// <summary>
        /// The section form shown in the lower table row; it is replaced by SetContent and disposed
        /// in Dispose.
        /// </summary>
        private           ContentForm                  m_ContentForm;
        private           MainMenuForm                 m_MainMenuForm;
        /// <summary>
        /// Shown over the window while SetContent builds a section form and hidden on every exit
        /// path that the switch handles.
        /// </summary>
        private           CurtainForm                  m_CurtainForm = new CurtainForm();
        #pragma warning disable 0168, 0169, 0649
        /// <summary>
        /// Runs CheckForDbChangeEvent at the interval from the settings. It is a
        /// System.Timers.Timer with no SynchronizingObject, so Elapsed runs on a thread-pool
        /// thread, not the UI thread.
        /// </summary>
        private           System.Timers.Timer          m_DBChangeCheckTimer;
        /// <summary>
        /// Holds the "NewsLock" from Util.RequestLock while the News section is open; it is
        /// released once another section's form exists.
        /// </summary>
        private           FileStream                   m_NewsLock;
        /// <summary>
        /// Static guard against re-entrant SetContent calls, shared by all MainForm instances;
        /// every handled exit path of SetContent resets it.
        /// </summary>
        private           static bool                 m_SetContentInProgress;
        /// <summary>
        /// Tracks whether the login-type tooltip was shown manually, so that enter and leave stay
        /// paired.
        /// </summary>
        private           bool                        tooltipShown;
        #endregion

        #region Constructor

        /// <summary>
        /// Builds the controls, then fills the status bar from Lohn24.Instance; the instance's
        /// current user and client must therefore already be set when the form is created.
        /// </summary>
        public MainForm()
		{
			using (new WaitCursor())
			{
                InitializeComponent();
                this.Icon = Lanravan.Lohn24.Properties.Resources.Lohn24Icon;

                m_DictStatusText = new Dictionary<string, string>();
                m_StatusTextStack = new Stack( 3 );

                // Pushed with this form as sender, so the ready text sits under the MainForm type
                // key and stays at the bottom of the stack as the fallback.
                var text = new EventArgs<string>(Lanravan.Lohn24.Properties.Resources.IDS_READY);
                OnPushStatusText( this, text );
  
                var hasArchivData = Lohn24.Instance.L24ArchivDATAAvailable();

                // A 70x16 image with a dot for each level reached, drawn right to left at x 55, 40
                // and 25, plus an optional archive dot at x 5.
                Image loginTypImage = new Bitmap( 70, 16 );
                // The level starts at 1 (own data only) or 2 (wider rights), and the user-creation
                // right raises it to 3 in either case.
                var typ = 0;
                if (Lohn24.Instance.CurrentUser.HasOnlySelfRight())
                {
                    typ = 1;
                }
                else
                {
                    typ = 2;
                }

                if( Lohn24.Instance.CurrentUser.RightCreateUser )
                {
                    typ = 3;
                }

                using (var g = Graphics.FromImage(loginTypImage))
                {
                    // The checks run from the highest level down and each lower level sets the
                    // tooltip only while it is empty, so the text names the highest level. Level 3
                    // draws all three dots.
                    if (typ >= 3)
                    {
                        g.DrawImage(Lanravan.Lohn24.Properties.Resources.PunktLogin, 25, 3, 10, 10 );
                        statusLoginTyp.ToolTipText = "Sie haben Supervisor-Funktionen.";
                    }
                    if (typ >= 2)
                    {                   
                        g.DrawImage(Lanravan.Lohn24.Properties.Resources.PunktLogin, 40, 3, 10, 10 );
                        if( string.IsNullOrEmpty( statusLoginTyp.ToolTipText ) )
                        {
                           statusLoginTyp.ToolTipText = "Sie haben erweitere Funktionen mit Einschränkungen."; 
                        }
                    }
                    if (typ >= 1) 
                    {
                        g.DrawImage(Lanravan.Lohn24.Properties.Resources.PunktLogin, 55, 3, 10, 10 );
                        if( string.IsNullOrEmpty( statusLoginTyp.ToolTipText ) )
                        {
                           statusLoginTyp.ToolTipText = "Sie haben nur Funktionen für Ihre Person."; 
                        }
                    }

                    // Users at level 1 never see the archive hint, even when archive data exists;
                    // for the others a note is appended to the tooltip text.
                    if( hasArchivData && typ >= 2 )
                    {
                        g.DrawImage( Lanravan.Lohn24.Properties.Resources.PunktArchiv, 5, 3, 10, 10 );
                        statusLoginTyp.ToolTipText += "\n\nEs sind Lohndaten im Archiv von Lohn24 vorhanden.";
                    }
                }

                statusLoginTyp.Image = loginTypImage;
                statusUser.Text = Lohn24.Instance.CurrentUser.Name;
                statusName.Text = Lohn24.Instance.Mandant.DisplayName;
                statusVersion.Text = "v" + Lohn24.GetCurrentVersion();
                var d = DateTime.Now;
                // "t" is the short time pattern of the current culture; OnClockTick refreshes it
                // every 5 seconds.
                labelClock.Text = d.ToString( "t" );

                // Creates the menu form and wires its events before any section is shown; the
                // first section is set later in MainForm_Shown.
                ResetMainMenu();

                m_DBChangeCheckTimer = new System.Timers.Timer();
                m_DBChangeCheckTimer.Elapsed += CheckForDbChangeEvent;
                m_DBChangeCheckTimer.Interval = Lanravan.Lohn24.Properties.Settings.Default.ChangeCheckTimerIntervall;
                m_DBChangeCheckTimer.Enabled = true;
            }
		}

		/// <summary>
		/// Raised from MainForm_Move when the window moves to a different screen index.
		/// </summary>
		public event EventHandler MainScreenChanged;

        #endregion

        #region Event Handling

        /// <summary>
        /// Runs on a timer thread, so anything CheckForChangeChange does with UI objects must
        /// marshal to the UI thread itself.
        /// </summary>
        private void CheckForDbChangeEvent(object sender, ElapsedEventArgs e)
        {
            Lohn24.Instance.CheckForChangeChange();
        }
        
        /// <summary>
        /// ShutDownRequestDialogShown stops a second dialog from stacking on one that is already
        /// open; the forced variant passes true to the dialog.
        /// </summary>
        private void Lohn24_ForcedShutdownRequest(object sender, EventArgs<string> e)
        {
            if ( Lohn24.ShutDownRequestDialogShown )
                return;
            var shutDownRequestDialog = new ShutDownRequestDialog(e.Value, true);
            shutDownRequestDialog.ShowDialog(this);
        }
        
        private void Lohn24_ShutdownRequest( object sender, EventArgs<string> e )
        {
            if( Lohn24.ShutDownRequestDialogShown )
                return;
            var shutDownRequestDialog = new ShutDownRequestDialog( e.Value, false );
            shutDownRequestDialog.ShowDialog( this );
        }
        
        /// <summary>
        /// Value 11 while section 0 is open goes to the attendance form's quick insert. Values 0 to
        /// 6 switch sections: 6 reaches the default case of SetContent and opens the help form.
        /// Other values are ignored.
        /// </summary>
        private void OnMainMenuButtonClick(object sender, EventArgs<int> e)
        {
            if ( Lohn24.Instance.CurrentContentID == 0 && e.Value == 11 )
            {
                ((AttendanceForm)m_ContentForm).QuickInsertAttendance( e.Value );
            }
            else if (e.Value >= 0 && e.Value <= 6)
            {
                // The int is cast to the matching control character, for example 3 becomes
                // '\x0003', the archive section.
                SetContent((char)e.Value);
            }
        }

        private void OnClockTick(object sender, System.EventArgs e)
        {
            var d = DateTime.Now;
            labelClock.Text = d.ToString( "t" );
            // Only the hover text shows the long date; the label shows just the time.
            labelClock.ToolTipText = d.ToLongDateString();
        }

        /// <summary>
        /// Without a content form there is nothing to veto, so the close goes ahead. Otherwise the
        /// section form decides, and if it refuses, the close is cancelled and the shutdown
        /// handlers stay subscribed.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_ContentForm == null)
                return;

            if (m_ContentForm.CanClose())
            {
                m_ContentForm.Close();
                m_MainMenuForm.Close();
                Lohn24.Instance.ShutdownRequest -= Lohn24_ShutdownRequest;
                Lohn24.Instance.ForcedShutdownRequest -= Lohn24_ForcedShutdownRequest;
            }
            else
            {
                e.Cancel = true;
            }
        }

		private void MainForm_Move(object sender, System.EventArgs e)
		{
			// The screen index comes from Lohn24.Instance, not from this form's own bounds.
			var Screen = Lohn24.Instance.GetMainFramesScreen();
			if (m_CurrentScreen != Screen)
			{
				m_CurrentScreen = Screen;
				if( MainScreenChanged != null )
				    MainScreenChanged(this, System.EventArgs.Empty);
			}
		}

		private void MainForm_Shown(object sender, System.EventArgs e)
		{
            // Subscribed here rather than in the constructor, so shutdown dialogs have a visible
            // owner; FormClosing removes them again.
            Lohn24.Instance.ShutdownRequest += Lohn24_ShutdownRequest;
            Lohn24.Instance.ForcedShutdownRequest += Lohn24_ForcedShutdownRequest;

            SetContent(Lohn24.UserOptions.FormToOpenOnStart);

            // If the stored start section could not be opened (no rights, locked news, unsaved
            // content refused), the attendance section '\0' is opened instead and the start option
            // is reset and saved, so the next start does not fail again.
            if (Lohn24.Instance.CurrentContentID != Lohn24.UserOptions.FormToOpenOnStart)
            {
                SetContent('\0');
                Lohn24.UserOptions.FormToOpenOnStart = '\0';
                Lohn24.Instance.SaveUserOptions();
            }
		}

        /// <summary>
        /// Empty text is ignored. Otherwise the sender's entry is overwritten and its key is pushed
        /// again, so the most recent pusher's text is shown.
        /// </summary>
        private void OnPushStatusText(object sender, Lanravan.Lohn24.EventArgs.EventArgs<string> e)
        {
            if (string.IsNullOrEmpty(e.Value))
                return;

            m_DictStatusText[sender.GetType().ToString()] = e.Value;
            m_StatusTextStack.Push( sender.GetType().ToString() );
            UpdateStatusText();        
        }

        /// <summary>
        /// Only the dictionary entry is removed; the stale stack key is discarded by
        /// UpdateStatusText.
        /// </summary>
        private void OnPopStatusText(object sender, System.EventArgs e)
        {
            m_DictStatusText.Remove(sender.GetType().ToString());
            UpdateStatusText();
        }

        /// <summary>
        /// Example: the menu pushes "A", then the content form pushes "B", so the stack holds
        /// [menu, content] and "B" is shown. When the content form pops, its key is no longer in
        /// the dictionary, so it is popped and "A" is shown. Each dictionary key was pushed at
        /// least once, so the loop stops while the dictionary is non-empty. When the dictionary is
        /// empty, the label keeps its last text.
        /// </summary>
        private void UpdateStatusText()
        {
            if (m_DictStatusText.Count > 0 && m_StatusTextStack.Count > 0)
            {
                while ( !m_DictStatusText.ContainsKey( ( string )m_StatusTextStack.Peek() ) )
                {
                    m_StatusTextStack.Pop();
                }

                try
                {
                    // Line breaks become spaces so the text stays on the single status line.
                    statusLabel.Text = m_DictStatusText[( string )m_StatusTextStack.Peek()].Replace( "\r\n", " " );
                }
                catch (Exception ex)
                {
                    Util.LogException( ex );
                }

            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so these handlers run before the focused control.
        /// Each key goes first to the menu and then to the content form; neither call can stop the
        /// other.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_MainMenuForm != null)
                m_MainMenuForm.OnKeyDownParent(sender, e);
            if (m_ContentForm != null)
                m_ContentForm.KeyDownParent(sender, e);
        }

        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_MainMenuForm != null)
                m_MainMenuForm.OnKeyUpParent(sender, e);
            if (m_ContentForm != null)
                m_ContentForm.KeyUpParent(sender, e);
        }

        private void MainForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (m_MainMenuForm != null)
                m_MainMenuForm.OnKeyPressParent(sender, e);
            if (m_ContentForm != null)
                m_ContentForm.KeyPressParent(sender, e);
        }

        #endregion

        #region Public/Internal Methods

        /// <summary>
        /// Shortcut for sub-page '\0'. The result is discarded, so callers cannot tell whether the
        /// switch happened.
        /// </summary>
        private void SetContent(char menuNr)
        {
            SetContent(menuNr, '\0');
        }

        /// <summary>
        /// Replaces any existing menu form: it is removed from row 0, its handlers are detached and
        /// it is disposed before the new one is wired. This keeps a disposed menu from still
        /// raising status or click events into this form.
        /// </summary>
        private void ResetMainMenu()
        {
            tableLayoutPanel1.SuspendLayout();
            if (m_MainMenuForm != null)
            {
                tableLayoutPanel1.Controls.Remove(m_MainMenuForm);
                m_MainMenuForm.OnPushStatusText -=
                    OnPushStatusText;
                m_MainMenuForm.OnPopStatusText -=
                    OnPopStatusText;
                m_MainMenuForm.OnMainMenuButtonClick -=
                    OnMainMenuButtonClick;
                m_MainMenuForm.Dispose();
                m_MainMenuForm = null;
            }
            m_MainMenuForm = new MainMenuForm();
            m_MainMenuForm.Name = "menu";
            m_MainMenuForm.Dock = DockStyle.Fill;
            // A Form must be non-top-level before it can be added as a child control of the table.
            m_MainMenuForm.TopLevel = false;
            m_MainMenuForm.Margin = new Padding(0, 0, 0, 0);
            m_MainMenuForm.OnPushStatusText +=
                OnPushStatusText;
            m_MainMenuForm.OnPopStatusText +=
                OnPopStatusText;
            m_MainMenuForm.OnMainMenuButtonClick +=
                OnMainMenuButtonClick;
            // Cell (0, 0) is the fixed 59-pixel top row; content goes into row 1, which takes the
            // rest of the height.
            tableLayoutPanel1.Controls.Add(m_MainMenuForm, 0, 0);
            tableLayoutPanel1.ResumeLayout(true);
            m_MainMenuForm.Show();
        }

        /// <summary>
        /// Opens the edit section at sub-page 0. The rights walk in SetContent may still move it to
        /// a later sub-page, and then the employee is opened on that page with the current year and
        /// month.
        /// </summary>
        public bool OpenEditEmployee(Employee employee, EmployeeDataType type)
        {
            if ( !SetContent('\x0001', '\0'))
                return false;
            if ((Util.Assert(m_ContentForm is EditMainForm)))
                return false;
            ((EditMainForm)m_ContentForm).OpenEditEmployee(employee, type, Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth);
			
            return true;

        }

        /// <summary>
        /// Extras section 5 with sub-page 5, then opens the employee there for the current year and
        /// month.
        /// </summary>
        public bool OpenEditFreeEmployee( Employee employee, EmployeeDataType type )
        {
            if( !SetContent( '\x0005', '\x0005' ) )
                return false;
            if( Util.Assert( m_ContentForm is ExtrasForm ) )
                return false;
            ( ( ExtrasForm ) m_ContentForm ).OpenEditEmployee( employee, type, Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth );

            return true;
        }

        /// <summary>
        /// The result of the switch to section 0 is not checked; if it did not happen, the form
        /// type check decides whether the employee is selected.
        /// </summary>
        public bool OpenSelectEmployeeAttendanceControl( Employee employee )
        {
            SetContent( '\0' );
            if( Util.Assert( m_ContentForm is AttendanceForm ) )
                return false;
            ( ( AttendanceForm ) m_ContentForm ).SelectEmployee( employee );
            return true;
        }

        public bool OpenEditEmployee(Changes.Change change)
        {
            if (!SetContent('\x0001', '\0'))
                return false;
            if (Util.Assert(m_ContentForm is EditMainForm))
                return false;
            ((EditMainForm)m_ContentForm).OpenEditEmployee(change);
            return true;
        }

        /// <summary>
        /// Requests edit sub-page 2 (new employee); SetContent moves past it to a later sub-page if
        /// the user lacks the new-employee right.
        /// </summary>
        public bool OpenEditNewEmployee( Changes.Change change)
        {
            if (!SetContent('\x0001', '\x0002'))
                return false;
            ((EditMainForm)m_ContentForm).OpenEditNewEmployee(change);
            return true;
        }

        /// <summary>
        /// Returns true when the requested section is shown afterwards. It returns false on a
        /// re-entrant call, a refused close, missing rights, a locked news section or an
        /// IgnoreException. Lohn24.Instance.CurrentContentID and CurrentSubContentID are only
        /// updated at the end of a full switch.
        /// </summary>
        public bool SetContent(char menuNr, char subMenuNr)
        {
            if (m_SetContentInProgress)
                return false;
            
            m_SetContentInProgress = true;
            using (new WaitCursor())
            {
                if (m_ContentForm != null)
                {
                    // Requesting the page that is already shown is a no-op that counts as success.
                    if (Lohn24.Instance.CurrentContentID == menuNr && Lohn24.Instance.CurrentSubContentID == subMenuNr)
                    {
                        m_SetContentInProgress = false;
                        return true;
                    }
                    
                    // Asked before anything else changes, so unsaved edits can block leaving the
                    // section or changing its sub-page.
                    if (!m_ContentForm.CanClose())
                    {
                        m_SetContentInProgress = false;
                        return false;
                    }
                    
                    // Same section, other sub-page: the existing form switches itself. No new form
                    // is built, and the rights checks below are not applied.
                    if (Lohn24.Instance.CurrentContentID == menuNr)
                    {
                        m_ContentForm.SetContent(menuNr, subMenuNr);
                        m_SetContentInProgress = false;
                        return true;
                    }
                }

                // Saved before the rights checks, so a denied attempt still records the requested
                // menu.
                Lohn24.Instance.CurrentUser.LastMenuID = menuNr;
                Lohn24.Instance.SaveCurrentUser();
                
                // Shown with this form as owner while the new form is built; every return path
                // below hides it again.
                m_CurtainForm.Show(this);
			    
                // Any news lock held is kept until the form of another section exists.
                
                var oldContentForm = m_ContentForm;

                try
                {

                    switch (menuNr)
                    {                    
                        case '\x0000':
                            // The attendance section has no rights check here.
                            m_ContentForm = new AttendanceForm();
                            break;
                    
                        case '\x0001':	// Edit
                            if ( (Lohn24.Instance.CurrentUser.RightBulkEdit.Count == 0 
                                && Lohn24.Instance.CurrentUser.RightEditPerson.Count == 0
                                && Lohn24.Instance.CurrentUser.RightEditSallary.Count == 0
                                && !Lohn24.Instance.CurrentUser.RightShortNote
                                && !Lohn24.Instance.CurrentUser.RightEditCompanyData
                                && !Lohn24.Instance.CurrentUser.RightNewEmployee) )
                            {
                                MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_NO_RIGHT_TO_EDIT, 
                                                Lanravan.Lohn24.Properties.Resources.IDS_RIGHTS_ERROR, 
                                                MessageBoxButtons.OK, 
                                                MessageBoxIcon.Hand);
                                m_CurtainForm.Hide();
                                m_SetContentInProgress = false;
                                return false;
                            }
                            // These steps move to the next sub-page the user has rights for, in
                            // order 0 to 4 (2 new employee, 3 company data, 4 short notes); past
                            // 4 it ends at '\0'. With only the short-note right, sub-page 0 becomes 4.
                            if (subMenuNr == 0 
                                && Lohn24.Instance.CurrentUser.RightEditPerson.Count == 0 
                                && Lohn24.Instance.CurrentUser.RightEditSallary.Count == 0)
                            {
                                // Example: a user with only the bulk-edit right asking for 0 lands
                                // on 1. With no bulk-edit right either, the walk continues up to
                                // the first allowed sub-page.
                                ++subMenuNr;
                            }
                            if (subMenuNr == 1 && Lohn24.Instance.CurrentUser.RightBulkEdit.Count == 0)
                            {
                                ++subMenuNr;
                            }
                            if (subMenuNr == 2 && !Lohn24.Instance.CurrentUser.RightNewEmployee )
                            {
                                ++subMenuNr;
                            }
                            if (subMenuNr == 3 && !Lohn24.Instance.CurrentUser.RightEditCompanyData )
                            {
                                ++subMenuNr;
                            }
                            
                            if (subMenuNr == 4 && !Lohn24.Instance.CurrentUser.RightShortNote )
                            {
                                subMenuNr = '\0';
                            }
                            m_ContentForm = new EditMainForm();
                        break;                    
                    // The section needs either the news right or the pay right. Sub-page 0 needs
                    // news and sub-page 1 needs pay, so a user with only the pay right is moved
                    // from 0 to 1.
                    case '\x0002':	// News
                        if (!Lohn24.Instance.CurrentUser.RightNews && !Lohn24.Instance.CurrentUser.RightPay)
                        {
                            MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_NO_RIGHT_TO_NEWS,
                                            Lanravan.Lohn24.Properties.Resources.IDS_RIGHTS_ERROR,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand);
                            m_CurtainForm.Hide();
                            m_SetContentInProgress = false;
                            return false;
                        }
                        if (subMenuNr == 0 && !Lohn24.Instance.CurrentUser.RightNews)
                        {
                           subMenuNr = '\x0001';
                        }
                        if (subMenuNr == 1 && !Lohn24.Instance.CurrentUser.RightPay)
                        {
                            subMenuNr = '\0';
                        }
                        // A non-null result is put into the lock message and stops the switch. On
                        // success the lock stays in m_NewsLock until a later switch to another
                        // section releases it.
                        var s = Util.RequestLock(ref m_NewsLock, "NewsLock");
                        if (s != null)
                        {
                            MessageBoxEx.Show(string.Format(Lanravan.Lohn24.Properties.Resources.IDS_NEWS_IS_CURRENTLY_LOCKED, s),
                                            Lanravan.Lohn24.Properties.Resources.IDS_INFORMATION,
                                            MessageBoxIcon.Asterisk);
                            m_CurtainForm.Hide();
                            m_SetContentInProgress = false;
                            return false;
                        }
                        m_ContentForm = new NewsMainForm();
                        break;                    
                    // Example: a user with only the log right who asks for sub-page 0 is moved to
                    // 2, the log.
                    case '\x0003':	// Archiv
                        if (Lohn24.Instance.CurrentUser.HasNoRightArchiv() && !Lohn24.Instance.CurrentUser.RightLog)
                        {
                            MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_NO_RIGHT_TO_ARCHIV,
                                            Lanravan.Lohn24.Properties.Resources.IDS_RIGHTS_ERROR,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand);
                            m_CurtainForm.Hide();
                            m_SetContentInProgress = false;
                            return false;
                        }
                        // Sub-page 0 needs an archive right and sub-page 2 (the log) needs the log
                        // right. Without the log right the page falls back to '\0'.
                        if (subMenuNr == 0 && Lohn24.Instance.CurrentUser.HasNoRightArchiv())
                        {
                            subMenuNr = '\x0002';
                        }
                        if (subMenuNr == 2 && !Lohn24.Instance.CurrentUser.RightLog)
                        {
                            subMenuNr = '\0';
                        }
                        m_ContentForm = new ArchivForm();
                        break;                    
                    case '\x0004':	// Datenaustausch
                        if (!Lohn24.Instance.CurrentUser.RightSendData && !Lohn24.Instance.CurrentUser.RightReceiveData)
                        {
                            MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_NO_RIGHT_TO_SEND_AND_RECEIVE_DATA,
                                            Lanravan.Lohn24.Properties.Resources.IDS_RIGHTS_ERROR,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand);
                            m_CurtainForm.Hide();
                            m_SetContentInProgress = false;
                            return false;
                        }
                        // Moves to sub-page 1 only for a user who can receive but not send; a user
                        // who can send stays on 0.
                        if (subMenuNr == 0 && !Lohn24.Instance.CurrentUser.RightSendData && Lohn24.Instance.CurrentUser.RightReceiveData)
                        {
                            subMenuNr = '\x0001';
                        }
                        m_ContentForm = new DataManagementForm();
                        break;
                    case '\x0005':
                        m_ContentForm = new ExtrasForm();
                        break;
                    // Any other value, including 6 from the menu, opens the help section.
                    default:
                        m_ContentForm = new HelpMainForm();
                        break;
                    }
                }
                catch (IgnoreException)
                {
                    // An IgnoreException from a form constructor cancels quietly: the old form is
                    // restored and the section ids stay unchanged.
                    m_CurtainForm.Hide();
                    m_SetContentInProgress = false;
                    m_ContentForm = oldContentForm;
                    return false;
                }
                catch (Exception)
                {
                    // Other exceptions still hide the curtain and clear the guard before being
                    // rethrown, so later switches are not blocked.
                    m_CurtainForm.Hide();
                    m_SetContentInProgress = false;
                    throw;
                }

                // The new form exists, so a news lock from the old section is released here.
                if (menuNr != '\x0002')
                    Util.ReleaseLock(ref m_NewsLock);
                
                if (Util.Assert(m_ContentForm != null))
                {
                    return false;
                }
                
                if (m_ContentForm == null)
                {
                    return false;
                }

                // The new form is set up as a non-top-level fill child and given its sub-page
                // before it is shown.
                m_ContentForm.Dock = DockStyle.Fill;
                m_ContentForm.TopLevel = false;
                m_ContentForm.Margin = new Padding(0, 0, 0, 0);
                m_ContentForm.Name = "content";
                m_ContentForm.SetContent(menuNr, subMenuNr);
                
                // The new form's status events are wired before the old form is closed, so status
                // text popped by the old form is handled while it still exists. The old form's
                // handlers are then removed and it is disposed after it leaves the table.
                if (oldContentForm != m_ContentForm)
                {
                    m_ContentForm.PushStatusTextEvent +=
                        OnPushStatusText;
                    m_ContentForm.PopStatusTextEvent +=
                        OnPopStatusText;

                    if (oldContentForm != null)
                    {
                        oldContentForm.Close();
                        tableLayoutPanel1.Controls.Remove(oldContentForm);
                        oldContentForm.PushStatusTextEvent -=
                            OnPushStatusText;
                        oldContentForm.PopStatusTextEvent -=
                            OnPopStatusText;
                        oldContentForm.Dispose();
                    }
                    
                    // Row 1 of the table, below the menu row.
                    tableLayoutPanel1.Controls.Add(m_ContentForm, 0, 1);
                }

                // Highlights the section in the menu, which also covers switches started from the
                // Open methods rather than from a menu click.
                m_MainMenuForm.SelectMenu(menuNr);
                
                ResumeLayout();
                tableLayoutPanel1.ResumeLayout();
                // The layout and paint happen while the curtain is still up, before the new form
                // is shown and focused.
                Refresh();
                m_ContentForm.Show();
                m_ContentForm.SetStartFocus();
                m_CurtainForm.Hide();
                // Recorded last, so the no-op and same-section checks at the top only match pages
                // that were actually shown.
                Lohn24.Instance.CurrentContentID = menuNr;
                Lohn24.Instance.CurrentSubContentID = subMenuNr;
                m_SetContentInProgress = false;
                return true;
            }        
        }       
        
        /// <summary>
        /// Stops the polling timer, for example around work that must not meet a concurrent change
        /// check; ResumeDBChangeChecker starts it again.
        /// </summary>
        public void PauseDBChangeChecker() 
        {
            m_DBChangeCheckTimer.Enabled = false;
        }

        public void ResumeDBChangeChecker()
        {
            m_DBChangeCheckTimer.Enabled = true;
        }
        
        /// <summary>
        /// The tooltip is shown by hand at the cursor, moved up by the status strip height plus 2
        /// pixels so it appears above the bar. The flag stops repeated enter events from showing it
        /// again.
        /// </summary>
        private void statusLoginTyp_MouseEnter(object sender, System.EventArgs e)
        {
            if(!tooltipShown)
            {
                var point = PointToClient( Cursor.Position );
                point.Y -= statusStrip.Height + 2;
            
                toolTip1.Show( statusLoginTyp.ToolTipText, this, point );
                tooltipShown = true;
            }
        }

        /// <summary>
        /// Hides only a tooltip that this form showed.
        /// </summary>
        private void statusLoginTyp_MouseLeave( object sender, System.EventArgs e )
        {
            if(tooltipShown)
            {
                toolTip1.Hide( this );
                tooltipShown = false;
            }
        }
        #endregion
    }
}
