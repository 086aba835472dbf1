namespace Meldanix.Data
{
   /// <summary>
   /// Database space in which an object is stored.
   /// </summary>
   public enum DbSpace
   {
      /// <summary>
      /// No database space specified.
      /// </summary>
      None = 0,
      /// <summary>
      /// Database space 1.
      /// </summary>
      DbSpace1 = 1,
      /// <summary>
      /// Database space 2.
      /// </summary>
      DbSpace2 = 2,
      /// <summary>
      /// Database space 3.
      /// </summary>
      DbSpace3 = 3,
      /// <summary>
      /// Database space 4.
      /// </summary>
      DbSpace4 = 4,
      /// <summary>
      /// Database space 5.
      /// </summary>
      DbSpace5 = 5,
      /// <summary>
      /// Database space 6.
      /// </summary>
      DbSpace6 = 6,
      /// <summary>
      /// Database space 7.
      /// </summary>
      DbSpace7 = 7,
      /// <summary>
      /// Database space 8.
      /// </summary>
      DbSpace8 = 8,
      /// <summary>
      /// Database space 9.
      /// </summary>
      DbSpace9 = 9,
      /// <summary>
      /// Database space 10.
      /// </summary>
      DbSpace10 = 10,
      /// <summary>
      /// Index space of database space 2.
      /// </summary>
      DbSpace2i = 11,
      /// <summary>
      /// Index space of database space 3.
      /// </summary>
      DbSpace3i = 12,
      /// <summary>
      /// Index space of database space 6.
      /// </summary>
      DbSpace6i = 13,
      /// <summary>
      /// Index space of database space 9.
      /// </summary>
      DbSpace9i = 14,
   }
}
