/*
 * Holds one node of an archive tree in public fields; the copy constructor copies every field
 * except Tag, so a copied node starts with a null Tag.
 */
namespace Lanravan.Lohn24
{
    public class ArchivTreeNode
    {
        public string Name;
        public bool DocumentsAllowed;
        public bool Fix;
        public string ID;
        public string Parent;
        public int Schleppen;
        public object Tag;

        public ArchivTreeNode()
        {
        }

        public ArchivTreeNode(ArchivTreeNode value)
        {
            Name = value.Name;
            DocumentsAllowed = value.DocumentsAllowed;
            Fix = value.Fix;
            ID = value.ID;
            Parent = value.Parent;
            Schleppen = value.Schleppen;
        }
    }
}
