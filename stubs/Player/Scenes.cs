// The start's scene table (stubs/Player): which root scripts each scene holds; nothing more of a scene is known.
using System.Collections.Generic;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Scene name → the game's script classes (looked up by name in Assembly-CSharp), each on its own blank root.</summary>
        public static readonly Dictionary<string, string[]> Roots = new Dictionary<string, string[]>
        {
            { "HomePage", new[] { "HmoePage", "Significance_Thread_CleanRam_Don't destroy=Test+Statistical+ApplicationFocus", "DebugProject=Test+FPS" } },
            { "LoginPage", new[] { "UI Root/Camera/Anchor/SlideBackgroundMain/Login=Login" } },
            { "StartPage", new[] { "KnowledgeManager", "UI Root/Camera/Anchor/Sign=Sign" } },
            { "DoAnswer", new[] { "InitParent" } },
        };
    }
}
