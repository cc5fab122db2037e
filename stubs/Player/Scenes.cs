// The start's scene table (stubs/Player): which root scripts each scene holds; nothing more of a scene is known.
using System.Collections.Generic;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Scene name → the game's script classes (looked up by name in Assembly-CSharp), each on its own blank root;
        /// an entry that begins with "-" starts hidden.</summary>
        public static readonly Dictionary<string, string[]> Roots = new Dictionary<string, string[]>
        {
            { "HomePage", new[] { "HmoePage", "Significance_Thread_CleanRam_Don't destroy=Test+Statistical+ApplicationFocus+MusicManager", "DebugProject=Test+FPS" } },
            { "LoginPage", new[] { "UI Root/Camera/Anchor/SlideBackgroundMain/Login=Login" } },
            // the map (Setting.cs finds it as its window's sibling KnowledgeWindow), the daily sign-in and the feedback bus shown at start;
            // the tabs (ItemKnowGroup "topGroup": Toggle1 the map, shown at start; Toggle2 the learning evaluation with its three scripts, hidden)
            { "StartPage", new[] { "UI Root/Camera/Anchor/KnowledgeWindow=KnowledgeManager", "UI Root/Camera/Anchor/Sign=Sign", "UI Root/Camera/Anchor/FeedBackground=FeedBackground", "UI Root/Camera/Anchor/topGroup=ItemKnowGroup",
                "-UI Root/Camera/Anchor/topGroup/Evaluation/KnowStatistics=KnowStatistics", "-UI Root/Camera/Anchor/topGroup/Evaluation/KnowGeneralize=KnowGeneralize", "-UI Root/Camera/Anchor/topGroup/Evaluation/KnowTime=KnowTime",
                // test mode's question browsing on the map (KnowledgeManager.BrowseQuestionGroup): the id box and its button
                "UI Root/Camera/Anchor/KnowledgeWindow/BrowseQuestionGroup=BrowseQuestionOne", "UI Root/Camera/Anchor/KnowledgeWindow/BrowseQuestionGroup/BrowseButton=BrowseButton" } },
            { "DoAnswer", new[] { "InitParent" } },
        };
    }
}
