using Lanravan.Lohn24.Delegates;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.SolvoNia
{
    using EventArgs = System.EventArgs;
    /// <summary>
    /// Panel oben rechts
    /// </summary>
    public partial class SolvoNia : UserControl
    {
        /// <summary>
        /// wird bei maximieren gesetzt, damit das SolvoNia nicht verschoben wird
        /// </summary>
        bool raisedByMouse = false;

        /// <summary>
        /// Write-only. When true, the next show places the panel at the mouse; otherwise it is
        /// centred on the screen that holds the main form.
        /// </summary>
        public bool RaisedByMouse
        {
            set
			{
				raisedByMouse = value;
			}
        }

        public DateTime CreationTime;

        public SolvoNiaable currentForm = null;

        public Lanravan.Lohn24.Delegates.PanelFinishedActionEventHandler FinischedItemClickEvent;


        public SolvoNia()
        {
            InitializeComponent();
        }


        /// <summary>
        /// zeigt das neue Menü und öffnet den Aktionseintrag mit dem angegebenen Index
        /// </summary>
        /// <param name="form"></param>
        /// <param name="preselectIndex"></param>
        /// <returns>ob es das panel gibt oder nicht</returns>
        public bool CreateShowSolvoNia(SolvoNiaable form, int preselectIndex)
        {
            // The menu is built and shown first, so the action entries exist before one is looked
            // up by index.
            bool result = CreateShowSolvoNia(form);
            if (actionMenuItem.HasDropDownItems)
            {
                foreach (var item in actionMenuItem.DropDownItems)
                {
                    // Only the first entry with a matching index opens its drop-down; with no
                    // match the menu stays as shown.
                    if ((item as ActionSolvoNiaEntry).index == preselectIndex)
                    {
                        (item as ActionSolvoNiaEntry).ShowDropDown();
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// zeigt das neue Menü
        /// </summary>
        /// <param name="form"></param>
        /// <returns>ob es das panel gibt oder nicht</returns>
        public bool CreateShowSolvoNia(SolvoNiaable form)
        {

            if (form != null)
            {
                ContentForm cform = form as ContentForm;
                if (cform != null)
                {
                    // The active control is remembered, focus moves to the next control, and then
                    // it returns. If nothing had focus, focus stays on the next control.
                    Control ctrl = cform.ActiveControl;
                    cform.SelectNextControl(cform.ActiveControl, true, true, true, true);
                    if (ctrl != null)
                    {
                        cform.ActiveControl = ctrl;
                    }
                }
            }

            // Entries are rebuilt only when the form changes. Showing again for the same form
            // keeps the existing entries and their check marks.
            if (currentForm != form)
            {
                actionMenuItem.DropDownItems.Clear();
                optionMenuItem.DropDownItems.Clear();
                if (Lohn24.StundenTEST)
                {
                    // Removed first, so the panel's handler is registered once however often it is rebuilt.
                    Lanravan.Lohn24.UI.SolvoNia.SolvoNiaEntry.FinischedClickEvent -= FinischedItemClickEvent;
                    Lanravan.Lohn24.UI.SolvoNia.SolvoNiaEntry.FinischedClickEvent += FinischedItemClickEvent;
                }
                
                // Entries are sorted by their isAction flag into Aktionen or Optionen, in the
                // order CreatePanelMenu returns them. A null form leaves both lists empty.
                if (form != null)
                foreach (SolvoNiaEntry entry in form.CreatePanelMenu())
				{
					if (entry.isAction)
					{
						actionMenuItem.DropDownItems.Add(entry);
					}
					else
					{
						optionMenuItem.DropDownItems.Add(entry);
					}
				}
                
                currentForm = form;
            }

            // A heading with no entries is disabled. If both are empty, the panel is not shown and
            // false is returned.
            actionMenuItem.Enabled = actionMenuItem.DropDownItems.Count > 0;
            optionMenuItem.Enabled = optionMenuItem.DropDownItems.Count > 0;

            if (!actionMenuItem.Enabled &&
                !optionMenuItem.Enabled)
            {
                return false;
            }

            //Positions festlegen
            if (raisedByMouse)
            {
                //Maus
                // the panel is a top-level window: its Location is in screen coordinates
                Point pntMouse = Control.MousePosition;
                Location = pntMouse;
            }
            else
            {
				//mittig zum Bildschirm
				Rectangle mainRect = Screen.FromHandle(Lohn24.Instance.MainForm.Handle).Bounds;
				// A 1920x1080 screen at (0,0) and the 190x27 panel give (865, 526), with integer
				// division rounding down.
				Point poinCenterscreen = new Point(mainRect.Left + ((mainRect.Width - this.Width) / 2),
                        mainRect.Top + ((mainRect.Height - this.Height) / 2));

                this.Location = poinCenterscreen;
            }


            // beim Schließen des Menüs das Panel ausblenden
            menuStrip.MenuDeactivate -= new EventHandler(menuStrip_MenuDeactivate);
            menuStrip.MenuDeactivate += new EventHandler(menuStrip_MenuDeactivate);

			// Made a top-level window so it can float over other windows instead of being clipped
			// by a parent control.
			SetTopLevel(true);
			Show();
			BringToFront();

            
            // Opens the Aktionen list straight away, so no click is needed to reach the actions.
            InitAction();

            


            return true;
        }
		#region Eingabe

        private void menuStrip_MenuDeactivate(object sender, EventArgs e)
        {
            // Hiding keeps the panel and its entries. A later call for the same form only
            // positions and shows it again.
            Hide();
        }

        public void InitAction()
        {

            actionMenuItem.ShowDropDown();
            
        }

		#endregion
    }

    /// <summary>
    /// Action-Eintrag des SolvoNias
    /// </summary>
    public class ActionSolvoNiaEntry : SolvoNiaEntry
    {
        public ActionSolvoNiaEntry(string name, int Index, EventHandler handler, int inGroup)
            : base(name, Index, handler, true, inGroup)
        {

        }
        public ActionSolvoNiaEntry(string name, int Index, EventHandler handler = null) : this(name, Index, handler, -1) { }
    }
    /// <summary>
    /// Options-Eintrag des SolvoNias
    /// </summary>
    public class OptionSolvoNiaEntry : SolvoNiaEntry
    {
        public OptionSolvoNiaEntry(string name, int Index, EventHandler handler, int inGroup)
            : base(name, Index, handler, false, inGroup)
        {
        }
        public OptionSolvoNiaEntry(string name, int Index, EventHandler handler = null) : this(name, Index, handler, -1) { }
    }
}
