/*
 * A cost unit identified by its numeric ID; equality, hashing and ordering all use the ID alone.
 */
namespace Lanravan.Lohn24
{
    public class Kostentraeger : System.IComparable
    {
        public int ID;
        public string Name;

        public int CompareTo(object obj)
        {
            if(!(obj is Kostentraeger)) {
                // Null or another type sorts before this one rather than throwing.
                return -1;
            }
            return ID.CompareTo(((Kostentraeger)obj).ID);
        }

        /// <summary>
        /// standard format for dispplay in lists etc
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The space in "00 0000" is literal, so ID 1234 shows as "00 1234" and ID 5 as "00
            // 0005".
            return ID.ToString("00 0000") + " " + Name;
        }

        public override bool Equals(object obj)
        {
            if(!(obj is Kostentraeger)) {
                return false;
            }
            return ID == ((Kostentraeger)obj).ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }
    }
}
