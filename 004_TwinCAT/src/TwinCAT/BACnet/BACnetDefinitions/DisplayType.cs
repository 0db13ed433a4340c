namespace TwinCAT.BACnet.BACnetDefinitions
{
	using System.Windows.Forms;

	/// <summary>
	/// Values count up from 0 in declaration order, so new display types go at the end to keep
	/// existing values.
	/// </summary>
	public enum DisplayType : int
	{
		DISPLAYTYPE_STRING = 0,
		DISPLAYTYPE_UINT,
		DISPLAYTYPE_HEXBYTES,
		DISPLAYTYPE_BOOLEAN,
		DISPLAYTYPE_PRESENTVALUE,
		DISPLAYTYPE_NODISPLAY,
		DISPLAYTYPE_OBJID,
		DISPLAYTYPE_OBJTYPE,
		DISPLAYTYPE_ENUM,
		DISPLAYTYPE_DATETIME,
		DISPLAYTYPE_DATELIST,
		DISPLAYTYPE_FLOAT,
		DISPLAYTYPE_BITFIELD,
		DISPLAYTYPE_STRUCT,
		DISPLAYTYPE_LIST,
		/// <summary>
		/// Values edited as plain text: ParseHelper keeps the text unparsed.
		/// </summary>
		DISPLAYTYPE_FALLBACK,
		/// <summary>
		/// Not shown at all.
		/// </summary>
		DISPLAYTYPE_NONE,
		/// <summary>
		/// Second name of DISPLAYTYPE_STRING, the display type of character strings.
		/// </summary>
		DISPLAYTYPE_CHAR = DISPLAYTYPE_STRING
	}
}
