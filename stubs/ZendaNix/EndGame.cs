// Stand-in for the app-signature (anti-piracy) check EndGame.ComPare: there is no signed Android package here, so it always refuses.
namespace ZendaNix
{
    public static class EndGame
    {
        /// <summary>True only when the installed package's signature is the publisher's.</summary>
        public static bool ComPare()
        {
            // Outside the device there is no signed package to compare, so nothing passes.
            return false;
        }
    }
}
