using Lanravan.Lohn24.Delegates;
using Lanravan.Lohn24.EventArgs;
using Lanravan.UI.Controls;
using Lanravan.Lohn24.Controls.ChangesControl;
using Lanravan.Lohn24.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
	public class ChangesForm : ContentForm
	{
		private System.ComponentModel.IContainer components;
        private Lanravan.UI.Controls.BlockHeader blockHeaderChanges;
        private Lanravan.Lohn24.Controls.ChangesControl.ChangesControl changesControl;

		[Description("Raised if the the user selects edit from contexst menu.")]
		public event ChangeEventHandler OpenChange;

		[Description("Raised if the the user selects a change in the list.")]
		public event ChangeEventHandler ChangeSelected;

		public bool ShowCurrentMonthBold
		{
			get
			{
				return changesControl.ShowCurrentMonthBold;
			}
			set
			{
				changesControl.ShowCurrentMonthBold = value;
			}
		}

		public Employee HighlightEmployee
		{
			get
			{
				return changesControl.HighlightEmployee;
			}
			set
			{
				changesControl.HighlightEmployee = value;
			}
		}

		public string GroupBy
		{
			get
			{
				return changesControl.GroupBy;
			}
			set
			{
				changesControl.GroupBy = value;
			}
		}

		public bool FilterCurrentMonthOnly
		{
			get
			{
				return changesControl.FilterCurrentMonthOnly;
			}
			set
			{
				changesControl.FilterCurrentMonthOnly = value;
			}
		}

		public bool FilterToCurrentMonth
		{
			get
			{
				return changesControl.FilterToCurrentMonth;
			}
			set
			{
				changesControl.FilterToCurrentMonth = value;
			}
		}

		public bool IsSendReceiveMode
		{
			get
			{
				return changesControl.IsSendReceiveMode;
			}
			set
			{
				changesControl.IsSendReceiveMode = value;
			}
		}

		public bool FilterNewChanges
		{
			get
			{
				return changesControl.FilterNewChanges;
			}
			set
			{
				changesControl.FilterNewChanges = value;
			}
		}

		public bool FilterSendChanges
		{
			get
			{
				return changesControl.FilterSendChanges;
			}
			set
			{
				changesControl.FilterSendChanges = value;
			}
		}

		public bool FilterDoneChanges
		{
			get
			{
				return changesControl.FilterDoneChanges;
			}
			set
			{
				changesControl.FilterDoneChanges = value;
			}
		}

		public int ToolTipTimeout
		{
			get
			{
				return changesControl.ToolTipTimeout;
			}
			set
			{
				changesControl.ToolTipTimeout = value;
			}
		}

		public ChangesForm()
		{
			InitializeComponent();
			if (changesControl.FilterCurrentMonthOnly)
			{
				blockHeaderChanges.Text = string.Format(global::Lanravan.Lohn24.Properties.Resources.IDS_CHANGES_FORM_TITLE_MONTH, new System.DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1));
			}
			else if (changesControl.FilterToCurrentMonth)
			{
				blockHeaderChanges.Text = string.Format(global::Lanravan.Lohn24.Properties.Resources.IDS_CHANGES_TO_TITLE_MONTH, new System.DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1));
			}
			else
			{
				blockHeaderChanges.Text = Resources.IDS_CHANGES_FORM_TITLE;
			}
		}

		public void ClearSelection()
		{
			changesControl.ClearSelection();
		}

		public override bool CanClose()
		{
			return true;
		}

		private void changesControl_OpenChange(object sender, ChangeEventArg e)
		{
			if (this.OpenChange != null)
			{
				this.OpenChange(this, e);
			}
		}

		private void changesControl_ChangeSelected(object sender, ChangeEventArg e)
		{
			if (this.ChangeSelected != null)
			{
				this.ChangeSelected(this, e);
			}
		}

		private void changesControl_FilterChanged(object sender, System.EventArgs e)
		{
			if (changesControl.FilterCurrentMonthOnly)
			{
				blockHeaderChanges.Text = string.Format(global::Lanravan.Lohn24.Properties.Resources.IDS_CHANGES_FORM_TITLE_MONTH, new System.DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1));
			}
			else if (changesControl.FilterToCurrentMonth)
			{
				blockHeaderChanges.Text = string.Format(global::Lanravan.Lohn24.Properties.Resources.IDS_CHANGES_TO_TITLE_MONTH, new System.DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1));
			}
			else
			{
				blockHeaderChanges.Text = Resources.IDS_CHANGES_FORM_TITLE;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.blockHeaderChanges = new Lanravan.UI.Controls.BlockHeader();
            this.changesControl = new Lanravan.Lohn24.Controls.ChangesControl.ChangesControl();
            System.Windows.Forms.TableLayoutPanel tableChanges = new System.Windows.Forms.TableLayoutPanel();
            tableChanges.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableChanges
            // 
            tableChanges.BackColor = System.Drawing.Color.White;
            tableChanges.ColumnCount = 1;
            tableChanges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableChanges.Controls.Add(this.blockHeaderChanges, 0, 0);
            tableChanges.Controls.Add(this.changesControl, 0, 1);
            tableChanges.Dock = System.Windows.Forms.DockStyle.Fill;
            tableChanges.Location = new System.Drawing.Point(0, 0);
            tableChanges.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            tableChanges.Name = "tableChanges";
            tableChanges.RowCount = 2;
            tableChanges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            tableChanges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableChanges.Size = new System.Drawing.Size(846, 660);
            tableChanges.TabIndex = 4;
            // 
            // blockHeaderChanges
            // 
            this.blockHeaderChanges.AutoSize = true;
            this.blockHeaderChanges.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
            this.blockHeaderChanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockHeaderChanges.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.blockHeaderChanges.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.blockHeaderChanges.ForeColor = System.Drawing.Color.White;
            this.blockHeaderChanges.Location = new System.Drawing.Point(0, 0);
            this.blockHeaderChanges.Margin = new System.Windows.Forms.Padding(0);
            this.blockHeaderChanges.Name = "blockHeaderChanges";
            this.blockHeaderChanges.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.blockHeaderChanges.Size = new System.Drawing.Size(846, 21);
            this.blockHeaderChanges.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.blockHeaderChanges.TabIndex = 51;
            this.blockHeaderChanges.Text = "Meine Änderungen";
            this.blockHeaderChanges.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.blockHeaderChanges.TextRight = "";
            // 
            // changesControl
            // 
            this.changesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.changesControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.changesControl.GroupBy = "EmployeeName";
            this.changesControl.HighlightEmployee = null;
            this.changesControl.Location = new System.Drawing.Point(3, 24);
            this.changesControl.Name = "changesControl";
            this.changesControl.Size = new System.Drawing.Size(840, 633);
            this.changesControl.TabIndex = 0;
            this.changesControl.ToolTipTimeout = 1500;
            this.changesControl.VisibleChanges = null;
            this.changesControl.FilterCurrentMonthOnly = true;
            this.changesControl.FilterChanged += new System.EventHandler(this.changesControl_FilterChanged);
            this.changesControl.OpenChange += new Lanravan.Lohn24.Delegates.ChangeEventHandler(this.changesControl_OpenChange);
            this.changesControl.ChangeSelected += new Lanravan.Lohn24.Delegates.ChangeEventHandler(this.changesControl_ChangeSelected);
            // 
            // ChangesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(846, 660);
            this.Controls.Add(tableChanges);
            this.Name = "ChangesForm";
            this.Text = "ChangesForm";
            tableChanges.ResumeLayout(false);
            tableChanges.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}
