/*
 * Exposes one shared text reader and one shared writer as static fields.
 */
namespace CEdit
{
    public class CD3DataGlobal
    {
        /// <summary>
        /// Both fields start null until some code assigns them.
        /// </summary>
        public static System.IO.StreamReader SR;
        public static System.IO.StreamWriter SW;
    } // Class
} // Namespace
