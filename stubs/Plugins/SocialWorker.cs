// Stand-in for the SocialWorker sharing plug-in: there is no share sheet, so the text it would
// offer is printed.
using System;

namespace SWorker
{
    public static class SocialWorker
    {
        public static void CreateChooser(string message, string imagePath, Action callback)
        {
            Console.WriteLine("Share sheet offers:" + (string.IsNullOrEmpty(imagePath) ? "" : " " + imagePath));
            Console.WriteLine(message);
            callback?.Invoke();
        }
    }
}
