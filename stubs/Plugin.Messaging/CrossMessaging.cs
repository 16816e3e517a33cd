// Stand-in for Plugin.Messaging (Xam.Plugins.Messaging package): the phone dialer writes the dialled number to the device log.
using System;
using System.Linq;

namespace Plugin.Messaging
{
    public class CrossMessaging
    {
        public static CrossMessaging Current { get; } = new CrossMessaging();

        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
    }

    public class PhoneDialer
    {
        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number)
        {
            Console.WriteLine($"[log] PhoneDialer: call {new string(number.Where(c => char.IsDigit(c) || c == '+').ToArray())}");
        }
    }
}
