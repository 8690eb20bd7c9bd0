// Stand-in for Unity's UnityEngine.iOS.Device: the App Store review prompt, printed as `[ios] ...`.
using System;

namespace UnityEngine.iOS
{
    public static class Device
    {
        public static bool RequestStoreReview()
        {
            Console.Out.WriteLine("[ios] store review requested");
            return true;
        }
    }
}
