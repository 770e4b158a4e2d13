using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls
{
    public class CheckedListBoxFixed : CheckedListBox
    {
        //HACK: I don't know why I have to add 2 pixel to the font size for the items do
        //be aligned properly, but thats the way it works 
        override public int ItemHeight
        {
            get
            {
                // The getter adds 2 but the setter stores the value as given. For example, after
                // setting 16, ItemHeight reads 18.
                return base.ItemHeight + 2;
            }
            set
            {
                base.ItemHeight = value;
            }
        }
    }
}
