/*
 * Declared out of numeric order; only the explicit values count, so Para_real is 4 though listed
 * second.
 */
namespace BACnetDefinitions
{
   public enum EnumParameters
   {
       Para_null = 0,
       Para_real = 4,
       Para_integer = 2,
       Para_boolean = 1,
       Para_double = 5,
       Para_octet = 6,
       Para_bitstring = 8,
       Para_enum = 9,
       /// <summary>
       /// Para_propertyValue at 81 lies far above the other values.
       /// </summary>
       Para_propertyValue = 81
   }
}
