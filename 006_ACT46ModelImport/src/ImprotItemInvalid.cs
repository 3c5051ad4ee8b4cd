/*
 * Import item that is marked invalid from construction on.
 */
namespace ACT46ModelImport
{
    public class ImprotItemInvalid : ImportItem
    {
        public ImprotItemInvalid(ColumnDescription template) : base(template)
        {
            Valid = false;
        }
    }
}
