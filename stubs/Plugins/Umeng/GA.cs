// Stand-in for the Umeng (友盟) Unity game analytics SDK: records nothing.
namespace Umeng
{
    public class GA : Analytics
    {
        public enum PaySource
        {
            AppStore = 1,
            移动
        }

        public static void ProfileSignIn(string userId)
        {
        }

        public static void ProfileSignOff()
        {
        }

        public static void StartLevel(string level)
        {
        }

        public static void FinishLevel(string level)
        {
        }

        public static void FailLevel(string level)
        {
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
        }
    }
}
