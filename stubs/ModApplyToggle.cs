// Stand-in for the separate base plugin whose on-screen "Mod Apply" toggle every mod of this family obeys.
namespace ModApplyToggle
{
    public class ToggleUI
    {
        public static bool isApply;
    }
}
