/*
 * Edits how an employee is split over cost centres and cost units. The list starts from the stored
 * split, with every active change of this employee replayed on it. The Add and Remove buttons then
 * update the list box and collect KSKTAddChange and KSKTRemoveChange records in m_Pending.
 * Modified reports whether anything is pending, CreateChanges hands out that same list as the
 * changes to save, and ResetFields empties it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The employee's split over cost centres (KS) and cost units (KT). Each added share is saved
	/// as a KSKTAddChange, each removed one as a KSKTRemoveChange.
	/// </summary>
	public class EditKSKTForm : EditDataEditForm
	{
		private readonly ListBox listBoxPartitions;
		private readonly EnterToTabComboBox comboBoxKS;
		private readonly EnterToTabComboBox comboBoxKT;
		private readonly UnitTextBox textBoxPercentage;
		/// <summary>
		/// Holds the changes made here and not saved yet, in click order. An addition that is taken
		/// back before saving is dropped from this list rather than countered by a removal.
		/// </summary>
		private readonly List<Change> m_Pending = new List<Change>();

		public EditKSKTForm(Employee employee)
			: base(employee)
		{
			listBoxPartitions = AddField("Aufteilung", new ListBox());
			listBoxPartitions.Height = 100;
			foreach (KSKTPartition partition in CurrentPartitions(employee))
			{
				listBoxPartitions.Items.Add(partition);
			}

			// Both choice lists start with an empty string, so that no cost centre or cost unit
			// can be chosen. The "as" casts in buttonAdd_Click turn that entry into null.
			List<object> ks = new List<object>() { "" };
			ks.AddRange(Lohn24.Instance.GetKostenstellen());
			List<object> kt = new List<object>() { "" };
			kt.AddRange(Lohn24.Instance.GetKostentraeger());
			comboBoxKS = AddChoice("Kostenstelle", "", ks);
			comboBoxKT = AddChoice("Kostenträger", "", kt);
			textBoxPercentage = AddNumber("Anteil in %", 100);
			comboBoxKS.Tag = comboBoxKT.Tag = textBoxPercentage.Tag = null;

			FlowLayoutPanel buttons = AddField("", new FlowLayoutPanel());
			buttons.AutoSize = true;
			Button add = new Button() { Text = "Hinzufügen", AutoSize = true };
			add.Click += buttonAdd_Click;
			Button remove = new Button() { Text = "Entfernen", AutoSize = true };
			remove.Click += buttonRemove_Click;
			buttons.Controls.Add(add);
			buttons.Controls.Add(remove);
		}

		/// <summary>
		/// The stored split with the pending additions and removals applied.
		/// </summary>
		private static List<KSKTPartition> CurrentPartitions(Employee employee)
		{
			List<KSKTPartition> result = new List<KSKTPartition>();
			if (employee.KSKTPartition != null)
			{
				result.AddRange(employee.KSKTPartition);
			}
			// Changes are replayed in list order. A removal calls List.Remove, which takes out the
			// first item that Equals the partition and does nothing if none does.
			foreach (Change change in Lohn24.Instance.Changes)
			{
				if (change.EmployeeID == employee.ID && change.IsActive)
				{
					if (change is KSKTAddChange)
					{
						result.Add(((KSKTAddChange)change).KSKTPartition);
					}
					else if (change is KSKTRemoveChange)
					{
						result.Remove(((KSKTRemoveChange)change).KSKTPartition);
					}
				}
			}
			return result;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			KSKTPartition partition = new KSKTPartition();
			partition.KS = comboBoxKS.SelectedItem as Kostenstelle;
			partition.KT = comboBoxKT.SelectedItem as Kostentraeger;
			// A share needs at least one of the two. A cost centre without a cost unit is allowed,
			// and so is the other way round.
			if (partition.KS == null && partition.KT == null)
			{
				MessageBoxEx.Show(this, Resources.IDS_SELECT_KSKT, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Empty or non-positive percentages are refused. This method does not check that the
			// shares add up to 100.
			if (textBoxPercentage.Value == null || textBoxPercentage.Value <= 0)
			{
				MessageBoxEx.Show(this, Resources.IDS_NO_SUM_FOR_KSKT, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			partition.Percentage = textBoxPercentage.Value.Value;

			KSKTAddChange change = new KSKTAddChange();
			change.KSKTPartition = partition;
			m_Pending.Add(change);
			// The same partition object goes into both m_Pending and the list box. That lets
			// buttonRemove_Click find its pending addition by reference.
			listBoxPartitions.Items.Add(partition);
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			KSKTPartition partition = listBoxPartitions.SelectedItem as KSKTPartition;
			if (partition == null)
			{
				return;
			}

			// Taking back an addition that is not saved yet leaves nothing to save for it.
			Change added = m_Pending.Find(c => c is KSKTAddChange && ((KSKTAddChange)c).KSKTPartition == partition);
			if (added != null)
			{
				m_Pending.Remove(added);
			}
			else
			{
				// A share that came from CurrentPartitions, whether stored or from an earlier
				// change, is taken out by a new KSKTRemoveChange.
				KSKTRemoveChange change = new KSKTRemoveChange();
				change.KSKTPartition = partition;
				m_Pending.Add(change);
			}
			listBoxPartitions.Items.Remove(partition);
		}

		protected override bool Modified
		{
			get { return m_Pending.Count > 0; }
		}

		protected override IEnumerable<Change> CreateChanges()
		{
			return m_Pending;
		}

		/// <summary>
		/// Only the pending list is cleared; the list box keeps the shares as they are shown.
		/// </summary>
		protected override void ResetFields()
		{
			m_Pending.Clear();
		}
	}
}
