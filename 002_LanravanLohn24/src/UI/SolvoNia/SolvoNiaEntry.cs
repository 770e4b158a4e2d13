/*
 * Defines the menu entries that the SolvoNia panel sorts into its Aktionen and Optionen lists.
 * Each entry draws a 25 by 15 icon showing its index number and a triangle, routes clicks through
 * one shared handler, and answers digit keys that match its index. The handler passed in is stored
 * and wired through HandlerSet, which also enables or disables the entry. A static finished event,
 * shared by all entries, is raised after each click in StundenTEST mode. Entries with the same
 * group number form a set whose checks UnCheckGroup clears.
 */
using System;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Lanravan.Lohn24.Delegates;

namespace Lanravan.Lohn24.UI.SolvoNia
{
    using EventArgs = System.EventArgs;
    public class SolvoNiaEntry : ToolStripMenuItem
    {
        

        /// <summary>
        /// SolvoNia.CreateShowSolvoNia reads this to put the entry under Aktionen (true) or
        /// Optionen (false).
        /// </summary>
        public bool isAction;
        /// <summary>
        /// Group number. -1 is the default of the short constructors of both subclasses and means
        /// no group, so UnCheckGroup then does nothing.
        /// </summary>
        private int Group;
        private const int widthImage = 25;
        private const int heightImage = 15;

        private EventHandler currentHandler;

        /// <summary>
        /// Click is unsubscribed before it is subscribed, so CollectiveClickHandler stays attached
        /// at most once however often a handler is set. A null value detaches it and disables the
        /// entry.
        /// </summary>
        public EventHandler HandlerSet
        {
            set
            {
                if (value != null)
                {
                    if (currentHandler != null)
                    {
                        this.Click -= CollectiveClickHandler;
                    }
                    this.Click += CollectiveClickHandler;
                    this.Enabled = true;
                }
                else
                {
                    if (currentHandler != null)
                    {
                        this.Click -= CollectiveClickHandler;
                    }
                    this.Enabled = false;
                }

                currentHandler = value;
            }
        }

        /// <summary>
        /// At -1 no number is drawn on the icon. ProcessCmdKey only answers keys for values above
        /// 0.
        /// </summary>
        public int index = -1;

        /// <summary>
        /// Static, so one subscriber list serves every entry. SolvoNia removes its handler and then
        /// adds it again.
        /// </summary>
        public static PanelFinishedActionEventHandler FinischedClickEvent;

        /// <summary>
        /// In StundenTEST mode, the handler runs synchronously on the calling thread.
        /// The finished event is then raised without waiting.
        /// </summary>
        public void CollectiveClickHandler(object sender, System.EventArgs e)
        {
            if (currentHandler != null)
            {
                if (Lohn24.StundenTEST)
                {
                    currentHandler(sender, e);
                }
                else
                {
                    currentHandler(sender, e);
                }
            }

            if (Lohn24.StundenTEST && FinischedClickEvent != null)
            {
                // Each subscriber is started asynchronously on its own, so the click handler
                // returns without waiting for any of them.
                foreach (PanelFinishedActionEventHandler finishedHandler in FinischedClickEvent.GetInvocationList())
                {
                    finishedHandler.BeginInvoke(sender, e, null, null);
                }
            }
        }
        public SolvoNiaEntry(string name, int Index, EventHandler handler,bool isAction, int inGroup)
            : base(name)
        {
            index = Index;
            this.Group = inGroup;
            CheckedChanged += SolvoNiaEntry_CheckedChanged;
            Color normalBackColor = Color.FromArgb(224, 224, 224);
            Color hoverBackColor = Color.FromArgb(172, 172, 172);
            Color colorHoverFont = Color.FromArgb(255, 204, 0);
            BackColor = normalBackColor;
			

			
            
            this.isAction = isAction;
			// Icon layout: the index is drawn at x 3 and the triangle near the right edge, from x
			// 17 to 20.
			Bitmap entryImage = new Bitmap(widthImage, heightImage);
			using (Graphics graph = Graphics.FromImage(entryImage))
			{
				graph.FillRectangle(new SolidBrush(hoverBackColor), 0, 0, widthImage, heightImage);

				Font fontIndex = new Font("Microsoft Sans Serif", 9.0F);
               
                using (var hoverBrush = new SolidBrush(colorHoverFont))
				{
                    if (index >= 0)
                    {
                        graph.DrawString(index.ToString(), new Font(fontIndex, FontStyle.Bold), hoverBrush, new Point(3, -1));
                    }
                }
                fontIndex.Dispose();


				// Blue when checked and white otherwise. SolvoNiaEntry_CheckedChanged repeats this
				// on later changes.
				DrawTriangle(graph, Checked ? Color.Blue : Color.White);
			}

			Image = entryImage;
			ImageScaling = ToolStripItemImageScaling.None;
			Margin = new Padding(0, 0, 0, 1);
			Name = name;
            
			// Goes through HandlerSet so that a null handler leaves the entry disabled.
			HandlerSet = handler;
		}

