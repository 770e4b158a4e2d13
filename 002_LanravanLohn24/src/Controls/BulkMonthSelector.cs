/*
 * A month selector whose year buttons run the month-step handlers and whose date changes
 * subscribers can veto. The constructor hides the month buttons and reroutes the two year buttons.
 * Setting Date raises BeforeDateChanged, stores the value unless cancelled, rewrites the label and
 * then raises DateChanged.
 */
using System;
using System.ComponentModel;

namespace Lanravan.Lohn24.Controls
{
    using EventArgs = System.EventArgs;
    public class BulkMonthSelector : MonthSelector
    {
        // NOTE: the Description attribute can be used to describe the event in the
        // Properties window.
        [Description( "Raised if the selected Date has changed" )]
        public override event EventHandler DateChanged;

        [Description( "Raised before the Date is going to change" )]
        public override event BeforeDateChangedEventHandler BeforeDateChanged;

        public BulkMonthSelector()
        {
            buttonNext.Visible = false;
            buttonPrevious.Visible = false;

            // Each -= runs before its +=, so a year-button click runs only the month handler and
            // not both. Removing a handler that was never attached does nothing.
            buttonNextYear.Click -= new EventHandler( buttonNextYear_Click );
            buttonNextYear.Click += new EventHandler( buttonNext_Click );
            buttonPreviousYear.Click -= new EventHandler( buttonPreviousYear_Click );
            buttonPreviousYear.Click += new EventHandler( buttonPrevious_Click );
        }

        public override DateTime Date
        {
            get { return m_Date; }
            set
            {
                if( m_Date == value )
                    return;
                //if something is to be done before changing, then this is the place
                if( BeforeDateChanged != null
                    && m_Date != value )
                {
                    var args = new CancelEventArgs( false );
                    BeforeDateChanged( this, args );
                    // A cancelling subscriber leaves m_Date, the label and DateChanged all
                    // untouched.
                    if( args.Cancel )
                    {
                        return;//the event changer is supposed to update things...
                    }
                }
                m_Date = value;
                // The month name follows the current culture, because ToString gets no format
                // provider.
                label.Text = "Bezugserfassung ausschließlich für Periode: " + m_Date.ToString( "MMMM yyyy" );
                if( DateChanged != null )
                {
                    DateChanged( this, EventArgs.Empty );
                }
            }
        }
    }
}
