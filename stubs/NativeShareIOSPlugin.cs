// Stand-in for the iOS native share plugin (the Objective-C side that PELDEFENNativeShareIOS hands its text
// to): it prints the text the share sheet would offer. The native side's callback is played by the host's
// `send PELDEFENNativeShareIOS OnNativeShareSuccess`.
public static class NativeShareIOSPlugin
{
    public static void Share(string text)
    {
        System.Console.WriteLine("[ios] share sheet: " + text);
    }
}