		public void AddSubItem(SolvoNiaEntry subEntry)
        {
            this.DropDownItems.Add(subEntry);
            // Re-enables an entry that HandlerSet disabled for having no handler, because it now
            // opens a submenu.
            if (!this.Enabled)
                this.Enabled = true;
        }

        public void AddSecondBitmapIcon(Bitmap second)
        {
            // 40 pixels wide: the existing 25-pixel icon on the left and the second bitmap scaled
            // into a 15 by 15 square beside it.
            Bitmap entryImage = new Bitmap(25 + 15, heightImage);
            using (Graphics graph = Graphics.FromImage(entryImage))
            {
                graph.DrawImage(Image, new Rectangle(0, 0, widthImage, heightImage), new Rectangle(0, 0, Image.Width, Image.Height), GraphicsUnit.Pixel);
                graph.DrawImage(second,new Rectangle(widthImage,0,heightImage,heightImage),new Rectangle(0,0,second.Width, second.Height),GraphicsUnit.Pixel); 
            }
            this.Image = entryImage;
        }

        private void SolvoNiaEntry_CheckedChanged(object sender, EventArgs e)
        {
			// Draws onto the current bitmap in place, so after AddSecondBitmapIcon the triangle
			// lands on the copied left part.
			if (Image is Bitmap entryImage)
			{
				using (Graphics graph = Graphics.FromImage(entryImage))
				{
					DrawTriangle(graph, Checked ? Color.Blue : Color.White);
				}
			}
		}

		
        protected void DrawTriangle(Graphics g, Color colorTriangle)
        {
            
			using (Pen penLines = new Pen(colorTriangle))
			{
				int offsetTriangle = 8;

				// Four vertical lines, each one pixel shorter at both ends than the last, run from
				// y 4-11 at x 17 to y 7-8 at x 20 and form a right-pointing triangle.
				g.DrawLine(penLines, new Point(widthImage - offsetTriangle, 4), new Point(widthImage - offsetTriangle, 11));
				g.DrawLine(penLines, new Point(widthImage - offsetTriangle + 1, 5), new Point(widthImage - offsetTriangle + 1, 10));
				g.DrawLine(penLines, new Point(widthImage - offsetTriangle + 2, 6), new Point(widthImage - offsetTriangle + 2, 9));
				g.DrawLine(penLines, new Point(widthImage - offsetTriangle + 3, 7), new Point(widthImage - offsetTriangle + 3, 8));
			}
		}

		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (m.Msg == 0x100 || m.Msg == 0x104)           // der msg muss abgefangen werden,
                                                            // da die ToolStripItem keine eigenen KeyEvents bekommt, und sonst
                                                            // nicht auf die actions gedrückt werden kann
            {
                int key = (int)m.WParam;


                
                if (key == 27)
                {
                    // Escape is passed on as a new keystroke and the message is reported as
                    // unhandled.
                    SendKeys.Send("{ESCAPE}");
                    return false;
                }
                else if (index > 0)
                {

                    // Matches both the top-row digit and the numpad digit. For index 3, key 51
                    // gives 51 - 48 = 3 and key 99 gives 99 - 96 = 3.
                    if (key - 48 == index || key - 96 == index)
                    {
                        // An entry with subitems opens its submenu instead of running its own
                        // click.
                        if (this.DropDownItems.Count > 0)
                        {
                            this.Select();
                            this.ShowDropDown();
                        }
                        else
                        {
                            this.PerformClick();
                        }
                        return true;
                    }

                }

                // Other key-down messages are reported as unhandled without calling the base
                // class.
                return false;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        public void UnCheckGroup()
        {
            if (Group == -1)
                return;
            // Parent must be set, and every item on it must be a SolvoNiaEntry. Every checked
            // entry in the same group is cleared, this one included.
            foreach (SolvoNiaEntry item in Parent.Items)
            {
                if (item.Group == Group)
                {
                    if (item.Checked) item.Checked = false;
                }
            }
        }
    }
}
