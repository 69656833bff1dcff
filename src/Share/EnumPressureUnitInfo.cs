/*
 * Holds the pressure unit label in a one-element static array. Init switches it between bar and
 * MPa, and PT returns the current choice.
 */
using System.Windows;
namespace IxraLin.Share
{
    public class EnumPressureUnitInfo
    {
        private const int Count = 1;

        public static string[] NameList = new string[Count] { "MPa" };
        public static string PT { get { return NameList[0]; } }

        public static void Init(bool useBar)
        {
            if ( useBar )
            {
                NameList[0] = "bar";
            }
            else
            {
                NameList[0] = "MPa";
            }
        }
    }

}
