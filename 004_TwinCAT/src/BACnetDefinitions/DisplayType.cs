/*
 * Chooses how a value is shown; fifteen members are numbered implicitly 0 to 14.
 */
namespace BACnetDefinitions
{
    public enum DisplayType
    {
        DISPLAYTYPE_STRING,
        DISPLAYTYPE_UINT,
        DISPLAYTYPE_HEXBYTES,
        DISPLAYTYPE_BOOLEAN,
        DISPLAYTYPE_PRESENTVALUE,
        DISPLAYTYPE_NODISPLAY,
        DISPLAYTYPE_OBJID,
        DISPLAYTYPE_OBJTYPE,
        /// <summary>
        /// Implicit numbering makes DISPLAYTYPE_ENUM 8; inserting a member above it would shift it
        /// and every later value.
        /// </summary>
        DISPLAYTYPE_ENUM,
        DISPLAYTYPE_DATETIME,
        DISPLAYTYPE_DATELIST,
        DISPLAYTYPE_FLOAT,
        DISPLAYTYPE_BITFIELD,
        DISPLAYTYPE_STRUCT,
        DISPLAYTYPE_LIST
    }
}
