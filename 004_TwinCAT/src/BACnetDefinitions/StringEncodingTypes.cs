namespace BACnetDefinitions
{
    /// <summary>
    /// Values are explicit and skip 1 and 2.
    /// </summary>
    public enum StringEncodingTypes
    {
        ASCII_UTF8 = 0,
        USC4 = 3,	// REMARK: needed from BacNet stack !!!
        USC2 = 4,
        ISO8859 = 5
    };
}
