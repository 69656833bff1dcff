/*
 * Weight limits in grams, shared by the whole program.
 */
namespace IxraLin.Share
{
    public static class StaticValue
    {
        public static double s_minWeight = 0;      // g
        public static double s_maxWeight = 10000;  // g
    }
}
